/*
 * A Button whose look comes from a style keyed by its own type. It has dependency properties for a
 * corner radius, a thumbnail image and a background image for each of the normal, pressed, hover
 * and disabled states, and margins for the thumbnail and the content. Its one piece of behaviour
 * is ShowType: after the template is applied, the control finds the thumbnail Image and the
 * ContentPresenter by part name and collapses or shows each of them to match ShowType. A change to
 * ShowType reaches the parts through the registered callback, and OnApplyTemplate applies whatever
 * value was set before the template existed.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace MultiPlayBackCommon.UI
{
    /// <summary>
    /// 自定义按钮控件。
    /// </summary>
    public class QImageButton1 : Button
    {
        /// <summary>
        /// Chooses which template parts UpdateShowType keeps visible: only the thumbnail, only the
        /// content, or both.
        /// </summary>
        public enum ShowTypes
        {
            Thumb, //缩略图
            Content, //按钮文字
            ThumbAndContent //缩略图和按钮文件
        }

        /// <summary>
        /// Each identifier is assigned once in the static constructor; the name string passed to
        /// Register, not the field name, is what XAML and bindings refer to.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusPeoperty;

        public static readonly DependencyProperty ThumbImage_NoramlProperty;
        public static readonly DependencyProperty ThumbImage_PressProperty;
        public static readonly DependencyProperty ThumbImage_HoverProperty;
        public static readonly DependencyProperty ThumbImage_DisableProperty;
        public static readonly DependencyProperty ThumbImage_MarginProperty;
        public static readonly DependencyProperty Content_MarginProperty;

        public static readonly DependencyProperty Background_NormalProperty;
        public static readonly DependencyProperty Background_PressProperty;
        public static readonly DependencyProperty Background_HoverProperty;
        public static readonly DependencyProperty Background_DisableProperty;

        /// <summary>
        /// 控件显示类型。
        /// </summary>
        public static readonly DependencyProperty ShowTypeProperty;

        /// <summary>
        /// Runs once per type before first use. Registering the same name twice on the same owner
        /// type throws, so a new property needs a new name here.
        /// </summary>
        static QImageButton1()
        {
            // Without this override the control would take Button's default style. With it, WPF
            // looks for a style whose key is typeof(QImageButton1), and that style has to supply
            // the PART_ template parts read in OnApplyTemplate.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(QImageButton1),
                new FrameworkPropertyMetadata(typeof(QImageButton1)));

            CornerRadiusPeoperty = DependencyProperty.Register("CornerRadius",
                typeof(CornerRadius), typeof(QImageButton1));

            ThumbImage_NoramlProperty = DependencyProperty.Register("ThumbImage_Noraml",
                typeof(ImageSource), typeof(QImageButton1));
            ThumbImage_PressProperty = DependencyProperty.Register("ThumbImage_Press",
                typeof(ImageSource), typeof(QImageButton1));
            ThumbImage_HoverProperty = DependencyProperty.Register("ThumbImage_Hover",
                typeof(ImageSource), typeof(QImageButton1));
            ThumbImage_DisableProperty = DependencyProperty.Register("ThumbImage_Disable",
                typeof(ImageSource), typeof(QImageButton1));
            // Thickness(5, 0, 5, 0) means 5 units on the left and right and none above or below.
            ThumbImage_MarginProperty = DependencyProperty.Register("ThumbImage_Margin",
                typeof(Thickness), typeof(QImageButton1), new PropertyMetadata(new Thickness(5, 0, 5, 0)));

            // The default leaves 10 units on the left and right of the content and none above or
            // below.
            Content_MarginProperty = DependencyProperty.Register("Content_Margin",
                typeof(Thickness), typeof(QImageButton1), new PropertyMetadata(new Thickness(10, 0, 10, 0)));

            Background_NormalProperty = DependencyProperty.Register("Background_Normal",
                typeof(ImageSource), typeof(QImageButton1));
            Background_PressProperty = DependencyProperty.Register("Background_Press",
                typeof(ImageSource), typeof(QImageButton1));
            Background_HoverProperty = DependencyProperty.Register("Background_Hover",
                typeof(ImageSource), typeof(QImageButton1));
            Background_DisableProperty = DependencyProperty.Register("Background_Disable",
                typeof(ImageSource), typeof(QImageButton1));

            // Defaults to ThumbAndContent, so both parts show unless told otherwise. The callback
            // is what lets a change made from XAML, a style or a binding take effect, because
            // those set the value without going through the ShowType wrapper.
            ShowTypeProperty = DependencyProperty.Register("ShowType",
                typeof(ShowTypes), typeof(QImageButton1), new PropertyMetadata(ShowTypes.ThumbAndContent, new PropertyChangedCallback(ShowTypePropertyChange)));
        }

        //控件边缘圆角
        [Category("QImageButton1")]
        public CornerRadius CornerRadius
        {
            get
            {
                // The Category attribute groups these properties under one heading in a designer's
                // property grid. The wrappers only forward to GetValue and SetValue, so extra
                // logic placed in them would be skipped by XAML and bindings.
                return (CornerRadius)this.GetValue(CornerRadiusPeoperty);
            }
            set
            {
                this.SetValue(CornerRadiusPeoperty, value);
            }
        }

        #region "ThumbImage"
        //正常显示时的缩略图。
        [Category("QImageButton1")]
        public ImageSource ThumbImage_Noraml
        {
            get
            {
                return (ImageSource)this.GetValue(ThumbImage_NoramlProperty);
            }
            set
            {
                this.SetValue(ThumbImage_NoramlProperty, value);
            }
        }

        //按下时的缩略图。
        [Category("QImageButton1")]
        public ImageSource ThumbImage_Press
        {
            get
            {
                return (ImageSource)this.GetValue(ThumbImage_PressProperty);
            }
            set
            {
                this.SetValue(ThumbImage_PressProperty, value);
            }
        }

        //悬浮时的缩略图。
        [Category("QImageButton1")]
        public ImageSource ThumbImage_Hover
        {
            get
            {
                return (ImageSource)this.GetValue(ThumbImage_HoverProperty);
            }
            set
            {
                this.SetValue(ThumbImage_HoverProperty, value);
            }
        }

        //禁用时的缩略图。
        [Category("QImageButton1")]
        public ImageSource ThumbImage_Disable
        {
            get
            {
                return (ImageSource)this.GetValue(ThumbImage_DisableProperty);
            }
            set
            {
                this.SetValue(ThumbImage_DisableProperty, value);
            }
        }

        //缩略图和边缘的距离。
        [Category("QImageButton1")]
        public Thickness ThumbImage_Margin
        {
            get
            {
                return (Thickness)this.GetValue(ThumbImage_MarginProperty);
            }
            set
            {
                this.SetValue(ThumbImage_MarginProperty, value);
            }
        }

        // 内容的边距。
        [Category("QImageButton1")]
        public Thickness Content_Margin
        {
            get
            {
                return (Thickness)this.GetValue(Content_MarginProperty);
            }
            set
            {
                this.SetValue(Content_MarginProperty, value);
            }
        }
        #endregion

        #region "Background"

        //背景色
        [Category("QImageButton1")]
        public ImageSource Backgrond_Normal
        {
            get
            {
                // Reads the value registered as Background_Normal; the wrapper itself is spelled
                // Backgrond_Normal, and code must use that spelling.
                return (ImageSource)this.GetValue(Background_NormalProperty);
            }
            set
            {
                this.SetValue(Background_NormalProperty, value);
            }
        }

        //按下时的背景色
        [Category("QImageButton1")]
        public ImageSource Backgrond_Press
        {
            get
            {
                return (ImageSource)this.GetValue(Background_PressProperty);
            }
            set
            {
                this.SetValue(Background_PressProperty, value);
            }
        }

        //悬浮时的背景色。
        [Category("QImageButton1")]
        public ImageSource Backgrond_Hover
        {
            get
            {
                return (ImageSource)this.GetValue(Background_HoverProperty);
            }
            set
            {
                this.SetValue(Background_HoverProperty, value);
            }
        }

        //禁用时的背景色。
        [Category("QImageButton1")]
        public ImageSource Backgrond_Disable
        {
            get
            {
                return (ImageSource)this.GetValue(Background_DisableProperty);
            }
            set
            {
                this.SetValue(Background_DisableProperty, value);
            }
        }

        #endregion

        /// <summary>
       /// 显示类型.
       /// </summary>
        [Category("QImageButton1")]
        public ShowTypes ShowType
        {
            get
            {
                return (ShowTypes)this.GetValue(ShowTypeProperty);
            }
            set
            {
                this.SetValue(ShowTypeProperty, value);
            }
        }

        /// <summary>
        /// Static because PropertyMetadata takes a static callback. obj is the control whose value
        /// changed, so the cast recovers the instance.
        /// </summary>
        private static void ShowTypePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            QImageButton1 btn = obj as QImageButton1;
            if (btn != null)
            {
                btn.UpdateShowType();
            }
        }

        /// <summary>
        /// These stay null until OnApplyTemplate finds the template parts, and UpdateShowType does
        /// nothing while either one is null.
        /// </summary>
        private Image m_Image_Thumb = null;
        private ContentPresenter m_ContentPresent = null;

        public override void OnApplyTemplate()
        {
            // GetTemplateChild returns null when no element of that name exists, and as returns
            // null when the element has another type. So a template lacking either part leaves
            // ShowType without effect.
            m_Image_Thumb = GetTemplateChild("PART_Image_Thumb") as Image;
            m_ContentPresent = this.GetTemplateChild("PART_ContentPresentrt") as ContentPresenter;
            // Applies a ShowType set before the template existed. For example, ShowType = Thumb
            // set in XAML runs the callback while both fields are still null, which changes
            // nothing; this call then collapses the content presenter.
            UpdateShowType();
            base.OnApplyTemplate();
        }

        private void UpdateShowType()
        {
            // Both parts are needed because every case sets both visibilities.
            if (m_Image_Thumb != null && m_ContentPresent != null)
            {
                switch (this.ShowType)
                {
                    case ShowTypes.Content:
                        {
                            this.m_ContentPresent.Visibility = Visibility.Visible;
                            // Collapsed rather than Hidden, so the thumbnail takes no layout
                            // space.
                            this.m_Image_Thumb.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case ShowTypes.Thumb:
                        {
                            this.m_ContentPresent.Visibility = Visibility.Collapsed;
                            this.m_Image_Thumb.Visibility = Visibility.Visible;
                        }
                        break;
                    case ShowTypes.ThumbAndContent:
                        {
                            this.m_ContentPresent.Visibility = Visibility.Visible;
                            this.m_Image_Thumb.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
        }
    }
}
