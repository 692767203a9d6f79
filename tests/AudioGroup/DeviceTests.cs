using System.Collections.Generic;
using System.Drawing;
using AudioGroup;
using AudioGroup.Properties;
using Xunit;

namespace Tests.AudioGroup
{
    public class DeviceTests
    {
        [Fact]
        public void StatusChanges_RaisePropertyChanged_AndStatusImagesLoad()
        {
            var device = new Device("5", "cam", "127.0.0.1", "80", "1", "admin", "pw", "LIVE", "REC", false, "1", "m",
                "5", "0", "1", "0", "1", "1", "1", "1", "4", true, false);
            Assert.True(device.IsParent);
            var changed = new List<string>();
            device.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            device.DeviceStatus = "OFF";
            device.DeviceRecStatus = "STOP";
            device.IsDeviceAlive = false;
            Assert.Equal(new[] { "DeviceStatus", "DeviceRecStatus", "IsDeviceAlive" }, changed);

            foreach (Bitmap image in new[] { Resources.gray_light, Resources.green_light, Resources.mic_checked,
                Resources.mic_normal, Resources.mic_pressed, Resources.red_light, Resources.yellow_light })
            {
                Assert.Equal(16, image.Width);
            }
        }
    }
}
