/*
 * Turns one of six fixed durations into its Chinese minutes or hours label for a one-way WPF
 * binding; converting back throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;

namespace MultiPlayBackCommon.ValueConvert
{
    public class TimeSpan2String : IValueConverter
    {
        private Dictionary<TimeSpan, string> m_Index;
        public TimeSpan2String()
        {
            m_Index = new Dictionary<TimeSpan, string>();
            m_Index.Add(TimeSpan.FromMinutes(5), "5分鐘");
            m_Index.Add(TimeSpan.FromMinutes(10), "10分鐘");
            m_Index.Add(TimeSpan.FromMinutes(30),"30分鐘");
            m_Index.Add(TimeSpan.FromHours(1), "1小時");
            m_Index.Add(TimeSpan.FromHours(2), "2小時");
            m_Index.Add(TimeSpan.FromHours(4),"4小時");
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed TimeSpan equal to one of the six keys: 1 hour yields its
            // label, while 15 minutes throws KeyNotFoundException.
            TimeSpan temp = (TimeSpan)value;
            return m_Index[temp];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
