/*
 * Discovers devices on a local IPv4 network by UDP broadcast and sends them configuration
 * commands. Search broadcasts one fixed-layout query packet to port 0x1e61 and listens on port
 * 0xd04. Listening stops when the receive timeout expires or when a one-shot timer closes the
 * sockets. Each reply becomes a CQIPScanResultData through ReadRecvData, Parse and GetDeivceType.
 * Replies go straight to the OnSearchNewDevice handler, or, when none is attached, into Devices
 * keyed by IP once listening ends. SetIP, Reset and Reboot are static, share no state with a
 * search, and each send one packet built by CQBroadcastProperties.ToArray to the same broadcast
 * target without reading an answer.
 */
namespace GarviZoDeviceSearch
{
    using GarviZoDeviceSearch.Define;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    public class CQSearhDevice
    {
        /// <summary>
        /// Device model codes that GetDeivceType matches against the DeviceID taken from a reply.
        /// AVC_WEB_ID_718 and AVC_WEB_ID_787 share the value 0x57, so one case label serves both.
        /// </summary>
        private const int AVC_WEB_ID_201P = 0x20;
        private const int AVC_WEB_ID_211 = 0x21;
        private const int AVC_WEB_ID_222 = 0x12;
        private const int AVC_WEB_ID_311 = 0x11;
        private const int AVC_WEB_ID_701 = 0xa0;
        private const int AVC_WEB_ID_718 = 0x57;
        private const int AVC_WEB_ID_732E = 50;
        private const int AVC_WEB_ID_732S = 0x3a;
        private const int AVC_WEB_ID_733 = 1;
        private const int AVC_WEB_ID_771W = 0x71;
        private const int AVC_WEB_ID_772W = 0x72;
        private const int AVC_WEB_ID_773W = 0x73;
        private const int AVC_WEB_ID_776 = 0x76;
        private const int AVC_WEB_ID_777W = 0x77;
        private const int AVC_WEB_ID_783 = 0x53;
        private const int AVC_WEB_ID_785 = 0x55;
        private const int AVC_WEB_ID_787 = 0x57;
        private const int AVC_WEB_ID_789 = 0x59;
        private const int AVC_WEB_ID_812 = 0x23;
        private const int AVC_WEB_ID_940 = 0x40;
        private const int AVC_WEB_ID_940W = 0x4a;
        private const int AVC_WEB_ID_944 = 0x44;
        private const int AVC_WEB_ID_945 = 0x45;
        private const int AVC_WEB_ID_946 = 70;
        private const int AVC_WEB_ID_AVX91X = 0xa1;
        private const int AVC_WEB_ID_RTSP = 0xff;
        /// <summary>
        /// Close takes this with Monitor.TryEnter, so the timer thread and Search's finally block
        /// never tear down at the same time. A caller that finds it held returns at once without
        /// waiting.
        /// </summary>
        private object m_CloseLock = new object();      
        /// <summary>
        /// Raw replies are kept here during a search only when no OnSearchNewDevice handler is
        /// attached. They are parsed into Devices after listening ends.
        /// </summary>
        private List<CQTempRecvData> m_RecvRaws;
        /// <summary>
        /// Listening socket bound on port 0xd04. When Close closes it, a blocked ReceiveFrom ends
        /// early.
        /// </summary>
        private Socket m_Socket_Recv;
        private Socket m_Socket_Send;
        /// <summary>
        /// One-shot timer created in Search that calls CheckStatus, which caps the total listening
        /// time.
        /// </summary>
        private Timer m_TimerClose;
        /// <summary>
        /// Built once in the constructor and reused for every timer that Search creates.
        /// </summary>
        private TimerCallback m_Timer_Delegate;

        /// <summary>
        /// Raised on the thread running Search, once per received datagram, with that datagram's
        /// parsed result. While a handler is attached, Devices stays empty.
        /// </summary>
        public event SearchNewDeviceDelegate OnSearchNewDevice;

        public CQSearhDevice()
        {
            Devices = new Dictionary<string, CQIPScanResultData>();
            m_RecvRaws = new List<CQTempRecvData>();
            m_Timer_Delegate = new TimerCallback(CheckStatus);
        }

        /// <summary>
        /// Holds the exception that made the last Search return false. A successful Search does not
        /// reset it.
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Filled at the end of a Search that has no handler, with one entry per reply IP. A later
        /// reply from the same IP replaces the earlier one. Each Search clears it first.
        /// </summary>
        public Dictionary<string, CQIPScanResultData> Devices { get; set; }

        public List<CQIPScanResultData> Devices1 { get; set; }

        /// <summary>
        /// Optional local IPv4 address. Search binds the receive socket to it, and
        /// BroadcastEndPoint derives the x.y.z.255 target from it. Null or empty means any local
        /// address and the global broadcast.
        /// </summary>
        public string SearchIP { get; set; }

        /// <summary>
        /// Where a command goes: the whole network, or with a search IP only the broadcast address of
        /// that IP's subnet (x.y.z.255).
        /// </summary>
        private static IPEndPoint BroadcastEndPoint(string searchIP)
        {
            IPEndPoint remoteEP = new IPEndPoint(IPAddress.Broadcast, 0x1e61);
            if (!string.IsNullOrEmpty(searchIP))
            {
                string[] strArray = searchIP.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                remoteEP = new IPEndPoint(IPAddress.Parse(string.Format("{0}.{1}.{2}.255", strArray[0], strArray[1], strArray[2])), 0x1e61);
            }
            return remoteEP;
        }

        /// <summary>
        /// Builds the search query in the 204-byte wire layout (16+1+1+6+16+16+4×4+2+2+128). It
        /// puts AV_SEARCH in the name field, sets bID to SEARCH and leaves every other byte zero.
        /// </summary>
        private byte[] BuildSendData()
        {
            CQBroadcastProperties properties = new CQBroadcastProperties();
            byte[] bytes = Encoding.UTF8.GetBytes("AV_SEARCH");
            // The 9 name bytes fill the start of the 16-byte field, and the remaining 7 stay zero.
            Array.Copy(bytes, properties.chSearchName, bytes.Length);
            properties.bID = (byte)AVC_SRH_IDs.AVC_SRH_ID_SEARCH;
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // Field order and sizes must match ReadRecvData and
                    // CQBroadcastProperties.ToArray. Any change here has to be made in all three
                    // places.
                    writer.Write(properties.chSearchName, 0, 0x10);
                    writer.Write(properties.bID);
                    writer.Write(properties.bResult);
                    writer.Write(properties.bMAC, 0, 6);
                    writer.Write(properties.chUsername, 0, 0x10);
                    writer.Write(properties.chPassword, 0, 0x10);
                    writer.Write(properties.bIP, 0, 4);
                    writer.Write(properties.bNetmask, 0, 4);
                    writer.Write(properties.bGateway, 0, 4);
                    writer.Write(properties.bDns, 0, 4);
                    writer.Write(properties.wPort);
                    writer.Write(properties.wCheckSum);
                    writer.Write(properties.chPrivate, 0, 0x80);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Reads the same 204-byte layout back from the front of a receive buffer. Search always
        /// passes a 0x200-byte buffer, so every read succeeds even for a short datagram, and the
        /// unfilled tail reads as zeros.
        /// </summary>
        private CQBroadcastProperties ReadRecvData(byte[] data)
        {
            CQBroadcastProperties result = new CQBroadcastProperties();
            MemoryStream input = new MemoryStream(data);
            BinaryReader reader = new BinaryReader(input);
            result.chSearchName = reader.ReadBytes(0x10);
            result.bID = reader.ReadByte();
            result.bResult = reader.ReadByte();
            result.bMAC = reader.ReadBytes(6);
            result.chUsername = reader.ReadBytes(0x10);
            result.chPassword = reader.ReadBytes(0x10);
            result.bIP = reader.ReadBytes(4);
            result.bNetmask = reader.ReadBytes(4);
            result.bGateway = reader.ReadBytes(4);
            result.bDns = reader.ReadBytes(4);
            // Read little-endian, the order in which BinaryWriter wrote the query.
            result.wPort = reader.ReadUInt16();
            result.wCheckSum = reader.ReadUInt16();
            result.chPrivate = reader.ReadBytes(0x80);
            reader.Close();
            input.Close();
            input.Dispose();
            input = null;
            reader = null;
            return result;
        }

        /// <summary>
        /// Timer callback. Closing the sockets makes a ReceiveFrom blocked in Search throw, which
        /// ends its receive loop.
        /// </summary>
        public void CheckStatus(object stateInfo)
        {
            this.Close();
        }

        /// <summary>
        /// Returns false when setup or building Devices throws, otherwise true. The receive loop
        /// itself always ends through an exception. For Search(500), max_time becomes 1000, so each
        /// ReceiveFrom waits up to 1000 ms, and the default max_force_end of 5000 closes the
        /// sockets after 5 s even if replies keep coming. A max_force_end of 0 or less sets no
        /// timer.
        /// </summary>
        public bool Search(int max_time, int max_force_end = 0x1388)
        {
            if (max_time < 0x3e8)
            {
                max_time = 0x3e8;
            }
            bool flag = true;
            try
            {
                if (max_force_end > 0)
                {
                    if (max_force_end < 0x3e8)
                    {
                        max_force_end = 0x3e8;
                    }
                    TimeSpan dueTime = TimeSpan.FromMilliseconds((double) max_force_end);
                    TimeSpan span = new TimeSpan(0, 0, 0, 0, 0);
                    // A zero period makes the timer fire only once.
                    this.m_TimerClose = new Timer(this.m_Timer_Delegate, null, dueTime, span);
                }
                // Results from any earlier search are dropped before listening starts.
                this.m_RecvRaws.Clear();
                this.Devices.Clear();
                this.m_Socket_Send = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                this.m_Socket_Send.EnableBroadcast = true;
                this.m_Socket_Send.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);

                this.m_Socket_Recv = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Replies are expected on port 0xd04, not on the 0x1e61 the query is sent to.
                IPEndPoint localEP = new IPEndPoint(IPAddress.Any, 0xd04);
                if (!string.IsNullOrEmpty(this.SearchIP))
                {
                    localEP = new IPEndPoint(IPAddress.Parse(this.SearchIP), 0xd04);
                }
                // Bind throws if SearchIP is not an address of this machine or the port is already
                // in use. The outer catch then records Error and returns false.
                this.m_Socket_Recv.Bind(localEP);
                // Applies to each ReceiveFrom separately, so the loop ends once no datagram
                // arrives within max_time.
                this.m_Socket_Recv.ReceiveTimeout = max_time;

                byte[] buffer = this.BuildSendData();

                IPEndPoint remoteEP = BroadcastEndPoint(this.SearchIP);

                this.m_Socket_Send.SendTo(buffer, remoteEP);
                byte[] data = new byte[0x200];
                EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    // There is no break. The only ways out are the SocketException from a receive
                    // timeout and the one from the timer closing the socket, both caught below.
                    while (true)
                    {
                        int answer = this.m_Socket_Recv.ReceiveFrom(data, ref endPoint);
                        if (this.OnSearchNewDevice != null)
                        {
                            CQIPScanResultData data2 = new CQIPScanResultData();
                            // An exception thrown by Parse or the handler also leaves the loop
                            // through the inner catch. The search then ends early but still
                            // returns true.
                            this.Parse(new CQTempRecvData(data, answer), data2);
                            this.OnSearchNewDevice(data2);
                        }
                        else if (data.Any<byte>(x => x != 0))
                        {
                            // An all-zero buffer is skipped. The check covers all 0x200 bytes, but
                            // the bytes past answer are still zero in the fresh buffer.
                            this.m_RecvRaws.Add(new CQTempRecvData(data, answer));
                        }
                        // A fresh buffer is needed each time because CQTempRecvData stores the
                        // array reference itself. Reusing one buffer would make every stored reply
                        // hold the last datagram.
                        data = new byte[0x200];
                    }
                }
                catch (Exception exception)
                {
                    // Logs the timeout or close exception that normally ends listening. It is not
                    // treated as a failure.
                    Trace.WriteLine(exception.Message);
                    Trace.WriteLine(exception.StackTrace);
                }
                // Parsing is deferred to this point only when no handler was attached.
                if (this.OnSearchNewDevice == null)
                {
                    foreach (CQTempRecvData data3 in this.m_RecvRaws)
                    {
                        CQIPScanResultData data4 = new CQIPScanResultData();
                        this.Parse(data3, data4);
                        // Keyed by the parsed IP, so duplicate replies from one address keep only
                        // the last. A null IP makes the indexer throw, and the search returns
                        // false.
                        this.Devices[data4.IP] = data4;
                    }
                }
            }
            catch (Exception exception)
            {
                this.Error = exception;
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);
                flag = false;
            }
            finally
            {
                // Runs on every path. If the timer thread is inside Close at that moment, TryEnter
                // fails and this call does nothing.
                this.Close();
            }
            return flag;
        }

        /// <summary>
        /// Broadcasts a SET_IP packet and returns true once SendTo succeeds. No reply is read, so
        /// true means only that the packet was sent. mac needs at least six colon-separated hex
        /// bytes: 00:1A:2B:3C:4D:5E gives 0x00,0x1A,0x2B,0x3C,0x4D,0x5E. Any parse or send failure
        /// returns false.
        /// </summary>
        public static bool SetIP(CQIPScanResultData data, string account, string password, string mac, string searchIP = null)
        {
            bool flag = true;
            Socket socket = null;
            try
            {
                CQBroadcastProperties properties = new CQBroadcastProperties();
                properties.bID = (byte)AVC_SRH_IDs.AVC_SRH_ID_SET_IP;
                // account and password must encode to at most 16 ASCII bytes. Longer values make
                // Array.Copy throw, and shorter ones stay zero-padded by the preallocated field.
                byte[] bytes = Encoding.ASCII.GetBytes(account);
                Array.Copy(bytes, properties.chUsername, bytes.Length);
                bytes = Encoding.ASCII.GetBytes(password);
                Array.Copy(bytes, properties.chPassword, bytes.Length);
                bytes = Encoding.ASCII.GetBytes("STATIC");
                Array.Copy(bytes, properties.chSearchName, bytes.Length);
                // The cast keeps only the low 16 bits, so a Port above 65535 wraps.
                properties.wPort = (ushort)data.Port;
                // Each address must be IPv4. An IPv6 address yields 16 bytes, which overflow the
                // 4-byte field and throw, and a null string throws as well.
                bytes = IPAddress.Parse(data.IP).GetAddressBytes();
                Array.Copy(bytes, properties.bIP, bytes.Length);
                bytes = IPAddress.Parse(data.Netmask).GetAddressBytes();
                Array.Copy(bytes, properties.bNetmask, bytes.Length);
                bytes = IPAddress.Parse(data.Gateway).GetAddressBytes();
                Array.Copy(bytes, properties.bGateway, bytes.Length);
                bytes = IPAddress.Parse(data.DNS).GetAddressBytes();
                Array.Copy(bytes, properties.bDns, bytes.Length);
                // Parts after the sixth are ignored, and fewer than six throw
                // IndexOutOfRangeException.
                string[] strArray = mac.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                properties.bMAC[0] = Convert.ToByte(strArray[0], 0x10);
                properties.bMAC[1] = Convert.ToByte(strArray[1], 0x10);
                properties.bMAC[2] = Convert.ToByte(strArray[2], 0x10);
                properties.bMAC[3] = Convert.ToByte(strArray[3], 0x10);
                properties.bMAC[4] = Convert.ToByte(strArray[4], 0x10);
                properties.bMAC[5] = Convert.ToByte(strArray[5], 0x10);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.EnableBroadcast = true;
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                IPEndPoint remoteEP = BroadcastEndPoint(searchIP);
                socket.SendTo(properties.ToArray(), remoteEP);
                Thread.Sleep(100);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);
                flag = false;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                    socket = null;
                }
            }
            return flag;
        }

        /// <summary>
        /// Same broadcast target and failure handling as SetIP. It sends RESET with the AV_CMD
        /// name, fills only MAC and credentials, and leaves the address fields zero.
        /// </summary>
        public static bool Reset(string account, string password, string mac, string searchIP = null)
        {
            bool flag = true;
            Socket socket = null;
            try
            {
                CQBroadcastProperties properties = new CQBroadcastProperties();
                properties.bID = (byte)AVC_SRH_IDs.AVC_SRH_ID_RESET;
                byte[] bytes = Encoding.ASCII.GetBytes(account);
                Array.Copy(bytes, properties.chUsername, bytes.Length);
                bytes = Encoding.ASCII.GetBytes(password);
                Array.Copy(bytes, properties.chPassword, bytes.Length);
                bytes = Encoding.ASCII.GetBytes("AV_CMD");
                Array.Copy(bytes, properties.chSearchName, bytes.Length);
                string[] strArray = mac.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                properties.bMAC[0] = Convert.ToByte(strArray[0], 0x10);
                properties.bMAC[1] = Convert.ToByte(strArray[1], 0x10);
                properties.bMAC[2] = Convert.ToByte(strArray[2], 0x10);
                properties.bMAC[3] = Convert.ToByte(strArray[3], 0x10);
                properties.bMAC[4] = Convert.ToByte(strArray[4], 0x10);
                properties.bMAC[5] = Convert.ToByte(strArray[5], 0x10);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.EnableBroadcast = true;
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                IPEndPoint remoteEP = BroadcastEndPoint(searchIP);
                socket.SendTo(properties.ToArray(), remoteEP);
                Thread.Sleep(100);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);
                flag = false;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                    socket = null;
                }
            }
            return flag;
        }

        /// <summary>
        /// Identical to Reset except that bID is REBOOT (0x21).
        /// </summary>
        public static bool Reboot(string account, string password, string mac, string searchIP = null)
        {
            bool flag = true;
            Socket socket = null;
            try
            {
                CQBroadcastProperties properties = new CQBroadcastProperties();
                properties.bID = (byte)AVC_SRH_IDs.AVC_SRH_ID_REBOOT;
                byte[] bytes = Encoding.ASCII.GetBytes(account);
                Array.Copy(bytes, properties.chUsername, bytes.Length);
                bytes = Encoding.ASCII.GetBytes(password);
                Array.Copy(bytes, properties.chPassword, bytes.Length);
                bytes = Encoding.ASCII.GetBytes("AV_CMD");
                Array.Copy(bytes, properties.chSearchName, bytes.Length);
                string[] strArray = mac.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                properties.bMAC[0] = Convert.ToByte(strArray[0], 0x10);
                properties.bMAC[1] = Convert.ToByte(strArray[1], 0x10);
                properties.bMAC[2] = Convert.ToByte(strArray[2], 0x10);
                properties.bMAC[3] = Convert.ToByte(strArray[3], 0x10);
                properties.bMAC[4] = Convert.ToByte(strArray[4], 0x10);
                properties.bMAC[5] = Convert.ToByte(strArray[5], 0x10);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.EnableBroadcast = true;
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                IPEndPoint remoteEP = BroadcastEndPoint(searchIP);
                socket.SendTo(properties.ToArray(), remoteEP);
                Thread.Sleep(100);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);
                flag = false;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                    socket = null;
                }
            }
            return flag;
        }

/// <summary>
/// Turns one reply into result along one of two paths, chosen by the NUL-stripped name in the first
/// 16 bytes. Replies with the one special name take IP, port, MAC, DNS and type from text after
/// byte 0x20. All others take them from the binary fields. Both paths end with GetDeivceType
/// setting result.Type from received.DeviceID.
/// </summary>
private void Parse(CQTempRecvData received, CQIPScanResultData result)
{
    CQBroadcastProperties properties = this.ReadRecvData(received.Data);
    received.SearchDevice = Encoding.UTF8.GetString(properties.chSearchName);
    // Strips the NUL padding so the comparison below sees only the name's characters.
    received.SearchDevice = received.SearchDevice.Replace("\0", "");
    string searchDevice = received.SearchDevice;
    if (searchDevice.Equals("MELBETRA-v1000"))
    {
        // DeviceID becomes 1 only when bID is SEARCH, and for this name GetDeivceType maps 1 back
        // to the Type parsed here. Any other bID leaves DeviceID at 0, which ends as UnKnown.
        if (properties.bID == (byte)AVC_SRH_IDs.AVC_SRH_ID_SEARCH) received.DeviceID = properties.bID;
        // The text starts at byte 0x20 and runs to the received size. A datagram shorter than 0x20
        // bytes gives a negative count and throws.
        string str3 = Encoding.UTF8.GetString(received.Data, 0x20, received.Size - 0x20);
        result.Type = received.SearchDevice;
        string[] strArray = str3.Split(new string[] { " & ", "& ", " &", "&" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string str4 in strArray)
        {
            string[] strArray2 = str4.Split(new string[] { " = ", "= ", " =", "=" }, StringSplitOptions.RemoveEmptyEntries);
            if (Enumerable.Count<string>(strArray2) == 2)
            {
                switch (strArray2[0].ToUpper())
                {
                    case "IPADDRESS":
                        result.IP = strArray2[1];
                        break;

                    case "PORT":
                        // A non-numeric value throws FormatException and aborts the parse.
                        result.Port = Convert.ToInt32(strArray2[1]);
                        break;

                    case "MAC":
                        result.MAC = strArray2[1];
                        break;

                    case "DNS":
                        result.DNS = strArray2[1];
                        break;

                    case "DEVICE_TYPE":
                        result.Type = strArray2[1];
                        break;
                }
            }
        }
        // Gateway and Netmask come from the binary fields even on this path.
        result.Gateway = $"{properties.bGateway[0]}.{properties.bGateway[1]}.{properties.bGateway[2]}.{properties.bGateway[3]}";
        result.Netmask = $"{properties.bNetmask[0]}.{properties.bNetmask[1]}.{properties.bNetmask[2]}.{properties.bNetmask[3]}";
    }
    else
    {
                // On this path the model code travels in bResult, not bID. A reply with any other
                // bID keeps DeviceID at 0 and ends as UnKnown.
                if (properties.bID == (byte)AVC_SRH_IDs.AVC_SRH_ID_SEARCH) received.DeviceID = properties.bResult;

                result.IP = $"{properties.bIP[0]}.{properties.bIP[1]}.{properties.bIP[2]}.{properties.bIP[3]}";
                result.Port = properties.wPort;
                // Written as uppercase hex pairs joined by colons, for example 00:1A:2B:3C:4D:5E.
                // This is the format that SetIP, Reset and Reboot parse back.
                result.MAC = $"{properties.bMAC[0]:X2}:{properties.bMAC[1]:X2}:{properties.bMAC[2]:X2}:{properties.bMAC[3]:X2}:{properties.bMAC[4]:X2}:{properties.bMAC[5]:X2}";
                result.DNS = $"{properties.bDns[0]}.{properties.bDns[1]}.{properties.bDns[2]}.{properties.bDns[3]}";
        result.Gateway = $"{properties.bGateway[0]}.{properties.bGateway[1]}.{properties.bGateway[2]}.{properties.bGateway[3]}";
        result.Netmask = $"{properties.bNetmask[0]}.{properties.bNetmask[1]}.{properties.bNetmask[2]}.{properties.bNetmask[3]}";
            }
    // Runs last, so it overwrites the Type set above, or keeps it for DeviceID 1 on the
    // special-name path.
    this.GetDeivceType(received, result);
}

        /// <summary>
        /// Releases the receive socket, the send socket and the timer, nulling each so that a
        /// second call finds nothing left to do. Errors are logged and swallowed.
        /// </summary>
        private void Close()
        {
            if (Monitor.TryEnter(this.m_CloseLock))
            {
                try
                {
                    if (this.m_Socket_Recv != null)
                    {
                        // Shutdown runs only for a socket that reports Connected. Close frees the
                        // socket in either case.
                        if (this.m_Socket_Recv.Connected)
                        {
                            this.m_Socket_Recv.Shutdown(SocketShutdown.Both);
                        }
                        this.m_Socket_Recv.Close();
                        this.m_Socket_Recv = null;
                    }
                    if (this.m_Socket_Send != null)
                    {
                        if (this.m_Socket_Send.Connected)
                        {
                            this.m_Socket_Send.Shutdown(SocketShutdown.Both);
                        }
                        this.m_Socket_Send.Close();
                        this.m_Socket_Send = null;
                    }
                    if (this.m_TimerClose != null)
                    {
                        this.m_TimerClose.Dispose();
                        this.m_TimerClose = null;
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.Message);
                    Trace.WriteLine(exception.StackTrace);
                }
                // Reached even after an exception, because the catch above swallows it.
                Monitor.Exit(this.m_CloseLock);
            }
        }

        /// <summary>
        /// Maps the reply's DeviceID to a display label in dst.Type. DeviceID 1 gives Video Server,
        /// except for the special search name, where the Type parsed from the text is kept. Codes
        /// without a case, including AVC_WEB_ID_776, AVC_WEB_ID_RTSP and the default 0, give
        /// UnKnown.
        /// </summary>
        private void GetDeivceType(CQTempRecvData src, CQIPScanResultData dst)
        {
            string str;
            switch (src.DeviceID)
            {
                case AVC_WEB_ID_733:
                    if (!src.SearchDevice.Equals("MELBETRA-v1000"))
                    {
                        str = "Video Server";
                    }
                    else
                    {
                        str = dst.Type;
                    }
                    break;

                case AVC_WEB_ID_732E:
                case AVC_WEB_ID_732S:
                    str = "JPEG Video Server";
                    break;

                case AVC_WEB_ID_944:
                case AVC_WEB_ID_945:
                case AVC_WEB_ID_946:
                    str = "IP CAMERA";
                    break;

                case AVC_WEB_ID_783:
                    str = "4CH DVR";
                    break;

                case AVC_WEB_ID_785:
                    str = "8CH DVR";
                    break;

                case AVC_WEB_ID_789:
                    str = "9CH MPEG4 Video Server";
                    break;

                case AVC_WEB_ID_771W:
                case AVC_WEB_ID_772W:
                case AVC_WEB_ID_773W:
                    str = "4CH NETWORK DVR";
                    break;

                case AVC_WEB_ID_777W:
                    str = "16CH NETWORK DVR";
                    break;

                case AVC_WEB_ID_940:
                    str = "CMOS JPEG Video Server";
                    break;

                case AVC_WEB_ID_940W:
                    str = "Wireless JPEG Video Server";
                    break;

                // The literal 0x57 is the value of both AVC_WEB_ID_718 and AVC_WEB_ID_787.
                case 0x57:
                    str = "16CH DVR";
                    break;

                case AVC_WEB_ID_222:
                case AVC_WEB_ID_201P:
                case AVC_WEB_ID_211:
                    str = "IP CAMERA (FIX)";
                    break;

                case AVC_WEB_ID_311:
                    str = "IP CAMERA (DOME)";
                    break;

                case AVC_WEB_ID_812:
                    str = "WIFI fixed";
                    break;

                case AVC_WEB_ID_701:
                    str = "NVR";
                    break;

                case AVC_WEB_ID_AVX91X:
                    str = "SWITCH";
                    break;

                default:
                    str = "UnKnown";
                    break;
            }
            dst.Type = str;
        }

        /// <summary>
        /// Handler type for OnSearchNewDevice. It receives one parsed result per reply.
        /// </summary>
        public delegate void SearchNewDeviceDelegate(CQIPScanResultData data);

        /// <summary>
        /// Lists the wire fields in the same order that ReadRecvData and CQBroadcastProperties use.
        /// Pack=1 leaves no padding between them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        private struct tagBROADCAST_PROPERTIES
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x10)]
            public byte[] chSearchName;
            [MarshalAs(UnmanagedType.U1)]
            public byte bID;
            [MarshalAs(UnmanagedType.U1)]
            public byte bResult;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
            public byte[] bMAC;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x10)]
            public char[] chUsername;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x10)]
            public char[] chPassword;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] bIP;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] bNetmask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] bGateway;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] bDns;
            [MarshalAs(UnmanagedType.U2)]
            public ushort wPort;
            [MarshalAs(UnmanagedType.U2)]
            public ushort wCheckSum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x80)]
            public char[] chPrivate;
        }
    }
}

namespace GarviZoDeviceSearch.Define
{
    /// <summary>
    /// Command codes carried in the bID byte. This class sends SEARCH, SET_IP, RESET and REBOOT,
    /// and Parse reads SEARCH in a reply as the sign that a model code is present.
    /// </summary>
    public enum AVC_SRH_IDs
    {
        AVC_SRH_ID_SEARCH = 1,
        AVC_SRH_ID_SET_IP = 2,
        AVC_SRH_ID_RESET = 3,
        AVC_SRH_ID_SET_MAC = 4,
        AVC_SRH_ID_SET_PRODUCT = 5,
        AVC_SRH_ID_SET_LANGUAGE_CMD = 6,
        AVC_SRH_ID_SET_FUN_CAPABILITY = 7,
        AVC_SRH_ID_ALARM_IN = 8,
        AVC_SRH_ID_SET_PRODUCT_ID = 9,
        AVC_SRH_ID_RS485 = 10,
        AVC_SRH_ID_VIDEO_SYSTEM = 11,
        AVC_SRH_ID_SET_CAP1 = 12,
        AVC_SRH_ID_SET_CAP2 = 13,
        AVC_SRH_ID_SET_FRIENDLY_NAME = 14,
        AVC_SRH_ID_SET_MANUFACTURER = 15,
        AVC_SRH_ID_SET_UPNP_DESCRIPT = 0x10,
        AVC_SRH_ID_SET_CAP3 = 0x11,
        AVC_SRH_ID_MTD_FACTORY = 0x12,
        AVC_SRH_ID_SET_WIFI = 0x13,
        AVC_SRH_ID_SET_MAX_CHANNEL = 20,
        AVC_SRH_ID_SET_MAX_PLAY_CHANNEL = 0x15,
        AVC_SRH_ID_SET_LED_VERSION = 0x16,
        AVC_SRH_ID_SET_ONVIF = 0x17,
        AVC_SRH_ID_SET_UPNP_PORTMAPPING = 0x18,
        AVC_SRH_ID_SET_ACCOUNT = 0x19,
        AVC_SRH_ID_SET_NETWORK = 0x1a,
        AVC_SRH_ID_GET_PORTMAPPING = 0x1b,
        AVC_SRH_ID_GET_IP = 0x1d,
        AVC_SRH_ID_REBOOT = 0x21,
        AVC_MAX_SEARCH_AVC = 0x400
    }
}
