using QRecordUIDB.Define;
using System.Xml.Serialization;

namespace QRecordService.Define
{
    /// <summary>
    /// The root element is RecordStatusChange, so the XML does not use the class name.
    /// </summary>
    [XmlRoot("RecordStatusChange")]
    public class CQRecordStatusChange_Push
    {
        /// <summary>
        /// The properties carry no XML attribute markers, so each one is written as a child element
        /// named after the property.
        /// </summary>
        public CQRecordStatusChange_Push() { }

        /// <summary>
        /// KeyID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Sub KeyID
        /// </summary>
        public int SubKey { get; set; }

        /// <summary>
        /// 錄影狀態
        /// </summary>
        public RecordStatuss Status { get; set; }
    }
}
