using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace CMS.Utility
{
    /// <summary>
    /// Sends the live control's numbered PTZ commands to a camera's PTZ CGI: 0 to 31 go to that
    /// (zero-based) preset and 34 stops the camera.
    /// </summary>
    public class OCXPTZLib
    {
        /// <summary>
        /// Sends strCmd to the device of the row (SourceIp, SourcePort, SourceUserId,
        /// SourceUserPw). Returns the reply body, or "" when the request fails.
        /// </summary>
        public string ExecDeviceCmd(DataRow drDevice, string strCmd)
        {
            string strResult = "";
            try
            {
                string strUri = string.Format("http://{0}:{1}/cgi-bin/user/PTZ.cgi?action=set&command={2}", drDevice["SourceIp"], drDevice["SourcePort"], strCmd);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUri);
                request.Method = "GET";
                request.Timeout = 5000;
                request.Credentials = new NetworkCredential(drDevice["SourceUserId"].ToString(), drDevice["SourceUserPw"].ToString());
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    strResult = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("[PTZ Exception]: {0}", ex.Message));
            }
            return strResult;
        }
    }
}
