/*
 * Holds a string ID, one time value, and a map from integer keys to timestamps, all publicly
 * settable.
 */
using System;
using System.Collections.Generic;

namespace QRecordService.HTTP
{
    public class CQSearchEventSession
    {
        public CQSearchEventSession()
        {
            // Starts empty so callers can add entries at once, though the public setter can still
            // replace it, even with null.
            Events = new Dictionary<int, DateTime>();
        }

        public string ID { get; set; }
        public Dictionary<int, DateTime> Events { get; set; }
        public DateTime Time { get; set; }
    }
}
