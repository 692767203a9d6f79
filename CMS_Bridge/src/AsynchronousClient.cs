using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;

namespace CMS_Bridge
{
    /// <summary>
    /// Client side of the CMS bridge: sends one JSON request to the CMS data server over TCP.
    /// </summary>
    public class AsynchronousClient
    {
        /// <summary>
        /// The bridge's request (name, user, pass, data), as the CMS data server reads it.
        /// </summary>
        public class Request : CMSDataServer.Request
        {
            public Request(string sname, string suser, string spass, object odata)
                : base(sname, suser, spass, odata)
            {
            }
        }

        /// <summary>
        /// Connects to ip:port, sends json as UTF-8 and closes the sending side, which ends the
        /// message. Runs on the caller's (worker) thread; a failure is traced, never thrown.
        /// </summary>
        public static void StartClient(string ip, int port, string json)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(ip, port);
                    byte[] byteData = Encoding.UTF8.GetBytes(json);
                    client.GetStream().Write(byteData, 0, byteData.Length);
                    client.Client.Shutdown(SocketShutdown.Send);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(string.Format("[AsynchronousClient] {0}:{1} {2}", ip, port, e.Message));
            }
        }
    }
}
