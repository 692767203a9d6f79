namespace QRTSPProxyComponent
{
    /// <summary>
    /// 代理會話; only its states are used here (by CQRTSPManager_Proxy_ClientOP).
    /// </summary>
    public class CQRTSPSession_Proxy
    {
        /// <summary>
        /// 會話狀態 (RFC 2326)
        /// </summary>
        public enum States
        {
            Init = 0,
            Ready = 1,
            Playing = 2,
            Recording = 3,
        }
    }
}
