/*
 * Provides three one-way WPF binding converters: one maps an integer to an image picked from a
 * list, one maps a bool to a brush and one maps a bool to a Visibility. Each exposes its output
 * values as properties that can be set from XAML. ConvertBack always throws
 * NotImplementedException, so bindings using these converters must not write back to the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;

namespace EventMonitorCommon.Convert
{
    public class Int2ImageSource : IValueConverter
    {
        public List<ImageSource> ImageList { get; set; }
        public int Offset { get; set; }
        public Int2ImageSource()
        {
            Offset = 1;
            ImageList = new List<ImageSource>();
        }             

        #region IValueConverter Members

        /// <summary>
        /// Subtracts Offset to index ImageList. With the default Offset of 1 and three images, 1
        /// gives ImageList[0] and 3 gives ImageList[2], while 0 or 4 give null. value must be a
        /// boxed int, otherwise the unboxing cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int index = (int)value;
            if (index < Offset) return null;
            if (index - Offset >= ImageList.Count) return null;
            return ImageList[index - Offset];
           
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    public class Bool2Brush : IValueConverter
    {
        public Brush True { get; set; }
        public Brush False { get; set; }
        public Bool2Brush()
        {
            False = Brushes.Red;
            True = Brushes.Green;
        }
        #region IValueConverter Members

        /// <summary>
        /// value must be a boxed bool; true gives the True brush, green by default, and false gives
        /// the False brush, red by default.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value) return True;
            else return False;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    public class Bool2Visibility : IValueConverter
    {
        public Visibility True { get; set; }
        public Visibility False { get; set; }
        public Bool2Visibility()
        {
            False = Visibility.Collapsed;
            True = Visibility.Visible;
        }
        #region IValueConverter Members

        /// <summary>
        /// The default mapping is true to Visible and false to Collapsed, so a hidden element takes
        /// no layout space.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((bool)value) ? True : False;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

}
