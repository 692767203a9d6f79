using System;
using System.Runtime.InteropServices;

namespace RecordSnapshot_Interop
{
    public class NVRRecordSnapshot
    {
        /// <summary>
        /// 截图录像
        /// </summary>
        [DllImport("RecordSnapshot.dll", CharSet = CharSet.Ansi)]
        public static extern int RecordSnapshot(string ip, int port, string account, string password, 
            int channel, string datetime, string fullname);

        public int Error { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }

        public int Channel { get; set; }

        /// <param name="datetime">告警时间</param>
        /// <param name="fullname">存储路径及名字</param>
        public bool Snapshot(DateTime datetime, string fullname)
        {
            bool ret = true;
            // Reset on every call so an earlier failure code does not carry over.
            Error = 0;
            int errCode = 1;

            try
            {
                // With the invariant culture, the "/" in this format stays a slash, so the text
                // passed to the library does not vary by machine culture. "HH" gives 24-hour time.
                errCode = RecordSnapshot(IP, Port, Account, Password, Channel,
                    datetime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), fullname);
                // The library returns 1 on success; any other value is stored in Error and the
                // call reports false.
                if (errCode != 1)
                {
                    Error = errCode;
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                ret = false;
            }
            return ret;
        }
    }
}
