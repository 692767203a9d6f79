/*
 * Chooses a row style from an export item's state, mapping each of the three states to the style
 * property of the same name.
 */
using System.Windows;
using System.Windows.Controls;
using MultiPlayBack.Define;

namespace MultiPlayBack.ValueConvert
{
    public class SelectDeviceContainSelect : StyleSelector
    {
        /// <summary>
        /// Kept between calls, so an item that is not an IPDeviceItemExport gets the style chosen
        /// for the previous item, or null before any item has matched.
        /// </summary>
        private Style style;
        public Style NoPermessionBuckup { get; set; }
        public Style NoRecordData { get; set; }
        public Style OK { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            IPDeviceItemExport data = item as IPDeviceItemExport;
            if (data != null)
            {
                switch (data.StateType)
                {
                    case IPDeviceItemExport.StateTypes.NoPermessionBuckup:
                        style = NoPermessionBuckup;
                        break;
                    case IPDeviceItemExport.StateTypes.NoRecordData:
                        style = NoRecordData;
                        break;
                    case IPDeviceItemExport.StateTypes.OK:
                        style = OK;
                        break;
                    // Reached only for values outside the three named states.
                    default:
                        style = base.SelectStyle(item, container);
                        break;
                }
            }
            return style;
        }
    }
}
