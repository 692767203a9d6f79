using System;
using System.Data;
using System.IO;
using CMS.Utility;
using DeviceStandIn;
using Xunit;

namespace Tests.CMSUtility
{
    /// <summary>
    /// IO boxes on the device stand-in: a 90x box (91421) whose input 1 maps to a PTZ camera (91422,
    /// preset 3), and an AVX951B controller (91431) whose input 2 maps to a camera (91432) and to
    /// output 3 (red); output 1 is the green light.
    /// </summary>
    public class IOPushReceiverTests : IDisposable
    {
        private const long FireTime = 1765681200;
        private readonly CQDeviceStandIn m_Device = new CQDeviceStandIn();

        public IOPushReceiverTests()
        {
            CQTestDevices.Clean();
            m_Device.State["Properties-Option"] = "HttpPushVideo,PTZ";
            m_Device.Start();
        }

        public void Dispose()
        {
            m_Device.Dispose();
            CQTestDevices.Clean();
        }

        [Fact]
        public void IO90x_TriggerIsLoggedWithSnapshotOfMappedCamera_AndTurnsItToItsPreset()
        {
            CQTestDevices.DA.UpdateInfoData("INSERT INTO privilege_device_group (device_group_id, device_group_name, device_group_info) VALUES (91420, 'AVX90X', 'AVX90X'), (91421, 'PTZ', 'PTZCAM')");
            CQTestDevices.AddDevice(91421, "IO90X", 91420, m_Device.Port, "/ch0");
            CQTestDevices.AddDevice(91422, "PTZCam", 91421, m_Device.Port, "/ch0");
            CQTestDevices.DA.UpdateInfoData("INSERT INTO iomapping (source_device_id, mapping_channel, io_name, preset_id, target_device_id) VALUES (91421, 1, 'Door', 3, 91422)");
            // A device without a media server row, such as a direct camera.
            CQTestDevices.DA.UpdateInfoData("INSERT INTO privilege_device (device_id, device_name, device_group_id) VALUES (91423, 'Direct', 91421)");
            // Input 2 maps to a disabled camera, which is not logged.
            CQTestDevices.AddDevice(91424, "Disabled", 91421, m_Device.Port, "/ch0");
            CQTestDevices.DA.UpdateBatchInfoData(new System.Collections.Generic.List<string> { "UPDATE avmediaserver SET FlagEnabled = 0 WHERE DeviceId = 91424",
                "INSERT INTO iomapping (source_device_id, mapping_channel, io_name, target_device_id) VALUES (91421, 2, 'Window', 91424)" });
            IOPushReceiver receiver = new IOPushReceiver();
            receiver.StartReceiveIOTrigger();
            try
            {
                TriggerAlarmDigitalOutLib trigger = new TriggerAlarmDigitalOutLib();
                Assert.True(CQTestDevices.WaitFor(() => trigger.DoTriggerPushVideo("admin", "admin", "127.0.0.1", m_Device.Port.ToString(),
                    "Window open", "2", FireTime.ToString(), "DI", "IO90X-91421").Contains("Sent=1"), 10000));
                // Input 3 has no mapping and logs nothing.
                Assert.Contains("Sent=1", trigger.DoTriggerPushVideo("admin", "admin", "127.0.0.1", m_Device.Port.ToString(),
                    "Hall", "3", FireTime.ToString(), "DI", "IO90X-91421"));
                Assert.Contains("Sent=1", trigger.DoTriggerPushVideo("admin", "admin", "127.0.0.1", m_Device.Port.ToString(),
                    "Door open", "1", FireTime.ToString(), "DI", "IO90X-91421"));

                DataTable dt = null;
                Assert.True(CQTestDevices.WaitFor(() => (dt = CQTestDevices.Query("SELECT * FROM av_status_log WHERE device_id = 91422")).Rows.Count == 1, 10000));
                DataRow row = dt.Rows[0];
                Assert.Equal("Door open", row["user_name"]);
                Assert.Equal("PTZCam (Door)", row["device_name"]);
                Assert.Equal("IO Trigger" + Environment.NewLine + "Channel=1", row["memo"]);
                Assert.Equal(new DateTime(1970, 1, 1).AddSeconds(FireTime), Convert.ToDateTime(row["status_time"]));
                Assert.True(new FileInfo(row["media_path"].ToString()).Length > 0);
                Assert.Equal("34", m_Device.State["PTZ.Stop"]);
                Assert.Equal("2", m_Device.State["PTZ.Preset"]);
                Assert.Empty(CQTestDevices.Query("SELECT rowid FROM av_status_log WHERE device_id = 91424").Rows);
            }
            finally
            {
                receiver.StopReceiveIOTrigger();
            }
        }

        [Fact]
        public void IO951B_InputDrivesMappedOutputAndIsLogged_AndAClosedStreamLogsOffline()
        {
            CQTestDevices.DA.UpdateBatchInfoData(new System.Collections.Generic.List<string>
            {
                "INSERT INTO privilege_device_group (device_group_id, device_group_name, device_group_info) VALUES (91430, 'IPCAM', 'IPCAM')",
                string.Format("INSERT INTO io_controllers (device_id, device_name, ip_address, port, model, username, password) VALUES (91431, 'Bob''s IOBox', '127.0.0.1', {0}, 'AVX951B', 'admin', 'admin')", m_Device.Port),
                "INSERT INTO io_controllers_ports (device_id, port_num, is_input, color, out_port_mapping) VALUES (91431, 2, 1, '', 3), (91431, 3, 0, 'red', 0), (91431, 1, 0, 'green', 0)",
                // The first mapping of input 2 has no camera (target 0) and logs nothing.
                "INSERT INTO iomapping (source_device_id, mapping_channel, is_source_io, io_name, target_device_id) VALUES (91431, 2, 1, 'Door', 0), (91431, 2, 1, 'Door', 91432)"
            });
            CQTestDevices.AddDevice(91432, "Lobby", 91430, m_Device.Port, "/ch0");
            IO951BPushReceiver receiver = new IO951BPushReceiver();
            receiver.StartIO951BPushService();
            try
            {
                // All inputs idle: the green output is on.
                Assert.True(CQTestDevices.WaitFor(() => m_Device.State.ContainsKey("Output.Port1") && m_Device.State["Output.Port1"] == "1", 10000));
                m_Device.SetInput(2, 0);
                Assert.True(CQTestDevices.WaitFor(() => m_Device.State.ContainsKey("Output.Port3") && m_Device.State["Output.Port3"] == "1", 10000));
                Assert.Equal("0", m_Device.State["Output.Port1"]);

                DataTable dt = null;
                Assert.True(CQTestDevices.WaitFor(() => (dt = CQTestDevices.Query("SELECT * FROM av_status_log WHERE device_id = 91432")).Rows.Count == 1, 10000));
                Assert.Equal("Lobby (Bob's IOBox)", dt.Rows[0]["device_name"]);
                Assert.EndsWith("Digital Input=2", dt.Rows[0]["memo"].ToString());

                m_Device.Dispose();
                Assert.True(CQTestDevices.WaitFor(() => CQTestDevices.Query("SELECT rowid FROM io_push_log WHERE io_device_id = 91431 AND io_status = 'Offline'").Rows.Count == 1, 10000));

                // With the last controller deleted, the next monitor tick (every 20 s) drops its status row.
                Assert.NotEmpty(CQTestDevices.Query("SELECT io_device_id FROM io_push_status WHERE io_device_id = 91431").Rows);
                CQTestDevices.DA.UpdateInfoData("DELETE FROM io_controllers WHERE device_id = 91431");
                Assert.True(CQTestDevices.WaitFor(() => CQTestDevices.Query("SELECT io_device_id FROM io_push_status WHERE io_device_id = 91431").Rows.Count == 0, 30000));
            }
            finally
            {
                receiver.StopReceiveIOTrigger();
            }
        }
    }
}
