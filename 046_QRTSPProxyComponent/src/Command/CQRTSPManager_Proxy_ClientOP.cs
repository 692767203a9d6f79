/*
 * Describes one client operation on a proxy session (none, add, update or remove), with the
 * client's IP, port, transport type and session state. Each property maps to an XML attribute of a
 * RTSPManager_Proxy_ClientOP element. CopyFrom moves these values from another instance, and
 * ToString formats them into one line of text.
 */
using System;
using System.Xml.Serialization;

namespace QRTSPProxyComponent.Command
{
    [XmlRoot("RTSPManager_Proxy_ClientOP")]
    public class CQRTSPManager_Proxy_ClientOP
    {
        /// <summary>
        /// 操作
        /// </summary>
        public enum OPs
        {
            /// <summary>
            /// 無
            /// </summary>
            None,

            /// <summary>
            /// 添加
            /// </summary>
            Add,

            /// <summary>
            /// 更新
            /// </summary>
            Update,

            /// <summary>
            /// 移除
            /// </summary>
            Remove,
        }

        /// <summary>
        /// 會話狀態
        /// </summary>
        [XmlAttribute("SessionState")]
        public CQRTSPSession_Proxy.States SessionState
        {
            get;
            set;
        }

        /// <summary>
        /// 方式
        /// </summary>
        [XmlAttribute("Option")]
        public OPs Option
        {
            get;
            set;
        }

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
        /// 傳輸類型
        /// </summary>
        [XmlAttribute("OverType")]
        public QNetwork.Protocol.RTSP.Define.OverTypes OverType
        {
            get;
            set;
        }

        /// <summary>
        /// 轉成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Enums print by name, so an Add on port 554 reads "OP:Add IP:... Port:554 Type:...
            // SessionState:..."; a null IP prints as nothing.
            return string.Format("OP:{0} IP:{1} Port:{2} Type:{3} SessionState:{4}", Option, IP, Port, OverType, SessionState);
        }

        /// <summary>
        /// 複製内容
        /// </summary>
        /// <param name="data"></param>
        public void CopyFrom(CQRTSPManager_Proxy_ClientOP data)
        {
            // A null source only resets Option to None; IP, Port, OverType and SessionState keep
            // their current values, so Option must be checked before trusting the rest.
            if (data == null)
            {
                this.Option = OPs.None;
            }
            else
            {
                // Copies field by field; the IP string reference is shared with the source.
                this.Option = data.Option;
                this.IP = data.IP;
                this.Port = data.Port;
                this.OverType = data.OverType;
                this.SessionState = data.SessionState;
            }
        }
    }
}
