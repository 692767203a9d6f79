using System;
using System.IO;
using MultiPlayBackCommon.Define;
using Xunit;

namespace Tests.MultiPlayBack
{
    public class AVC2AVITests
    {
        [Fact]
        public void Export_ConvertsDownloadAndWritesProgressIntoExportData()
        {
            string folder = Path.Combine(Path.GetTempPath(), "mpb_export_" + Guid.NewGuid().ToString("N"));
            // An upper-case extension: the .avi still goes beside it, not over it.
            string src = Tests.AVC2AVIInterop.AVC2AVITests.MakeAvc(folder, "CAM1.AVC");
            ExportData export = new ExportData();
            export.DeviceList.Add(new IPDeviceExportData(new IPDevice { DeviceName = "cam 1" }, src));
            export.ProgressMax = 200;

            // The second file of the export: its progress runs from 100 to 200.
            new global::MultiPlayBack.AVC2AVI.AVC2AVI(export, 0, 1);

            Assert.Equal(200, export.Progress);
            Assert.True(File.Exists(Path.Combine(folder, "CAM1.avi")));
            Assert.True(new FileInfo(src).Length < new FileInfo(Path.Combine(folder, "CAM1.avi")).Length);
            Directory.Delete(folder, true);
        }
    }
}
