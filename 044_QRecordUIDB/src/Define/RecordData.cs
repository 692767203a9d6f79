using System;
using System.Xml.Serialization;

namespace QRecordUIDB.Define
{
    /// <summary>
    /// One recorded span of a camera stream and the file that holds it: a Record of a search
    /// result (CQSearchRecordGroup.Records) and the records and files of the recorder service's
    /// day search.
    /// </summary>
    public class RecordData
    {
        /// <summary>
        /// Stream key (sub key) of the camera
        /// </summary>
        [XmlAttribute("SubKey")]
        public int SubKey { get; set; }

        /// <summary>
        /// Start time
        /// </summary>
        [XmlAttribute("Begin")]
        public DateTime Begin { get; set; }

        /// <summary>
        /// End time
        /// </summary>
        [XmlAttribute("End")]
        public DateTime End { get; set; }

        /// <summary>
        /// File name
        /// </summary>
        [XmlAttribute("File")]
        public string File { get; set; }
    }
}
