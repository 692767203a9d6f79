/*
 * Declares four XML-mapped parameter classes. CQRTSPPorxyParam1 groups CQRTSPPorxyParam entries
 * under a shared suffix and shared credentials. CQRTSPPorxyParam_NVR does the same for
 * CQRTSPPorxyParam_NVRData entries, each of which gives a low-rate and a high-rate source URL and
 * a list of channels. CQRemoveClientData names a client by IP and port. Both containers create
 * their lists in the constructor, so XmlSerializer fills those list instances rather than leaving
 * them null.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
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
    /// 代理設備參數集
    /// </summary>
    [XmlRoot("RTSPPorxyParams")]
    public class CQRTSPPorxyParam1
    {
        /// <summary>
        /// 訪問地址
        /// </summary>
        [XmlAttribute("Suffix")]
        public string Suffix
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
        /// 源參數
        /// </summary>
        [XmlArray("Sources")]
        [XmlArrayItem("Param")]
        public List<CQRTSPPorxyParam> Params
        {
            get;
            set;
        }

        /// <summary>
        /// 構造
        /// </summary>
        public CQRTSPPorxyParam1()
        {
            // Unlike CQRTSPPorxyParam_NVR, this constructor sets only the list. Account, Password
            // and Suffix stay null and AuthType keeps the enum's zero value unless the XML
            // supplies them.
            this.Params = new List<CQRTSPPorxyParam>();
        }
    }

    /// <summary>
    /// Nvr代理參數
    /// </summary>
    [XmlRoot("RTSPPorxyParam_NVR")]
    public class CQRTSPPorxyParam_NVR
    {
        /// <summary>
        /// 訪問地址
        /// </summary>
        [XmlAttribute("Suffix")]
        public string Suffix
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
        /// 源參數
        /// </summary>
        [XmlArray("Sources")]
        [XmlArrayItem("Data")]
        public List<CQRTSPPorxyParam_NVRData> Sources
        {
            get;
            set;
        }

        /// <summary>
        /// 構造
        /// </summary>
        public CQRTSPPorxyParam_NVR()
        {
            // Shared credentials default to "admin"/"admin" with AuthType None. The source entries
            // in Sources carry no credentials of their own.
            this.Account = this.Password = "admin";
            this.AuthType = Define.CQAuthorization.Types.None;
            this.Sources = new List<CQRTSPPorxyParam_NVRData>();
        }
    }

    /// <summary>
    /// Nvr代理參數數據結構
    /// </summary>
    [XmlRoot("RTSPPorxyParam")]
    public class CQRTSPPorxyParam_NVRData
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
        /// 源地址(低碼率)
        /// </summary>
        [XmlAttribute("SourceURL_L")]
        public string ProxySourceURL_L
        {
            get;
            set;
        }

        /// <summary>
        /// 源地址(高碼率)
        /// </summary>
        [XmlAttribute("SourceURL_H")]
        public string ProxySourceURL_H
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
        public List<int> Channels
        {
            get;
            set;
        }

        /// <summary>
        /// 構造
        /// </summary>
        public CQRTSPPorxyParam_NVRData()
        {
            // Uses the same 819200-byte UDP buffer default as CQRTSPPorxyParam, but the user agent
            // defaults to "VLC_QQ" instead of "QQ". Channels starts empty, so ToString and the
            // copy constructor can enumerate it without a null check.
            this.UDPBufferSize = 204800 * 4;
            this.Channels = new List<int>();
            this.UserAgent = "VLC_QQ";
            // Folder is <application base>\QProxyserver\<construction time>. Each entry
            // deserialized from one file takes the time of its own construction, so entries built
            // across a second boundary point to different folders unless the XML sets
            // SnapshotFolder.
            this.SnapshotFolder = string.Format("{0}\\{1}\\{2}",AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "QProxyserver", DateTime.Now.ToString(@"yyyy-MM-dd HH-mm-ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }
        /// <summary>
        /// 拷貝構造
        /// </summary>
        /// <param name="data"></param>
        public CQRTSPPorxyParam_NVRData(CQRTSPPorxyParam_NVRData data)
        {
            // Throws NullReferenceException when data is null; all nine properties are copied.
            this.OverType = data.OverType;
            this.ProxySourceURL_L = data.ProxySourceURL_L;
            this.ProxySourceURL_H = data.ProxySourceURL_H;
            this.UDPBufferSize = data.UDPBufferSize;
            this.IsSnapshotRaw = data.IsSnapshotRaw;
            this.SnapshotFolder = data.SnapshotFolder;
            this.DeviceID = data.DeviceID;
            this.UserAgent = data.UserAgent;
            // A new list is made, so adding or removing channels on the copy leaves the source's
            // list untouched. AddRange throws ArgumentNullException if data.Channels is null.
            this.Channels = new List<int>();
            this.Channels.AddRange(data.Channels);
        }

        /// <summary>
        /// 轉成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Appends a space after each channel, so channels 1 and 2 give "1 2 " and an empty
            // list gives an empty field. The high-rate URL is printed last, after the channels.
            StringBuilder SB = new StringBuilder();
            for (int x = 0; x < this.Channels.Count; ++x)
            {
                SB.Append(this.Channels[x]);
                SB.Append(" ");
            }
            return string.Format("Source_L:{0} OverType:{1} UDPBufferSize:{2} IsSnapshotRaw:{3} DeviceID:{4} SnapshotFolder:{5} UserAgent:{6} Channel:{7} Source_H:{8}",
                this.ProxySourceURL_L, this.OverType, this.UDPBufferSize, this.IsSnapshotRaw, this.DeviceID, this.SnapshotFolder, this.UserAgent, SB,this.ProxySourceURL_H);
        }
    }

    /// <summary>
    /// 移除客戶端數據
    /// </summary>
    public class CQRemoveClientData
    {
        /// <summary>
        /// 客戶端端口
        /// </summary>
        [XmlAttribute("Port")]
        public int Port
        {
            get;
            set;
        }


        /// <summary>
        /// 客戶端IP
        /// </summary>
        [XmlAttribute("IP")]
        public string IP
        {
            get;
            set;
        }

        /// <summary>
        /// 轉字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Prints "IP:... Port:554" for a client on port 554; a null IP prints as nothing.
            return string.Format("IP:{0} Port:{1}",this.IP, this.Port);
        }
    }
}
