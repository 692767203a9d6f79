namespace QNetwork.Protocol.RTSP.Define
{
    /// <summary>
    /// RTSP 授权
    /// </summary>
    public class CQAuthorization
    {
        /// <summary>
        /// 授权方式
        /// </summary>
        public enum Types
        {
            /// <summary>
            /// 不需授权
            /// </summary>
            None = 0,
            /// <summary>
            /// 需要授权 (account and password)
            /// </summary>
            Open = 1,
        }
    }
}
