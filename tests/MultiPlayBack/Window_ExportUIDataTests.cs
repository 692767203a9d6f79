/*
 * Checks the defaults of Window_ExportUIData and which of its setters raise PropertyChanged. The
 * folder name is stamped with the creation time to the second, and the save path starts at the
 * desktop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MultiPlayBack.UIData;
using MultiPlayBackCommon;
using MultiPlayBackCommon.Define;
using Xunit;

namespace Tests.MultiPlayBack
{
    public class Window_ExportUIDataTests
    {
        [Fact]
        public void New_OffersResolutionsAndFormats_NamesFolderByTime_NotifiesOnlyNameAndPath()
        {
            // The folder name keeps only whole seconds, so the lower bound starts one second
            // early. For example, created at 10:00:00.600 with before at 09:59:59.600, the name
            // reads 10:00:00 and still falls inside the range.
            DateTime before = DateTime.Now.AddSeconds(-1);
            Window_ExportUIData data = new Window_ExportUIData(new Language());
            List<string> changed = new List<string>();
            data.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            Assert.Equal(new[] { ExportData.ExportResolutions.HD1080P, ExportData.ExportResolutions.D1 },
                (ExportData.ExportResolutions[])Enum.GetValues(typeof(ExportData.ExportResolutions)));
            Assert.Equal(new[] { ExportData.ExportFormats.AVI, ExportData.ExportFormats.AVC },
                (ExportData.ExportFormats[])Enum.GetValues(typeof(ExportData.ExportFormats)));
            Assert.Equal(ExportData.ExportResolutions.HD1080P, data.ExportResolution);
            Assert.Equal(ExportData.ExportFormats.AVI, data.ExportFormat);
            Assert.StartsWith("Export ", data.FolderName);
            DateTime named = DateTime.ParseExact(data.FolderName.Substring(7), "yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
            Assert.InRange(named, before, DateTime.Now);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), data.SavePath);

            data.ExportFormat = ExportData.ExportFormats.AVC;
            data.ExportResolution = ExportData.ExportResolutions.D1;
            data.FolderName = "case 7";
            data.SavePath = "/tmp";
            // Format and resolution changes raise no notification; only FolderName and SavePath
            // do.
            Assert.Equal(new[] { "FolderName", "SavePath" }, changed);
        }
    }
}
