/*
 * Runs a CQHttpSessionPush over a loopback TCP connection and drives it as a client. The first
 * request is answered 401 with a challenge and a wrong password is refused again. The right
 * password is accepted with a multipart/x-mixed-replace response, and then each added packet
 * arrives as one part with its own headers and exact body. CQAccount supplies the session's
 * credentials and nonce, ReadHead reads exactly one header block off the stream, and Header parses
 * fields from such a block with CQHttpRequest.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using QNetwork.Protocol.Http;
using QNetwork.Protocol.Http.Define;
using Xunit;

namespace Tests.QNetworkProtocol
{
    public class HttpPushSessionTests
    {
        /// <summary>
        /// The caller's authorization: one account for every url.
        /// </summary>
        private class CQAccount : IQHttpAuthorization
        {
            /// <summary>
            /// The scheme the session challenges with, set per test case.
            /// </summary>
            public AuthTypes Auth;
            public bool IsSupportMethod(string method, out CQHttpMethodData data, object argument)
            {
                // Every method and url is accepted with the same account and password, the ones
                // the test's builder answers with.
                data = new CQHttpMethodData { Method = method, Account = "admin", Password = "pa:ss", Auth = Auth };
                return true;
            }
            public bool GetNonce(out string nonce)
            {
                nonce = "5e1f0c2a";
                return true;
            }
            public bool GetRealm(string realm)
            {
                return true;
            }
            public TimeSpan RefreshNonce { get; set; }
        }

        private static string ReadHead(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            // Reads one byte at a time so nothing after the blank line is consumed; a part's body
            // stays in the stream for the caller to read by length.
            while (!sb.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                // -1 means the session closed the connection before the header block ended.
                Assert.NotEqual(-1, b);
                sb.Append((char)b);
            }
            return sb.ToString();
        }

        private static string Header(string head, string name)
        {
            CQHttpRequest parsed = new CQHttpRequest();
            // Swaps the first line, a status line or a boundary line, for a request line so that
            // CQHttpRequest parses the header fields after it.
            parsed.Parse("GET / HTTP/1.1\r\n" + head.Substring(head.IndexOf("\r\n") + 2));
            return parsed.Headers[name];
        }

        [Theory]
        [InlineData(AuthTypes.Basic)]
        [InlineData(AuthTypes.Digest)]
        public void Session_ChallengesThenPushesEachPacketAsOnePart(AuthTypes auth)
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                NetworkStream stream = client.GetStream();
                // A read that gets nothing for 5 seconds fails the test instead of hanging it.
                stream.ReadTimeout = 5000;
                byte[] get = Encoding.ASCII.GetBytes("GET /live HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
                stream.Write(get, 0, get.Length);

                Socket socket = listener.AcceptSocket();
                byte[] buf = new byte[4096];
                CQHttpRequest request = new CQHttpRequest();
                // The session is built from the accepted socket and from the request parsed out of
                // the first Receive.
                request.Parse(Encoding.ASCII.GetString(buf, 0, socket.Receive(buf)));
                CQHttpSessionPush session = new CQHttpSessionPush(socket, request) { HttpAuthorization = new CQAccount { Auth = auth } };
                session.Open();

                string head = ReadHead(stream);
                Assert.StartsWith("HTTP/1.1 401 Unauthorized\r\n", head);
                string challenge = Header(head, "WWW-Authenticate");
                Assert.StartsWith(auth + " realm=\"Server\"", challenge);

                // Wrong password first, then the right one; after the loop, head holds the 200
                // response whose Content-Type is read below.
                foreach (string password in new[] { "pass", "pa:ss" })
                {
                    CQAuthBuilder builder = new CQAuthBuilder { UserName = "admin", Password = password, Method = "GET", Uri = "/live" };
                    Assert.True(builder.Build(challenge, out string hr));
                    // The builder's text already ends in CRLF; the extra CRLF ends the header
                    // block.
                    byte[] again = Encoding.ASCII.GetBytes("GET /live HTTP/1.1\r\n" + builder + "\r\n");
                    stream.Write(again, 0, again.Length);
                    head = ReadHead(stream);
                    Assert.StartsWith(password == "pass" ? "HTTP/1.1 401 " : "HTTP/1.1 200 OK\r\n", head);
                }
                CQContentType type = new CQContentType();
                Assert.True(type.Parse(Header(head, CQContentType.Name_Response)));
                Assert.Equal("multipart/x-mixed-replace", type.Type);

                byte[] big = new byte[10000];
                // A fixed seed makes the 10000 random bytes the same on every run.
                new Random(1).NextBytes(big);
                byte[][] contents = { big, Encoding.ASCII.GetBytes("second") };
                foreach (byte[] content in contents)
                {
                    CQHttpPushPacket packet = new CQHttpPushPacket { Content = content };
                    packet.Type.Type = "image/jpeg";
                    session.AddPacket(packet);
                }
                foreach (byte[] content in contents)
                {
                    string part = ReadHead(stream);
                    // Each part starts with CRLF, two dashes and the boundary from the response's
                    // Content-Type; Substring(2) drops that CRLF so that Header skips the boundary
                    // line.
                    Assert.StartsWith("\r\n--" + type.Multipart + "\r\n", part);
                    Assert.Equal("image/jpeg", Header(part.Substring(2), CQContentType.Name_Response));
                    Assert.Equal(content.Length.ToString(), Header(part.Substring(2), "Content-Length"));
                    byte[] body = new byte[content.Length];
                    // Read may return fewer bytes than asked, so the loop runs until the whole
                    // Content-Length has arrived.
                    for (int read = 0; read < body.Length; )
                    {
                        read += stream.Read(body, read, body.Length - read);
                    }
                    Assert.Equal(content, body);
                }
                Assert.False(session.IsEnd());
                session.Close();
            }
            listener.Stop();
        }
    }
}
