/*
 * Checks that `MySqlRecordAdapter`'s remote calls use the host and port passed in: insert, update
 * and select against the configured port, then failure on an unused port.
 */
using System.Configuration;
using System.Data;
using QSearch_RecordData.DB.Adapter;
using Xunit;

namespace Tests.QSearchRecordDataDBAdapter
{
    public class MySqlRecordAdapterTests
    {
        /// <summary>
        /// This is the configured MySQL port, passed explicitly to every remote call.
        /// </summary>
        private static readonly string m_Port = ConfigurationManager.AppSettings["MySQLPort"];

        [Fact]
        public void RemoteCalls_GoToTheGivenAddress()
        {
            IRecordDatabase db = new MySqlRecordAdapter();
            // On success `AddRemoteInfoData` returns the new row id, which the later statements
            // use to target that row.
            int id = db.AddRemoteInfoData("INSERT INTO record_info (device_id) VALUES (47001)", "127.0.0.1", m_Port);
            Assert.True(id > 0);
            Assert.True(db.UpdateRemoteInfoData("UPDATE record_info SET device_id=47002 WHERE rowid=" + id, "127.0.0.1", m_Port));

            DataTable dt = db.GetRemoteInfoData("SELECT device_id FROM record_info WHERE rowid=" + id, "127.0.0.1", m_Port).Tables[0];
            Assert.Equal(47002, dt.Rows[0]["device_id"]);

            // Nothing listens on port 1: the call must fail rather than fall back to the local server.
            Assert.Empty(db.GetRemoteInfoData("SELECT device_id FROM record_info WHERE rowid=" + id, "127.0.0.1", "1").Tables[0].Rows);
            // A failed remote insert returns -1 rather than a row id.
            Assert.Equal(-1, db.AddRemoteInfoData("INSERT INTO record_info (device_id) VALUES (47003)", "127.0.0.1", "1"));
            // The range covers all three device ids used above, including 47003, whose insert was
            // expected to fail.
            Assert.True(db.UpdateRemoteInfoData("DELETE FROM record_info WHERE device_id BETWEEN 47001 AND 47003", "127.0.0.1", m_Port));
        }
    }
}
