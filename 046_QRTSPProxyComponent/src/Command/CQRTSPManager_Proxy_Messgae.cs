/*
 * Bundles one RTSP client message with two client operations, one for adding a client and one for
 * removing a client.
 */
namespace QRTSPProxyComponent.Command
{
    public class CQRTSPManager_Proxy_Messgae
    {
        public CQRTSPManager_Proxy_Messgae()
        {
            // All three properties start as fresh objects, so AddClient and RemoveClient begin as
            // separate instances and stay non-null until a caller replaces them.
            this.SourceMessage = new QNetwork.Protocol.RTSP.CQRTSPClinetMessgae();
            this.AddClient = new CQRTSPManager_Proxy_ClientOP();
            this.RemoveClient = new CQRTSPManager_Proxy_ClientOP();
        }

        /// <summary>
        /// 源消息
        /// </summary>
        public QNetwork.Protocol.RTSP.CQRTSPClinetMessgae SourceMessage
        {
            get;
            set;
        }


        /// <summary>
        /// 添加客戶端
        /// </summary>
        public CQRTSPManager_Proxy_ClientOP AddClient
        {
            get;
            set;
        }


        /// <summary>
        /// 移除客戶端
        /// </summary>
        public CQRTSPManager_Proxy_ClientOP RemoveClient
        {
            get;
            set;
        }
    }
}
