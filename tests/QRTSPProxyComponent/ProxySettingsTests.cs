/*
 * Round-trips RTSP proxy settings and proxy manager messages through XmlSerializer and compares
 * them by their ToString text. RoundTrip serializes, checks that the expected root element name
 * appears, and deserializes the same text. The last step also checks how CopyFrom(null) changes a
 * client operation.
 */
using System.IO;
using System.Xml.Serialization;
using QNetwork.Protocol.RTSP.Define;
using QRTSPProxyComponent;
using QRTSPProxyComponent.Command;
using Xunit;

namespace Tests.QRTSPProxyComponent
{
    public class ProxySettingsTests
    {
        private static T RoundTrip<T>(T data, string root)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, data);
            // Only checks that the root name appears somewhere in the XML text.
            Assert.Contains("<" + root, writer.ToString());
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void ProxySettings_RoundTripThroughXml()
        {
            CQRTSPServeParam server = new CQRTSPServeParam { IP = "127.0.0.1", Port = 8554, Account = "admin", Password = "pw" };
            server.Proxys.Add(new CQRTSPPorxyParam { OverType = OverTypes.TCP, ProxySourceURL = "rtsp://127.0.0.1:554/ch1", Suffix = "cam1", AuthType = CQAuthorization.Types.Open, DeviceID = 7, Channel = 2 });
            CQRTSPServeParam serverRead = RoundTrip(server, "RTSPServeParam");
            Assert.Equal(8554, serverRead.Port);
            // Exactly one proxy comes back, and it prints the same as the one written.
            Assert.Equal(server.Proxys[0].ToString(), Assert.Single(serverRead.Proxys).ToString());

            CQRTSPPorxyParam_NVR nvr = new CQRTSPPorxyParam_NVR { Suffix = "nvr1" };
            CQRTSPPorxyParam_NVRData source = new CQRTSPPorxyParam_NVRData { OverType = OverTypes.UDP, ProxySourceURL_L = "rtsp://127.0.0.1/l", ProxySourceURL_H = "rtsp://127.0.0.1/h", DeviceID = 3 };
            source.Channels.AddRange(new[] { 1, 4 });
            nvr.Sources.Add(source);
            CQRTSPPorxyParam_NVR nvrRead = RoundTrip(nvr, "RTSPPorxyParam_NVR");
            // AuthType was never set, so it comes back as None.
            Assert.Equal(CQAuthorization.Types.None, nvrRead.AuthType);
            Assert.Equal(new[] { 1, 4 }, Assert.Single(nvrRead.Sources).Channels);
            // The copy constructor, given the read source, yields an object that prints like the
            // original.
            Assert.Equal(source.ToString(), new CQRTSPPorxyParam_NVRData(nvrRead.Sources[0]).ToString());

            CQRTSPManager_Proxy_Messgae message = new CQRTSPManager_Proxy_Messgae();
            message.SourceMessage.IP = "127.0.0.1";
            message.SourceMessage.Message = "OPTIONS rtsp://127.0.0.1/cam1 RTSP/1.0\r\nCSeq: 1\r\n\r\n";
            message.AddClient.Option = CQRTSPManager_Proxy_ClientOP.OPs.Add;
            message.AddClient.IP = "127.0.0.1";
            message.AddClient.Port = 50000;
            message.AddClient.SessionState = CQRTSPSession_Proxy.States.Playing;
            CQRTSPManager_Proxy_Messgae messageRead = RoundTrip(message, "CQRTSPManager_Proxy_Messgae");
            Assert.Equal(message.AddClient.ToString(), messageRead.AddClient.ToString());
            // RemoveClient was never set and reads None after the round trip.
            Assert.Equal(CQRTSPManager_Proxy_ClientOP.OPs.None, messageRead.RemoveClient.Option);
            Assert.Equal("127.0.0.1", messageRead.SourceMessage.IP);

            // CopyFrom(null) is expected to reset only the option to None: IP, port and session
            // state stay, and Type, never set here, prints as UDP.
            messageRead.AddClient.CopyFrom(null);
            Assert.Equal("OP:None IP:127.0.0.1 Port:50000 Type:UDP SessionState:Playing", messageRead.AddClient.ToString());
        }
    }
}
