using System.Collections.Generic;
using System.Xml.Serialization;
using QNetwork.Protocol.RTSP.Define;
namespace QRTSPProxyComponent.Command
{
    /// <summary>
    /// RTSP服务端参数
    /// </summary>
    [XmlRoot("RTSPServeParam")]
    public class CQRTSPServeParam
    {
        /// <summary>
        /// 绑定IP
        /// </summary>
        [XmlAttribute("IP")]
        public string IP { set; get; }
        /// <summary>
        /// 绑定Port
        /// </summary>
        [XmlAttribute("Port")]
        public int Port { set; get; }

        /// <summary>
        /// 绑定帐号
        /// </summary>
        [XmlAttribute("Account")]
        public string Account { set; get; }
        /// <summary>
        /// 绑定密码
        /// </summary>
        [XmlAttribute("Password")]
        public string Password { set; get; }

        /// <summary>
        /// 额外的Proxy _PATH集合, eg.  http://localhost/Test/
        /// </summary>
        [XmlArray("Proxys")]
        [XmlArrayItem("Proxy")]
        public List<CQRTSPPorxyParam> Proxys { set; get; }


        /// <summary>
        /// The list is created here so a document without a Proxys element still yields an empty
        /// list, never null.
        /// </summary>
        public CQRTSPServeParam()
        {
            // When Proxys is present, XmlSerializer adds each Proxy item to this list. A
            // serialized object with an empty list writes an empty Proxys element.
            Proxys = new List<CQRTSPPorxyParam>();
        }
    }
}
