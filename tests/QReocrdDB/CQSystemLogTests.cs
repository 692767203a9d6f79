/*
 * Checks `CQSystemLog` against a temporary file: entries added in one batch can be read back by
 * time range and in full. It also checks that calls on a never-opened log return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QSystemLog.DB;
using QSystemLog.DB.Define;
using Xunit;

namespace Tests.QReocrdDB
{
    public class CQSystemLogTests
    {
        [Fact]
        public void AddLog_ThenGetLogByTimeRange()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            CQSystemLog log = new CQSystemLog();
            try
            {
                Assert.True(log.Open(file));
                DateTime t = new DateTime(2024, 1, 5, 8, 30, 0);
                // The later entry is inserted first, so the full read below checks ordering rather
                // than insertion order.
                Assert.True(log.AddLog(new List<CQSystemLogData>
                {
                    new CQSystemLogData { Level = CQSystemLogData.Levels.Remote_Op, Time = t.AddHours(1), Name = "admin", Channel = 2, Url = "rtsp://127.0.0.1/ch2", OperatorIP = "127.0.0.1", DeviceKey = 7, StreamKey = 3, Info = "Record start" },
                    new CQSystemLogData { Level = CQSystemLogData.Levels.SystemAutoProduce, Time = t, Name = "", Info = "Disk full" },
                }));

                // The window from t+30 min to t+2 h contains only the entry at t+1 h. The entry at
                // t falls outside it.
                Assert.True(log.GetLog(t.AddMinutes(30), t.AddHours(2), out List<CQSystemLogData> range));
                CQSystemLogData only = Assert.Single(range);
                Assert.Equal(new object[] { CQSystemLogData.Levels.Remote_Op, t.AddHours(1), "admin", 2, "127.0.0.1", 7, 3, "Record start" },
                    new object[] { only.Level, only.Time, only.Name, only.Channel, only.OperatorIP, only.DeviceKey, only.StreamKey, only.Info });

                Assert.True(log.GetLog(out List<CQSystemLogData> all));
                // The unfiltered read returns the t entry ("Disk full") before the t+1 h entry
                // ("Record start"), despite the insertion order.
                Assert.Equal(new[] { "Disk full", "Record start" }, all.ConvertAll(d => d.Info));
            }
            finally
            {
                log.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void UnopenedDatabase_FailsCleanly()
        {
            // This log is never opened, so both calls must return false.
            CQSystemLog log = new CQSystemLog();
            Assert.False(log.AddLog(new List<CQSystemLogData> { new CQSystemLogData() }));
            Assert.False(log.GetLog(out List<CQSystemLogData> data));
            // Even on failure, the out list is empty rather than null.
            Assert.Empty(data);
        }
    }
}
