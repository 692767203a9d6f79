using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace CMS.Utility
{
    /// <summary>
    /// Takes one JPEG snapshot from a device's HTTP CGI and keeps it under the program's folder.
    /// </summary>
    public class SnapshotLib
    {
        /// <summary>
        /// Reads SourceIp, SourcePort, SourceUserId, SourceUserPw and DeviceId from the row and saves
        /// the picture as tempSnap\&lt;DeviceId&gt;\&lt;strId&gt;.jpg beside the program. Returns that
        /// path, or "" when the row is missing or the device gives no picture.
        /// </summary>
        public string GetSnapshotDataFromConfigCGI(DataRow drDevice, string strId)
        {
            string strPath = "";
            try
            {
                string strUri = string.Format("http://{0}:{1}/cgi-bin/user/Snapshot.cgi", drDevice["SourceIp"], drDevice["SourcePort"]);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUri);
                request.Method = "GET";
                request.Timeout = 5000;
                request.Credentials = new NetworkCredential(drDevice["SourceUserId"].ToString(), drDevice["SourceUserPw"].ToString());
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    string strDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tempSnap", drDevice["DeviceId"].ToString());
                    Directory.CreateDirectory(strDir);
                    string strFile = Path.Combine(strDir, strId + ".jpg");
                    using (Stream file = File.Create(strFile))
                    {
                        BackupDeviceConfig.CopyStream(response.GetResponseStream(), file);
                    }
                    strPath = strFile;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("[Snapshot Exception]: {0}", ex.Message));
            }
            return strPath;
        }
    }
}
