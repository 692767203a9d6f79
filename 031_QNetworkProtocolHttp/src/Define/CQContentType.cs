/*
 * Models a Content-Type header value, with the type defaulting to text/html. Parse reads the media
 * type and a multipart boundary from a header value, Copy duplicates another instance, and
 * ToString writes the value back with boundary and charset parameters.
 */
using System;

namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// HttpData
    /// </summary>
    public class CQContentType
    {
        #region Define
        /// <summary>
        /// 回应
        /// </summary>
        public const string Name_Response = "Content-Type";
        #endregion
        #region Property
        /// <summary>
        /// Boundary
        /// </summary>
        public string Multipart { get; set; }
        /// <summary>
        /// 内容类别
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 编码格式
        /// </summary>
        public string Charset { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// 初始化设定
        /// </summary>
        public CQContentType()
        {
            Type = "text/html";
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="data"></param>
        public void Copy(CQContentType data)
        {
            this.Type = data.Type;
            this.Charset = data.Charset;
            this.Multipart = data.Multipart;
        }
        /// <summary>
        /// 剖析讯息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Parse(string data)
        {
            bool returnValue = true;
            string[] parames = data.Split(new char[] { ';' });
            for(int i=0;i<parames.Length;i++)
            {
                if (i == 0)
                {
                    // The first segment is stored untrimmed as the media type.
                    Type = parames[0];
                }
                else
                {
                    string[] buf = parames[i].Split(new char[] { '=' });
                    // Only key=value parameters are accepted, and only boundary is kept, with its
                    // quotes removed. A charset parameter is checked but not stored, so Charset
                    // changes only through the property or Copy.
                    if (buf.Length == 2)
                    {
                        if (buf[0].Trim() == "boundary")
                        {
                            Multipart = buf[1].Replace("\"", "");
                        }
                    }
                    else
                    {
                        // A malformed segment marks the result false but parsing continues, so
                        // "text/plain; x; boundary=b" still sets Multipart to b. Values from an
                        // earlier Parse persist when a segment is absent.
                        returnValue = false;
                    }
                }
            }
            return returnValue;
        }
        public override string ToString()
        {
            string returnValue = this.Type;

            if (!string.IsNullOrEmpty(this.Multipart))
            {
                // With Multipart "b" and Charset "utf-8", the result is
                // "multipart/form-data;boundary=b;charset=utf-8", with no spaces.
                returnValue += ";boundary=" + this.Multipart;
            }
            if (!string.IsNullOrEmpty(this.Charset))
            {
                returnValue += ";charset=" + this.Charset;
            }

            return returnValue;
        }
        #endregion
    }
}
