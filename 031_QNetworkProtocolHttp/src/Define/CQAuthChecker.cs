/*
 * Reads the value of a received Authorization header into the shared fields. For Basic it decodes
 * the Base64 pair into UserName and Password. For Digest it copies username, nonce, realm, uri and
 * the client's response into their properties; a caller that then sets Password and Method can
 * compare Response with BuildResponse().
 */
using System;
using System.Linq;
using System.Text;

namespace QNetwork.Protocol.Http.Define
{
    public class CQAuthChecker : CQAuth
    {
        #region Method
        /// <summary>
        /// 剖析讯息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Parse(string data)
        {
            bool returnValue = true;
            string[] parames = data.Split(new string[] { " " }, StringSplitOptions.None);

            if (parames.Length >= 2)
            {
                switch (parames[0])
                {
                    default:
                        break;
                    case "Basic":
                        Auth_Type = AuthTypes.Basic;
                        // Encoding.Default decodes the bytes with the platform default encoding.
                        // The split limit of 2 cuts only at the first colon, so "user:pa:ss" gives
                        // password "pa:ss". A parameter that is not valid Base64 makes
                        // FromBase64String throw instead of returning false.
                        string[] buf = System.Text.Encoding.Default.GetString(Convert.FromBase64String(parames[1])).Split(new string[] { ":" }, 2, StringSplitOptions.None);
                        if (buf.Length == 2)
                        {
                            UserName = buf[0];
                            Password = buf[1];
                        }
                        else
                        {
                            // Without any colon, as in "user", Auth_Type is still set to Basic but
                            // the credential fields stay unchanged and the result is false.
                            returnValue = false;
                        }
                        break;
                    case "Digest":
                        // Tokens are matched in order, so a token containing username= is taken
                        // before the nonce, realm, uri and response checks. Quotes are stripped
                        // after the key prefix is cut off.
                        string[] sBuf = SplitOutsideQuotes(data);
                        for (int i = 0; i < sBuf.Length; i++)
                        {
                            string temp = sBuf[i];
                            if (temp.Contains("username="))
                            {
                                UserName = temp.Substring("username=".Length);
                                UserName = UserName.Replace("\"", "");
                            }
                            else if (temp.StartsWith("nonce="))
                            {
                                Nonce = temp.Substring("nonce=".Length);
                                Nonce = Nonce.Replace("\"", "");
                            }
                            else if (temp.Contains("realm"))
                            {
                                Realm = temp.Substring("realm=".Length);
                                Realm = Realm.Replace("\"", "");
                            }
                            else if (temp.Contains("uri"))
                            {
                                Uri = temp.Substring("uri=".Length);
                                Uri = Uri.Replace("\"", "");
                            }
                            else if (temp.Contains("response"))
                            {
                                Response = temp.Substring("response=".Length);
                                Response = Response.Replace("\"", "");
                            }
                        }
                        Auth_Type = AuthTypes.Digest;
                        break;
                }
            }
            else
            {
                // Fewer than two tokens, such as a bare "Digest", fail. An unknown scheme with
                // parameters still returns true and changes nothing.
                returnValue = false;
            }
            return returnValue;
        }
        #endregion
    }
}
