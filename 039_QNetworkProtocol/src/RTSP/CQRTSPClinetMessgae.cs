using System.Xml.Serialization;

namespace QNetwork.Protocol.RTSP
{
    /// <summary>
    /// 客户端消息: an RTSP request or response of one client, with the client's address, as the
    /// proxy manager passes it on in XML.
    /// </summary>
    [XmlRoot("RTSPClinetMessgae")]
    public class CQRTSPClinetMessgae
    {
        /// <summary>
        /// 客户端IP
        /// </summary>
        [XmlAttribute("IP")]
        public string IP { get; set; }
        /// <summary>
        /// 客户端Port
        /// </summary>
        [XmlAttribute("Port")]
        public int Port { get; set; }
        /// <summary>
        /// 消息内容 (request or response text)
        /// </summary>
        public string Message { get; set; }
    }
}
