/*
 * XML-serializable pair of keys: a record recipe ID and an ID, both written as attributes of the
 * element.
 */
using System.Xml.Serialization;

namespace QRecordService.Define
{
    public class CQRecordSubDevice
    {
        public CQRecordSubDevice(){}

        /// <summary>
        /// 錄音單元Key
        /// </summary>
        [XmlAttribute("RecordRecipeID")]
        public int RecordRecipeID { get; set; }

        /// <summary>
        /// 子昏單元Key
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }
    }
}
