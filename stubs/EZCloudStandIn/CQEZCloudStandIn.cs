// Stand-in for the EZ account cloud server: an HTTP server on 127.0.0.1 that answers
// /cgi-bin/addressbook.cgi?action=sync with the address book of the account given in the query.
// Accounts and their devices are added with AddDevice; nothing is answered for a wrong password.
namespace EZCloudStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;

    public class CQEZCloudStandIn : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<string, string> m_Passwords = new Dictionary<string, string>();
        private readonly Dictionary<string, List<string[]>> m_Books = new Dictionary<string, List<string[]>>();

        public CQEZCloudStandIn(int port)
        {
            Port = port;
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; private set; }

        /// <summary>
        /// Adds one device to an account's book: its UUID, whether it is online, and the 17 fields
        /// of an "item." line (status, name, user, password, URL, port, MAC, ...).
        /// </summary>
        public void AddDevice(string account, string password, string uuid, bool online, params string[] fields)
        {
            lock (m_Books)
            {
                m_Passwords[account] = password;
                if (!m_Books.ContainsKey(account))
                {
                    m_Books[account] = new List<string[]>();
                }
                m_Books[account].Add(new[] { uuid, online ? "1" : "0", string.Join("&", fields) });
            }
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string account = context.Request.QueryString["account_id"] ?? "";
                StringBuilder reply = new StringBuilder();
                lock (m_Books)
                {
                    string password;
                    if (context.Request.Url.AbsolutePath == "/cgi-bin/addressbook.cgi" && context.Request.QueryString["action"] == "sync"
                        && m_Passwords.TryGetValue(account, out password) && password == context.Request.QueryString["password"])
                    {
                        foreach (string[] device in m_Books[account])
                        {
                            reply.Append("item." + device[0] + "=" + device[2] + "\r\n");
                        }
                        reply.Append("status.on=" + string.Join(",", m_Books[account].Where(d => d[1] == "1").Select(d => d[0])) + "\r\n");
                    }
                    else
                    {
                        context.Response.StatusCode = 403;
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(reply.ToString());
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            CQEZCloudStandIn cloud = new CQEZCloudStandIn(args.Length > 0 ? int.Parse(args[0]) : 8089);
            cloud.Start();
            Console.WriteLine("EZ cloud stand-in listening on 127.0.0.1:" + cloud.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
