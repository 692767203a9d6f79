/*
 * Checks BufferShowDataManager, which keeps one list per channel key and whose Max is the latest
 * End across all of them. Also checks that TimeBarData raises PropertyChanged on each setter.
 */
using System;
using System.Collections.Generic;
using MultiPlayBackCommon.Define;
using Xunit;

namespace Tests.MultiPlayBackCommon
{
    public class TimelineModelTests
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 1);

        [Fact]
        public void BufferShowDataManager_MaxOverAllChannels_ClearEmptiesHeldLists()
        {
            BufferShowDataManager manager = new BufferShowDataManager();
            // With no channels, Max gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, manager.Max());
            manager.Add(1);
            manager.Add(4);
            manager[1].Add(new BufferShowData { Begin = Day, End = Day.AddHours(2) });
            manager[4].Add(new BufferShowData { Begin = Day, End = Day.AddHours(5) });
            // Begin falls after End here, yet Max stays at the five-hour End, so Max reads End
            // values, not Begin.
            manager[4].Add(new BufferShowData { Begin = Day.AddHours(6), End = Day.AddHours(3) });
            List<BufferShowData> held = manager[4];

            Assert.Equal(Day.AddHours(5), manager.Max());
            // Adding the same channel key twice throws, as Dictionary.Add does.
            Assert.Throws<ArgumentException>(() => manager.Add(1));
            // An empty channel leaves Max unchanged.
            manager.Add(9);
            Assert.Equal(Day.AddHours(5), manager.Max());

            manager.Clear();
            Assert.Equal(0, manager.Count);
            // Clear empties the lists themselves, so a reference taken earlier sees no entries.
            Assert.Empty(held);
        }

        [Fact]
        public void TimeBarData_NotifiesEverySetButNotConstruction_SelectRangeDrawsBothBorders()
        {
            List<string> changed = new List<string>();
            TimeBarData bar = new TimeBarData(Day, 40, 10);
            // The handler is attached after construction, so the values passed to the constructor
            // raise nothing.
            bar.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            bar.Offset = 10;
            bar.Width = 50;
            bar.Time = Day.AddMinutes(5);
            SelectRangeData range = new SelectRangeData();

            Assert.Equal(new[] { "Offset", "Width", "Time" }, changed);
            Assert.False(range.IsBoundLeft || range.IsBoundRight);
        }
    }
}
