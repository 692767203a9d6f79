/*
 * Checks that QuickPlay's `DataBase` loads its camera list and path settings from the shared MySQL
 * tables. The test seeds two devices with three channels and two settings through its own
 * connection, builds `DataBase`, and asserts the joined rows and paths. It then deletes one
 * setting to see the getter fail.
 */
using System.Configuration;
using System.Linq;
using MySql.Data.MySqlClient;
using QuickPlay.DB;
using Xunit;

namespace Tests.QuickPlay
{
    public class DataBaseTests
    {
        /// <summary>
        /// Each call opens a fresh connection and runs the text as one command, so several
        /// statements can be sent separated by semicolons. No port is set, so the driver's default
        /// port is used.
        /// </summary>
        private static void Execute(string sql)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder
            {
                Server = "127.0.0.1",
                UserID = ConfigurationManager.AppSettings["MySQLUser"],
                Password = ConfigurationManager.AppSettings["MySQLPassword"],
                Database = ConfigurationManager.AppSettings["MySQLDatabase"],
                SslMode = MySqlSslMode.None,
            };
            using (MySqlConnection connection = new MySqlConnection(builder.ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void Cameras_SnapshotAndBackupFolders_FromTheSuiteTables()
        {
            // This cleanup runs before seeding and in `finally`, removing only the ids and setting
            // names this test inserts.
            const string Cleanup = "DELETE FROM avmediaserver WHERE DeviceId IN (4901, 4902); DELETE FROM privilege_device WHERE device_id IN (4901, 4902);"
                + " DELETE FROM quickplay_setting WHERE setting_name IN ('SnapshotPath', 'BackupPath');";
            Execute(Cleanup);
            try
            {
                // Device 4901 gets two channels on port 4949 and device 4902 one channel on port
                // 4950. The ports let the assertions pick these rows out of whatever else `m_List`
                // holds.
                Execute("INSERT INTO privilege_device (device_id, device_name) VALUES (4901, 'QuickPlay NVR'), (4902, 'QuickPlay Cam');"
                    + " INSERT INTO avmediaserver (DeviceId, SourceIp, SourcePort, SourceCh) VALUES"
                    + " (4901, '127.0.0.1', 4949, '/ch0'), (4901, '127.0.0.1', 4949, '/ch1'), (4902, '127.0.0.1', 4950, '/ch1');"
                    + " INSERT INTO quickplay_setting VALUES ('SnapshotPath', '/tmp/snap'), ('BackupPath', '/tmp/backup');");

                // The control's own connection string: its placeholder password is replaced by the settings.
                DataBase db = new DataBase(@"server=127.0.0.1;uid=root;pwd=<password>;database=AVM600System");

                var nvr = db.m_List.Where(c => c.Port == 4949).ToList();
                // Both channels of 4901 appear, in insertion order, each carrying the device name
                // from `privilege_device`.
                Assert.Equal(new[] { "/ch0", "/ch1" }, nvr.Select(c => c.Channel));
                Assert.All(nvr, c => Assert.Equal("QuickPlay NVR", c.DeviceName));
                Assert.All(nvr, c => Assert.Equal("127.0.0.1", c.IP));
                Assert.Equal(4902, db.m_List.Single(c => c.Port == 4950).Device_id);
                string path;
                Assert.True(db.GetSnapshotPath(out path));
                Assert.Equal("/tmp/snap", path);
                Assert.True(db.GetBackupPath(out path));
                Assert.Equal("/tmp/backup", path);

                // The setting is removed behind the existing `DataBase` object, so `GetBackupPath`
                // must read it again and not rely on the earlier value.
                Execute("DELETE FROM quickplay_setting WHERE setting_name = 'BackupPath'");
                Assert.False(db.GetBackupPath(out path));
                // On failure the out path is an empty string, not null.
                Assert.Equal("", path);
            }
            finally
            {
                Execute(Cleanup);
            }
        }
    }
}
