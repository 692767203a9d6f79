/*
 * A RepeatButton, so Click is raised again and again while it is held down. It is restyled through
 * a style keyed by its own type and given a corner radius plus a thumbnail image and a background
 * image for each of the normal, pressed, hover and disabled states. ShowType decides whether the
 * template's thumbnail Image, its ContentPresenter or both are visible. OnApplyTemplate finds the
 * two parts by name and applies the current value, and the registered callback reapplies it on
 * each later change. Unlike QImageButton1, it has no margin properties.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace MultiPlayBackCommon.UI
{
    public class QImageRepeatButton : RepeatButton
    {
        /// <summary>
        /// A separate enum from QImageButton1.ShowTypes with the same members; a value of one can't
        /// be assigned to the other without a cast.
        /// </summary>
        public enum ShowTypes
        {
            Thumb, //缩略图
            Content, //按钮文字
            ThumbAndContent //缩略图和按钮文件
        }

        /// <summary>
        /// Identifiers assigned once in the static constructor; the name string passed to Register,
        /// not the field name, is what XAML and bindings refer to.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusPeoperty;

        public static readonly DependencyProperty ThumbImage_NoramlProperty;
        public static readonly DependencyProperty ThumbImage_PressProperty;
        public static readonly DependencyProperty ThumbImage_HoverProperty;
        public static readonly DependencyProperty ThumbImage_DisableProperty;

        public static readonly DependencyProperty Background_NormalProperty;
        public static readonly DependencyProperty Background_PressProperty;
        public static readonly DependencyProperty Background_HoverProperty;
        public static readonly DependencyProperty Background_DisableProperty;

        /// <summary>
        /// 控件显示类型。
        /// </summary>
        public static readonly DependencyProperty ShowTypeProperty;

        /// <summary>
        /// Runs once before the type is first used. Names only need to be unique per owner type, so
        /// reusing CornerRadius or ShowType from QImageButton1 does not clash.
        /// </summary>
        static QImageRepeatButton()
        {
            // Makes WPF look for a style keyed by typeof(QImageRepeatButton); that style has to
            // provide the template with the PART_ names read in OnApplyTemplate.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(QImageRepeatButton),
                new FrameworkPropertyMetadata(typeof(QImageRepeatButton)));

            // Registered without metadata, so the corner radius is zero and every image below is
            // null until set.
            CornerRadiusPeoperty = DependencyProperty.Register("CornerRadius",
                typeof(CornerRadius), typeof(QImageRepeatButton));

            ThumbImage_NoramlProperty = DependencyProperty.Register("ThumbImage_Noraml",
                typeof(ImageSource), typeof(QImageRepeatButton));
            ThumbImage_PressProperty = DependencyProperty.Register("ThumbImage_Press",
                typeof(ImageSource), typeof(QImageRepeatButton));
            ThumbImage_HoverProperty = DependencyProperty.Register("ThumbImage_Hover",
                typeof(ImageSource), typeof(QImageRepeatButton));
            ThumbImage_DisableProperty = DependencyProperty.Register("ThumbImage_Disable",
                typeof(ImageSource), typeof(QImageRepeatButton));

            Background_NormalProperty = DependencyProperty.Register("Background_Normal",
                typeof(ImageSource), typeof(QImageRepeatButton));
            Background_PressProperty = DependencyProperty.Register("Background_Press",
                typeof(ImageSource), typeof(QImageRepeatButton));
            Background_HoverProperty = DependencyProperty.Register("Background_Hover",
                typeof(ImageSource), typeof(QImageRepeatButton));
            Background_DisableProperty = DependencyProperty.Register("Background_Disable",
                typeof(ImageSource), typeof(QImageRepeatButton));

            // ThumbAndContent by default. The callback is needed because XAML, styles and bindings
            // change the value without calling the ShowType setter.
            ShowTypeProperty = DependencyProperty.Register("ShowType",
                typeof(ShowTypes), typeof(QImageRepeatButton), new PropertyMetadata(ShowTypes.ThumbAndContent, new PropertyChangedCallback(ShowTypePropertyChange)));
        }

        [Category("QImageRepeatButton")]
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)this.GetValue(CornerRadiusPeoperty);
            }
            set
            {
                this.SetValue(CornerRadiusPeoperty, value);
            }
        }

        #region "ThumbImage"
        [Category("QImageRepeatButton")]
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

        [Category("QImageRepeatButton")]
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

        [Category("QImageRepeatButton")]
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

        [Category("QImageRepeatButton")]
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
        #endregion

        #region "Background"

        [Category("QImageRepeatButton")]
        public ImageSource Backgrond_Normal
        {
            get
            {
                // Backs the property registered as Background_Normal; in code the wrapper is
                // reached as Backgrond_Normal.
                return (ImageSource)this.GetValue(Background_NormalProperty);
            }
            set
            {
                this.SetValue(Background_NormalProperty, value);
            }
        }

        [Category("QImageRepeatButton")]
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

        [Category("QImageRepeatButton")]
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

        [Category("QImageRepeatButton")]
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
        [Category("QImageRepeatButton")]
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
        /// obj is the control whose ShowType changed. The as cast gives null for any other type,
        /// and then nothing is done.
        /// </summary>
        private static void ShowTypePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            QImageRepeatButton btn = obj as QImageRepeatButton;
            if (btn != null)
            {
                btn.UpdateShowType();
            }
        }


        /// <summary>
        /// Null until OnApplyTemplate runs and finds the parts. While either is null, ShowType
        /// changes are stored but not shown.
        /// </summary>
        private Image m_Image_Thumb = null;
        private ContentPresenter m_ContentPresent = null;

        public override void OnApplyTemplate()
        {
            // A missing or differently typed part leaves its field null, and then UpdateShowType
            // never changes any visibility.
            m_Image_Thumb = GetTemplateChild("PART_Image_Thumb") as Image;
            m_ContentPresent = this.GetTemplateChild("PART_ContentPresentrt") as ContentPresenter;
            // Picks up a ShowType set before the template was applied. For instance, ShowType =
            // Content set in XAML does nothing at first because the fields are null; this call
            // then collapses the thumbnail.
            UpdateShowType();
            base.OnApplyTemplate();
        }

        private void UpdateShowType()
        {
            if (m_Image_Thumb != null && m_ContentPresent != null)
            {
                // Only the three enum values are handled; any other value cast into ShowTypes
                // leaves both visibilities as they were.
                switch (this.ShowType)
                {
                    case ShowTypes.Content:
                        {
                            this.m_ContentPresent.Visibility = Visibility.Visible;
                            this.m_Image_Thumb.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case ShowTypes.Thumb:
                        {
                            // Collapsed, not Hidden, so the content presenter takes no layout
                            // space.
                            this.m_ContentPresent.Visibility = Visibility.Collapsed;
                            this.m_Image_Thumb.Visibility = Visibility.Visible;
                        }
                        break;
                    case ShowTypes.ThumbAndContent:
                        {
                            // Both parts are made visible again, so switching back from Thumb or
                            // Content restores whichever part was collapsed.
                            this.m_ContentPresent.Visibility = Visibility.Visible;
                            this.m_Image_Thumb.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
        }
    }
}
