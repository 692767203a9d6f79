/*
 * Runs the ffmpeg command-line tool as a hidden child process, either to grab one frame from a
 * video as an image or to convert an .eraw event file to a .jpg. Each operation builds its own
 * Process in the Dir working directory and waits up to ten seconds for it. Results are reported
 * through shared state: OutputFile is cleared first and set only when the output is judged to
 * exist, and ExitCode holds the process result or -1. The bool return only says whether an
 * exception was thrown, so callers must read OutputFile and ExitCode for the real outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
namespace QFFmpeg
{
    /// <summary>
    /// FFmpeg工具
    /// </summary>
    public class FFmpeg : IDisposable
    {
        /// <summary>
        /// Holds the process of the latest call; the using block disposes it when the call ends,
        /// while the field keeps the reference for Dispose.
        /// </summary>
        private Process m_Process; //ffmpeg进程
        /// <summary>
        /// FFmpeg工具位置
        /// </summary>
        public string Dir { get; set; }
        /// <summary>
        /// 视频文件
        /// </summary>
        public string EventFile { get; set; }
        /// <summary>
        /// 输出文件
        /// </summary>
        public string OutputFile { get; set; }
        /// <summary>
        /// 执行结果
        /// </summary>
        public int ExitCode { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public FFmpeg()
        {
            // Defaults the working directory to the application's base directory; callers can
            // change Dir before any call.
            Dir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }
        /// <summary>
        /// 视频截取图片
        /// </summary>
        /// <param name="video">本地视频路径</param>
        /// <param name="time">截取的视频播放时间点</param>
        /// <param name="image">抓取图片路径及名称</param>
        /// <returns>true成功，反之失败</returns>
        public bool Snapshot(string video, TimeSpan time, string image)
        {
            var ret = true;
            // Cleared up front so a failed or thrown call never leaves an earlier result in
            // OutputFile.
            OutputFile = "";
            try
            {
                using (m_Process = new Process())
                {
                    m_Process.StartInfo.CreateNoWindow = true;
                    // Must be false so the process starts directly, without a shell, and
                    // CreateNoWindow can hide the console window.
                    m_Process.StartInfo.UseShellExecute = false;
                    m_Process.StartInfo.WorkingDirectory = Dir;
                    m_Process.StartInfo.FileName = "ffmpeg.exe";
                    // -ss comes before -i and uses whole seconds only, so 90.7 seconds becomes -ss
                    // 90; -vframes 1 writes a single frame and -y overwrites an existing image.
                    m_Process.StartInfo.Arguments = string.Format(" -ss {0} -i \"{1}\" -f image2 -y -vframes 1 \"{2}\"", (int)time.TotalSeconds, video, image);

                    m_Process.Start();
                    // Waits at most 10000 ms; ExitCode can only be read once the process has
                    // exited.
                    if (m_Process.WaitForExit(10000))
                    {
                        if (m_Process.ExitCode == 0)
                        {
                            OutputFile = image;
                        }
                        ExitCode = m_Process.ExitCode;
                    }
                    else //10秒了
                    {
                        // On timeout the process has not exited, so the existence of the image
                        // decides success; when the image exists, ExitCode keeps its value from an
                        // earlier call.
                        if (!File.Exists(image))
                        {
                            ExitCode = -1;
                        }
                        else
                        {
                            OutputFile = image;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QCommon.Log.ErrorLog.WriteErrorLog(ex, "FFmpeg-eraw2jpg");
                // Any failure to start or wait, such as ffmpeg.exe not being found, ends here with
                // false and an empty OutputFile.
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// eraw转jpg
        /// </summary>
        /// <param name="dst">jpg保存路径，如果为空则与EventFile同目录同名</param>
        /// <returns>true成功，反之失败</returns>
        public bool eraw2jpg(string dst = "")
        {
            var ret = true;
            OutputFile = "";
            try
            {
                using (m_Process = new Process())
                {
                    // With no dst, every ".eraw" in the EventFile path becomes ".jpg", e.g.
                    // C:\ev\a.eraw -> C:\ev\a.jpg; a null EventFile throws here and is caught
                    // below.
                    var strDst = string.IsNullOrEmpty(dst) ? EventFile.Replace(".eraw", ".jpg") : dst;
                    m_Process.StartInfo.CreateNoWindow = true;
                    m_Process.StartInfo.UseShellExecute = false;
                    m_Process.StartInfo.WorkingDirectory = Dir;
                    m_Process.StartInfo.FileName = "ffmpeg.exe";
                    // ffmpeg chooses the output format from the destination's extension.
                    m_Process.StartInfo.Arguments = string.Format("-i \"{0}\" \"{1}\"", EventFile, strDst);
                    m_Process.Start();
                    if (m_Process.WaitForExit(10000)) //等待10秒
                    {
                        if (m_Process.ExitCode == 0)
                        {
                            OutputFile = strDst;
                        }
                        ExitCode = m_Process.ExitCode;
                    }
                    else //10秒了
                    {
                        // Same timeout rule as Snapshot: if the jpg exists, the conversion counts
                        // as a success.
                        if (!File.Exists(strDst))
                        {
                            ExitCode = -1;
                        }
                        else
                        {
                            OutputFile = strDst;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QCommon.Log.ErrorLog.WriteErrorLog(ex, "FFmpeg-eraw2jpg");
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            if (m_Process != null)
            {
                m_Process.Close();
                m_Process.Dispose();
                // Nulling the field makes a second Dispose call do nothing.
                m_Process = null;
            }
        }
    }
}
