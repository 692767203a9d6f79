using System;
using System.IO;

namespace QCommon.Log
{
    /// <summary>
    /// Appends caught exceptions to ErrorLog.txt beside the program, one entry per error with its time
    /// and the caller's tag.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object m_Lock = new object();

        /// <summary>The log file: ErrorLog.txt in the program's folder.</summary>
        public static string LogFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt"); }
        }

        public static void WriteErrorLog(Exception ex)
        {
            WriteErrorLog(ex, string.Empty);
        }

        public static void WriteErrorLog(Exception ex, string tag)
        {
            try
            {
                lock (m_Lock)
                {
                    File.AppendAllText(LogFile, string.Format("[{0:yyyy-MM-dd HH:mm:ss.fff}] [{1}] {2}{3}{4}{3}",
                        DateTime.Now, tag, ex == null ? string.Empty : ex.Message, Environment.NewLine,
                        ex == null ? string.Empty : ex.StackTrace));
                }
            }
            catch (Exception)
            {
                // Logging must never stop the caller.
            }
        }
    }
}
