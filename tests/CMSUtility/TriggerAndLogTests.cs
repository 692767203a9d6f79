using System;
using System.Data;
using System.IO;
using System.Linq;
using CMS.Utility;
using DeviceStandIn;
using Xunit;

namespace Tests.CMSUtility
{
    /// <summary>
    /// Output triggers, the OCX live-info log, the config backup and the user action log, against
    /// the device stand-in and MariaDB.
    /// </summary>
    public class TriggerAndLogTests : IDisposable
    {
        private readonly CQDeviceStandIn m_Device = new CQDeviceStandIn();

        public TriggerAndLogTests()
        {
            // Clean runs before Start so leftovers from an earlier run that stopped partway can't
            // change what the queries see.
            CQTestDevices.Clean();
            m_Device.Start();
        }

        public void Dispose()
        {
            m_Device.Dispose();
            CQTestDevices.Clean();
        }

        [Fact]
        public void DoTrigger_SetsTheDeviceOutputs_AndAWrongPasswordGivesEmpty()
        {
            TriggerAlarmDigitalOutLib lib = new TriggerAlarmDigitalOutLib();
            // The asserted URL shows how the arguments map: 1 becomes value=1, 2 becomes ch=2 and
            // 10 becomes duration=10. The call returns a reply that starts with "OK".
            Assert.StartsWith("OK", lib.DoTriggerDVRAlarmOut("admin", "admin", "127.0.0.1", m_Device.Port, 1, 2, 10));
            Assert.Contains(m_Device.Requests, r => r.Contains("/cgi-bin/user/IO.cgi?action=set&command=output&ch=2&value=1&duration=10"));
            Assert.Equal("1", m_Device.State["IO.Output2"]);
            // The IP-camera form takes a single number, and with 1 it drives Output1.
            lib.DoTriggerIPCamAlarmOut("admin", "admin", "127.0.0.1", m_Device.Port, 1);
            Assert.Equal("1", m_Device.State["IO.Output1"]);
            // Port 3 on is click 5, off is click 6.
            lib.DoTriggerIO90XDigitalOut("admin", "admin", "127.0.0.1", m_Device.Port.ToString(), "3", "on");
            Assert.Equal("on", m_Device.State["HomeAutomatic.Port3"]);
            lib.DoTriggerIO90XDigitalOut("admin", "admin", "127.0.0.1", m_Device.Port.ToString(), "3", "off");
            Assert.Equal("off", m_Device.State["HomeAutomatic.Port3"]);
            // This form takes host and port as one "ip:port" string, while the IO90X form takes
            // the port as a separate string. Port "2" turned on is stored as "1".
            lib.DoTriggerIO951BDigitalOut("admin", "admin", "127.0.0.1:" + m_Device.Port, "2", "on");
            Assert.Equal("1", m_Device.State["Output.Port2"]);

            // A rejected login returns an empty string rather than throwing. Output2 still reads
            // "1" after the value-0 request, which shows the rejected call changed nothing.
            Assert.Equal("", lib.DoTriggerDVRAlarmOut("admin", "wrong", "127.0.0.1", m_Device.Port, 0, 2, 10));
            Assert.Equal("1", m_Device.State["IO.Output2"]);
        }

        [Fact]
        public void OCXLiveInfo_MotionAndAlarmOpenTheirOwnRows_AndEachEndSetsItsDuration()
        {
            // The columns are untyped strings laid out like the camera row that AddCameraToList is
            // handed.
            DataTable dt = new DataTable();
            foreach (string column in new[] { "DeviceId", "device_name", "device_group_info", "is_nvr", "SourceIp", "SourcePort" })
            {
                dt.Columns.Add(column);
            }
            DataRow camera = dt.Rows.Add("91441", "Gate", "IPCAM", "1", "127.0.0.1", m_Device.Port.ToString());
            OCXLiveInfo info = new OCXLiveInfo();
            info.AddCameraToList("91441", "127.0.0.1", m_Device.Port.ToString(), camera);

            // Worked sequence: motion starts at 03:00:00 and alarm at 03:00:30. Motion ends at
            // 03:01:00 (60 s) and alarm ends at 03:01:30 (60 s). Both start at 03:02:00 and both
            // end at 03:02:30 (30 s each).
            info.DoProcessLiveInfo("Status=normal; IP Address=127.0.0.1; Alarm Trigger=0; Motion Trigger=1; Server Time=2026/12/14 03:00:00", "91441");
            info.DoProcessLiveInfo("Status=normal; IP Address=127.0.0.1; Alarm Trigger=1; Motion Trigger=1; Server Time=2026/12/14 03:00:30", "91441");
            info.DoProcessLiveInfo("Status=normal; IP Address=127.0.0.1; Alarm Trigger=1; Motion Trigger=0; Server Time=2026/12/14 03:01:00", "91441");
            info.DoProcessLiveInfo("Status=normal; IP Address=127.0.0.1; Alarm Trigger=0; Motion Trigger=0; Server Time=2026/12/14 03:01:30", "91441");
            // Both coming on at once open both rows, and both going off at once close both.
            info.DoProcessLiveInfo("Status=normal; IP Address=127.0.0.1; Alarm Trigger=1; Motion Trigger=1; Server Time=2026/12/14 03:02:00", "91441");
            info.DoProcessLiveInfo("Status=normal; IP Address=127.0.0.1; Alarm Trigger=0; Motion Trigger=0; Server Time=2026/12/14 03:02:30", "91441");
            // A device that was never added is ignored.
            info.DoProcessLiveInfo("Status=normal; IP Address=127.0.0.1; Alarm Trigger=1; Motion Trigger=0", "91442");

            DataTable rows = CQTestDevices.Query("SELECT device_id, user_name, is_event, duration FROM av_status_log WHERE device_id IN (91441, 91442) ORDER BY rowid");
            // Rows come back in rowid order, so the order shows when each row opened. Alarm opened
            // before motion when both came on together. user_name holds the event kind, and
            // is_event is 1 for alarm and 0 for motion.
            Assert.Equal(new[] { "Motion/0/60", "Alarm/1/60", "Alarm/1/30", "Motion/0/30" }, rows.Rows.Cast<DataRow>().Select(r => r["user_name"] + "/" + r["is_event"] + "/" + r["duration"]));
        }

        [Fact]
        public void BackupConfigCGI_SavesTheSystemCgiReply_AndTheSocketFormKeepsOnlyItsBody()
        {
            // The value is set before the backup so the saved file must carry it.
            m_Device.State["Video.Resolution"] = "1920x1080";
            BackupDeviceConfig backup = new BackupDeviceConfig();
            string web = Path.Combine(Path.GetTempPath(), "System91401.bin");
            string socket = Path.Combine(Path.GetTempPath(), "System91402.bin");
            // Success is reported as the string "true". The file holds the [System] section that
            // System.cgi returns.
            Assert.Equal("true", backup.BackupConfigCGI("127.0.0.1", m_Device.Port.ToString(), "admin", "admin", "cgi-bin/supervisor/System.cgi", "download", "filename=System.bin", web));
            Assert.Equal("[System]\r\nAccount=admin\r\nPort=" + m_Device.Port + "\r\nVideo.Resolution=1920x1080\r\n", File.ReadAllText(web));
            // The socket form must write the same text as the web form, with only the reply body
            // kept.
            Assert.Equal("true", backup.BackupConfigCGIWithSocket("127.0.0.1", m_Device.Port.ToString(), "admin", "admin", "cgi-bin/supervisor/System.cgi", "download", "filename=System.bin", socket));
            Assert.Equal(File.ReadAllText(web), File.ReadAllText(socket));

            // A wrong password must give anything other than "true".
            Assert.NotEqual("true", backup.BackupConfigCGI("127.0.0.1", m_Device.Port.ToString(), "admin", "wrong", "cgi-bin/supervisor/System.cgi", "download", "filename=System.bin", web));
            File.Delete(web);
            File.Delete(socket);
        }

        [Fact]
        public void SaveUserAction_WritesARowOnlyWhenLoggingIsOn()
        {
            UserActionLogging logging = new UserActionLogging();
            // The last argument switches logging on or off, so the second call must add no row.
            // log_time comes back parsed from the "yyyy/MM/dd HH:mm:ss" text that was passed in.
            logging.SaveUserAction("Opened 'health' window", "2026/12/14 03:00:00", "u91460", true);
            logging.SaveUserAction("Not logged", "2026/12/14 03:00:01", "u91460", false);
            DataTable rows = CQTestDevices.Query("SELECT log_content, log_time FROM system_log WHERE user_controller_id = 'u91460'");
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("Opened 'health' window", rows.Rows[0]["log_content"]);
            Assert.Equal(new DateTime(2026, 12, 14, 3, 0, 0), Convert.ToDateTime(rows.Rows[0]["log_time"]));
        }
    }
}
