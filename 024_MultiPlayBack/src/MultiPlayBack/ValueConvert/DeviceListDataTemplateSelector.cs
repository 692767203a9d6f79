/*
 * Two WPF helpers for the device list: a template selector that picks the Camera template for
 * items with no sub-entries and the Record template otherwise, and a Freezable that holds one
 * bindable Data value.
 */
using System.Windows;
using System.Windows.Controls;
using MultiPlayBack.Define;

namespace MultiPlayBack.ValueConvert
{
    public class DeviceListDataTemplateSelector : DataTemplateSelector
    {
        public System.Windows.DataTemplate Record
        {
            get;
            set;
        }
        public System.Windows.DataTemplate Camera
        {
            get;
            set;
        }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item casts to null and falls through to the base selector, which returns no
            // template by default.
            IPDeviceItem data = (IPDeviceItem)item;
            if (data != null)
            {
                if (data.SubList.Count == 0)
                {
                    return Camera;
                }
                else
                {
                    return Record;
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable

        /// <summary>
        /// Freezable requires this override so that copies and clones produce a new proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
