/*
 * Holds the device address, login, channel, time range and four output file names for one download
 * job, and turns them into a single log line. Account and Password start from a shared default set
 * in the constructor, and every other field keeps its type default until it is assigned.
 */
using System;
using System.Linq;
using System.Text;

namespace PlayBack.Define
{
    public class DownloadData
    {
        public DownloadData()
        {
            // The chained assignment gives both credentials the same starting value, and callers
            // can overwrite either one separately.
            Account = Password = "admin";
        }
        public string Account { get; set; }
        public string Password { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public int Channel { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string FileName_avi { get; set; }
        public string FileName_avc { get; set; }
        public string FileName_idx { get; set; }
        public string FileName_grp { get; set; }
        /// <summary>
        /// Account and Password are left out of the text, and times use a 24-hour pattern such as
        /// 2020/03/05 14:07:09.
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("IP:" + IP);
            s.Append(" Port:" + Port);
            s.Append(" Channel:" + Channel);
            s.Append(" Start:" + Start.ToString("yyyy/MM/dd HH:mm:ss"));
            s.Append(" End:" + End.ToString("yyyy/MM/dd HH:mm:ss"));
            s.Append("FileName_avi:" + FileName_avi);
            s.Append("FileName_avc:" + FileName_avc);
            s.Append("FileName_idx:" + FileName_idx);
            s.Append("FileName_grp:" + FileName_grp);
            return s.ToString();
        }
    }
}
