/*
 * These tests check CQSearhDevice's search and reboot over loopback UDP, with the test acting as
 * the device. A UdpClient bound to port 7777 receives one datagram on a background thread and
 * sends its replies to port 3332. Search must list one device from a fixed-layout binary reply and
 * one from a key=value text reply, keyed by IP, and must work twice in a row. Reboot must send an
 * AV_CMD datagram carrying the MAC and password at fixed offsets.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GarviZoDeviceSearch;
using Xunit;

namespace Tests.GarviZoDeviceSearch
{
    /// <summary>
    /// Answers AV_SEARCH on loopback as the devices do: a datagram to port 7777 gets replies on 3332.
    /// </summary>
    public class CQSearhDeviceTests
    {
        /// <summary>
        /// The binary layout is written in order: a 16-byte name, id, result, 6-byte MAC, 0x20 zero
        /// bytes, then IP, mask, gateway and DNS (4 bytes each). After that come the port as a
        /// little-endian ushort, a zero ushort and 0x80 zero bytes.
        /// </summary>
        private static byte[] Packet(string name, byte id, byte result, byte[] mac, byte[] ip, ushort port, string privateText)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // Names are zero-padded to 16 bytes. CopyTo throws if a name's ASCII bytes don't fit.
            byte[] field = new byte[0x10];
            Encoding.ASCII.GetBytes(name).CopyTo(field, 0);
            writer.Write(field);
            writer.Write(id);
            writer.Write(result);
            writer.Write(mac);
            writer.Write(new byte[0x20]);
            writer.Write(ip);
            writer.Write(new byte[] { 255, 255, 255, 0 });
            writer.Write(new byte[] { 127, 0, 0, 254 });
            writer.Write(new byte[] { 127, 0, 0, 53 });
            writer.Write(port);
            writer.Write((ushort)0);
            byte[] priv = new byte[0x80];
            if (privateText != null)
            {
                // The key=value form starts right after the 0x20 bytes of name, id, result and MAC.
                stream.Position = 0x20;
                writer.Write(Encoding.UTF8.GetBytes(privateText));
                return stream.ToArray();
            }
            writer.Write(priv);
            return stream.ToArray();
        }

        /// <summary>Listens on 7777 as a device and hands the first datagram to the reply.</summary>
        private static Thread Device(UdpClient device, Action<byte[]> received)
        {
            // The thread blocks in Receive and handles exactly one datagram before it ends.
            Thread thread = new Thread(() =>
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                received(device.Receive(ref from));
            });
            thread.Start();
            return thread;
        }

        [Fact]
        public void Search_ListsBinaryAndKeyValueReplies_AndRunsTwice()
        {
            // Each round binds 7777 again after the previous using block has released it.
            for (int round = 0; round < 2; round++)
            {
                string asked = null;
                using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Any, 7777)))
                {
                    Thread thread = Device(device, request =>
                    {
                        // Only the first 9 bytes of the request are read as ASCII.
                        asked = Encoding.ASCII.GetString(request, 0, 9);
                        IPEndPoint searcher = new IPEndPoint(IPAddress.Loopback, 3332);
                        byte[] binary = Packet("AV_SEARCH", 1, 0x44, new byte[] { 0, 0x11, 0x22, 0x33, 0x44, 0x55 }, new byte[] { 127, 0, 0, 2 }, 8080, null);
                        device.Send(binary, binary.Length, searcher);
                        byte[] text = Packet("MELBETRA-v1000", 1, 0, new byte[6], new byte[4], 0,
                            "IPADDRESS=127.0.0.3&PORT=81&MAC=00:AA:BB:CC:DD:EE&DNS=127.0.0.53&DEVICE_TYPE=NVR");
                        device.Send(text, text.Length, searcher);
                    });
                    CQSearhDevice search = new CQSearhDevice { SearchIP = "127.0.0.1" };
                    Assert.True(search.Search(1000, 3000));
                    // Joining after Search ensures both replies were sent before the results are
                    // checked.
                    thread.Join();

                    Assert.Equal("AV_SEARCH", asked);
                    Assert.Equal(2, search.Devices.Count);
                    // Devices is keyed by IP string, so the two replies must report different
                    // addresses.
                    var camera = search.Devices["127.0.0.2"];
                    Assert.Equal(8080, camera.Port);
                    Assert.Equal("00:11:22:33:44:55", camera.MAC);
                    Assert.Equal("IP CAMERA", camera.Type);
                    var nvr = search.Devices["127.0.0.3"];
                    Assert.Equal(81, nvr.Port);
                    Assert.Equal("00:AA:BB:CC:DD:EE", nvr.MAC);
                    Assert.Equal("NVR", nvr.Type);
                }
            }
        }

        [Fact]
        public void Reboot_SendsCommandToTheSearchIpSubnet()
        {
            byte[] got = null;
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Any, 7777)))
            {
                Thread thread = Device(device, request => got = request);
                Assert.True(CQSearhDevice.Reboot("admin", "secret", "00:11:22:33:44:55", "127.0.0.1"));
                // The join has a 3000 ms limit, so a lost datagram fails at NotNull rather than
                // hanging the test.
                thread.Join(3000);
            }
            Assert.NotNull(got);
            // Offsets checked: "AV_CMD" at 0, 0x21 at byte 16, the MAC's six bytes at 18–23 and
            // the password's ASCII at 40.
            Assert.Equal("AV_CMD", Encoding.ASCII.GetString(got, 0, 6));
            Assert.Equal(0x21, got[16]);
            Assert.Equal(new byte[] { 0, 0x11, 0x22, 0x33, 0x44, 0x55 }, got.Skip(18).Take(6).ToArray());
            Assert.Equal("secret", Encoding.ASCII.GetString(got, 40, 6));
        }
    }
}
