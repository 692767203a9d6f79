using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CMS.Utility;
using DeviceStandIn;
using Xunit;

namespace Tests.CMSUtility
{
    /// <summary>
    /// An NVR (91401, /ch0) with one channel (91402, /ch1) on the device stand-in: the health check
    /// and its window, fed by the NVR's push messages.
    /// </summary>
    public class HealthyCheckTests : IDisposable
    {
        private const long FireTime = 1765681200;
        private readonly CQDeviceStandIn m_Device = new CQDeviceStandIn();
        private readonly TriggerAlarmDigitalOutLib m_Trigger = new TriggerAlarmDigitalOutLib();

        public HealthyCheckTests()
        {
            CQTestDevices.Clean();
            m_Device.State["HTTP-PUSH"] = "YES";
            m_Device.Start();
            CQTestDevices.DA.UpdateInfoData("INSERT INTO privilege_device_group (device_group_id, device_group_name, device_group_info, is_NVR) VALUES (91400, 'NVR-4', 'NVR', 1)");
            CQTestDevices.AddDevice(91401, "NVR", 91400, m_Device.Port, "/ch0");
            CQTestDevices.AddDevice(91402, "NVR", 91400, m_Device.Port, "/ch1");
        }

        public void Dispose()
        {
            m_Device.Dispose();
            CQTestDevices.Clean();
        }

        /// <summary>The NVR pushes "HDD FULL" for channel 1 once its push session (token NVR-91401) is open.</summary>
        private bool PushHddFull(bool pump)
        {
            return CQTestDevices.WaitFor(() => m_Trigger.DoTriggerPushVideo("admin", "admin", "127.0.0.1", m_Device.Port.ToString(),
                "YOUR MACHINE OCCUR HDD FULL", "1", FireTime.ToString(), "DI", "NVR-91401").Contains("Sent=1"), 10000, pump);
        }

        [Fact]
        public void HealthCheck_StoresPushedStatusAtItsFireTime_AndMarksASilentNvrOffline()
        {
            HealthyCheck hc = new HealthyCheck();
            hc.StartHealthyCheck();
            try
            {
                Assert.True(hc.bIsReady);
                Assert.Equal("Initializing", hc.GetCurrentStatus().Single(p => p.strDeviceId == "91402").strStatus);
                Assert.True(PushHddFull(false));

                DataTable dt = null;
                Assert.True(CQTestDevices.WaitFor(() => (dt = CQTestDevices.Query("SELECT status_time FROM privilege_push_device_status WHERE device_id = 91402 AND status = 'HDD Full'")).Rows.Count == 1, 10000));
                Assert.Equal(new DateTime(1970, 1, 1).AddSeconds(FireTime), Convert.ToDateTime(dt.Rows[0]["status_time"]));
                Assert.Equal("HDD Full", hc.GetCurrentStatus().Single(p => p.strDeviceId == "91402").strStatus);
                // An event of a channel that has no row is stored against the recorder.
                Assert.True(CQTestDevices.WaitFor(() => m_Trigger.DoTriggerPushVideo("admin", "admin", "127.0.0.1", m_Device.Port.ToString(),
                    "YOUR MACHINE OCCUR HDD FULL", "3", FireTime.ToString(), "DI", "NVR-91401").Contains("Sent=1"), 10000));
                Assert.True(CQTestDevices.WaitFor(() => CQTestDevices.Query("SELECT rowid FROM privilege_push_device_status WHERE device_id = 91401 AND status = 'HDD Full'").Rows.Count == 1, 10000));

                // The NVR goes away (its stream ends within the half second); its last line is made
                // a minute old, so the next 20-second check finds it silent.
                m_Device.Dispose();
                Thread.Sleep(500);
                hc.GetCurrentStatus().Single(p => p.strDeviceId == "91401").dtSocketTime = DateTime.Now.AddMinutes(-2);
                // The recorder and its channel both go offline.
                Assert.True(CQTestDevices.WaitFor(() => CQTestDevices.Query("SELECT rowid FROM privilege_push_device_status WHERE device_id IN (91401, 91402) AND status = 'Offline'").Rows.Count == 2, 30000));
                // The reconnect fails, and the next check finds its socket already closed: no error is stored.
                Thread.Sleep(1000);
                typeof(HealthyCheck).GetMethod("tSocketMonitor_Elapsed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hc, new object[] { null, null });
                Assert.Empty(CQTestDevices.Query("SELECT rowid FROM privilege_push_device_status WHERE device_id = 91401 AND status = 'Error'").Rows);
            }
            finally
            {
                hc.StopHealthyCheck();
            }
        }

        [Fact]
        public void HealthCheck_AfterARestart_TakesARecordersStatusThatIsAlreadyStored()
        {
            // The last run left the NVR Online.
            CQTestDevices.DA.UpdateInfoData("INSERT INTO privilege_push_device_status (device_id, status, status_time, user_name) VALUES (91401, 'Online', NOW(), 'none')");
            HealthyCheck hc = new HealthyCheck();
            hc.StartHealthyCheck();
            try
            {
                // One tick of the 20-second monitor.
                typeof(HealthyCheck).GetMethod("tSocketMonitor_Elapsed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hc, new object[] { null, null });
                Assert.Equal("Online", hc.GetCurrentStatus().Single(p => p.strDeviceId == "91401").strStatus);
                Assert.Single(CQTestDevices.Query("SELECT rowid FROM privilege_push_device_status WHERE device_id = 91401 AND status = 'Online'").Rows);
            }
            finally
            {
                hc.StopHealthyCheck();
            }
        }

        [Fact]
        public void HealthWindow_ListsDevicesAndLog_AndCountsAnHddFullAsWarning()
        {
            // A logged recorder whose media server row is gone has no channel.
            CQTestDevices.DA.UpdateBatchInfoData(new System.Collections.Generic.List<string> { "INSERT INTO privilege_device (device_id, device_name, device_group_id) VALUES (91403, 'OldNVR', 91400)",
                "INSERT INTO privilege_push_device_status (device_id, status, status_time, user_name) VALUES (91403, 'Offline', '2026-12-14 03:00:00', 'none')" });
            using (HealthyCheckGUI gui = new HealthyCheckGUI())
            try
            {
                ListView devices = (ListView)gui.Controls.Find("lvDeviceList", true)[0];
                Assert.Equal("NVR", devices.Items["91401"].Text);
                Assert.Equal(" - NVR (CH1)", devices.Items["91402"].Text);
                Assert.Equal("Getting Info..", devices.Items["91402"].SubItems[4].Text);

                gui.Show();
                gui.DoStartMonitor();
                Assert.True(PushHddFull(true));
                Label warnings = (Label)gui.Controls.Find("lblWarningNum", true)[0];
                Assert.True(CQTestDevices.WaitFor(() => warnings.Text == "1", 15000, true));
                Assert.Equal("HDD Full", devices.Items["91402"].SubItems[4].Text);

                ((TabControl)gui.Controls.Find("tcStatus", true)[0]).SelectedIndex = 1;
                ListView log = (ListView)gui.Controls.Find("lvLogStatus", true)[0];
                Assert.Contains(log.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "NVR (CH1)" && i.SubItems[5].Text == "HDD Full");
                Assert.Contains(log.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "OldNVR" && i.SubItems[5].Text == "Offline");
            }
            finally
            {
                // The window only hides on close and keeps its health check: stop it for the next tests.
                ((HealthyCheck)typeof(HealthyCheckGUI).GetField("hc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gui)).StopHealthyCheck();
            }
        }
    }
}
