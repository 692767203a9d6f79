using System.Windows;
using System.Windows.Controls;

namespace RemoteBackupCommon.UI
{
    /// <summary>
    /// One cell of QCalendar: a day or a month, bound to its date through DataContext. The cell
    /// style (ItemContainStyle) shows the selected and today states through IsSelected and IsToday.
    /// </summary>
    public class QCalendarItem : ContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(QCalendarItem));

        public static readonly DependencyProperty IsTodayProperty =
            DependencyProperty.Register("IsToday", typeof(bool), typeof(QCalendarItem));

        /// <summary>
        /// Whether the cell is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Whether the cell holds today's date.
        /// </summary>
        public bool IsToday
        {
            get { return (bool)GetValue(IsTodayProperty); }
            set { SetValue(IsTodayProperty, value); }
        }
    }
}
