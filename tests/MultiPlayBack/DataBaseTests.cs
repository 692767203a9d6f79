/*
 * Checks MultiPlayBack's DataBase against rows the test writes through MySQL_DataAccess.
 * GetAllDevice must turn group flags into device types and source rows into address, account,
 * channel and mapping. GetPermission must copy one user's playback and backup flags onto a device.
 * Each test instance sets its rows up in the constructor and removes them in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccessLibrary;
using MultiPlayBack.DB;
using MultiPlayBackCommon.Define;
using Xunit;

namespace Tests.MultiPlayBack
{
    /// <summary>
    /// Devices 12401-12405: an NVR, a DVR, a storage camera, a plain camera group and one whose
    /// group row is missing; users 12401 and 12402 with their playback and backup rights.
    /// </summary>
    public class DataBaseTests : IDisposable
    {
        private readonly MySQL_DataAccess m_DA = new MySQL_DataAccess();

        public DataBaseTests()
        {
            // The deletes run first so that rows left by a run that never reached Dispose do not
            // sit beside the new ones.
            Dispose();
            Assert.True(m_DA.UpdateBatchInfoData(new List<string>
            {
                "INSERT INTO privilege_device_group (device_group_id, device_group_name, is_NVR, is_DVR, is_CameraStorage) VALUES " +
                    "(12400, 'NVR-16', 1, 0, 0), (12401, 'DVR-8', 0, 1, 0), (12402, 'SD-CAM', 0, 0, 1), (12403, 'IPCAM', 0, 0, 0)",
                "INSERT INTO privilege_device (device_id, device_name, device_group_id) VALUES " +
                    "(12401, 'nvr', 12400), (12402, 'dvr', 12401), (12403, 'storage', 12402), (12404, 'cam', 12403), (12405, 'lost', 12409)",
                "INSERT INTO avmediaserver (DeviceId, SourceIp, SourcePort, SourceCh, SourceUserId, SourceUserPw, mapping_ch_id) VALUES " +
                    "(12401, '127.0.0.1', 8001, 'CH 12', 'admin', 'pw', 3), (12402, '127.0.0.1', 8002, 'ch', 'user', 'pw2', 0)",
                "INSERT INTO privilege_user_device_permission (userId, deviceId, playback, backup) VALUES " +
                    "(12401, 12401, 1, 0), (12401, 12402, 1, 1), (12402, 12401, 0, 1)"
            }));
        }

        /// <summary>
        /// xUnit calls this after each test. The id ranges cover exactly the rows the constructor
        /// inserts: groups 12400 to 12403, devices 12401 to 12405 and users 12401 and 12402.
        /// </summary>
        public void Dispose()
        {
            m_DA.UpdateBatchInfoData(new List<string>
            {
                "DELETE FROM privilege_device_group WHERE device_group_id BETWEEN 12400 AND 12403",
                "DELETE FROM privilege_device WHERE device_id BETWEEN 12401 AND 12405",
                "DELETE FROM avmediaserver WHERE DeviceId BETWEEN 12401 AND 12405",
                "DELETE FROM privilege_user_device_permission WHERE userId IN (12401, 12402)"
            });
        }

        [Fact]
        public void GetAllDevice_ReadsTypesAndSources_GetPermissionReadsEachUsersRights()
        {
            DataBase db = new DataBase();
            Assert.True(db.Init("127.0.0.1"));
            List<IPDevice> all;
            Assert.True(db.GetAllDevice(out all));
            // The table may hold other devices, so only the ids inserted here are kept.
            Dictionary<int, IPDevice> devices = all.Where(d => d.DeviceID >= 12401 && d.DeviceID <= 12405).ToDictionary(d => d.DeviceID);

            Assert.Equal(5, devices.Count);
            Assert.Equal(IPDevice.DeviceTypes.NVR, devices[12401].DeviceType);
            Assert.Equal(IPDevice.DeviceTypes.DVR, devices[12402].DeviceType);
            Assert.Equal(IPDevice.DeviceTypes.ServerStorage, devices[12403].DeviceType);
            // A group row with all three flags at 0 gives Unknow.
            Assert.Equal(IPDevice.DeviceTypes.Unknow, devices[12404].DeviceType);
            // Without a group row the device keeps its defaults.
            Assert.Equal(IPDevice.DeviceTypes.Camera, devices[12405].DeviceType);
            Assert.Equal("NVR-16", devices[12401].ModelName);
            // The channel text CH 12 yields 12, and mapping_ch_id 3 becomes MappingCH.
            Assert.Equal("127.0.0.1 8001 admin pw 12 3", String.Join(" ", devices[12401].IP, devices[12401].Port,
                devices[12401].Account, devices[12401].Password, devices[12401].Channel, devices[12401].MappingCH));
            // A channel text of three characters or fewer leaves Channel unset; no source row
            // leaves the address empty and the mapping at -1.
            Assert.Equal(0, devices[12402].Channel);
            Assert.Equal("", devices[12404].IP);
            Assert.Equal(-1, devices[12404].MappingCH);

            string Rights(int user, int device)
            {
                // GetPermission writes onto the device it is given, so each check works on a copy
                // and the dictionary entries do not carry rights from one call into the next.
                IPDevice copy = new IPDevice(devices[device]);
                Assert.True(db.GetPermission(copy, user));
                return copy.CanPlayback + "/" + copy.CanBackup;
            }
            Assert.Equal("True/False", Rights(12401, 12401));
            Assert.Equal("True/True", Rights(12401, 12402));
            Assert.Equal("False/True", Rights(12402, 12401));
            // No row: no rights.
            Assert.Equal("False/False", Rights(12402, 12402));
        }
    }
}
