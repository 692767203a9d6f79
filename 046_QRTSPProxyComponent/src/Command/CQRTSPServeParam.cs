/*
 * Describes an RTSP server endpoint: its IP and port, an account and password, and the list of
 * CQRTSPPorxyParam sources it serves. Each source is written as a Proxy element inside a Proxys
 * element.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using QNetwork;
using QNetwork.Protocol.RTSP;

namespace QRTSPProxyComponent.Command
{
    /// <summary>
    /// RTSP 服務器參數
    /// </summary>
    [XmlRoot("RTSPServeParam")]
    public class CQRTSPServeParam
    {
        /// <summary>
        /// IP
        /// </summary>
        [XmlAttribute("IP")]
        public string IP
        {
            get;
            set;
        }

        /// <summary>
        /// Port
        /// </summary>
        [XmlAttribute("Port")]
        public int Port
        {
            get;
            set;
        }

        /// <summary>
        /// 戶賬
        /// </summary>
        [XmlAttribute("Account")]
        public string Account
        {
            get;
            set;
        }

        /// <summary>
        /// 密碼
        /// </summary>
        [XmlAttribute("Password")]
        public string Password
        {
            get;
            set;
        }


        /// <summary>
        /// 代理參數
        /// </summary>
        [XmlArray("Proxys")]
        [XmlArrayItem("Proxy")]
        public List<CQRTSPPorxyParam> Proxys
        {
            get;
            set;
        }

        /// <summary>
        /// 構造
        /// </summary>
        public CQRTSPServeParam()
        {
            // Only the list is created here. IP, Account and Password stay null and Port stays 0
            // until the XML or a caller sets them, unlike CQRTSPPorxyParam, which defaults its
            // credentials to "admin".
            this.Proxys = new List<CQRTSPPorxyParam>();
        }
    }
}
