/*
 * These tests run the event monitor's DataBase reads on MariaDB. They cover new events from
 * av_status_log, the three event_monitor_setting values, live connection data, IO-mapping presets,
 * the OCX show flag and live schedules. Rows for devices 9111–9113 are written directly through
 * MySQL_DataAccess. Dispose deletes them and resets the settings, and the constructor calls Init
 * and then Dispose so each test starts from that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccessLibrary;
using EventMonitorCommon.DB;
using EventMonitorCommon.Define;
using Xunit;

namespace Tests.EventMonitorCommon
{
    /// <summary>
    /// The event monitor's database reads on MariaDB (rows of device 9111..9113, cleaned up).
    /// </summary>
    public class DataBaseTests : IDisposable
    {
        private readonly MySQL_DataAccess m_Da = new MySQL_DataAccess();
        private readonly DataBase m_DB = new DataBase();

        public DataBaseTests()
        {
            // Init takes two addresses and runs before any read.
            m_DB.Init("127.0.0.1", "127.0.0.1");
            Dispose();
        }

        public void Dispose()
        {
            m_Da.UpdateBatchInfoData(new List<string>
            {
                "DELETE FROM av_status_log WHERE device_id BETWEEN 9111 AND 9113",
                "DELETE FROM avmediaserver WHERE DeviceId BETWEEN 9111 AND 9113",
                "DELETE FROM iomapping WHERE target_device_id BETWEEN 9111 AND 9113",
                "DELETE FROM event_live_device WHERE device_id BETWEEN 9111 AND 9113",
                "DELETE FROM event_live_schedule WHERE device_id BETWEEN 9111 AND 9113",
                "REPLACE INTO event_monitor_setting VALUES ('MaxShowEventDuration', '10'), ('EventLimit', '0'), ('SnapShotFolder', '')",
            });
        }

        /// <summary>
        /// This returns the new rowid. Each row gets event type 2, media path
        /// /snap/&lt;device&gt;.jpg and area Lobby, and isEvent defaults to 1.
        /// </summary>
        private int AddEvent(int device, string time, int isEvent = 1)
        {
            return m_Da.AddInfoData("INSERT INTO av_status_log (device_id, device_name, status_time, is_event, event_type_id, media_path, area_name) VALUES ("
                + device + ", 'Gate " + device + "', '" + time + "', " + isEvent + ", 2, '/snap/" + device + ".jpg', 'Lobby')");
        }

        [Fact]
        public void NewEventsAfterARowComeOldestFirstAndSettingsComeBack()
        {
            int first = AddEvent(9111, "2026-01-02 03:04:05");
            int second = AddEvent(9112, "2026-01-02 03:05:00");
            int third = AddEvent(9113, "2026-01-02 03:06:00");
            // This last row has is_event 0, so none of the event reads return it.
            AddEvent(9113, "2026-01-02 03:07:00", 0);

            List<EventData> events = new List<EventData>();
            // Rows after first, up to 2, come back oldest first: second, then third. DeviceName,
            // EventTypeID, DBTime and SnapshotPath are mapped from the row.
            m_DB.GetNewEvent(ref events, first, 2);
            Assert.Equal(new long[] { second, third }, events.Select(e => e.Rowid));
            Assert.Equal(9113, events[1].DeviceID);
            Assert.Equal("Gate 9113", events[1].DeviceName);
            Assert.Equal(2, events[1].EventTypeID);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 6, 0), events[1].DBTime);
            Assert.Equal("/snap/9113.jpg", events[1].SnapshotPath);

            List<EventData> newest = new List<EventData>();
            // With only a count of 1, the newest event row is returned. That is third, not the
            // later is_event 0 row.
            m_DB.GetNewEvent(ref newest, 1);
            Assert.Equal(third, newest.Single().Rowid);
            m_DB.GetGoogleMapData(newest[0]);
            Assert.Equal("Lobby", newest[0].Area.Name);

            // MaxShowEventDuration is read as minutes, so '90' becomes TimeSpan.FromMinutes(90).
            // EventLimit '2' becomes 2.
            m_Da.UpdateInfoData("REPLACE INTO event_monitor_setting VALUES ('MaxShowEventDuration', '90'), ('EventLimit', '2'), ('SnapShotFolder', '/tmp/em')");
            TimeSpan duration;
            int limit;
            string folder;
            Assert.True(m_DB.GetMaxShowEventDuration(out duration, out limit));
            Assert.True(m_DB.GetSnapShotFolder(out folder));
            Assert.Equal(TimeSpan.FromMinutes(90), duration);
            Assert.Equal(2, limit);
            Assert.Equal("/tmp/em", folder);
        }

        [Fact]
        public void TwoEventsWithinOneRefreshAreNotFetchedAgain()
        {
            int seen = AddEvent(9111, "2026-01-02 03:04:05");
            AddEvent(9112, "2026-01-02 03:05:00");
            AddEvent(9113, "2026-01-02 03:06:00");
            List<EventData> shown = new List<EventData>();
            List<EventData> events = new List<EventData>();
            m_DB.GetNewEvent(ref events, seen, 20);
            // The screen's rule: each new event goes to the top of the list, the top one is the last row seen.
            events.ForEach(e => shown.Insert(0, e));
            events.Clear();
            // Nothing has a rowid above third, so the second fetch is empty.
            m_DB.GetNewEvent(ref events, shown[0].Rowid, 20);
            Assert.Empty(events);
        }

        [Fact]
        public void LiveDataPresetAndLiveScheduleOfADevice()
        {
            m_Da.UpdateBatchInfoData(new List<string>
            {
                "INSERT INTO avmediaserver (DeviceId, SourceIp, SourcePort, SourceCh, SourceUserId, SourceUserPw, MjpegResolution, IsProfileCamera) VALUES (9111, '127.0.0.1', 8080, '/ch2', 'op', 'pw', '640x480', 1)",
                "INSERT INTO iomapping (source_device_id, target_device_id, preset_id) VALUES (5, 9111, 7)",
                "INSERT INTO event_live_device (device_id, is_show) VALUES (9112, 0)",
                "INSERT INTO event_live_schedule (device_id, day_of_week, schedule) VALUES (9111, 3, '1,0,1')",
            });
            EventData data = new EventData { DeviceID = 9111 };
            // SourceCh '/ch2' becomes Channel 2 and IsProfileCamera 1 becomes true. Device 9113
            // has no avmediaserver row, so the read returns false.
            Assert.True(m_DB.GetLiveData(data));
            Assert.Equal(new object[] { "127.0.0.1", 8080, "op", "pw", 2, "640x480", true },
                new object[] { data.Live.IP, data.Live.Port, data.Live.Account, data.Live.Password, data.Live.Channel, data.Live.Resolution, data.Live.IsProfileCamera });
            Assert.False(m_DB.GetLiveData(new EventData { DeviceID = 9113 }));

            int preset;
            // The preset comes from iomapping by target_device_id. A device with no row gets 0.
            m_DB.GetIOMapping(9111, out preset);
            Assert.Equal(7, preset);
            m_DB.GetIOMapping(9113, out preset);
            Assert.Equal(0, preset);

            bool show;
            // 9111 has no event_live_device row and counts as shown. 9112's row has is_show 0.
            m_DB.CheckOCXLiveIsShow(9111, out show);
            Assert.True(show);
            m_DB.CheckOCXLiveIsShow(9112, out show);
            Assert.False(show);
            string schedule = "";
            m_DB.GetEventLiveShedlue(9111, 3, ref schedule);
            Assert.Equal("1,0,1", schedule);
            // Day 4 has no row, and the ref string keeps its previous value "1,0,1".
            m_DB.GetEventLiveShedlue(9111, 4, ref schedule);
            Assert.Equal("1,0,1", schedule);
        }
    }
}
