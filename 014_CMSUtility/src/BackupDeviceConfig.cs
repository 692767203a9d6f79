/*
 * Downloads System.bin through the download action of cgi-bin/supervisor/System.cgi for each
 * device row in a DataTable. Each file is stored under data\backup_device_config\<device_id>
 * beside the entry executable, and it is refreshed when the existing copy was created more than a
 * day ago. InitializeBackup picks credentials and a port per row and calls BackupConfigCGI,
 * retrying on timeout. BackupConfigCGI uses HttpWebRequest; when the device's reply breaks HTTP
 * parsing, it falls back to BackupConfigCGIWithSocket. That method sends a hand-built request over
 * a raw socket and filters header and path lines out of the reply before writing the file. Results
 * come back as strings: "true", "timeout" or an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;

using System.IO;
using System.Reflection;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using System.Xml.Serialization;
using System.Data.SqlClient;


namespace CMS.Utility
{
    public class BackupDeviceConfig
    {
        /// <summary>
        /// Replace the row's credentials for NVR channel rows; see InitializeBackup.
        /// </summary>
        string DEFAULT_USERNAME = "admin";
        string DEFAULT_PASSWORD = "admin";

        /// <summary>
        /// dt needs the columns device_id, SourceUserId, SourceUserPw, SourcePort, is_NVR, SourceCh
        /// and SourceIp. A missing column or a non-numeric SourcePort throws out of this method and
        /// skips the remaining rows.
        /// </summary>
        public void InitializeBackup(DataTable dt)
        {
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // The same path for every row; it is created on first use.
                    string dir = string.Format("{0}\\data\\backup_device_config", Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
                    if (!System.IO.Directory.Exists(dir))
                        System.IO.Directory.CreateDirectory(dir);

                    string device_dir = string.Format("{0}\\{1}", dir, dr["device_id"].ToString());

                    if (!System.IO.Directory.Exists(device_dir))
                        System.IO.Directory.CreateDirectory(device_dir);

                    string filepath = string.Format("{0}\\System.bin", device_dir);

                    // A download happens when no file exists or when the file's creation time is
                    // more than a day old. For example, 30 hours gives 1.25 days and a download;
                    // 20 hours gives 0.83 days and the row is skipped.
                    bool doBackup = false;
                    if (File.Exists(filepath))
                    {
                        DateTime created = File.GetCreationTime(filepath);
                        if (DateTime.Now.Subtract(created).TotalDays > 1)
                        {
                            doBackup = true;
                        }
                    }
                    else
                    {
                        doBackup = true;
                    }

                    if (doBackup)
                    {
                        string username = dr["SourceUserId"].ToString();
                        string password = dr["SourceUserPw"].ToString();
                        int port = Convert.ToInt32(dr["SourcePort"].ToString());

                        // For an NVR row whose channel is not /ch0 and whose SourceIp is a literal
                        // IP, the default credentials are used and the channel number is added to
                        // the port. For example, SourcePort 80 with SourceCh "/ch3" gives port 83.
                        if (dr["is_NVR"].ToString() == "1" && dr["SourceCh"].ToString() != "/ch0" && isValidIpAddress(dr["SourceIp"].ToString()))
                        {
                            username = DEFAULT_USERNAME;
                            password = DEFAULT_PASSWORD;
                            port += Convert.ToInt32(dr["SourceCh"].ToString().Replace("/ch", ""));
                        }

                        string ret = BackupConfigCGI(dr["SourceIp"].ToString(), port.ToString(), username, password, "cgi-bin/supervisor/System.cgi", "download", "filename=System.bin", filepath);
                        int timeoutchecker = 0;
                        // One attempt plus at most two retries, and only while the result is
                        // "timeout"; other failures are not retried.
                        while (ret == "timeout" && timeoutchecker < 2)
                        {
                            ret = BackupConfigCGI(dr["SourceIp"].ToString(), port.ToString(), username, password, "cgi-bin/supervisor/System.cgi", "download", "filename=System.bin", filepath);
                            timeoutchecker++;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns "true" after the body is copied to strPath, "timeout" when the request times
        /// out, the socket fallback's result on a protocol violation, and the exception message
        /// otherwise. Only WebException is caught, so file-system errors reach the caller.
        /// </summary>
        public string BackupConfigCGI(string strIp, string strPort, string strUserId, string strUserPw, string strCGICategory, string strCGIAction, string strCGIArgs, string strPath)
        {
            try
            {
                string strArgs = "";
                // With an empty action the query is empty and the URL ends in "?".
                if (strCGIAction != "")
                    strArgs = string.Format("action={0}&{1}", strCGIAction, strCGIArgs);
                // The user and password go both into the URL's user-info part and into Credentials
                // below.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}@{2}:{3}/{4}?{5}", strUserId, strUserPw, strIp, strPort, strCGICategory, strArgs));

                // A 5-second limit on getting the response; when it expires, the "timeout" result
                // comes back for InitializeBackup to retry.
                request.Timeout = 5000;
                request.Method = "GET";

                request.Credentials = new NetworkCredential(strUserId, strUserPw);

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // The file is opened only after the response headers arrive, so a failed request
                // leaves any earlier copy untouched; once opened, the file is truncated.
                using (Stream file = File.Create(strPath))
                {
                    CopyStream(response.GetResponseStream(), file);
                }
                return "true";
            }
            catch (WebException web)
            {
                Debug.WriteLine("EXCEPTION IN BackupConfigCGI " + strIp + "(" + strPort + "): " + web.Message);
                if (web.Status == WebExceptionStatus.ServerProtocolViolation)//when fail to read meta data or no need to get metadata
                {
                    // The raw-socket path re-sends the same request without HttpWebRequest's reply
                    // parsing.
                    return BackupConfigCGIWithSocket(strIp, strPort, strUserId, strUserPw, strCGICategory, strCGIAction, strCGIArgs, strPath);
                }
                else if (web.Status == WebExceptionStatus.Timeout)
                {
                    return "timeout";
                }
                else
                {
                    return web.Message;
                }
            }
        }

        /// <summary>
        /// Used both to encode the request and to decode reply lines for filtering.
        /// </summary>
        private static readonly Encoding DefaultEncoding = Encoding.Default;
        private static readonly byte[] LineTerminator = new byte[] { 0x0D, 0x0A };//line terminator in HTTP protocol

        /// <summary>
        /// Follows BackupConfigCGI's parameters and return strings, but never returns "timeout".
        /// Connect, stream and file errors come back as the exception message, while DNS or
        /// port-parsing errors are thrown to the caller. The action is placed in the query even
        /// when it is empty.
        /// </summary>
        public string BackupConfigCGIWithSocket(string strIp, string strPort, string strUserId, string strUserPw, string strCGICategory, string strCGIAction, string strCGIArgs, string strPath)
        {
            string mjpegUri = string.Format("/{0}?action={1}&{2}", strCGICategory, strCGIAction, strCGIArgs);

            IPAddress ipAddress;
            try
            {
                // A string that is not an IP literal is resolved by DNS, and the first address is
                // used; the socket takes that address's family.
                ipAddress = IPAddress.Parse(strIp);
            }
            catch (Exception)
            {
                ipAddress = Dns.GetHostAddresses(strIp)[0];
            }

            IPEndPoint endPoint = new IPEndPoint(ipAddress, int.Parse(strPort));

            using (Socket socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
            {
                try
                {
                    socket.Connect(endPoint);
                    using (NetworkStream stream = new NetworkStream(socket))
                    {
                        try
                        {
                            // Connection: Close makes the device end the stream after the reply,
                            // which lets CopyStream below reach end of stream. The Basic header is
                            // encoded with Encoding.Default.
                            SendRequest(stream, new[]{
                                    "GET " + mjpegUri + " HTTP/1.1\r\nHost: " + strIp + "\r\nAuthorization: Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(String.Format("{0}:{1}", strUserId, strUserPw))) + "\r\nConnection: Close\r\nAccept-Encoding: gzip, deflate\r\n"
                                    });

                            using (Stream file = File.Create(strPath))
                            {
                                // The rest of the reply is read to end of stream into memory and
                                // then filtered line by line into the file.
                                MemoryStream msReply = new MemoryStream();
                                CopyStream(stream, msReply);
                                byte[] buffer = msReply.ToArray();
                                bool bBody = false;

                                // SendRequest has already read the status line, so this loop
                                // starts at the next header line.
                                for (int iStart = 0, iEnd; iStart < buffer.Length; iStart = iEnd)
                                {
                                    // Each line, with its terminator, is kept or dropped by its
                                    // own start; blank lines before the first kept line (the end
                                    // of the headers) are dropped too.
                                    iEnd = Array.IndexOf(buffer, (byte)'\n', iStart) + 1;
                                    // A final line without '\n' runs to the end of the buffer.
                                    if (iEnd == 0) iEnd = buffer.Length;
                                    string readStr = DefaultEncoding.GetString(buffer, iStart, iEnd - iStart);
                                    // The prefix checks apply even after the body has started, so
                                    // a body line that begins with one of these texts is dropped
                                    // as well. For example, "Content-Type: x\r\n\r\nabc\r\n"
                                    // writes only "abc\r\n".
                                    if (!readStr.StartsWith("./mnt/") && !readStr.StartsWith("./tmp/") && !readStr.StartsWith("/mnt/")
                                        && !readStr.StartsWith("HTTP/1.") && !readStr.StartsWith("Expires:") && !readStr.StartsWith("Pragma:")
                                        && !readStr.StartsWith("Cache-Control:") && !readStr.StartsWith("Content-Type:") && !readStr.StartsWith("Content-Disposition:")
                                        && !readStr.StartsWith("Content-Length:") && (bBody || readStr.Trim().Length > 0))
                                    {
                                        file.Write(buffer, iStart, iEnd - iStart);
                                        bBody = true;
                                    }
                                }
                            }
                            return "true";
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine("EXCEPTION IN BackupConfigCGIWithSocket: " + e.Message);
                            return e.Message;
                        }
                    }
                }
                catch (SocketException e)
                {
                    Debug.WriteLine("EXCEPTION IN BackupConfigCGIWithSocket: " + e.Message);
                    return e.Message;
                }
            }
        }

        /// <summary>
        /// True for any string IPAddress.TryParse accepts, IPv4 or IPv6; host names give false.
        /// </summary>
        protected bool isValidIpAddress(string address)
        {
            IPAddress ip;
            if (IPAddress.TryParse(address, out ip))
                return true;

            return false;
        }

        /// <summary>
        /// Writes each element followed by CRLF, then one more CRLF, then reads one line. That read
        /// consumes the status line, so the caller's read starts at the headers.
        /// </summary>
        private static void SendRequest(Stream stream, IEnumerable<string> request)
        {
            foreach (string requestLine in request)
            {
                byte[] requestBytes = DefaultEncoding.GetBytes(requestLine);
                stream.Write(requestBytes, 0, requestBytes.Length);
                stream.Write(LineTerminator, 0, 2);//line terminator
            }
            stream.Write(LineTerminator, 0, 2);//HTTP header terminator

            string response = ReadLine(stream);
        }

        /// <summary>
        /// Reads one byte at a time up to '\n', dropping '\r' and 0x87 bytes; the '\n' is consumed
        /// but not returned. If the stream ends first, the partial line is discarded and null is
        /// returned.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            List<byte> data = new List<byte>();

            while (true)
            {
                int nextByte = stream.ReadByte();
                if (nextByte == -1)
                {
                    return null;
                }
                else if (nextByte == '\n')
                {
                    break;
                }

                if (nextByte != '\r' && nextByte != 0x87) data.Add((byte)nextByte);
            }

            string line = DefaultEncoding.GetString(data.ToArray());
            return line;
        }

        //
        // 摘要:
        //     從來源資料流中讀取位元組，並將它們寫入目的資料流。
        //
        // 參數:
        //   input:
        //     從中讀取的資料流。
        //
        //   output:
        //     寫入的資料流。
        //
        // 例外狀況:
        //   System.ArgumentNullException:
        //     input 是 null.抑或是 output 是 null。
        //
        //   System.ObjectDisposedException:
        //     input 或 output 在作業期間提早關閉。
        public static void CopyStream(Stream input, Stream output)
        {
            // Reads until Read returns 0; on a network stream this blocks until the peer closes
            // the connection.
            byte[] buffer = new byte[8192];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }
    }
}
