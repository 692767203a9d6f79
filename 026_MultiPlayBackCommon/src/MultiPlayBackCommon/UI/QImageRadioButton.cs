/*
 * A RadioButton restyled through a style keyed by its own type. It adds dependency properties for
 * the background image to show when checked, when unchecked and when disabled, and for the corner
 * radius. The class only stores these values; nothing in it picks among them by state.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace MultiPlayBackCommon.UI
{
    public class QImageRadioButton : RadioButton
    {
        public static readonly DependencyProperty CornerRadiusPeoperty;
        public static readonly DependencyProperty Background_TrueProperty;
        public static readonly DependencyProperty Background_FalseProperty;
        public static readonly DependencyProperty Background_DisableProperty;

        static QImageRadioButton()
        {
            // Points WPF at a style keyed by typeof(QImageRadioButton) instead of RadioButton's
            // own, so the template must come from there.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(QImageRadioButton),
                new FrameworkPropertyMetadata(typeof(QImageRadioButton)));

            // None of these registrations supplies metadata, so each value starts at its type's
            // default: null images and a CornerRadius of zero on every corner.
            CornerRadiusPeoperty = DependencyProperty.Register("CornerRadius",
                typeof(CornerRadius), typeof(QImageRadioButton));
            Background_TrueProperty = DependencyProperty.Register("Background_True",
                typeof(ImageSource), typeof(QImageRadioButton));
            Background_FalseProperty = DependencyProperty.Register("Background_False",
                typeof(ImageSource), typeof(QImageRadioButton));
            Background_DisableProperty = DependencyProperty.Register("Background_Disable",
                typeof(ImageSource), typeof(QImageRadioButton));
        }

        //按钮的选中状态背景
        [Category("QImageRadioButton")]
        public ImageSource Background_True
        {
            get
            {
                // Like the other wrappers, this only forwards to GetValue. XAML and bindings set
                // the dependency property directly, so logic added to a wrapper would not run for
                // them.
                return (ImageSource)this.GetValue(Background_TrueProperty);
            }
            set
            {
                this.SetValue(Background_TrueProperty, value);
            }
        }
        //按钮的非选中状态背景
        [Category("QImageRadioButton")]
        public ImageSource Background_False
        {
            get
            {
                return (ImageSource)this.GetValue(Background_FalseProperty);
            }
            set
            {
                this.SetValue(Background_FalseProperty, value);
            }
        }
        //按钮的禁用状态背景
        [Category("QImageRadioButton")]
        public ImageSource Background_Disable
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

        //边缘圆角
        [Category("QImageRadioButton")]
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
    }
}
