/*
 * Maps six fixed display durations, from 5 minutes to 4 hours, to list positions 0 to 5 and back,
 * as a WPF binding converter. Two static dictionaries hold the same pairs in opposite directions,
 * so a pair added to one needs its twin in the other.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;


namespace MultiPlayBackCommon.ValueConvert
{
    public class ShowDuration2Int : IValueConverter
    {
        public static Dictionary<int, TimeSpan> ShowTimeSpan { get; set; }
        public static Dictionary<TimeSpan, int> Index { get; set; }
        static ShowDuration2Int()
        {
            ShowTimeSpan = new Dictionary<int, TimeSpan>();
            ShowTimeSpan.Add(0, TimeSpan.FromMinutes(5));
            ShowTimeSpan.Add(1, TimeSpan.FromMinutes(10));
            ShowTimeSpan.Add(2, TimeSpan.FromMinutes(30));
            ShowTimeSpan.Add(3, TimeSpan.FromHours(1));
            ShowTimeSpan.Add(4, TimeSpan.FromHours(2));
            ShowTimeSpan.Add(5, TimeSpan.FromHours(4));

            Index = new Dictionary<TimeSpan, int>();
            Index.Add(TimeSpan.FromMinutes(5), 0);
            Index.Add(TimeSpan.FromMinutes(10),1);
            Index.Add(TimeSpan.FromMinutes(30),2);
            Index.Add(TimeSpan.FromHours(1), 3);
            Index.Add(TimeSpan.FromHours(2), 4);
            Index.Add(TimeSpan.FromHours(4),5);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the six listed TimeSpan values convert: 1 hour gives 3, while 15 minutes throws
            // KeyNotFoundException.
            TimeSpan temp =(TimeSpan) value;
            return Index[temp];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double; the cast to int truncates it, so 2.7 gives index 2
            // and 30 minutes.
            double temp =(double) value;
            return ShowTimeSpan[(int)temp];
        }
    }
}
