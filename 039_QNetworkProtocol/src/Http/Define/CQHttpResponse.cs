using System.Text;

namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 应答: builds the head of an HTTP response, a 401 with its challenge, and the heads of a
    /// multipart/x-mixed-replace stream.
    /// </summary>
    public class CQHttpResponse
    {
        #region Define
        /// <summary>
        /// 分隔字符串 of the parts of the push stream
        /// </summary>
        private const string Boundary = "QHttpPushBoundary";
        #endregion
        #region Property
        /// <summary>
        /// 状态码
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 状态讯息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 内容长度
        /// </summary>
        public long ConentLength { get; set; }
        /// <summary>
        /// 验证的领域 (401)
        /// </summary>
        public string Realm { get; set; }
        /// <summary>
        /// 一次性数据 of a Digest challenge (401)
        /// </summary>
        public string Nonce { get; set; }
        /// <summary>
        /// 验证类型 of the challenge (401)
        /// </summary>
        public AuthTypes Type { get; set; }
        /// <summary>
        /// 内容类别
        /// </summary>
        public CQContentType ContentType { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// 初始化: 200 OK
        /// </summary>
        public CQHttpResponse()
        {
            ContentType = new CQContentType();
            Set_200();
        }
        /// <summary>
        /// 成功
        /// </summary>
        public void Set_200()
        {
            Code = 200;
            Message = "OK";
        }
        /// <summary>
        /// 建立标头: status line, the WWW-Authenticate challenge of a 401, Content-Length and the
        /// blank line.
        /// </summary>
        /// <param name="header">the head</param>
        /// <param name="isClose">true adds "Connection: close"</param>
        /// <returns></returns>
        public bool BuildHeader(out string header, bool isClose)
        {
            bool returnValue = true;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("HTTP/1.1 {0} {1}\r\n", Code, Message);
            if (Code == 401)
            {
                if (Type == AuthTypes.Digest)
                {
                    sb.AppendFormat("WWW-Authenticate: Digest realm=\"{0}\", nonce=\"{1}\"\r\n", Realm, Nonce);
                }
                else
                {
                    sb.AppendFormat("WWW-Authenticate: Basic realm=\"{0}\"\r\n", Realm);
                }
            }
            sb.AppendFormat("Content-Length: {0}\r\n", ConentLength);
            if (isClose)
            {
                sb.Append("Connection: close\r\n");
            }
            sb.Append("\r\n");
            header = sb.ToString();
            return returnValue;
        }
        /// <summary>
        /// 建立推送的主标头: the status line and the multipart/x-mixed-replace type with its boundary.
        /// </summary>
        /// <param name="header">the head</param>
        /// <returns></returns>
        public bool BuildMultiHeader_Main(out string header)
        {
            header = string.Format("HTTP/1.1 {0} {1}\r\n{2}: multipart/x-mixed-replace; boundary={3}\r\nCache-Control: no-cache\r\n\r\n",
                Code, Message, CQContentType.Name_Response, Boundary);
            return true;
        }
        /// <summary>
        /// 建立一个部分的标头: the boundary line, ContentType and ConentLength of the part, and the
        /// blank line; the content follows it.
        /// </summary>
        /// <param name="header">the part's head</param>
        /// <returns></returns>
        public bool BuildMultiHeader_Part(out string header)
        {
            header = string.Format("\r\n--{0}\r\n{1}: {2}\r\nContent-Length: {3}\r\n\r\n",
                Boundary, CQContentType.Name_Response, ContentType, ConentLength);
            return true;
        }
        #endregion
    }
}
