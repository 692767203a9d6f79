/*
 * Checks that `CQFireSettingData` compares by value: two freshly built settings are equal, and
 * changing the temperature, a detection's `IsAbsolute` flag or its `ROI` makes them differ.
 */
using System.Windows;
using TemperatureCamera_WPF.Define;
using Xunit;

namespace Tests.TemperatureCameraWPF
{
    public class FireSettingEqualsTests
    {
        /// <summary>
        /// Each call builds a separate but identical setting with one detection, so equality cannot
        /// come from reference identity.
        /// </summary>
        private static CQFireSettingData Setting()
        {
            CQFireSettingData setting = new CQFireSettingData { RowID = 1, IP = "127.0.0.1", Port = 80, DeviceName = "cam", Temperature = 60 };
            setting.FireDetections.Add(new CQFireDetectionData { RowID = 2, Name = "door", Temperature = 70, ROI = new Rect(0, 0, 10, 10) });
            return setting;
        }

        [Fact]
        public void Equals_ComparesTemperatureIsAbsoluteAndRoi()
        {
            Assert.Equal(Setting(), Setting());

            CQFireSettingData warmer = Setting();
            warmer.Temperature = 80;
            Assert.NotEqual(Setting(), warmer);

            CQFireSettingData absolute = Setting();
            // `IsAbsolute` is not set by `Setting()`, so flipping it to true must break equality.
            absolute.FireDetections[0].IsAbsolute = true;
            Assert.NotEqual(Setting(), absolute);

            CQFireSettingData moved = Setting();
            // Only the rectangle's position changes (5,5 instead of 0,0); its size stays 10×10.
            moved.FireDetections[0].ROI = new Rect(5, 5, 10, 10);
            Assert.NotEqual(Setting(), moved);
        }
    }
}
