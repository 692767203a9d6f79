using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using AVC2AVI_Interop;
using Xunit;

namespace Tests.AVC2AVIInterop
{
    public class AVC2AVITests
    {
        /// <summary>
        /// Writes a one-second H.264 elementary stream with ffmpeg, as a downloaded recording.
        /// </summary>
        internal static string MakeAvc(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, name);
            // Needs ffmpeg on the PATH. The raw h264 format writes an elementary stream with no
            // container, here 5 frames of 160x120.
            ProcessStartInfo info = new ProcessStartInfo("ffmpeg",
                "-v error -y -f lavfi -i testsrc=size=160x120:rate=5 -t 1 -c:v libx264 -f h264 \"" + file + "\"");
            info.UseShellExecute = false;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
            }
            return file;
        }

        [Fact]
        public void TransformFile_WritesAviAndReportsProgressTo100()
        {
            // A fresh folder per run keeps tests that run in parallel apart.
            string folder = Path.Combine(Path.GetTempPath(), "avc2avi_" + Guid.NewGuid().ToString("N"));
            string src = MakeAvc(folder, "cam.avc");
            string dst = Path.Combine(folder, "cam.avi");
            List<int[]> reports = new List<int[]>();

            AVC2AVI.TransformFile(src, dst, (state, percent) => reports.Add(new[] { state, percent }), IntPtr.Zero, IntPtr.Zero);

            byte[] head = new byte[12];
            using (FileStream stream = File.OpenRead(dst))
            {
                stream.Read(head, 0, head.Length);
            }
            // An AVI file is a RIFF file: "RIFF", a 4-byte size, then the form type "AVI " with
            // its trailing space.
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(head, 0, 4));
            Assert.Equal("AVI ", System.Text.Encoding.ASCII.GetString(head, 8, 4));
            // The last report is state 1 at 100 percent. Every earlier report has state 0 and less
            // than 100.
            Assert.Equal(new[] { 1, 100 }, reports[reports.Count - 1]);
            Assert.All(reports.GetRange(0, reports.Count - 1), r => Assert.True(r[0] == 0 && r[1] < 100));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TransformFile_MissingSourceReportsFailure()
        {
            string folder = Path.Combine(Path.GetTempPath(), "avc2avi_" + Guid.NewGuid().ToString("N"));
            List<int[]> reports = new List<int[]>();

            AVC2AVI.TransformFile(Path.Combine(folder, "none.avc"), Path.Combine(folder, "none.avi"),
                (state, percent) => reports.Add(new[] { state, percent }), IntPtr.Zero, IntPtr.Zero);

            // A missing source gives exactly one report, -1 at 0 percent, and no output file.
            Assert.Equal(new[] { -1, 0 }, Assert.Single(reports));
            Assert.False(File.Exists(Path.Combine(folder, "none.avi")));
        }
    }
}
