using System;

namespace TimelineLibrary
{
    /// <summary>
    /// One recording on the playback timeline: its time span and the recorder channel (IP, port,
    /// channel) that holds it.
    /// </summary>
    public class TimelineEvent
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public int Channel { get; set; }
    }
}
