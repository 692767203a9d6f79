/*
 * XML-serializable push payload for recording status. Each camera element carries its ID as an
 * attribute and a Streams array of Stream elements, each with its own ID and Status attributes.
 */
using QRecordUIDB.Define;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QRecordService.Define
{
    public class CQCameraRecordStatus_Push
    {
        public CQCameraRecordStatus_Push()
        {
            // Starting with an empty list lets callers add streams without a null check.
            Streams = new List<CQStreamRecordStatus_Push>();
        }

        /// <summary>
        /// Camera ID
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        /// <summary>
        /// Stream 列表
        /// </summary>
        [XmlArray("Streams")]
        [XmlArrayItem("Stream")]
        public List<CQStreamRecordStatus_Push> Streams { get; set; }       
    }

    public class CQStreamRecordStatus_Push
    {
        public CQStreamRecordStatus_Push() { }

        /// <summary>
        /// Stream ID
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        /// <summary>
        /// 錄影狀態
        /// </summary>
        [XmlAttribute("Status")]
        public RecordStatuss Status { get; set; }
    }
}
