using System;
using System.Diagnostics;
using System.IO;

namespace AVC2AVI_Interop
{
    /// <summary>
    /// Turns a downloaded .avc file (an H.264 elementary stream) into an .avi. The converter DLL this
    /// class wrapped is not to be had: ffmpeg (from PATH) copies the stream into the AVI container.
    /// </summary>
    public class AVC2AVI
    {
        /// <summary>
        /// Progress of <see cref="TransformFile"/>: state 0 while converting (percent 0 to 99),
        /// 1 when the .avi is written (percent 100), -1 on failure (percent as far as it came).
        /// </summary>
        public delegate void Filter(int state, int percent);

        /// <summary>
        /// Converts <paramref name="src"/> into <paramref name="dst"/> and returns when done, reporting
        /// progress and the outcome through <paramref name="filter"/>. The two pointers were the
        /// native converter's user data and are not used.
        /// </summary>
        public static void TransformFile(string src, string dst, Filter filter, IntPtr param1, IntPtr param2)
        {
            int nPercent = 0;
            try
            {
                if (File.Exists(src) == false)
                {
                    Report(filter, -1, 0);
                    return;
                }

                // The frame count of the stream gives the scale of ffmpeg's "frame=" progress lines.
                int nFrames = 0;
                Run("ffprobe", String.Format(
                    "-v error -f h264 -count_packets -select_streams v:0 -show_entries stream=nb_read_packets -of csv=p=0 \"{0}\"",
                    src), line => Int32.TryParse(line.Trim(), out nFrames));

                string strArgs = String.Format("-nostdin -v error -y -f h264 -i \"{0}\" -c:v copy -f avi -progress pipe:1 \"{1}\"", src, dst);
                int nExit = Run("ffmpeg", strArgs, line =>
                {
                    int nFrame;
                    if (nFrames > 0 && line.StartsWith("frame=") && Int32.TryParse(line.Substring(6), out nFrame))
                    {
                        int nNow = Math.Min(99, nFrame * 100 / nFrames);
                        if (nNow > nPercent)
                        {
                            nPercent = nNow;
                            Report(filter, 0, nPercent);
                        }
                    }
                });

                if (nExit == 0 && File.Exists(dst))
                {
                    Report(filter, 1, 100);
                }
                else
                {
                    Report(filter, -1, nPercent);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Report(filter, -1, nPercent);
            }
        }

        /// <summary>
        /// Runs a tool from PATH, hands each line of its output to <paramref name="onLine"/> and returns
        /// its exit code; what it writes to stderr goes to the trace.
        /// </summary>
        private static int Run(string tool, string args, Action<string> onLine)
        {
            ProcessStartInfo info = new ProcessStartInfo(tool, args);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process process = Process.Start(info))
            {
                process.ErrorDataReceived += (sender, e) => { if (e.Data != null) Trace.WriteLine(e.Data); };
                process.BeginErrorReadLine();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    onLine(line);
                }
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private static void Report(Filter filter, int state, int percent)
        {
            if (filter != null)
            {
                filter(state, percent);
            }
        }
    }
}
