/*
 * Carries a socket's SocketInformation together with a byte buffer and a size. Only DataSize is
 * marked as an XML attribute, so XmlSerializer would map the other two to child elements.
 */
using System.Xml.Serialization;

namespace QRTSPProxyComponent.Command
{
    [XmlRoot("RTSPProxyChildData")]
    public class CQRTSPProxyChildData
    {
        /// <summary>
        /// 套接字
        /// </summary>
        public System.Net.Sockets.SocketInformation SocketInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 緩存
        /// </summary>
        public byte[] Data
        {
            get;
            set;
        }

        /// <summary>
        /// 緩存尺寸
        /// </summary>
        [XmlAttribute("DataSize")]
        public int DataSize
        {
            get;
            set;
        }
   }
}
