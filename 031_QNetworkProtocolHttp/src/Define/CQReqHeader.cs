/*
 * Holds the three parts of an HTTP request line, defaulting to GET, / and HTTP/1.1, and ToString
 * formats them as "GET / HTTP/1.1" followed by CRLF. Query goes in unchanged, so any escaping must
 * already be applied.
 */
namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 文件要求的类别
    /// </summary>
    public class CQReqHeader
    {
        #region Define
        /// <summary>
        /// 协议
        /// </summary>
        public string Protocol { get; set; }
        /// <summary>
        /// 要求请求的字符串
        /// </summary>
        public string Query { get; set; }
        /// <summary>
        /// 使用什么方法
        /// </summary>
        public string Method { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// 初始化
        /// </summary>
        public CQReqHeader()
        {
            Method = "GET";
            Protocol = "HTTP/1.1";
            Query = "/";
        }
        public override string ToString()
        {
            return string.Format("{0} {1} {2}\r\n",Method, Query, Protocol);
        }
        #endregion
    }
}
