/*
 * Describes a playback window for one camera, reusing a live view's connection details with begin
 * and end times.
 */
using System;

namespace EventMonitorCommon.Define
{
    public class PlayBackData
    {
        public bool IsOpen { get; set; }

        public DateTime Begin { get; set; }
        public DateTime End { get; set; }

        public int Channel { get; set; }

        public string IP { get; set; }
        public int Port { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Copies only the connection fields and channel, so Resolution and IsProfileCamera are
        /// dropped; IsOpen starts false, and begin is not checked against end.
        /// </summary>
        public PlayBackData(LiveData data, DateTime begin, DateTime end)
        {
            this.IP = data.IP;
            this.Port = data.Port;
            this.Account = data.Account;
            this.Password = data.Password;
            this.Channel = data.Channel;

            this.Begin = begin;
            this.End = end;
        }

    }
}
