using System;
using System.Collections.Generic;

namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 客户端请求: the head of one HTTP request (request line and header fields).
    /// </summary>
    public class CQHttpRequest
    {
        #region Property
        /// <summary>
        /// 方法 (GET, POST ...)
        /// </summary>
        public string Method { get; set; }
        /// <summary>
        /// 请求的地址, as the request line writes it
        /// </summary>
        public string RawUrl { get; set; }
        /// <summary>
        /// 标头, by field name (any case)
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// 初始化
        /// </summary>
        public CQHttpRequest()
        {
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 剖析讯息: the request line and the header fields up to the blank line; the headers of
        /// an earlier request are dropped.
        /// </summary>
        /// <param name="data">the request as received</param>
        /// <returns>false when the request line is not "METHOD URL VERSION"</returns>
        public bool Parse(string data)
        {
            bool returnValue = true;
            Headers.Clear();
            string[] lines = data.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            string[] parames = lines[0].Split(new char[] { ' ' });
            if (parames.Length == 3)
            {
                Method = parames[0];
                RawUrl = parames[1];
                for (int i = 1; (i < lines.Length) && (lines[i].Length > 0); i++)
                {
                    int index = lines[i].IndexOf(':');
                    if (index > 0)
                    {
                        Headers[lines[i].Substring(0, index).Trim()] = lines[i].Substring(index + 1).Trim();
                    }
                }
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }
        #endregion
    }
}
