/*
 * Holds the settings for proxying one RTSP source: transport type, source URL, access suffix, UDP
 * buffer size, credentials and authorization type, raw-snapshot switch and folder, device ID, user
 * agent and channel. Each property maps to an XML attribute of a RTSPPorxyParam element.
 * XmlSerializer uses the parameterless constructor, so attributes absent from the XML keep the
 * defaults set there. The copy constructor duplicates an instance property by property, and
 * ToString prints it with the password masked.
 */
using System;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;
using QNetwork;
using QNetwork.Protocol;
using QNetwork.Protocol.RTSP;
using Define = QNetwork.Protocol.RTSP.Define;
using QNetwork.Protocol.SDP;
using QNetwork.Protocol.RTP;

namespace QRTSPProxyComponent.Command
{
    /// <summary>
    /// RTSP 代理設備參數
    /// </summary>
    [XmlRoot("RTSPPorxyParam")]
    public class CQRTSPPorxyParam
    {
        /// <summary>
        /// 傳輸類型
        /// </summary>
        [XmlAttribute("OverType")]
        public Define.OverTypes OverType
        {
            get;
            set;
        }

        /// <summary>
        /// 源地址
        /// </summary>
        [XmlAttribute("SourceURL")]
        public string ProxySourceURL
        {
            get;
            set;
        }

        /// <summary>
        /// 地址后綴
        /// </summary>
        [XmlAttribute("Suffix")]
        public string Suffix
        {
            get;
            set;
        }

        /// <summary>
        /// UDP緩存尺寸
        /// </summary>
        [XmlAttribute("UDPBufferSize")]
        public int UDPBufferSize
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
        /// 授權方式
        /// </summary>
        [XmlAttribute("AuthType")]
        public Define.CQAuthorization.Types AuthType
        {
            get;
            set;
        }

        /// <summary>
        /// 是否快照原始數據包
        /// </summary>
        [XmlAttribute("IsSnapshotRaw")]
        public bool IsSnapshotRaw
        {
            get;
            set;
        }

        /// <summary>
        /// 快照存儲目錄
        /// </summary>
        [XmlAttribute("SnapshotFolder")]
        public string SnapshotFolder
        {
            get;
            set;
        }


        /// <summary>
        /// 設備ID
        /// </summary>
        [XmlAttribute("DeviceID")]
        public int DeviceID
        {
            get;
            set;
        }

        /// <summary>
        /// 代理用戶代理
        /// </summary>
        [XmlAttribute("UserAgent")]
        public string UserAgent
        {
            get;
            set;
        }

        /// <summary>
        /// 設備自帶通道號
        /// </summary>
        [XmlAttribute("Channel")]
        public int Channel
        {
            get;
            set;
        }

        /// <summary>
        /// 構造
        /// </summary>
        public CQRTSPPorxyParam()
        {
            // Defaults to 204800 * 4 = 819200 bytes of UDP buffer; Account and Password both start
            // as "admin" and AuthType as None.
            this.UDPBufferSize = 204800 * 4;
            this.Account = this.Password = "admin";
            this.AuthType = Define.CQAuthorization.Types.None;
            this.UserAgent = "QQ";
            // Builds <application base>\QProxyserver\<local time at construction>, formatted
            // yyyy-MM-dd HH-mm-ss with the invariant culture. Hyphens replace colons, which
            // Windows paths do not allow, and instances built in different seconds get different
            // folders.
            this.SnapshotFolder = string.Format("{0}\\{1}\\{2}", AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "QProxyserver", DateTime.Now.ToString(@"yyyy-MM-dd HH-mm-ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));

        }
        /// <summary>
        /// 拷貝構造
        /// </summary>
        /// <param name="data"></param>
        public CQRTSPPorxyParam(CQRTSPPorxyParam data)
        {
            // Throws NullReferenceException when data is null. Every property is assigned from
            // data, and the string properties share their references with the source.
            this.OverType = data.OverType;
            this.ProxySourceURL = data.ProxySourceURL;
            this.Suffix = data.Suffix;
            this.UDPBufferSize = data.UDPBufferSize;
            this.Account = data.Account;
            this.Password = data.Password;
            this.AuthType = data.AuthType;
            this.AuthType = data.AuthType;
            this.IsSnapshotRaw = data.IsSnapshotRaw;
            this.SnapshotFolder = data.SnapshotFolder;
            this.DeviceID = data.DeviceID;
            this.UserAgent = data.UserAgent;
            this.Channel = data.Channel;
        }

        /// <summary>
        /// 轉成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The password shows as ****** when set and as an empty string when null or empty, so
            // its length is not revealed; the account is printed as is.
            return string.Format("Source:{0} OverType:{1} Suffix:{2}, AuthType:{3} Account:{4} Password:{5} UDPBufferSize:{6} IsSnapshotRaw:{7} DeviceID:{8} SnapshotFolder:{9} UserAgent:{10} Channel:{11}",
                this.ProxySourceURL, this.OverType, this.Suffix, this.AuthType, this.Account, string.IsNullOrEmpty(this.Password) ? "" : "******", this.UDPBufferSize, this.IsSnapshotRaw,this.DeviceID,this.SnapshotFolder,this.UserAgent,this.Channel);
        }
    }


}
