/*
 * Holds a list of content codings for the Accept-Encoding and Content-Encoding headers. Parse
 * appends tokens from a header value, Copy replaces the list with another instance's, and ToString
 * yields only the first coding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 压缩
    /// </summary>
    public class CQEncoding
    {
        #region Define
        public const string Name_Request = "Accept-Encoding";
        public const string Name_Response = "Content-Encoding";
        #endregion
        #region Property
        /// <summary>
        /// 是否有支援压缩类型
        /// </summary>
        public bool CanEncoding
        {
            get
            {
                return (EncodingTypes.Count > 0);
            }
        }
        public List<string> EncodingTypes { get; set; }
        #endregion
        #region Method
        public CQEncoding()
        {
            EncodingTypes = new List<string>();
        }
        public bool Parse(string data)
        {
            bool returnValue = true;

            // "gzip, deflate" yields gzip and deflate, and empty entries are dropped. Q-values
            // such as ";q=0.5" stay attached to their token, and the list is appended to without
            // clearing, so repeated calls accumulate.
            string[] parames = data.Split(new string[]{" , ",", "," ,",","}, StringSplitOptions.RemoveEmptyEntries);

            this.EncodingTypes.AddRange(parames);

            return returnValue;
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="data"></param>
        public void Copy(CQEncoding data)
        {
            EncodingTypes.Clear();
            EncodingTypes.AddRange(data.EncodingTypes);

        }

        public override string ToString()
        {
            string returnValue = "";
            if (EncodingTypes.Count > 0)
            {
                // Only the first coding is returned, or an empty string when the list is empty.
                returnValue = EncodingTypes.First();
            }
            return returnValue;
        }
        #endregion
    }
}
