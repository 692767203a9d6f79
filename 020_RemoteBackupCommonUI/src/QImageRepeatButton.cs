/*
 * Builds a RepeatButton, which raises Click repeatedly while it is held, that carries the same
 * thumbnail, background, corner radius and display mode properties as the image button. Unlike the
 * image button it has no margin properties, so spacing comes from its template alone. The static
 * constructor registers the properties and selects a default style keyed by this type.
 * OnApplyTemplate finds the two named parts and UpdateShowType toggles their visibility whenever
 * ShowType changes or a template is applied.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace RemoteBackupCommon.UI
{
    /// <summary>
    /// The ShowTypes enum below is nested in this class, so it is a separate type from the image
    /// button's enum with the same name and values.
    /// </summary>
    public class QImageRepeatButton : RepeatButton
    {
        /// <summary>
        /// 按钮类型
        /// </summary>
        public enum ShowTypes
        {
            /// <summary>
            /// The numbers match the image button's enum, but a value of one type cannot be
            /// assigned to the other without a cast.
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
        /// Registration happens once per type; registering the same name twice for one owner type
        /// would throw, which is why it sits in the static constructor.
        /// </summary>
        static QImageRepeatButton()
        {
            // This lets a theme style keyed by QImageRepeatButton supply the template that holds
            // the two named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(QImageRepeatButton), new FrameworkPropertyMetadata(typeof(QImageRepeatButton)));
            // The name "CornerRadius" is what templates and bindings use; the field spelling does
            // not matter to them.
            CornerRadiusPeoperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(QImageRepeatButton));
            ThumbImage_NoramlProperty = DependencyProperty.Register("ThumbImage_Noraml", typeof(ImageSource), typeof(QImageRepeatButton));
            ThumbImage_PressProperty = DependencyProperty.Register("ThumbImage_Press", typeof(ImageSource), typeof(QImageRepeatButton));
            ThumbImage_HoverProperty = DependencyProperty.Register("ThumbImage_Hover", typeof(ImageSource), typeof(QImageRepeatButton));
            ThumbImage_DisableProperty = DependencyProperty.Register("ThumbImage_Disable", typeof(ImageSource), typeof(QImageRepeatButton));
            Background_NormalProperty = DependencyProperty.Register("Background_Normal", typeof(ImageSource), typeof(QImageRepeatButton));
            Background_PressProperty = DependencyProperty.Register("Background_Press", typeof(ImageSource), typeof(QImageRepeatButton));
            Background_HoverProperty = DependencyProperty.Register("Background_Hover", typeof(ImageSource), typeof(QImageRepeatButton));
            Background_DisableProperty = DependencyProperty.Register("Background_Disable", typeof(ImageSource), typeof(QImageRepeatButton));
            // The default ThumbAndContent means a button with no ShowType set shows both the
            // thumbnail and the content.
            ShowTypeProperty = DependencyProperty.Register("ShowType", typeof(ShowTypes), typeof(QImageRepeatButton), new PropertyMetadata(ShowTypes.ThumbAndContent, ShowTypePropertyChange));

        }

        [Category("QImageRepeatButton")]
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusPeoperty); }
            set { SetValue(CornerRadiusPeoperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ImageSource ThumbImage_Noraml
        {
            get { return (ImageSource)GetValue(ThumbImage_NoramlProperty); }
            set { SetValue(ThumbImage_NoramlProperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ImageSource ThumbImage_Press
        {
            get { return (ImageSource)GetValue(ThumbImage_PressProperty); }
            set { SetValue(ThumbImage_PressProperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ImageSource ThumbImage_Hover
        {
            get { return (ImageSource)GetValue(ThumbImage_HoverProperty); }
            set { SetValue(ThumbImage_HoverProperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ImageSource ThumbImage_Disable
        {
            get { return (ImageSource)GetValue(ThumbImage_DisableProperty); }
            set { SetValue(ThumbImage_DisableProperty, value); }
        }

        /// <summary>
        /// This wrapper name lacks a letter compared with the registered name Background_Normal;
        /// both refer to the same stored value.
        /// </summary>
        [Category("QImageRepeatButton")]
        public ImageSource Backgrond_Normal
        {
            get { return (ImageSource)GetValue(Background_NormalProperty); }
            set { SetValue(Background_NormalProperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ImageSource Backgrond_Press
        {
            get { return (ImageSource)GetValue(Background_PressProperty); }
            set { SetValue(Background_PressProperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ImageSource Backgrond_Hover
        {
            get { return (ImageSource)GetValue(Background_HoverProperty); }
            set { SetValue(Background_HoverProperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ImageSource Backgrond_Disable
        {
            get { return (ImageSource)GetValue(Background_DisableProperty); }
            set { SetValue(Background_DisableProperty, value); }
        }

        [Category("QImageRepeatButton")]
        public ShowTypes ShowType
        {
            get { return (ShowTypes)GetValue(ShowTypeProperty); }
            set { SetValue(ShowTypeProperty, value); }
        }

        /// <summary>
        /// Called by WPF when ShowType changes on any instance; before a template is applied the
        /// part fields are null and UpdateShowType returns at once.
        /// </summary>
        private static void ShowTypePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var me = obj as QImageRepeatButton;
            if (me != null) me.UpdateShowType();
        }

        public QImageRepeatButton()
        {

        }

        /// <summary>
        /// Fetches the parts again on each template application, then applies the current ShowType
        /// so an earlier setting is not lost.
        /// </summary>
        public override void OnApplyTemplate()
        {
            m_Image_Thumb = GetTemplateChild("PART_Image_Thumb") as Image;
            // The part name must match the template's x:Name exactly, including its spelling, or
            // the field stays null.
            m_ContentPresent = GetTemplateChild("PART_ContentPresentrt") as ContentPresenter;
            UpdateShowType();
            // The parts are fetched and configured before the base call, so base work that runs
            // later sees the visibility already set.
            base.OnApplyTemplate();
        }

        private void UpdateShowType()
        {
            // Neither part is changed unless both were found, so a template with only an image
            // part keeps its own visibility settings.
            if (m_Image_Thumb == null || m_ContentPresent == null) return;
            // Any value outside the three enum members falls through with no change.
            switch (ShowType)
            {
                case ShowTypes.Thumb:
                    m_Image_Thumb.Visibility = Visibility.Visible;
                    m_ContentPresent.Visibility = Visibility.Collapsed;
                    break;

                case ShowTypes.Content:
                    m_ContentPresent.Visibility = Visibility.Visible;
                    m_Image_Thumb.Visibility = Visibility.Collapsed;
                    break;

                // Both parts visible is also what a button with no ShowType set gets, since that
                // is the registered default.
                case ShowTypes.ThumbAndContent:
                    m_ContentPresent.Visibility = Visibility.Visible;
                    m_Image_Thumb.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}
