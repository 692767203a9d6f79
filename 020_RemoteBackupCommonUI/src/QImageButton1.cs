/*
 * Defines a button that shows an optional thumbnail image next to its content and holds per-state
 * image sources for the thumbnail and the background. It also holds a corner radius, two margins
 * and a display mode. The static constructor registers every dependency property once for the type
 * and points the control at a default style keyed by its own type. OnApplyTemplate looks up two
 * named parts in that template. UpdateShowType then collapses or shows those parts according to
 * ShowType. A ShowType change made before the template exists does nothing until OnApplyTemplate
 * runs.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RemoteBackupCommon.UI
{
    /// <summary>
    /// Inherits all click behaviour from Button and adds only the properties a template can bind
    /// to, plus the visibility switching of the two template parts.
    /// </summary>
    public class QImageButton1 : Button
    {
        /// <summary>
        /// 按钮类型
        /// </summary>
        public enum ShowTypes
        {
            /// <summary>
            /// Each value picks which of the two template parts stays visible; ThumbAndContent is
            /// the registered default, so a button with no ShowType set shows both.
            /// </summary>
            Thumb = 0,
            Content = 1,
            ThumbAndContent = 2
        }

        /// <summary>
        /// 画刷的圆角设置
        /// </summary>
        public static readonly DependencyProperty CornerRadiusPeoperty;

        /// <summary>
        /// 正常状态缩略图 
        /// </summary>
        public static readonly DependencyProperty ThumbImage_NoramlProperty;

        /// <summary>
        /// Press状态缩略图
        /// </summary>
        public static readonly DependencyProperty ThumbImage_PressProperty;

        /// <summary>
        /// 悬停状态缩略图
        /// </summary>
        public static readonly DependencyProperty ThumbImage_HoverProperty;

        /// <summary>
        /// 禁用状态缩略图
        /// </summary>
        public static readonly DependencyProperty ThumbImage_DisableProperty;

        /// <summary>
        /// 缩略图边界
        /// </summary>
        public static readonly DependencyProperty ThumbImage_MarginProperty;

        /// <summary>
        /// 按钮内容边界
        /// </summary>
        public static readonly DependencyProperty Content_MarginProperty;

        /// <summary>
        /// 正常状态背景画刷
        /// </summary>
        public static readonly DependencyProperty Background_NormalProperty;

        /// <summary>
        /// Press状态背景画刷
        /// </summary>
        public static readonly DependencyProperty Background_PressProperty;

        /// <summary>
        /// 悬停状态背景画刷
        /// </summary>
        public static readonly DependencyProperty Background_HoverProperty;

        /// <summary>
        /// 禁用状态背景画刷
        /// </summary>
        public static readonly DependencyProperty Background_DisableProperty;

        /// <summary>
        /// 按钮类型
        /// </summary>
        public static readonly DependencyProperty ShowTypeProperty;

        /// <summary>
        /// Thumb图片
        /// </summary>
        private Image m_Image_Thumb;

        /// <summary>
        /// 按钮内容
        /// </summary>
        private ContentPresenter m_ContentPresent;

        /// <summary>
        /// Runs once per type before first use, so every field below is assigned before any
        /// instance can read or write it.
        /// </summary>
        static QImageButton1()
        {
            // Without this override the control would keep Button's default style, and the lookup
            // of PART_Image_Thumb and PART_ContentPresentrt would find nothing.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(QImageButton1), new FrameworkPropertyMetadata(typeof(QImageButton1)));
            // The field name and the registered name differ, and templates and bindings see only
            // the registered name "CornerRadius". No default is given, so every corner starts at
            // 0.
            CornerRadiusPeoperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(QImageButton1));
            ThumbImage_NoramlProperty = DependencyProperty.Register("ThumbImage_Noraml", typeof(ImageSource), typeof(QImageButton1));
            ThumbImage_PressProperty = DependencyProperty.Register("ThumbImage_Press", typeof(ImageSource), typeof(QImageButton1));
            ThumbImage_HoverProperty = DependencyProperty.Register("ThumbImage_Hover", typeof(ImageSource), typeof(QImageButton1));
            ThumbImage_DisableProperty = DependencyProperty.Register("ThumbImage_Disable", typeof(ImageSource), typeof(QImageButton1));
            // Only left and right are set, for example 5 units on each side of the thumbnail with
            // none above or below, until a caller or style overrides it.
            ThumbImage_MarginProperty = DependencyProperty.Register("ThumbImage_Margin", typeof(Thickness), typeof(QImageButton1), new PropertyMetadata(new Thickness(5, 0, 5, 0)));
            Content_MarginProperty = DependencyProperty.Register("Content_Margin", typeof(Thickness), typeof(QImageButton1), new PropertyMetadata(new Thickness(10, 0, 10, 0)));
            // The image properties carry no default metadata, so each reads as null until set;
            // what a null image draws depends on the template.
            Background_NormalProperty = DependencyProperty.Register("Background_Normal", typeof(ImageSource), typeof(QImageButton1));
            Background_PressProperty = DependencyProperty.Register("Background_Press", typeof(ImageSource), typeof(QImageButton1));
            Background_HoverProperty = DependencyProperty.Register("Background_Hover", typeof(ImageSource), typeof(QImageButton1));
            Background_DisableProperty = DependencyProperty.Register("Background_Disable", typeof(ImageSource), typeof(QImageButton1));
            // The callback only fires when the value really changes, so setting ShowType to
            // ThumbAndContent on a fresh button runs nothing; OnApplyTemplate covers that initial
            // state instead.
            ShowTypeProperty = DependencyProperty.Register("ShowType", typeof(ShowTypes), typeof(QImageButton1), new PropertyMetadata(ShowTypes.ThumbAndContent, ShowTypePropertyChange));

        }

        [Category("QImageButton1")]
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusPeoperty); }
            set { SetValue(CornerRadiusPeoperty, value); }
        }

        [Category("QImageButton1")]
        public ImageSource ThumbImage_Noraml
        {
            get { return (ImageSource)GetValue(ThumbImage_NoramlProperty); }
            set { SetValue(ThumbImage_NoramlProperty, value); }
        }

        [Category("QImageButton1")]
        public ImageSource ThumbImage_Press
        {
            get { return (ImageSource)GetValue(ThumbImage_PressProperty); }
            set { SetValue(ThumbImage_PressProperty, value); }
        }

        [Category("QImageButton1")]
        public ImageSource ThumbImage_Hover
        {
            get { return (ImageSource)GetValue(ThumbImage_HoverProperty); }
            set { SetValue(ThumbImage_HoverProperty, value); }
        }

        [Category("QImageButton1")]
        public ImageSource ThumbImage_Disable
        {
            get { return (ImageSource)GetValue(ThumbImage_DisableProperty); }
            set { SetValue(ThumbImage_DisableProperty, value); }
        }

        [Category("QImageButton1")]
        public Thickness ThumbImage_Margin
        {
            get { return (Thickness)GetValue(ThumbImage_MarginProperty); }
            set { SetValue(ThumbImage_MarginProperty, value); }
        }

        [Category("QImageButton1")]
        public Thickness Content_Margin
        {
            get { return (Thickness)GetValue(Content_MarginProperty); }
            set { SetValue(Content_MarginProperty, value); }
        }

        /// <summary>
        /// The CLR wrapper is spelled Backgrond_Normal but reads and writes the property registered
        /// as Background_Normal. Code uses the wrapper name, while templates use the registered
        /// one; the same holds for the three wrappers below.
        /// </summary>
        [Category("QImageButton1")]
        public ImageSource Backgrond_Normal
        {
            get { return (ImageSource)GetValue(Background_NormalProperty); }
            set { SetValue(Background_NormalProperty, value); }
        }

        [Category("QImageButton1")]
        public ImageSource Backgrond_Press
        {
            get { return (ImageSource)GetValue(Background_PressProperty); }
            set { SetValue(Background_PressProperty, value); }
        }

        [Category("QImageButton1")]
        public ImageSource Backgrond_Hover
        {
            get { return (ImageSource)GetValue(Background_HoverProperty); }
            set { SetValue(Background_HoverProperty, value); }
        }

        [Category("QImageButton1")]
        public ImageSource Backgrond_Disable
        {
            get { return (ImageSource)GetValue(Background_DisableProperty); }
            set { SetValue(Background_DisableProperty, value); }
        }

        [Category("QImageButton1")]
        public ShowTypes ShowType
        {
            get { return (ShowTypes)GetValue(ShowTypeProperty); }
            set { SetValue(ShowTypeProperty, value); }
        }

        /// <summary>
        /// Static because dependency property callbacks are shared by the type; the instance comes
        /// from obj, and the cast guards against being handed any other object.
        /// </summary>
        private static void ShowTypePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var me = obj as QImageButton1;
            if (me != null) me.UpdateShowType();
        }

        public QImageButton1()
        {

        }

        /// <summary>
        /// Re-runs each time a template is applied, so the part fields always point into the
        /// current template rather than a replaced one.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The `as` cast leaves the field null when the part is missing or is not of the
            // expected type, which disables visibility switching instead of throwing.
            m_Image_Thumb = GetTemplateChild("PART_Image_Thumb") as Image;
            m_ContentPresent = GetTemplateChild("PART_ContentPresentrt") as ContentPresenter;
            // Applies a ShowType that was set, for example in markup, before the template existed
            // and whose change callback returned early.
            UpdateShowType();
            base.OnApplyTemplate();
        }

        private void UpdateShowType()
        {
            // Both parts are required; if the template supplies only one, neither is touched and
            // both keep whatever visibility the template gives them.
            if (m_Image_Thumb == null || m_ContentPresent == null) return;
            // A value cast from an undefined number, such as (ShowTypes)3, matches no case and
            // leaves both parts as they were.
            switch (ShowType)
            {
                case ShowTypes.Thumb:
                    m_Image_Thumb.Visibility = Visibility.Visible;
                    // Collapsed rather than Hidden, so the hidden part and its margin take no
                    // layout space.
                    m_ContentPresent.Visibility = Visibility.Collapsed;
                    break;

                case ShowTypes.Content:
                    m_ContentPresent.Visibility = Visibility.Visible;
                    m_Image_Thumb.Visibility = Visibility.Collapsed;
                    break;

                case ShowTypes.ThumbAndContent:
                    m_ContentPresent.Visibility = Visibility.Visible;
                    m_Image_Thumb.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}
