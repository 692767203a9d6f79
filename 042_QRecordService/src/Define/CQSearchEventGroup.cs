/*
 * Shapes event search results for XML: each group, keyed by ID and date, lists named, timed events
 * that each point to a snapshot number.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QRecordService.Define
{
    public class CQSearchEventGroup
    {
        [XmlAttribute("ID")]
        public int ID { get; set; }
        [XmlAttribute("Date")]
        public DateTime Date { get; set; }

        [XmlArray("Events")]
        [XmlArrayItem("Event")]
        public List<EventData> Events { get; set; }

        public CQSearchEventGroup()
        {
            // The list starts empty, so callers can add events without a null check.
            Events = new List<EventData>();
        }
    }

    public class EventData
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }
        [XmlAttribute("Time")]
        public DateTime Time { get; set; }
        [XmlAttribute("SnapshotID")]
        public int SnapshotID { get; set; }
    }
}
