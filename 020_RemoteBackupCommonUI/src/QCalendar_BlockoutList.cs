using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace RemoteBackupCommon.UI
{
    /// <summary>
    /// The blocked dates of one QCalendar. Every change reapplies the calendar's BlockoutMode to
    /// its cells.
    /// </summary>
    public class QCalendar_BlockoutList : ObservableCollection<DateTime>
    {
        private QCalendar m_Calendar;

        /// <param name="calendar">The calendar whose cells the list blocks.</param>
        public QCalendar_BlockoutList(QCalendar calendar)
        {
            m_Calendar = calendar;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            m_Calendar.UpdateBlockoutMode();
        }
    }
}
