/*
 * Checks that one system-log push reaches a local TCP listener as a single JSON request, even
 * though the client table lists the loopback address twice plus an empty address. The test seeds
 * `cms_client` through the database adapter and starts a listener on loopback port 6174. It then
 * calls `PushSystemLogToRemoteCMS`, reads the one accepted connection, and asserts its name,
 * credentials and `time=message` data. Finally it checks that no second connection is waiting.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DB.Adapter;
using Newtonsoft.Json.Linq;
using QRecordUI_CMS;
using Xunit;

namespace Tests.QRecordUICMS
{
    public class RemoteLogTests
    {
        [Fact]
        public void PushSystemLog_ReachesEachListedClientOnce()
        {
            CQDB_MySQL db = new CQDB_MySQL();
            // This delete runs before seeding and again in `finally`. That way, rows left behind
            // by an earlier failed run cannot add connections.
            const string clean = "DELETE FROM cms_client WHERE client_ip IN ('127.0.0.1', '')";
            db.UpdateRemoteInfoData(clean, "127.0.0.1", ConfigurationManager.AppSettings["MySQLPort"]);
            // There are two identical loopback rows and one blank address, yet only one connection
            // is expected. So neither the duplicate nor the blank entry may produce a request of
            // its own.
            db.UpdateRemoteInfoData("INSERT INTO cms_client (client_ip) VALUES ('127.0.0.1'), ('127.0.0.1'), ('')", "127.0.0.1", ConfigurationManager.AppSettings["MySQLPort"]);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 6174);
            listener.Start();
            try
            {
                // The push happens before accept is called. This works because the listener is
                // already started, so the incoming connection waits in its backlog.
                RemoteLog.PushSystemLogToRemoteCMS(new DateTime(2024, 1, 5, 8, 30, 0), "Disk full", false, db);

                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                Assert.True(accept.Wait(10000));
                using (TcpClient client = accept.Result)
                using (StreamReader reader = new StreamReader(client.GetStream()))
                {
                    // `ReadToEnd` returns only once the sender closes the stream, so the whole
                    // request body must be one JSON object.
                    JObject request = JObject.Parse(reader.ReadToEnd());
                    Assert.Equal(new[] { "pushCmsNvrLog", "admin", "admin", "2024-01-05 08:30:00=Disk full" },
                        new[] { (string)request["name"], (string)request["user"], (string)request["pass"], (string)request["data"] });
                }
                // The pause gives any extra connection time to arrive. `Pending` must then be
                // false, which proves the duplicate row did not trigger a second send.
                System.Threading.Thread.Sleep(500);
                Assert.False(listener.Pending());
            }
            finally
            {
                listener.Stop();
                db.UpdateRemoteInfoData(clean, "127.0.0.1", ConfigurationManager.AppSettings["MySQLPort"]);
            }
        }
    }
}
