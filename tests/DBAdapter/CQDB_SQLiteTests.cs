/*
 * These tests run CQDB_SQLite on a temp file through the same Add, Update and Get calls as the
 * MySQL adapter. The host and port arguments are passed as empty strings. They check both normal
 * results and the failure returns: an empty table, -1 and false.
 */
using System.Data;
using System.IO;
using DB.Adapter;
using Xunit;

namespace Tests.DBAdapter
{
    public class CQDB_SQLiteTests
    {
        [Fact]
        public void AddUpdateGet_OnTemporaryFile()
        {
            string file = Path.GetTempFileName();
            try
            {
                CQDB_SQLite db = new CQDB_SQLite(file);
                Assert.True(db.UpdateRemoteInfoData("CREATE TABLE cms_client (client_ip text)", "", ""));
                // On a fresh table AddRemoteInfoData returns the new rowid, so 1 and then 2. Both
                // the one-string and two-string overloads are exercised.
                Assert.Equal(1, db.AddRemoteInfoData("INSERT INTO cms_client VALUES ('127.0.0.1')", ""));
                Assert.Equal(2, db.AddRemoteInfoData("INSERT INTO cms_client VALUES ('x')", "", ""));
                Assert.True(db.UpdateRemoteInfoData("UPDATE cms_client SET client_ip='127.0.0.2' WHERE rowid=2", "", ""));

                DataTable dt = db.GetInfoData("SELECT client_ip FROM cms_client ORDER BY rowid").Tables[0];
                Assert.Equal(new object[] { "127.0.0.1", "127.0.0.2" }, new[] { dt.Rows[0][0], dt.Rows[1][0] });

                Assert.Empty(db.GetRemoteInfoData("SELECT * FROM no_such_table", "").Tables[0].Rows);
                Assert.Equal(-1, db.AddRemoteInfoData("INSERT INTO no_such_table VALUES (1)", ""));
                // Invalid SQL gives false rather than an exception.
                Assert.False(db.UpdateRemoteInfoData("bad sql", "", ""));
            }
            finally
            {
                // The finally block removes the temp file even when an assertion throws.
                File.Delete(file);
            }
        }
    }
}
