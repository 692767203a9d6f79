/*
 * Models the HTTP request line, defaulting to a GET of the root path over HTTP/1.1.
 */
namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 客户端请求
    /// </summary>
    public class CQReqHeader
    {
        /// <summary>
        /// 协议
        /// </summary>
        public string Protocol { get; set; }
        /// <summary>
        /// 查询
        /// </summary>
        public string Query { get; set; }
        /// <summary>
        /// 方法
        /// </summary>
        public string Method { get; set; }
        public CQReqHeader()
        {
            Method = "GET";
            Protocol = "HTTP/1.1";
            Query = "/";
        }
        /// <summary>
        /// With the defaults this yields "GET / HTTP/1.1" plus CRLF, which ends the request line.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}\r\n", Method, Query, Protocol);
        }
    }
}
