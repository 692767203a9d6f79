/*
 * Holds the fields shared by HTTP Basic and Digest authentication, plus the helpers both derived
 * classes use. CQAuthBuilder fills the fields and builds an Authorization value, while
 * CQAuthChecker fills them from a received header. BuildResponse turns UserName, Realm, Password,
 * Method, Uri and Nonce into a Digest response. PreCheck reads only the scheme word, and
 * SplitOutsideQuotes breaks a Digest parameter list into tokens for the derived parsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 验证类
    /// </summary>
    public class CQAuth
    {
        #region property
        /// <summary>
        /// 账号
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 身分性
        /// </summary>
        public string Password { get; set; }
        public string Uri { get; set; }
        public string Nonce { get; set; }
        public string Realm { get; set; }
        public string Response { get; set; }
        /// <summary>
        /// 方法
        /// </summary>
        public string Method { get; set; }
        /// <summary>
        /// 验证类型
        /// </summary>
        public AuthTypes Auth_Type { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// Computes the Digest response as MD5(MD5(UserName:Realm:Password):Nonce:MD5(Method:Uri)),
        /// each hash written as lowercase hex. All six fields must be set first; a null field is
        /// concatenated as an empty string.
        /// </summary>
        public string BuildResponse()
        {
            string S = UserName+ ":" + Realm + ":" + Password;
            string t0 = CreateMD5Hash(S);

            S = Method + ":" + Uri;
            string t1 = CreateMD5Hash(S);

            S = t0 + ":" + Nonce + ":" + t1;
            return CreateMD5Hash(S);
        }
        public string CreateMD5Hash(string input)
        {
            // Use input string to calculate MD5 hash
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            // ASCII encoding turns any non-ASCII character into '?', so such names or passwords
            // hash as if they contained question marks.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hashBytes = md5.ComputeHash(inputBytes);

            // Convert the byte array to hexadecimal string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // Two lowercase hex digits per byte give a 32-character string for the 16-byte MD5
                // hash.
                sb.Append(hashBytes[i].ToString("x2"));
            }
            return sb.ToString();
        }
        public AuthTypes PreCheck(string data)
        {
            AuthTypes returnValue = AuthTypes.Anonymous;
            string[] parames = data.Split(new string[] { " " }, StringSplitOptions.None);

            // A scheme word with no following token, such as "Basic" alone, stays Anonymous. The
            // match on the word is case-sensitive, so "basic x" is Anonymous too.
            if (parames.Length >= 2)
            {
                switch (parames[0])
                {
                    default:
                        break;
                    case "Basic":
                        returnValue = AuthTypes.Basic;
                        break;
                    case "Digest":
                        returnValue = AuthTypes.Digest;
                        break;
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Splits at the commas and spaces outside double quotes, so a quoted value keeps its spaces.
        /// </summary>
        protected static string[] SplitOutsideQuotes(string data)
        {
            List<string> parts = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool inQuote = false;
            foreach (char c in data)
            {
                if (c == '"')
                {
                    inQuote = !inQuote;
                }
                // Each delimiter closes a token, so ", " yields an empty token between two values.
                // For example, a="x y", b=1 becomes a="x y", an empty string, and b=1, with the
                // quotes kept for callers to strip.
                if (!inQuote && (c == ',' || c == ' '))
                {
                    parts.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }
            parts.Add(sb.ToString());
            return parts.ToArray();
        }
        #endregion
    }
}
