/*
 * Reads a stream of HTTP parts from a server on a background worker and hands each part's body to
 * OnRecvData as UTF-8 text. Open closes any earlier socket and starts the worker once Url is set.
 * The worker sends a GET, and if the reply is 401 it repeats the request on a new socket with
 * Basic credentials from Url.UserInfo. It then notes the boundary from Content-Type and loops,
 * reading a header block and then its Content-Length body. OnRecvData is raised on the worker's
 * thread, not on the thread that called Open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace CMS.Utility
{
    public class HttpPushClient
    {
        public delegate void RecvDataDelegate(string data);

        public event RecvDataDelegate OnRecvData;

        /// <summary>
        /// False until the first run; set true when each run starts and false when an exception
        /// ends that run.
        /// </summary>
        public bool bIsAlive { get; set; }
        /// <summary>
        /// Its user:password part is the only source of the Basic credentials sent after a 401.
        /// </summary>
        public System.Uri Url { get; set; }
        /// <summary>
        /// Replaced on each connect; closing it from Open makes a blocked Receive throw, which ends
        /// a running loop.
        /// </summary>
        private Socket m_Socket = null;
        /// <summary>
        /// Text after boundary= in Content-Type: for multipart/x-mixed-replace;boundary=frame it
        /// becomes frame.
        /// </summary>
        private string m_MultiPart;
        private BackgroundWorker m_Thread;

        public HttpPushClient()
        {
            m_Thread = new BackgroundWorker();
            m_Thread.DoWork += new DoWorkEventHandler(m_Thread_DoWork);
        }

        /// <summary>
        /// Runs on the background worker. The read loop has no exit of its own: any socket, parse
        /// or handler exception, or the server closing the connection, ends it, and bIsAlive turns false.
        /// </summary>
        void m_Thread_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                bIsAlive = true;

                Dictionary<string, string> headers = new Dictionary<string,string>();

                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Only numeric IPv4 hosts connect: IPAddress.Parse throws FormatException on a
                // host name, and the catch turns that into bIsAlive = false.
                m_Socket.Connect(new IPEndPoint(IPAddress.Parse(Url.Host), Url.Port));
                Debug.WriteLine(Url.ToString());
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("GET " + Url.PathAndQuery + " HTTP/1.1");
                Debug.WriteLine(Url.PathAndQuery);
                // HTTP/1.1 needs the Host header; this empty line ends the request.
                sb.AppendLine("Host: " + Url.Authority);
                sb.AppendLine();
                m_Socket.Send(Encoding.UTF8.GetBytes(sb.ToString()));

                byte[] buf = new byte[1024];
                // Only this first Receive, at most 1024 bytes, is parsed, so the status line and
                // all headers must arrive in that chunk.
                int size = m_Socket.Receive(buf);
                string Http_Response_Code = "";
                ParseHeader(Encoding.UTF8.GetString(buf, 0, size), headers, out Http_Response_Code);

                if (Http_Response_Code == "401")
                {
                    sb = new StringBuilder();
                    sb.AppendLine("GET " + Url.PathAndQuery + " HTTP/1.1");
                    sb.AppendLine("Host: " + Url.Authority);
                    sb.AppendLine("Authorization: Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(Url.UserInfo)));
                    sb.AppendLine();
                    m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    m_Socket.Connect(new IPEndPoint(IPAddress.Parse(Url.Host), Url.Port));

                    m_Socket.Send(Encoding.UTF8.GetBytes(sb.ToString()));
                    headers.Clear();
                    // After a 401 the credentialed reply is read here; otherwise the first
                    // response's headers are kept.
                    size = m_Socket.Receive(buf);
                    ParseHeader(Encoding.UTF8.GetString(buf, 0, size), headers, out Http_Response_Code);
                }

                if (headers.ContainsKey("Content-Type")) // mixed-replace;boundary=jpgboundary_14
                {
                    string[] content = headers["Content-Type"].Split(new string[] { ";", "; " }, StringSplitOptions.None);
                    foreach (var i in content)
                    {
                        if (i.Contains("boundary="))
                        {
                            m_MultiPart = i.Substring("boundary=".Length); //去掉boundary=
                            break;
                        }
                    }
                }

                // Each pass treats one Receive of up to 1024 bytes as a part's header block; a
                // chunk with no blank line or no Content-Length raises nothing, and the next chunk
                // is read.
                while (true)
                {
                    size = m_Socket.Receive(buf);
                    if (size == 0)
                    {
                        // The server closed the connection: end the reader like any other failure.
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    headers.Clear();
                    MemoryStream ms = new MemoryStream();
                    ParseHeader(Encoding.UTF8.GetString(buf, 0, size), headers);
                    if (headers.ContainsKey("Content-Length"))
                    {
                        // A non-numeric length throws FormatException and ends the reader.
                        int iBodyLength = int.Parse(headers["Content-Length"]);
                        // Reads exactly Content-Length more bytes. While more than 1024 remain, a
                        // read may fill the whole buffer; after that the read is capped at the
                        // remainder, so 2500 goes 1024, 1024, 452 when each read returns in full.
                        while (iBodyLength > 0)
                        {
                            if (iBodyLength > buf.Length)
                            {
                                size = m_Socket.Receive(buf);
                            }
                            else
                                size = m_Socket.Receive(buf, iBodyLength, SocketFlags.None);
                            ms.Write(buf, 0, size);
                            iBodyLength -= size;
                        }
                        if (OnRecvData != null)
                            OnRecvData(Encoding.UTF8.GetString(ms.ToArray()));
                        else
                            Trace.WriteLine(string.Format("Connection Error: {0}", Encoding.UTF8.GetString(ms.ToArray())));
                        ms.Position = 0;
                        ms.SetLength(0);
                    }
                }
                
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.Source);
                Debug.WriteLine(ex.StackTrace);
                bIsAlive = false;
            }
            finally
            {
            }
        }

        int ParseHeader(string src, Dictionary<string, string> dst)
        {
            int headerSize = 0;
            headerSize = src.IndexOf("\r\n\r\n");
            if (headerSize >= 0)
            {
                string[] lines = src.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] pairs = lines[i].Split(new string[] { ": ", ":" }, StringSplitOptions.None);
                    if (pairs.Length == 2)
                    {
                        dst.Add(pairs[0], pairs[1]);
                    }
                }
            }

            return headerSize;
        }

        int ParseHeader(string src, Dictionary<string, string> dst, out string httpcode)
        {
            int headerSize = 0;
            httpcode = "200";// Default Value.
            headerSize = src.IndexOf("\r\n\r\n");
            if (headerSize >= 0)
            {
                string[] lines = src.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i == 0)
                    {
                        string[] tmps = lines[i].Split(' ');
                        if (tmps.Length == 3)
                        {
                            httpcode = tmps[1]; // HTTP Status
                        }
                    }
                    else
                    {
                        string[] pairs = lines[i].Split(new string[] { ": ", ":" }, StringSplitOptions.None);
                        if (pairs.Length == 2)
                        {
                            dst.Add(pairs[0], pairs[1]);
                        }

                    }
                }
            }

            return headerSize;
        }

        /// <summary>
        /// Always returns true. Nothing starts if Url is null, or if the previous run is still
        /// unwinding after its socket was closed, because IsBusy is then true.
        /// </summary>
        public bool Open()
        {
            bool bRet = true;
            if (m_Socket != null)
            {
                m_Socket.Close();
            }

            if (Url != null)
            {
                if (!m_Thread.IsBusy)
                {
                    m_Thread.RunWorkerAsync();
                }
            }

            return bRet;
        }
    }

}
