using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Windows.Media.Imaging;
using EventMonitorCommon.Define;
using MySql.Data.MySqlClient;

namespace EventMonitorCommon.DB
{
    /// <summary>
    /// The event monitor's reads of the suite's MySQL database: events are the rows of av_status_log
    /// with is_event = 1; the live view comes from avmediaserver, the preset from iomapping, the
    /// monitor's settings from event_monitor_setting and the live-view schedule from
    /// event_live_device and event_live_schedule. The server is the one given to Init; port,
    /// account and database are the appSettings the suite's data access reads (MySQLPort,
    /// MySQLUser, MySQLPassword, MySQLDatabase). Values go to MySQL as parameters. A failed read is
    /// traced and returns false, leaving the outputs at their defaults.
    /// </summary>
    public class DataBase
    {
        #region Variable Definitions

        private const string EventQuery = "SELECT rowid, device_id, device_name, event_type_id, status_time, media_path FROM av_status_log WHERE is_event = 1";
        private string m_ServerIP = "127.0.0.1";

        #endregion

        /// <summary>
        /// Sets the database server; without one, the monitor's own address is used.
        /// </summary>
        public void Init(string serverip, string localip)
        {
            m_ServerIP = string.IsNullOrEmpty(serverip) ? localip : serverip;
        }

        #region Events

        /// <summary>
        /// Adds the newest count events to events, newest first.
        /// </summary>
        public bool GetNewEvent(ref List<EventData> events, int count)
        {
            return ReadEvents(events, EventQuery + " ORDER BY rowid DESC LIMIT @count", new MySqlParameter("@count", count));
        }

        /// <summary>
        /// Adds the events logged after the row rowid to events, oldest first, at most count.
        /// </summary>
        public bool GetNewEvent(ref List<EventData> events, long rowid, int count)
        {
            return ReadEvents(events, EventQuery + " AND rowid > @rowid ORDER BY rowid LIMIT @count",
                new MySqlParameter("@rowid", rowid), new MySqlParameter("@count", count));
        }

        private bool ReadEvents(List<EventData> events, string sql, params MySqlParameter[] parameters)
        {
            DataTable dt = Query(sql, parameters);
            if (dt == null)
            {
                return false;
            }
            foreach (DataRow dr in dt.Rows)
            {
                EventData data = new EventData();
                data.Rowid = System.Convert.ToInt64(dr["rowid"]);
                data.DeviceID = System.Convert.ToInt32(dr["device_id"]);
                data.DeviceName = dr["device_name"].ToString();
                data.EventTypeID = System.Convert.ToInt32(dr["event_type_id"]);
                data.EventTime = data.DBTime = dr["status_time"] is DateTime ? (DateTime)dr["status_time"] : DateTime.MinValue;
                data.SnapshotPath = dr["media_path"].ToString();
                events.Add(data);
            }
            return true;
        }

        /// <summary>
        /// The web page's selected event (the newest row of selections): evnt is its row in
        /// av_status_log (0 for none), and data gets its device, type and time.
        /// </summary>
        public bool GetSelection(out int evnt, EventData data)
        {
            evnt = 0;
            DataTable dt = Query("SELECT s.event_rowid, l.device_id, l.device_name, l.event_type_id, l.status_time FROM selections AS s "
                + "LEFT JOIN av_status_log AS l ON l.rowid = s.event_rowid ORDER BY s.rowid DESC LIMIT 1");
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }
            DataRow dr = dt.Rows[0];
            evnt = System.Convert.ToInt32(dr["event_rowid"]);
            data.Rowid = evnt;
            if (dr["device_id"] != DBNull.Value)
            {
                data.DeviceID = System.Convert.ToInt32(dr["device_id"]);
                data.DeviceName = dr["device_name"].ToString();
                data.EventTypeID = System.Convert.ToInt32(dr["event_type_id"]);
                data.EventTime = data.DBTime = dr["status_time"] is DateTime ? (DateTime)dr["status_time"] : DateTime.MinValue;
            }
            return true;
        }

        /// <summary>
        /// The event types by row, with their names and their icons (the file trigger_icon_path,
        /// loaded and frozen); a type whose icon file is missing or unreadable keeps Image empty.
        /// </summary>
        public bool GetTriggerImage(out Dictionary<int, DB_Trigger_Type> types)
        {
            types = new Dictionary<int, DB_Trigger_Type>();
            DataTable dt = Query("SELECT rowid, trigger_name, trigger_icon_path FROM trigger_type");
            if (dt == null)
            {
                return false;
            }
            foreach (DataRow dr in dt.Rows)
            {
                DB_Trigger_Type type = new DB_Trigger_Type();
                type.Rowid = System.Convert.ToInt32(dr["rowid"]);
                type.Name = dr["trigger_name"].ToString();
                try
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri(Path.GetFullPath(dr["trigger_icon_path"].ToString()));
                    image.EndInit();
                    image.Freeze();
                    type.Image = image;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("EventMonitor DataBase " + ex.Message);
                }
                types[type.Rowid] = type;
            }
            return true;
        }

        /// <summary>
        /// The building, floor and area the event's row was logged with.
        /// </summary>
        public bool GetGoogleMapData(EventData data)
        {
            DataTable dt = Query("SELECT building_name, floor_name, area_name FROM av_status_log WHERE rowid = @rowid",
                new MySqlParameter("@rowid", data.Rowid));
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }
            data.Building = new BuildingData { Name = dt.Rows[0]["building_name"].ToString() };
            data.Floor = new FloorData { Name = dt.Rows[0]["floor_name"].ToString() };
            data.Area = new AreaData { Name = dt.Rows[0]["area_name"].ToString() };
            return true;
        }

        /// <summary>
        /// Fills data.Live from the device's first stream in avmediaserver; its SourceCh "/chN"
        /// gives the channel N.
        /// </summary>
        public bool GetLiveData(EventData data)
        {
            DataTable dt = Query("SELECT SourceIp, SourcePort, SourceUserId, SourceUserPw, SourceCh, MjpegResolution, IsProfileCamera "
                + "FROM avmediaserver WHERE DeviceId = @device ORDER BY SysId LIMIT 1", new MySqlParameter("@device", data.DeviceID));
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }
            DataRow dr = dt.Rows[0];
            int iChannel;
            int.TryParse(dr["SourceCh"].ToString().Replace("/ch", ""), out iChannel);
            data.Live.IP = dr["SourceIp"].ToString();
            data.Live.Port = System.Convert.ToInt32(dr["SourcePort"]);
            data.Live.Account = dr["SourceUserId"].ToString();
            data.Live.Password = dr["SourceUserPw"].ToString();
            data.Live.Channel = iChannel;
            data.Live.Resolution = dr["MjpegResolution"].ToString();
            data.Live.IsProfileCamera = System.Convert.ToInt32(dr["IsProfileCamera"]) != 0;
            return true;
        }

        /// <summary>
        /// The preset the device's IO mapping moves its camera to (0 for none).
        /// </summary>
        public bool GetIOMapping(int deviceid, out int preset)
        {
            preset = 0;
            DataTable dt = Query("SELECT preset_id FROM iomapping WHERE target_device_id = @device ORDER BY rowid LIMIT 1",
                new MySqlParameter("@device", deviceid));
            if (dt == null)
            {
                return false;
            }
            if (dt.Rows.Count > 0)
            {
                preset = System.Convert.ToInt32(dt.Rows[0]["preset_id"]);
            }
            return true;
        }

        #endregion

        #region Live view

        /// <summary>
        /// Whether an event of the device opens its live view: yes unless event_live_device says
        /// otherwise.
        /// </summary>
        public bool CheckOCXLiveIsShow(int deviceid, out bool show)
        {
            show = true;
            DataTable dt = Query("SELECT is_show FROM event_live_device WHERE device_id = @device", new MySqlParameter("@device", deviceid));
            if (dt == null)
            {
                return false;
            }
            if (dt.Rows.Count > 0)
            {
                show = System.Convert.ToInt32(dt.Rows[0]["is_show"]) != 0;
            }
            return true;
        }

        /// <summary>
        /// The device's live-view schedule of one weekday (0 is Sunday): comma-separated 0/1 flags,
        /// one per 15 minutes. Without a row, schedule is left as it is.
        /// </summary>
        public bool GetEventLiveShedlue(int deviceid, int dayofweek, ref string schedule)
        {
            DataTable dt = Query("SELECT schedule FROM event_live_schedule WHERE device_id = @device AND day_of_week = @day",
                new MySqlParameter("@device", deviceid), new MySqlParameter("@day", dayofweek));
            if (dt == null)
            {
                return false;
            }
            if (dt.Rows.Count > 0)
            {
                schedule = dt.Rows[0]["schedule"].ToString();
            }
            return true;
        }

        #endregion

        #region Settings

        /// <summary>
        /// How long events stay listed (setting MaxShowEventDuration, minutes; 10 without it) and
        /// the chosen limit (setting EventLimit; below 4 the list is limited by that duration).
        /// </summary>
        public bool GetMaxShowEventDuration(out TimeSpan duration, out int limit)
        {
            string strMinutes = Setting("MaxShowEventDuration");
            string strLimit = Setting("EventLimit");
            int iMinutes;
            duration = TimeSpan.FromMinutes(int.TryParse(strMinutes, out iMinutes) ? iMinutes : 10);
            int.TryParse(strLimit, out limit);
            return strMinutes != null && strLimit != null;
        }

        /// <summary>
        /// The folder of the event snapshots (setting SnapShotFolder; empty without it).
        /// </summary>
        public bool GetSnapShotFolder(out string folder)
        {
            folder = Setting("SnapShotFolder");
            bool ok = folder != null;
            folder = folder ?? "";
            return ok;
        }

        private string Setting(string name)
        {
            DataTable dt = Query("SELECT setting_value FROM event_monitor_setting WHERE setting_name = @name", new MySqlParameter("@name", name));
            return dt == null || dt.Rows.Count == 0 ? null : dt.Rows[0]["setting_value"].ToString();
        }

        #endregion

        /// <summary>
        /// Runs one query; null on failure.
        /// </summary>
        private DataTable Query(string sql, params MySqlParameter[] parameters)
        {
            try
            {
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
                builder.Server = m_ServerIP;
                builder.Port = uint.Parse(ConfigurationManager.AppSettings["MySQLPort"] ?? "3306");
                builder.UserID = ConfigurationManager.AppSettings["MySQLUser"] ?? "root";
                builder.Password = ConfigurationManager.AppSettings["MySQLPassword"] ?? "";
                builder.Database = ConfigurationManager.AppSettings["MySQLDatabase"] ?? "AVM600System";
                builder.SslMode = MySqlSslMode.None;
                builder.CharacterSet = "utf8";
                using (MySqlConnection connection = new MySqlConnection(builder.ConnectionString))
                using (MySqlCommand command = new MySqlCommand(sql, connection))
                using (MySqlDataAdapter adapter = new MySqlDataAdapter(command))
                {
                    command.Parameters.AddRange(parameters);
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("EventMonitor DataBase " + ex.Message);
                return null;
            }
        }
    }
}
