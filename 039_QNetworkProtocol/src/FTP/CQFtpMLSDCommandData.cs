/*
 * Describes entries of an FTP directory listing and renders one as an MLSD fact line: type,
 * modification time in invariant yyyyMMddHHmmss form, size unless it is a directory, then a space,
 * the name and CRLF.
 */
using System;

namespace QNetwork.Protocol.FTP
{
    public class CQFtpProcess_ListData
    {
        public DateTime UTC { get; set; }
        public long Size { get; set; }
        public string Name { get; set; }
    }

    public class CQFtpMLSDCommandData
    {
        public string Type
        {
            get;
            set;
        }
        public long Size
        {
            get;
            set;
        }
        public string FileName
        {
            get;
            set;
        }
        public DateTime Modify
        {
            get;
            set;
        }

        public override string ToString()
        {
            string ret = "";

            // The match is exact and case-sensitive, so only "dir" drops the size fact; "DIR",
            // null or any other type takes the file branch.
            if(Type == "dir")
            {
                ret = string.Format("type={0};modify={1}; {2}\r\n", Type, Modify.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo), FileName);
            }
            else
            {
                // Example: type=file, 2024-03-05 14:07:09, 512 bytes, "a.txt" gives
                // "type=file;modify=20240305140709;size=512; a.txt".
                ret = string.Format("type={0};modify={1};size={2}; {3}\r\n", Type, Modify.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo), Size, FileName);
            }

            return ret;
        }
    }
}
