/*
 * Runs the QFFmpeg wrapper against real ffmpeg output. Make has ffmpeg generate a test-pattern
 * video or JPEG stream into a uniquely named temp file. Each test hands that file to an FFmpeg
 * instance and checks ExitCode, OutputFile and the first bytes of the written image. The static
 * constructor puts the program folder on PATH before any test runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using QFFmpeg;
using Xunit;

namespace Tests.QFFmpeg
{
    public class FFmpegTests
    {
        static FFmpegTests()
        {
            // Windows finds ffmpeg.exe in the program folder; Mono looks only in the current folder
            // and on PATH, so the program folder goes on PATH as the start command does.
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            // The check stops the folder from being added twice when PATH already begins with it.
            if (!path.StartsWith(AppDomain.CurrentDomain.BaseDirectory))
            {
                Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + path);
            }
        }

        private static string Make(string args, string file)
        {
            // The GUID keeps runs from colliding, and the file suffix picks the container ffmpeg
            // writes unless args set one with -f.
            string target = Path.Combine(Path.GetTempPath(), "qffmpeg_" + Guid.NewGuid().ToString("N") + file);
            // -f lavfi makes the -i argument a generated source rather than a file, -nostdin stops
            // ffmpeg from waiting on the console, and -y overwrites any existing target.
            using (Process process = Process.Start(new ProcessStartInfo("/usr/bin/ffmpeg", "-nostdin -v error -f lavfi " + args + " -y \"" + target + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
            return target;
        }

        private static bool IsJpeg(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            // 0xFF 0xD8 is the JPEG start-of-image marker.
            return bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8;
        }

        [Fact]
        public void Snapshot_WritesAJpegOfTheVideo_AndReportsAMissingOne()
        {
            // Three seconds at 10 frames per second, so the 1.5-second snapshot point falls inside
            // the video.
            string video = Make("-i testsrc=size=160x120:rate=10 -t 3", ".avi");
            string image = Path.ChangeExtension(video, ".jpg");
            using (FFmpeg ffmpeg = new FFmpeg())
            {
                Assert.True(ffmpeg.Snapshot(video, TimeSpan.FromSeconds(1.5), image));
                Assert.Equal(0, ffmpeg.ExitCode);
                Assert.Equal(image, ffmpeg.OutputFile);
                Assert.True(IsJpeg(image));

                // A missing video still returns true: the exit code and the empty OutputFile tell.
                Assert.True(ffmpeg.Snapshot(video + ".missing", TimeSpan.Zero, image + ".jpg"));
                Assert.NotEqual(0, ffmpeg.ExitCode);
                Assert.Equal("", ffmpeg.OutputFile);
            }
            File.Delete(video);
            File.Delete(image);
        }

        [Fact]
        public void Eraw2jpg_ConvertsBesideTheEventFile()
        {
            // -f mjpeg writes a single JPEG frame, despite the .eraw extension.
            string eraw = Make("-i testsrc=size=160x120:rate=1 -frames:v 1 -f mjpeg", ".eraw");
            using (FFmpeg ffmpeg = new FFmpeg { EventFile = eraw })
            {
                Assert.True(ffmpeg.eraw2jpg());
                Assert.Equal(Path.ChangeExtension(eraw, ".jpg"), ffmpeg.OutputFile);
                Assert.True(IsJpeg(ffmpeg.OutputFile));
                File.Delete(ffmpeg.OutputFile);

                // Without an event file the call fails instead of starting ffmpeg.
                ffmpeg.EventFile = null;
                Assert.False(ffmpeg.eraw2jpg());
            }
            File.Delete(eraw);
        }
    }
}
