using System;

namespace MultiPlayBackCommon.ValueConvert
{
    /// <summary>布林-Visibility轉換器
    /// 
    /// </summary>
    public class Bool2Visibilty : System.Windows.Data.IValueConverter
    {
        /// <summary>True
        /// 
        /// </summary>
        public System.Windows.Visibility True { get; set; }
        /// <summary>False
        /// 
        /// </summary>
        public System.Windows.Visibility False { get; set; }

        /// <summary>建構式
        /// 
        /// </summary>
        public Bool2Visibilty()
        {
            // By default true maps to Visible and false to Collapsed. Swap the two properties to
            // invert the mapping.
            True = System.Windows.Visibility.Visible;
            False = System.Windows.Visibility.Collapsed;
        }

        /// <summary>轉換
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool. A null value or any other type throws on the
            // unboxing cast.
            return ((bool)value) ? True : False;
        }

        /// <summary>反轉換
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Works one way only. A TwoWay binding through this converter throws here.
            throw new NotSupportedException();
        }
    }
}
