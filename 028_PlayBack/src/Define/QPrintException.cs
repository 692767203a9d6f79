using System;
using System.Diagnostics;

namespace PlayBack.Define
{
    /// <summary>
    /// Reports caught exceptions of one program part: each goes to the error log beside the program
    /// and to the trace, tagged with the program and module names given at construction.
    /// </summary>
    public class QPrintException
    {
        private string m_Tag;

        public QPrintException(string program, string module)
        {
            m_Tag = program + "-" + module;
        }

        /// <summary>Logs ex with an optional note on what was being done.</summary>
        public void Print(Exception ex, string message)
        {
            string tag = string.IsNullOrEmpty(message) ? m_Tag : m_Tag + " " + message;
            QCommon.Log.ErrorLog.WriteErrorLog(ex, tag);
            Trace.WriteLine("[" + tag + "] " + ex.Message);
        }
    }
}
