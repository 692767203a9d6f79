/*
 * Groups one RTSP client message with two client-operation objects, AddClient and RemoveClient, so
 * all three travel together as one unit.
 */
using System.Xml.Serialization;

namespace QRTSPProxyComponent.Command
{
    public class CQRTSPManager_Proxy_Messgae
    {

        public CQRTSPManager_Proxy_Messgae()
        {
            // All three properties are created here, so a new instance exposes no null members
            // until a caller assigns one.
            this.SourceMessage = new QNetwork.Protocol.RTSP.CQRTSPClinetMessgae();

            this.AddClient = new CQRTSPManager_Proxy_ClientOP();
            this.RemoveClient = new CQRTSPManager_Proxy_ClientOP();
        }
        /// <summary>
        /// 来源request、或response的XML封包
        /// </summary>
        public QNetwork.Protocol.RTSP.CQRTSPClinetMessgae SourceMessage { set; get; }

        public CQRTSPManager_Proxy_ClientOP AddClient { set; get; }
        public CQRTSPManager_Proxy_ClientOP RemoveClient { set; get; }
    }
}
