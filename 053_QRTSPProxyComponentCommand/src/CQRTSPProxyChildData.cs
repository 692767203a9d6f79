/*
 * Pairs socket information with a raw byte buffer and a separately stored size; only DataSize is
 * serialized as an XML attribute.
 */
using System.Xml.Serialization;
using System.Net.Sockets;
namespace QRTSPProxyComponent.Command
{
    [XmlRoot("RTSPProxyChildData")]
    public  class CQRTSPProxyChildData
    {
        public CQRTSPProxyChildData()
        {

        }
        public SocketInformation SocketInfo { set; get; }
        public byte[] Data { set; get; }
        [XmlAttribute("DataSize")]
        public int DataSize { set; get; }
    }
}
