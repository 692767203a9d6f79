/*
 * Exercises three storage layers. `DB_System` is opened on a fresh temporary directory and
 * round-trips URL, device-source and HDD settings. `CQDB_System` is opened on a temporary file and
 * hands out consecutive company keys. `RemoteDB_MySQL` reads a camera assembled from four MySQL
 * tables seeded under id 4401. Each test removes what it created in `finally`, including after a
 * failed assertion.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using DataAccessLibrary;
using QRecordUIDB;
using QRecordUIDB.Define;
using Xunit;

namespace Tests.QRecordUIDB
{
    public class QRecordUIDBTests
    {
        [Fact]
        public void SystemSetting_SavesAndReadsBack()
        {
            // The directory is passed with a trailing separator, matching the form used for the
            // missing-directory case below.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            DB_System db = new DB_System();
            try
            {
                Assert.True(db.Open(dir));
                // Opening a directory that does not exist must return false rather than create it.
                Assert.False(new DB_System().Open(dir + "missing" + Path.DirectorySeparatorChar));

                Assert.True(db.SaveURL(new List<URLData> { new URLData("P-100", "Model 100", "rec100", "live100") }));
                List<URLData> urls = new List<URLData>();
                Assert.True(db.LoadURL(ref urls));
                URLData url = Assert.Single(urls);
                Assert.Equal(new[] { "P-100", "Model 100", "rec100", "live100" }, new[] { url.ProductID, url.ModelName, url.Record, url.Live });
                string record = null;
                bool supported = false;
                // `GetURL` yields the `Record` field of the saved product (`rec100`), and
                // `IsSupportModel` reports true for a product that has been saved.
                Assert.True(db.GetURL("P-100", ref record) && db.IsSupportModel("P-100", ref supported));
                Assert.Equal("rec100", record);
                Assert.True(supported);

                // The password contains a single quote, and the readback below must return `it's`
                // unchanged.
                DeviceDataSource source = new DeviceDataSource { IsUseRemote = true, RemoteDB_IP = "127.0.0.1", RemoteDB_Port = 3306, RemoteDB_Account = "cms", RemoteDB_Password = "it's", RemoteDB_DBName = "AVM600System" };
                Assert.True(db.SaveDeviceSource(source));
                // 5000000000 exceeds the `Int32` range, so `MinSize` must be stored and read as a
                // 64-bit value.
                RecordHDDSetting hdd = new RecordHDDSetting { MinSize = 5000000000, EventImageSaveDir = @"D:\Event" };
                Assert.True(db.SaveRecordHDDSetting(hdd));

                // The load methods fill objects passed in by the caller rather than returning new
                // ones.
                DeviceDataSource readSource = new DeviceDataSource();
                RecordHDDSetting readHdd = new RecordHDDSetting();
                Assert.True(db.LoadDeviceSource(readSource) && db.LoadRecordHDDSetting(readHdd));
                // `Error` must remain null after the successful loads.
                Assert.Null(db.Error);
                // `IsUseLocal` was never set on the saved source, and it must read back false next
                // to the remote fields.
                Assert.Equal(new object[] { false, true, "127.0.0.1", 3306, "cms", "it's", "AVM600System" },
                    new object[] { readSource.IsUseLocal, readSource.IsUseRemote, readSource.RemoteDB_IP, readSource.RemoteDB_Port, readSource.RemoteDB_Account, readSource.RemoteDB_Password, readSource.RemoteDB_DBName });
                Assert.Equal(5000000000, readHdd.MinSize);
                Assert.Equal(@"D:\Event", readHdd.EventImageSaveDir);
            }
            finally
            {
                // Dispose runs before the delete so the database is closed when its directory is
                // removed.
                db.Dispose();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SupportCompany_AddAndLoad()
        {
            // Unlike `DB_System`, this database is opened on a single file path.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            CQDB_System db = new CQDB_System();
            try
            {
                Assert.True(db.Open(file));
                CQSupportCompanyData first = new CQSupportCompanyData { Commpnay = "Acme" };
                CQSupportCompanyData second = new CQSupportCompanyData();
                // `AddCompany` writes the new key back into the object passed in, and the second
                // key must be the first plus one.
                Assert.True(db.AddCompany(first) && db.AddCompany(second));
                Assert.Equal(first.Key + 1, second.Key);

                Assert.True(db.LoadSupportCompany(out List<CQSupportCompanyData> list));
                // The unnamed company reads back as an empty string, and the list comes back in
                // insertion order.
                Assert.Equal(new[] { "Acme", "" }, list.ConvertAll(c => c.Commpnay));
                Assert.Equal(first.Key, list[0].Key);
            }
            finally
            {
                db.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void RemoteDB_LoadsCameraListFromMySQL()
        {
            MySQL_DataAccess da = new MySQL_DataAccess();
            // These deletes cover every table the seed touches under id 4401. They run before
            // seeding and in `finally`.
            List<string> clean = new List<string> { "DELETE FROM avmediaserver WHERE DeviceId=4401", "DELETE FROM privilege_device WHERE device_id=4401",
                "DELETE FROM privilege_device_additional WHERE device_id=4401", "DELETE FROM privilege_device_group WHERE device_group_id=4401" };
            da.UpdateBatchInfoData(clean);
            // Every seeded row shares id 4401: the device, its additional data and its group
            // (which is also used as the device's group id). This lets the loader join them into
            // one camera.
            Assert.True(da.UpdateBatchInfoData(new List<string>
            {
                "INSERT INTO avmediaserver (DeviceId, SourceIp, SourcePort, SourceCh, SourceUserId, SourceUserPw) VALUES (4401, '127.0.0.1', 8080, '/ch1', 'admin', 'pw')",
                "INSERT INTO privilege_device (device_id, device_name, device_group_id) VALUES (4401, 'Gate', 4401)",
                "INSERT INTO privilege_device_additional (device_id, device_mac) VALUES (4401, '00:11:22:33:44:55')",
                "INSERT INTO privilege_device_group (device_group_id, device_group_info, is_NVR) VALUES (4401, 'NVR-8', 1)",
            }));
            try
            {
                // The connection string is built from the same app settings as the seeding code,
                // so both sides reach the same database.
                string connect = string.Format("Server={0};Port={1};Uid={2};Pwd={3};Database={4};SslMode=None",
                    ConfigurationManager.AppSettings["MySQLServer"], ConfigurationManager.AppSettings["MySQLPort"], ConfigurationManager.AppSettings["MySQLUser"],
                    ConfigurationManager.AppSettings["MySQLPassword"], ConfigurationManager.AppSettings["MySQLDatabase"]);
                List<RemoteDBDeviceData> cameras = new List<RemoteDBDeviceData>();
                RemoteDB_MySQL remote = new RemoteDB_MySQL(connect);
                Assert.True(remote.LoadAllCamera(ref cameras), remote.Error?.ToString());

                RemoteDBDeviceData camera = cameras.Find(c => c.Deviceid == "4401");
                // `Port` comes back numeric (8080), while `Deviceid`, `Groupid`, `IsNVR` and
                // `IsDVR` come back as strings. `Type` is taken from `device_group_info`. `IsDVR`
                // is not inserted and must read `"0"`.
                Assert.Equal(new object[] { "127.0.0.1", 8080, "admin", "pw", "Gate", "4401", "00:11:22:33:44:55", "NVR-8", "1", "0" },
                    new object[] { camera.IP, camera.Port, camera.Account, camera.Password, camera.DeviceName, camera.Groupid, camera.MAC, camera.Type, camera.IsNVR, camera.IsDVR });

                // The connection to port 1 fails, and `LoadAllCamera` must report that with false
                // instead of throwing.
                Assert.False(new RemoteDB_MySQL("Server=127.0.0.1;Port=1;Uid=cms;Pwd=cms;SslMode=None").LoadAllCamera(ref cameras));
            }
            finally
            {
                da.UpdateBatchInfoData(clean);
            }
        }
    }
}
