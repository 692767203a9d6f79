using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using DeviceStandIn;
using MjpegProcessor;
using Xunit;

namespace Tests.EventMonitor
{
    /// <summary>
    /// The event live view's MJPEG reader on the stand-in's Video.cgi stream.
    /// </summary>
    public class MjpegLiveTests
    {
        [Fact]
        public void DecoderYieldsTheStreamedFramesAndReportsARefusedLogin()
        {
            using (CQDeviceStandIn device = new CQDeviceStandIn())
            {
                device.Start();
                device.State["Video.I0.Jpeg.64x48.Framerate"] = "20";
                string url = "http://127.0.0.1:" + device.Port + "/cgi-bin/guest/Video.cgi?media=MJPEG&resolution=64x48";
                List<MyFrameReadyEventArgs> frames = new List<MyFrameReadyEventArgs>();
                ManualResetEvent got3 = new ManualResetEvent(false);
                MjpegDecoder decoder = new MjpegDecoder();
                decoder.MyFrameReady += (s, e) =>
                {
                    lock (frames)
                    {
                        frames.Add(e);
                        if (frames.Count == 3)
                        {
                            got3.Set();
                        }
                    }
                };
                decoder.ParseStream(new Uri(url), "admin", "admin");
                Assert.True(got3.WaitOne(10000));
                decoder.StopStream();
                foreach (MyFrameReadyEventArgs frame in frames.GetRange(0, 3))
                {
                    Assert.Equal(url, frame.URL);
                    using (Image image = Image.FromStream(new MemoryStream(frame.FrameBuffer)))
                    {
                        Assert.Equal(new Size(64, 48), image.Size);
                    }
                }

                MjpegProcessor.ErrorEventArgs error = null;
                ManualResetEvent failed = new ManualResetEvent(false);
                decoder.Error += (s, e) => { error = e; failed.Set(); };
                decoder.ParseStream(new Uri(url), "admin", "wrong");
                Assert.True(failed.WaitOne(10000));
                Assert.Equal(401, error.ErrorCode);
            }
        }
    }
}
