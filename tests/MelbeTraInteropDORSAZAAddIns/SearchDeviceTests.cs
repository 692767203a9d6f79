/*
 * Drives SearchDevice against a device played by the test on the loopback address. A helper binds
 * the device port, waits on a second thread for one request datagram and lets each test decide how
 * to answer, while the search or settings call runs on the test's own thread. GetDeviceList is
 * checked by decoding the Base64 text it returns into DEVICE_INFO entries. SetDeviceInfo is
 * checked byte by byte on the request it sends.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DEVICE_INFO = MelbeTra.Interop.DEVICE_INFO;
using MelbeTra.Interop.DORSAZA;
using MelbeTra.Interop.DORSAZA.AddIns;
using Xunit;

namespace Tests.MelbeTraInteropDORSAZAAddIns
{
    /// <summary>
    /// The add-in called directly (System.AddIn does not run under Mono); the test answers as a device
    /// on 127.0.0.1: a datagram to port 7777, replies on 3332 (tests/App.config sets DeviceSearchIP).
    /// </summary>
    public class SearchDeviceTests
    {
        /// <summary>
        /// Builds one search reply in this order: a 16-byte name field holding AV_SEARCH padded
        /// with zeros, a byte 1, the id byte, a six-byte MAC ending in lastMac, and 32 zero bytes.
        /// Then come the IP, netmask, gateway and DNS as four bytes each, the port as a
        /// little-endian ushort from BinaryWriter, and 130 zero bytes.
        /// </summary>
        private static byte[] Reply(byte id, byte lastMac, byte lastIp, ushort port)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            byte[] name = new byte[0x10];
            Encoding.ASCII.GetBytes("AV_SEARCH").CopyTo(name, 0);
            writer.Write(name);
            writer.Write((byte)1);
            writer.Write(id);
            writer.Write(new byte[] { 0, 0x11, 0x22, 0x33, 0x44, lastMac });
            writer.Write(new byte[0x20]);
            writer.Write(new byte[] { 127, 0, 0, lastIp });
            writer.Write(new byte[] { 255, 255, 255, 0 });
            writer.Write(new byte[] { 127, 0, 0, 254 });
            writer.Write(new byte[] { 127, 0, 0, 53 });
            writer.Write(port);
            writer.Write(new byte[2 + 0x80]);
            return stream.ToArray();
        }

        /// <summary>
        /// The socket is bound before run starts, so a request sent before the thread reaches
        /// Receive still waits in the socket's buffer. Join gives up after three seconds, got stays
        /// null if nothing arrived, and leaving the using closes the socket.
        /// </summary>
        private static byte[] AnswerAsDevice(Action<UdpClient, byte[]> answer, Action run)
        {
            byte[] got = null;
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Any, 7777)))
            {
                Thread thread = new Thread(() =>
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    got = device.Receive(ref from);
                    answer(device, got);
                });
                thread.Start();
                run();
                thread.Join(3000);
            }
            return got;
        }

        [Fact]
        public void GetDeviceList_GivesTheDevicesThatAnswerAsBase64()
        {
            string list = null;
            byte[] asked = AnswerAsDevice((device, request) =>
            {
                IPEndPoint searcher = new IPEndPoint(IPAddress.Loopback, 3332);
                // The replies go out for address 9 first and then 2, yet the test expects the list
                // ordered by address, so the result does not follow arrival order.
                foreach (byte[] reply in new[] { Reply(0xa0, 0x66, 9, 81), Reply(0x44, 0x55, 2, 8080) })
                {
                    device.Send(reply, reply.Length, searcher);
                }
            }, () => list = new SearchDevice().GetDeviceList());

            Assert.Equal("AV_SEARCH", Encoding.ASCII.GetString(asked, 0, 9));
            DEVICE_INFO[] devices = (DEVICE_INFO[])Util.DeserializeBase64(list);
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.9" }, devices.Select(d => d.IP));
            Assert.Equal(8080, devices[0].Port);
            Assert.Equal("00:11:22:33:44:55", devices[0].MAC);
            // Id 0x44 is expected to come back as IP CAMERA and id 0xa0 as NVR.
            Assert.Equal("IP CAMERA", devices[0].Type);
            Assert.Equal("NVR", devices[1].Type);
            Assert.Equal("255.255.255.0", devices[1].Netmask);
        }

        [Fact]
        public void SetDeviceInfo_SendsTheNewSettings_FalseOnBadMac()
        {
            DEVICE_INFO info = new DEVICE_INFO
            {
                IP = "127.0.0.7", Port = 8081, MAC = "00:11:22:33:44:55", Netmask = "255.0.0.0", Gateway = "127.0.0.254", DNS = "127.0.0.53"
            };
            bool sent = false;
            byte[] got = AnswerAsDevice((device, request) => { }, () => sent = new SearchDevice().SetDeviceInfo(Util.SerializeBase64(info), "admin", "secret"));

            Assert.True(sent);
            // The request carries STATIC at the start, a 2 at offset 16, the MAC at 18, the user
            // name at 24 and the password at 40. IP, netmask, gateway and DNS follow from 56, and
            // the port sits at 72.
            Assert.Equal("STATIC", Encoding.ASCII.GetString(got, 0, 6));
            Assert.Equal(2, got[16]);
            Assert.Equal(new byte[] { 0, 0x11, 0x22, 0x33, 0x44, 0x55 }, got.Skip(18).Take(6).ToArray());
            Assert.Equal("admin", Encoding.ASCII.GetString(got, 24, 5));
            Assert.Equal("secret", Encoding.ASCII.GetString(got, 40, 6));
            Assert.Equal(new byte[] { 127, 0, 0, 7, 255, 0, 0, 0, 127, 0, 0, 254, 127, 0, 0, 53 }, got.Skip(56).Take(16).ToArray());
            Assert.Equal(8081, BitConverter.ToUInt16(got, 72));

            // A MAC that cannot be parsed makes SetDeviceInfo return false; no listener is bound
            // on the device port for this call.
            info.MAC = "bad";
            Assert.False(new SearchDevice().SetDeviceInfo(Util.SerializeBase64(info), "admin", "secret"));
        }
    }
}
