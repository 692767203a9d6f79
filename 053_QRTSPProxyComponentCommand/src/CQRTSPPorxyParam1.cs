/*
 * Holds proxy settings for XmlSerializer: Suffix, Account, Password and AuthType become attributes
 * of an RTSPPorxyParams root, while Params is written as a Sources element with one Param child
 * per entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using QNetwork.Protocol.RTSP.Define;
using QNetwork.Protocol.RTSP.Param;

namespace QRTSPProxyComponent.Command
{
    [XmlRoot("RTSPPorxyParams")]
    public class CQRTSPPorxyParam1 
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
        [XmlArrayItem("Param")]
        public List<CQRTSPPorxyParam> Params { set; get; }


        public CQRTSPPorxyParam1()
        {
            // Creating the list here lets callers Add entries to a new instance without a null
            // check; Suffix, Account and Password get no defaults and stay null until set.
            Params = new List<CQRTSPPorxyParam>();
         

        }
    }
}
