/*
 * These tests run CQDB_MySQL against MariaDB on the port set in the MySQLPort app setting. They
 * insert, update and read rows in trigger_type through the local and remote calls. They also check
 * the failure returns: an empty table, -1 and false.
 */
using System.Configuration;
using System.Data;
using DB.Adapter;
using Xunit;

namespace Tests.DBAdapter
{
    public class CQDB_MySQLTests
    {
        /// <summary>
        /// This is read once for the class and is null if the key is missing.
        /// </summary>
        private static readonly string m_Port = ConfigurationManager.AppSettings["MySQLPort"];

        [Fact]
        public void AddUpdateGet_LocalAndRemote()
        {
            CQDB_MySQL db = new CQDB_MySQL();
            // Rows with the 'dbadapter-' prefix are deleted at the start and again at the end, so
            // an earlier run that stopped partway can't break the rowid checks.
            db.UpdateRemoteInfoData("DELETE FROM trigger_type WHERE trigger_name LIKE 'dbadapter-%'", "127.0.0.1", m_Port);

            int first = db.AddRemoteInfoData("INSERT INTO trigger_type (trigger_name) VALUES ('dbadapter-a')", "127.0.0.1", m_Port);
            // The overload without a port must reach the same table, since its rowid is asserted
            // to be first + 1. AddRemoteInfoData returns the new rowid.
            int second = db.AddRemoteInfoData("INSERT INTO trigger_type (trigger_name) VALUES ('dbadapter-b')", "127.0.0.1");
            Assert.True(first > 0);
            Assert.Equal(first + 1, second);

            Assert.True(db.UpdateRemoteInfoData("UPDATE trigger_type SET trigger_name='dbadapter-c' WHERE rowid=" + second, "127.0.0.1", m_Port));

            DataTable local = db.GetInfoData("SELECT rowid, trigger_name FROM trigger_type WHERE trigger_name LIKE 'dbadapter-%' ORDER BY rowid").Tables[0];
            DataTable remote = db.GetRemoteInfoData("SELECT trigger_name FROM trigger_type WHERE rowid=" + second, "127.0.0.1", m_Port).Tables[0];
            Assert.Equal(2, local.Rows.Count);
            Assert.Equal(first, local.Rows[0]["rowid"]);
            Assert.Equal("dbadapter-c", remote.Rows[0]["trigger_name"]);

            db.UpdateRemoteInfoData("DELETE FROM trigger_type WHERE trigger_name LIKE 'dbadapter-%'", "127.0.0.1", m_Port);
        }

        [Fact]
        public void Failures_GiveEmptyTableMinusOneAndFalse()
        {
            CQDB_MySQL db = new CQDB_MySQL();
            Assert.Empty(db.GetInfoData("SELECT * FROM no_such_table").Tables[0].Rows);
            // Port "1" is used as a port with no server, and the expected result is an empty table
            // rather than an exception.
            Assert.Empty(db.GetRemoteInfoData("SELECT 1", "127.0.0.1", "1").Tables[0].Rows);
            Assert.Equal(-1, db.AddRemoteInfoData("INSERT INTO no_such_table VALUES (1)", "127.0.0.1", m_Port));
            Assert.False(db.UpdateRemoteInfoData("UPDATE trigger_type SET no_such_column=1", "127.0.0.1", m_Port));
        }
    }
}
