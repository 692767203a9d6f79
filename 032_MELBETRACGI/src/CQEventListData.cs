/*
 * Holds one event entry's time, channel, name and backup and playback flags, and renders it as a
 * single line of text.
 */
using System;

namespace MELBETRA.CGI
{
    /// <summary>Event list data</summary>
    public class CQEventListData
    {
        /// <summary>Event time</summary>
        public DateTime Time { get; set; }

        /// <summary>Channel number</summary>
        public int Channel { get; set; }

        /// <summary>Event name</summary>
        public string Name { get; set; }

        /// <summary>Can backup</summary>
        public bool CanBackup { get; set; }

        /// <summary>Can playback</summary>
        public bool CanPlayBack { get; set; }

        public override string ToString()
        {
            // Invariant culture keeps the '/' and ':' separators and 24-hour zero-padded fields
            // the same whatever the machine's locale.
            return string.Format("Name:{0} CH:{1} Time:{2}", Name, Channel, Time.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }
    }
}
