/*
 * Runs Record_Solmelio against a CQDeviceStandIn. Its State holds storage files as storage/<name>
 * entries with a time and a size, and recording settings under Recording.R0 keys. One test walks
 * through listing, download with progress, delete, the recording schedule and format. The other
 * checks that a refused login shows up in Error from the listing and as an exception from the
 * download.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using DeviceStandIn;
using PlayBack.CGI;
using PlayBack.Define;
using Xunit;

namespace Tests.PlayBack
{
    public class RecordSolmelioTests
    {
        private static Record_Solmelio Camera(CQDeviceStandIn device, string password = "admin")
        {
            return new Record_Solmelio { IP = "127.0.0.1", Port = device.Port, Account = "admin", Password = password };
        }

        [Fact]
        public void Storage_ListDownloadDeleteFormatAndRecording()
        {
            using (var device = new CQDeviceStandIn())
            {
                device.Start();
                // Each value is the time, two tabs, then the size in bytes; the listing splits
                // these into Time and Size.
                device.State["storage/20240305_1000.avi"] = "2024/03/05 10:00:00\t\t20000";
                device.State["storage/20240305_1100.avi"] = "2024/03/05 11:00:00\t\t300";
                Record_Solmelio camera = Camera(device);

                List<SolmelioRecordData> records;
                camera.GetReocrdList(out records);
                // Listing order is not relied on, so the names are sorted before comparing.
                Assert.Equal(new[] { "20240305_1000.avi", "20240305_1100.avi" }, records.Select(r => r.FileName).OrderBy(n => n));
                SolmelioRecordData first = records.Single(r => r.FileName == "20240305_1000.avi");
                Assert.Equal("2024/03/05 10:00:00", first.Time);
                Assert.Equal("20000", first.Size);

                string file = Path.Combine(Path.GetTempPath(), "playback_download_" + device.Port + ".avi");
                List<long> progress = new List<long>();
                // The handler gets the bytes so far and the total, and returns true on each call.
                // The reports are expected to number more than one and to end at the full 20000
                // bytes.
                camera.OnDownloadProcess += (value, size) => { progress.Add(value); Assert.Equal(20000, size); return true; };
                camera.DownloadDelegate(first.FileName, file);
                Assert.Equal(20000, new FileInfo(file).Length);
                Assert.Equal(20000, progress.Last());
                Assert.True(progress.Count > 1);
                File.Delete(file);

                camera.DeleteFile("20240305_1100.avi");
                camera.GetReocrdList(out records);
                Assert.Equal("20240305_1000.avi", records.Single().FileName);

                camera.StartRecordAllTime();
                Assert.Equal("yes", device.State["Recording.R0.Enabled"]);
                Assert.Equal("1111111", device.State["Recording.R0.Weekdays"]);
                Assert.Equal("24:00", device.State["Recording.R0.Duration"]);
                camera.StopRecord();
                Assert.Equal("no", device.State["Recording.R0.Enabled"]);

                camera.Format();
                // Error is cleared first, so a null after the listing shows that the listing after
                // Format set no error.
                camera.Error = null;
                camera.GetReocrdList(out records);
                Assert.Empty(records);
                Assert.Null(camera.Error);
            }
        }

        [Fact]
        public void RefusedLogin_ListReportsErrorAndDownloadThrows()
        {
            using (var device = new CQDeviceStandIn())
            {
                device.Start();
                device.State["storage/a.avi"] = "2024/03/05 10:00:00\t\t10";
                Record_Solmelio camera = Camera(device, "wrong");

                List<SolmelioRecordData> records;
                // The listing still returns true on a refused login; the failure shows only as an
                // empty list and an Error holding the 401 response.
                Assert.True(camera.GetReocrdList(out records));
                Assert.Empty(records);
                WebException error = Assert.IsType<WebException>(camera.Error);
                Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)error.Response).StatusCode);

                // The download lets the WebException from the refusal escape instead of recording
                // it in Error.
                Assert.Throws<WebException>(() => camera.DownloadDelegate("a.avi", Path.Combine(Path.GetTempPath(), "playback_refused.avi")));
            }
        }
    }
}
