using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CMS.Utility;
using DeviceStandIn;
using EZCloudStandIn;
using Xunit;

namespace Tests.CMSUtility
{
    /// <summary>
    /// The HTTP helpers against the device stand-in, the EZ address book against the cloud
    /// stand-in, the OV event listener and the TV wall position.
    /// </summary>
    public class NetworkTests : IDisposable
    {
        private readonly CQDeviceStandIn m_Device = new CQDeviceStandIn();

        public NetworkTests()
        {
            CQTestDevices.Clean();
            m_Device.Start();
        }

        public void Dispose()
        {
            m_Device.Dispose();
            CQTestDevices.Clean();
        }

        [Fact]
        public void CQUri_Parse_SplitsUserHostPortAndPath_WithDefaultPorts()
        {
            CQUri uri = new CQUri("rtsp://admin:pw@127.0.0.1/live0");
            Assert.Equal(new object[] { "rtsp", "admin:pw", "127.0.0.1", 554, "/live0" }, new object[] { uri.Protocol, uri.UserInfo, uri.Host, uri.Port, uri.LocalPath });
            uri = new CQUri("http://127.0.0.1:8080/cgi-bin/guest/Login.cgi?a=1");
            Assert.Equal(new object[] { "", "127.0.0.1", 8080, "/cgi-bin/guest/Login.cgi?a=1" }, new object[] { uri.UserInfo, uri.Host, uri.Port, uri.LocalPath });
            Assert.Equal(443, new CQUri("https://127.0.0.1/").Port);
        }

        [Fact]
        public void AsyncSocketHttp_RaisesTheReply_AndTheServersCloseEndsInError()
        {
            AsyncSocket_Http http = new AsyncSocket_Http();
            StringBuilder reply = new StringBuilder();
            http.OnOutputString += (sender, data) => reply.Append(data);
            http.Open("http://admin:admin@127.0.0.1:" + m_Device.Port + "/cgi-bin/supervisor/System.cgi?action=download&filename=System.bin");
            Assert.True(CQTestDevices.WaitFor(() => http.State == AsyncSocket_Http.States.Error, 5000));
            Assert.StartsWith("HTTP/1.1 200 OK", reply.ToString());
            Assert.EndsWith("[System]\r\nAccount=admin\r\nPort=" + m_Device.Port + "\r\n", reply.ToString());
            Assert.True(http.IsHealthy(TimeSpan.FromMinutes(1)));
            Thread.Sleep(100);
            Assert.False(http.IsHealthy(TimeSpan.FromMilliseconds(50)));
            http.Close();
            // A setup that fails, here on a port out of range, is reported.
            Assert.False(http.Open("http://127.0.0.1:70000/"));
            Assert.Equal(AsyncSocket_Http.States.Error, http.State);
        }

        [Fact]
        public void HttpPushClient_AnswersThe401WithCredentials_AndRaisesEachPushedPart()
        {
            List<string> parts = new List<string>();
            HttpPushClient client = new HttpPushClient();
            client.Url = new Uri("http://admin:admin@127.0.0.1:" + m_Device.Port + "/cgi-bin/user/HttpPushVideo.cgi?action=PushMessageOn&TokenID=hpc");
            client.OnRecvData += data => { lock (parts) { parts.Add(data); } };
            client.Open();
            TriggerAlarmDigitalOutLib trigger = new TriggerAlarmDigitalOutLib();
            Assert.True(CQTestDevices.WaitFor(() => trigger.DoTriggerPushVideo("admin", "admin", "127.0.0.1", m_Device.Port.ToString(), "Hello", "2", "100", "DI", "hpc").Contains("Sent=1"), 5000));
            Assert.True(CQTestDevices.WaitFor(() => { lock (parts) { return parts.Count > 0; } }, 5000));
            Assert.StartsWith("HttpPushVideo=Start\r\ndata.title=SGVsbG8_\r\ndata.msg_body=SGVsbG8_\r\ndata.channel=2\r\ndata.fire_time=100\r\ndata.trigger_type=DI\r\ndata.registerid=", parts[0]);
            Assert.Equal(2, m_Device.Requests.Count(r => r.Contains("PushMessageOn")));
            Assert.True(client.bIsAlive);
            // The device closing the connection ends the reader.
            m_Device.Dispose();
            Assert.True(CQTestDevices.WaitFor(() => !client.bIsAlive, 5000));
        }

        [Fact]
        public void GetAllEZDevices_ParsesTheCloudsAddressBookAndOnlineList()
        {
            using (CQEZCloudStandIn cloud = new CQEZCloudStandIn(18089))
            {
                cloud.AddDevice("ez91450", "pw", "UUID-A", true, "1", "Front", "admin", "pw1", "127.0.0.1", "80", "00:11:22:33:44:55", "WS1", "1", "high", "1920x1080", "IPCAM", "0", "1", "2", "30", "1", "owner");
                cloud.AddDevice("ez91450", "pw", "UUID-B", false, "1", "Back", "admin", "pw2", "127.0.0.1", "81", "00:11:22:33:44:56", "WS2", "0", "low", "640x480", "NVR", "0", "1", "2", "30", "1", "owner");
                cloud.Start();
                EZConnect ez = new EZConnect();
                List<EZDevice> devices = ez.GetAllEZDevices("ez91450", "pw");
                Assert.Equal(new[] { "UUID-A/Front/80/True", "UUID-B/Back/81/False" }, devices.Select(d => d.UUID + "/" + d.DeviceName + "/" + d.Port + "/" + d.IsOnline));
                Assert.Equal(new[] { "00:11:22:33:44:55", "NVR", "owner", "ez91450" }, new[] { devices[0].MACAddress, devices[1].DeviceType, devices[0].LoginAccountGroup, devices[0].RootUsername });
                Assert.Empty(ez.GetAllEZDevices("ez91450", "wrong"));
            }
        }

        [Fact]
        public void OVListener_OfTheStart_LogsEachRuleEventOfACameraWithItsSnapshot()
        {
            CQTestDevices.DA.UpdateInfoData("INSERT INTO privilege_device_group (device_group_id, device_group_name, device_group_info) VALUES (91450, 'IPCAM', 'IPCAM')");
            CQTestDevices.AddDevice(91451, "Yard", 91450, m_Device.Port, "/ch0");
            // The main program hands the database's cameras to the listener it starts.
            MainControlPanel.Program.StartOVListener(MainControlPanel.Program.GetDevices());
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><RuleEvent xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                         "<RuleInfo xlink:href=\"/api/channels/91451/rules/1\"><Name>Intrusion</Name></RuleInfo><EventSynopsis xsi:type=\"TripwireEvent\" />" +
                         "<Actions><Action xsi:type=\"AlertAction\" /></Actions></RuleEvent>----ovready--";
            DataTable rows = null;
            for (int i = 1; i <= 2; i++)
            {
                if (i == 2)
                {
                    // A client that resets its connection leaves the listener to take the next one.
                    Socket reset = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    reset.Connect("127.0.0.1", 8181);
                    reset.LingerState = new LingerOption(true, 0);
                    reset.Close();
                }
                Assert.True(CQTestDevices.WaitFor(() =>
                {
                    try
                    {
                        using (TcpClient client = new TcpClient("127.0.0.1", 8181))
                        {
                            client.GetStream().Write(Encoding.UTF8.GetBytes(xml), 0, Encoding.UTF8.GetByteCount(xml));
                        }
                        return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }, 5000));
                Assert.True(CQTestDevices.WaitFor(() => (rows = CQTestDevices.Query("SELECT user_name, media_path FROM av_status_log WHERE device_id = 91451")).Rows.Count == i, 10000));
            }
            Assert.Equal("Alarm", rows.Rows[1]["user_name"]);
            // Not a recorder: the camera's snapshot is written under the program folder and logged with the alarm.
            string path = rows.Rows[1]["media_path"].ToString();
            Assert.StartsWith(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), path);
            Assert.True(System.IO.File.Exists(path.Replace('\\', '/')));
        }

        [Fact]
        public void SetWindowPositionTVWall_SpansTheGridsScreens_FromTheFirstFilledCell()
        {
            System.Drawing.Rectangle area = Screen.AllScreens[0].WorkingArea;
            string cell = area.X + "," + area.Y;
            int iLeft, iTop, iWidth, iHeight;
            TVWallDisplay.SetWindowPositionTVWall("null;null;null;" + cell, out iLeft, out iTop, out iWidth, out iHeight);
            Assert.Equal(new[] { area.Left, area.Top, area.Width, area.Height }, new[] { iLeft, iTop, iWidth, iHeight });
            Assert.Equal(new System.Drawing.Point(1, 1), TVWallDisplay.htMonitorPosition[cell]);
            TVWallDisplay.SetWindowPositionTVWall(cell + ";" + cell + ";null;" + cell, out iLeft, out iTop, out iWidth, out iHeight);
            Assert.Equal(new[] { area.Width * 2, area.Height * 2 }, new[] { iWidth, iHeight });
        }
    }
}
