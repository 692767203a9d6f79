/*
 * Builds the client Authorization header from a server challenge. Set UserName and Password
 * (SetUserInfo can do both) and, for Digest, Method, then call Build with the challenge. Build
 * stores the computed credential in m_Auth and sets Auth_Type, and ToString later formats the
 * header line from those two.
 */
using System;
using System.Linq;
using System.Text;

namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 认证建构器
    /// </summary>
    public class CQAuthBuilder : CQAuth
    {
        #region Define
        /// <summary>
        /// Last credential computed by Build: the Base64 user:password for Basic, or the hex Digest
        /// response for Digest.
        /// </summary>
        private string m_Auth;
        #endregion
        #region method
        public bool SetUserInfo(string data)
        {
            bool returnValue = true;

            string[] parames = data.Split(new char[] { ':' });
            // Exactly one colon is required. "user:pass" sets both fields, while "user" or
            // "user:pa:ss" returns false and leaves UserName and Password unchanged.
            if (parames.Length == 2)
            {
                UserName = parames[0];
                Password = parames[1];
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }
        public override string ToString()
        {
            string returnValue= "Authorization: ";
            switch (this.Auth_Type)
            {
                default:
                    // Any other scheme, including Anonymous, yields no header at all, so the CRLF
                    // below is skipped too.
                    returnValue = "";
                    break;
                case AuthTypes.Basic:
                    returnValue += "Basic " + m_Auth;
                    break;
                case AuthTypes.Digest:
                    string strBuf = "Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\", response=\"{4}\"";
                    // m_Auth is the response computed by Build, while UserName, Realm, Nonce and
                    // Uri are the values Build parsed or that were set before.
                    strBuf = string.Format(strBuf, this.UserName, this.Realm, this.Nonce, this.Uri, m_Auth);
                    returnValue += strBuf;
                    break;
            }
            if (!string.IsNullOrEmpty(returnValue))
            {
                returnValue += "\r\n";
            }
            return returnValue;
        }
        /// <summary>
        /// Returns false only when the challenge has fewer than two space-separated tokens. An
        /// unknown scheme returns true with hr empty and leaves Auth_Type and m_Auth unchanged.
        /// </summary>
        public bool Build(string data,out string hr)
        { 
            bool returnValue=  true;
            hr = "";
            string[] parames = data.Split(new string[] { " " }, StringSplitOptions.None);

            if (parames.Length >= 2)
            {
                switch (parames[0])
                {
                    default:
                        break;
                    case "Basic":
                        Auth_Type = AuthTypes.Basic;
                        string buf = this.UserName + ":" + this.Password;
                        byte[] btyes = Encoding.UTF8.GetBytes(buf);

                        // Only the scheme word of the challenge is used for Basic; for UserName
                        // "user" and Password "pass", hr becomes "dXNlcjpwYXNz".
                        m_Auth = hr = Convert.ToBase64String(btyes);
                        break;
                    case "Digest":
                        string[] sBuf = SplitOutsideQuotes(data);
                        // Parameters the challenge omits keep their earlier values, and a
                        // username= parameter replaces UserName before the hash. Password and
                        // Method are not read from the challenge here and must already be set.
                        for(int i=0;i<sBuf.Length;i++)
                        {
                            string temp = sBuf[i];
                            if (temp.Contains("username="))
                            {
                                this.UserName = temp.Substring("username=".Length);
                                this.UserName = this.UserName.Replace("\"", "");
                            }
                            else if (temp.StartsWith("nonce="))
                            {
                                this.Nonce = temp.Substring("nonce=".Length);
                                this.Nonce = this.Nonce.Replace("\"", "");
                            }
                            else if (temp.Contains("realm"))
                            {
                                this.Realm = temp.Substring("realm=".Length);
                                this.Realm = this.Realm.Replace("\"", "");
                            }
                            else if (temp.Contains("uri"))
                            {
                                this.Uri = temp.Substring("uri=".Length);
                                this.Uri = this.Uri.Replace("\"", "");
                            }
                            else if (temp.Contains("response"))
                            {
                                this.Response = temp.Substring("response=".Length);
                                this.Response = this.Response.Replace("\"", "");
                            }
                        }
                        m_Auth = hr = this.BuildResponse();
                        this.Auth_Type = AuthTypes.Digest;
                        break;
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
