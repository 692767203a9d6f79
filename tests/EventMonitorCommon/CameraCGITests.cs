using System;
using System.Net;
using DeviceStandIn;
using EventMonitorCommon.CGI;
using Xunit;

namespace Tests.EventMonitorCommon
{
    /// <summary>
    /// PTZControl and ResolutionControl against the device stand-in.
    /// </summary>
    public class CameraCGITests
    {
        private static T Camera<T>(CQDeviceStandIn device, string password = "admin") where T : global::PlayBack.CGI.CGI, new()
        {
            return new T { IP = "127.0.0.1", Port = device.Port, Account = "admin", Password = password, TimeOut = 5000 };
        }

        [Fact]
        public void PtzCommandsReachSerialCgiWithTheirChecksumsAndPresetsAreFound()
        {
            using (CQDeviceStandIn device = new CQDeviceStandIn())
            {
                device.Start();
                PTZControl ptz = Camera<PTZControl>(device);

                Assert.True(ptz.Control(PTZControl.PTZControls.Up));
                Assert.Equal("07 D0 01 55 4B EF FF 5F 00 23", device.State["Serial.data"]);
                // A continuous move stores instruct "move", zoom-to-max stores "limit", and going
                // to a preset leaves it empty.
                Assert.True(ptz.Control(PTZControl.PTZControls.Left_Continuous));
                Assert.Equal("move", device.State["Serial.instruct"]);
                Assert.True(ptz.Control(PTZControl.PTZControls.ZoomInMax));
                Assert.Equal("limit", device.State["Serial.instruct"]);
                Assert.True(ptz.Control(PTZControl.PTZControls.FocusFar));
                Assert.True(ptz.Control(PTZControl.PTZControls.GotoPreset16));
                Assert.Equal("07 D0 01 55 50 0F 00 85 00 23", device.State["Serial.data"]);
                Assert.Equal("", device.State["Serial.instruct"]);
                Assert.True(ptz.Control(PTZControl.PTZControls.Stop));
                Assert.True(ptz.Control(PTZControl.PTZControls.Slider_Pan));
                Assert.Equal("07 D0 00 00 4B FF FF 00", device.State["Serial.data"]);

                // A raw command string with a bad checksum makes Control return false.
                // Error.Message then holds the device's reply text.
                Assert.False(ptz.Control("action=write&device=MASTER&channel=1&data=07 D0 01 55 4B EF FF 00 00 23"));
                Assert.Equal("-1\nChecksum error", ptz.Error.Message);

                Assert.True(ptz.PTZ_Slider(PTZControl.PTZControls.Slider_Tilt, 120));
                Assert.Equal("120", device.State["PTZ.LocationT"]);
                // Presets are looked up by name. Removing preset 1 makes "Door" unreachable
                // afterwards, as does asking for "Roof", which was never added.
                Assert.True(ptz.AddPreset("Door"));
                Assert.True(ptz.GotoPreset("Door"));
                Assert.Equal("Door", device.State["PTZ.Preset"]);
                Assert.False(ptz.GotoPreset("Roof"));
                Assert.True(ptz.RemovePreset(1));
                Assert.False(ptz.GotoPreset("Door"));
            }
        }

        [Fact]
        public void PtzLimitsAreReadAndAMissingZoomLimitKeepsTheWideOne()
        {
            using (CQDeviceStandIn device = new CQDeviceStandIn())
            {
                device.Start();
                // Each "key=value" item is split into a PTZ.<key> State entry. Only the wide zoom
                // limit is given.
                foreach (string item in new[] { "PanLLimit=10", "PanRLimit=350", "TiltULimit=5", "TiltDLimit=85", "ZoomWLimit=1" })
                {
                    device.State["PTZ." + item.Split('=')[0]] = item.Split('=')[1];
                }
                PTZControl ptz = Camera<PTZControl>(device);
                ptz.InitPTZLocationControl();
                // With no tele limit set, ZoomMax takes the same value as ZoomMin, which is 1.
                Assert.Equal(new[] { 10, 350, 5, 85, 1, 1 }, new[] { ptz.LimitPanLeft, ptz.LimitPanRight, ptz.LimitTiltUp, ptz.LimitTiltDown, ptz.ZoomMin, ptz.ZoomMax });

                PTZControl stranger = Camera<PTZControl>(device, "wrong");
                // A wrong password makes Control return false and leaves a WebException in Error.
                Assert.False(stranger.Control(PTZControl.PTZControls.Up));
                Assert.IsType<WebException>(stranger.Error);
            }
        }

        [Fact]
        public void FrameRateAndProfileAreSetThroughConfigCgi()
        {
            using (CQDeviceStandIn device = new CQDeviceStandIn())
            {
                device.Start();
                ResolutionControl camera = Camera<ResolutionControl>(device);
                // Change writes the framerate under the JPEG key for the given resolution.
                // ChangeProfile writes width, height and frame-rate limit under Profile4.
                Assert.True(camera.Change("640x480", 15));
                Assert.Equal("15", device.State["Video.I0.Jpeg.640x480.Framerate"]);
                Assert.True(camera.ChangeProfile(1280, 720, 12));
                Assert.Equal("1280", device.State["Media.Profiles.Profile4.VideoEncoderConfiguration.Resolution.Width"]);
                Assert.Equal("720", device.State["Media.Profiles.Profile4.VideoEncoderConfiguration.Resolution.Height"]);
                Assert.Equal("12", device.State["Media.Profiles.Profile4.VideoEncoderConfiguration.RateControl.FrameRateLimit"]);
            }
        }
    }
}
