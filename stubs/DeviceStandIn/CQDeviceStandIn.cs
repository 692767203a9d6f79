// Stand-in for the suite's cameras, NVRs and IO boxes: a plain HTTP server on 127.0.0.1 that answers
// the CGIs the code calls, from the request it gets, behind Basic authentication. It is no device:
// each part adds the CGIs it calls as [Cgi] methods in its own CQDeviceStandIn.<Part>.cs file.
namespace DeviceStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Marks a method of CQDeviceStandIn as the handler of one CGI path (e.g. "/cgi-bin/guest/Login.cgi").
    /// The method takes (CQStandInRequest, Stream) and writes the whole response. A path that parts
    /// call in different forms can have handlers for requests that carry a given parameter (when);
    /// the handler without one takes the rest.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CgiAttribute : Attribute
    {
        public CgiAttribute(string path, string when = null)
        {
            Path = path;
            When = when;
        }

        public string Path { get; private set; }
        public string When { get; private set; }
    }

    /// <summary>
    /// One request as the stand-in read it: the query and a form body merged into Params.
    /// </summary>
    public class CQStandInRequest
    {
        public string Method { get; set; }
        public string Version { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }
        public string Body { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Params { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Get(string name, string fallback = "")
        {
            string value;
            return Params.TryGetValue(name, out value) ? value : fallback;
        }
    }

    public partial class CQDeviceStandIn : IDisposable
    {
        private TcpListener m_Listener;
        private Thread m_Thread;
        private volatile bool m_Running;
        private readonly Dictionary<string, MethodInfo> m_Handlers = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        public CQDeviceStandIn(int port = 0, string account = "admin", string password = "admin")
        {
            Port = port;
            Account = account;
            Password = password;
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (CgiAttribute cgi in method.GetCustomAttributes(typeof(CgiAttribute), false))
                {
                    m_Handlers[cgi.When == null ? cgi.Path : cgi.Path + "?" + cgi.When] = method;
                }
            }
        }

        public int Port { get; private set; }
        public string Account { get; set; }
        public string Password { get; set; }

        /// <summary>Every request line received ("GET /cgi-bin/...?..."), in order.</summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>Values the CGIs were told to set, by name; later reads answer them.</summary>
        public Dictionary<string, string> State { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A value of State, or the fallback; the CGIs run on their own threads.</summary>
        public string GetState(string name, string fallback)
        {
            lock (State)
            {
                string value;
                return State.TryGetValue(name, out value) ? value : fallback;
            }
        }

        public void SetState(string name, string value)
        {
            lock (State)
            {
                State[name] = value;
            }
        }

        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, Port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            m_Running = true;
            m_Thread = new Thread(Accept) { IsBackground = true };
            m_Thread.Start();
        }

        public void Dispose()
        {
            m_Running = false;
            if (m_Listener != null)
            {
                m_Listener.Stop();
            }
        }

        private void Accept()
        {
            while (m_Running)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                // Each connection gets its own thread and carries one request only. Serve reads a
                // single request and then disposes the client, and every reply says Connection:
                // close, whereas HTTP/1.1 otherwise keeps a connection open for further requests.
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    CQStandInRequest request = Read(stream);
                    if (request == null)
                    {
                        return;
                    }
                    if (request.Version == "HTTP/1.1" && !request.Headers.ContainsKey("Host"))
                    {
                        // As an HTTP/1.1 server must, a request without Host is refused.
                        WriteResponse(stream, "400 Bad Request", "text/plain", "Bad Request");
                        return;
                    }
                    if (request.Account != Account || request.Password != Password)
                    {
                        WriteResponse(stream, "401 Unauthorized", "text/plain", "Unauthorized", "WWW-Authenticate: Basic realm=\"device\"\r\n");
                        return;
                    }
                    MethodInfo handler = null;
                    foreach (string name in request.Params.Keys)
                    {
                        if (m_Handlers.TryGetValue(request.Path + "?" + name, out handler))
                        {
                            break;
                        }
                    }
                    if (handler == null && !m_Handlers.TryGetValue(request.Path, out handler))
                    {
                        WriteResponse(stream, "404 Not Found", "text/plain", "Not Found");
                        return;
                    }
                    handler.Invoke(this, new object[] { request, stream });
                }
                catch (Exception)
                {
                    // The client closed the connection or sent no request.
                }
            }
        }

        private CQStandInRequest Read(Stream stream)
        {
            string line = ReadLine(stream);
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            lock (Requests)
            {
                Requests.Add(line);
            }
            string[] parts = line.Split(' ');
            CQStandInRequest request = new CQStandInRequest { Method = parts[0], Version = parts.Length > 2 ? parts[2] : "" };
            string target = parts.Length > 1 ? parts[1] : "/";
            int query = target.IndexOf('?');
            request.Path = (query < 0 ? target : target.Substring(0, query));
            while (request.Path.Contains("//"))
            {
                request.Path = request.Path.Replace("//", "/");
            }
            request.Query = query < 0 ? "" : target.Substring(query + 1);
            for (string header = ReadLine(stream); !string.IsNullOrEmpty(header); header = ReadLine(stream))
            {
                int colon = header.IndexOf(':');
                if (colon > 0)
                {
                    request.Headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
                }
            }
            string length;
            // A body is read only by Content-Length. HTTP/1.1 recipients must be able to parse a
            // body sent with Transfer-Encoding: chunked, but here such a body is left unread, so
            // its parameters never reach Params.
            if (request.Headers.TryGetValue("Content-Length", out length) && int.Parse(length) > 0)
            {
                byte[] body = new byte[int.Parse(length)];
                int read = 0;
                while (read < body.Length)
                {
                    int n = stream.Read(body, read, body.Length - read);
                    if (n <= 0)
                    {
                        break;
                    }
                    read += n;
                }
                request.Body = Encoding.UTF8.GetString(body, 0, read);
            }
            AddParams(request, request.Query);
            AddParams(request, request.Body);
            string auth;
            if (request.Headers.TryGetValue("Authorization", out auth) && auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim()));
                int colon = pair.IndexOf(':');
                request.Account = colon < 0 ? pair : pair.Substring(0, colon);
                request.Password = colon < 0 ? "" : pair.Substring(colon + 1);
            }
            return request;
        }

        private static void AddParams(CQStandInRequest request, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (string pair in text.Split('&'))
            {
                int equal = pair.IndexOf('=');
                string name = Uri.UnescapeDataString(equal < 0 ? pair : pair.Substring(0, equal));
                request.Params[name] = equal < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equal + 1).Replace('+', ' '));
            }
        }

        private static string ReadLine(Stream stream)
        {
            List<byte> bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                bytes.Add((byte)b);
            }
            if (b < 0 && bytes.Count == 0)
            {
                return null;
            }
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        /// <summary>Writes a whole response: status line, headers, body; the connection then closes.</summary>
        public static void WriteResponse(Stream stream, string status, string contentType, byte[] body, string extraHeaders = "")
        {
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length
                + "\r\nConnection: close\r\n" + extraHeaders + "\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        public static void WriteResponse(Stream stream, string status, string contentType, string body, string extraHeaders = "")
        {
            WriteResponse(stream, status, contentType, Encoding.UTF8.GetBytes(body), extraHeaders);
        }

        /// <summary>A 200 reply with a plain text body.</summary>
        public static void WriteText(Stream stream, string body)
        {
            WriteResponse(stream, "200 OK", "text/plain", body);
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            CQDeviceStandIn device = new CQDeviceStandIn(port, args.Length > 1 ? args[1] : "admin", args.Length > 2 ? args[2] : "admin");
            // Further arguments "Name=value" set State entries, e.g. HTTP-PUSH=YES.
            foreach (string arg in args.Skip(3).Where(a => a.Contains("=")))
            {
                device.State[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);
            }
            device.Start();
            Console.WriteLine("Device stand-in listening on 127.0.0.1:" + device.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
