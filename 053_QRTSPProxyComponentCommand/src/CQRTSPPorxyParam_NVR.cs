/*
 * Describes proxy settings under an RTSPPorxyParam_NVR root, with the same four attributes as
 * CQRTSPPorxyParam1 but a Sources list whose entries are written as Data elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using QNetwork.Protocol.RTSP.Define;
namespace QRTSPProxyComponent.Command
{
    [XmlRoot("RTSPPorxyParam_NVR")]
    public class CQRTSPPorxyParam_NVR
    {
        /// <summary>
        /// Proxy 后缀
        /// </summary>
        [XmlAttribute("Suffix")]
        public string Suffix { set; get; }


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
        /// 帐号认证类型
        /// </summary>
        [XmlAttribute("AuthType")]
        public CQAuthorization.Types AuthType { set; get; }

        /// <summary>
        /// 额外的Proxy _Params 集合
        /// </summary>
        [XmlArray("Sources")]
        [XmlArrayItem("Data")]
        public List<CQRTSPPorxyParam_NVRData> Sources { set; get; }


        public CQRTSPPorxyParam_NVR()
        {
            // XmlSerializer runs this constructor before reading, so a document that omits Account
            // or Password leaves both as "admin".
            this.Account = this.Password = "admin";
            // Likewise, a missing AuthType attribute stays Open.
            this.AuthType = CQAuthorization.Types.Open;
            // Sources starts empty, so Add works on a new instance.
            this.Sources = new List<CQRTSPPorxyParam_NVRData>();
        }
    }
}
