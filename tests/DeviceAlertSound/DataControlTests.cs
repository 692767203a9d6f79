/*
 * These tests run DeviceAlertSound's DataControl against MariaDB rows inserted in the constructor
 * and removed in Dispose, for ids 71300–71303. They check how the device list groups recorder
 * channels, and how custom alert sounds are copied into and removed from a per-instance temp
 * upload folder. A single device gets a file named after its id, and a multi-device selection
 * shares one file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataAccessLibrary;
using DeviceAlertSound;
using Xunit;

namespace Tests.DeviceAlertSound
{
    /// <summary>
    /// An NVR on "localhost" (71301 its /ch0, 71302 its /ch1) and a camera on 127.0.0.1 (71303) that
    /// has no schedule and no permission row.
    /// </summary>
    public class DataControlTests : IDisposable
    {
        private readonly MySQL_DataAccess m_DA = new MySQL_DataAccess();
        /// <summary>
        /// The GUID in "N" format makes the folder unique for each instance. The path ends with a
        /// separator because file names are appended to it directly.
        /// </summary>
        private readonly string m_UploadPath = Path.Combine(Path.GetTempPath(), "alertsound-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public DataControlTests()
        {
            // Calling Dispose first removes rows left by an earlier failed run, so the inserts
            // below don't collide.
            Dispose();
            Directory.CreateDirectory(m_UploadPath);
            // The batch is all or nothing. On failure the assertion message shows m_DA.Error.
            Assert.True(m_DA.UpdateBatchInfoData(new List<string>
            {
                "INSERT INTO privilege_device_group (device_group_id, device_group_info, is_NVR) VALUES (71300, 'NVR', 1), (71301, 'IPCAM', 0)",
                "INSERT INTO privilege_device (device_id, device_name, device_info, device_group_id) VALUES " +
                    "(71301, 'nvr', '557,403', 71300), (71302, 'nvr-ch1', 'N', 71300), (71303, 'cam', 'X,Y', 71301)",
                "INSERT INTO avmediaserver (DeviceId, SourceIp, SourcePort, SourceCh) VALUES " +
                    "(71301, 'localhost', 7131, '/ch0'), (71302, 'localhost', 7131, '/ch1'), (71303, '127.0.0.1', 7133, '/ch1')",
                "INSERT INTO av_recording_schedule (schedule_id, schedule_name) VALUES (71301, 'always')",
                "INSERT INTO privilege_device_additional (device_id, schedule_id) VALUES (71301, 71301), (71302, 71301)",
                "INSERT INTO privilege_user_device_permission (userId, deviceId, live) VALUES (1, 71301, 1)"
            }), m_DA.Error == null ? "" : m_DA.Error.Message);
        }

        public void Dispose()
        {
            // The deletes cover every table the constructor fills, by the same id ranges.
            m_DA.UpdateBatchInfoData(new List<string>
            {
                "DELETE FROM privilege_device_group WHERE device_group_id IN (71300, 71301)",
                "DELETE FROM privilege_device WHERE device_id BETWEEN 71301 AND 71303",
                "DELETE FROM avmediaserver WHERE DeviceId BETWEEN 71301 AND 71303",
                "DELETE FROM av_recording_schedule WHERE schedule_id = 71301",
                "DELETE FROM privilege_device_additional WHERE device_id BETWEEN 71301 AND 71303",
                "DELETE FROM privilege_user_device_permission WHERE deviceId BETWEEN 71301 AND 71303"
            });
            if (Directory.Exists(m_UploadPath))
            {
                Directory.Delete(m_UploadPath, true);
            }
        }

        private static CMSDataModel.Device Find(DataControl dc, int id)
        {
            // Single throws if the id is missing or listed twice.
            return dc.ListDevice.Single(d => d.ID == id);
        }

        [Fact]
        public void LoadDeviceList_GroupsChannelsUnderRecorder_KeepsDeviceWithoutSchedule()
        {
            // The list is read without calling LoadDeviceList, so the constructor must already
            // have loaded it.
            var dc = new DataControl();

            CMSDataModel.Device nvr = Find(dc, 71301), channel = Find(dc, 71302), camera = Find(dc, 71303);
            // The recorder is its own parent (ParentID 71301), and its /ch1 row on the same host
            // points at it. The camera, which has no schedule, is still listed with ParentID 0 and
            // a " ☁ " prefix on its name.
            Assert.True(nvr.IsParent);
            Assert.Equal(71301, nvr.ParentID);
            Assert.False(channel.IsParent);
            Assert.Equal(71301, channel.ParentID);
            Assert.False(camera.IsParent);
            Assert.Equal(0, camera.ParentID);
            Assert.Equal(" ☁ cam", camera.Name);
            Assert.Equal("localhost", nvr.IP);
            Assert.False(camera.IsCustomSound);
        }

        [Fact]
        public void SetSound_OneDeviceRecorderAndSelection_ResetAndCleanUnusedFiles()
        {
            var dc = new DataControl();
            CMSDataModel.Device nvr = Find(dc, 71301), camera = Find(dc, 71303);
            string source = m_UploadPath + "source.wav";
            File.WriteAllBytes(source, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(m_UploadPath + "unused.mp3", new byte[] { 1 });

            // The .wav source is copied as eventTrigger_Single_71303.mp3 with the same bytes, and
            // the unrelated unused.mp3 in the folder is deleted.
            dc.SetSound(camera, source, m_UploadPath);
            Assert.Equal("eventTrigger_Single_71303", dc.GetSound(camera));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(m_UploadPath + "eventTrigger_Single_71303.mp3"));
            Assert.False(File.Exists(m_UploadPath + "unused.mp3"));

            // A sound set on the recorder also applies to its channel 71302. IsCustomSound only
            // shows up after LoadDeviceList reloads.
            dc.SetSound(nvr, source, m_UploadPath);
            Assert.Equal("eventTrigger_Single_71301", dc.GetSound(Find(dc, 71302)));
            dc.LoadDeviceList();
            Assert.True(Find(dc, 71302).IsCustomSound);

            dc.ResetSound(camera, m_UploadPath);
            Assert.Equal("", dc.GetSound(camera));
            Assert.False(File.Exists(m_UploadPath + "eventTrigger_Single_71303.mp3"));

            // The selection shares one eventTrigger_Multi_ file, and the per-device Single files
            // are gone, so exactly one .mp3 remains.
            dc.SetSound(new List<CMSDataModel.Device> { nvr, camera }, source, m_UploadPath);
            Assert.Equal(dc.GetSound(camera), dc.GetSound(Find(dc, 71302)));
            Assert.StartsWith("eventTrigger_Multi_", dc.GetSound(camera));
            Assert.Equal(new[] { dc.GetSound(camera) + ".mp3" }, Directory.GetFiles(m_UploadPath, "*.mp3").Select(Path.GetFileName));

            // Resetting the selection also clears the recorder's channel and leaves no .mp3 in the
            // folder.
            dc.ResetSound(new List<CMSDataModel.Device> { nvr, camera }, m_UploadPath);
            Assert.Equal("", dc.GetSound(Find(dc, 71302)));
            Assert.Empty(Directory.GetFiles(m_UploadPath, "*.mp3"));
        }
    }
}
