/*
 * Holds one flag, serialized as an XML attribute.
 */
using System.Xml.Serialization;

namespace QRecordUI_CMS.Setting
{
    public class CQRecordCMS_Setting
    {
        [XmlAttribute("IsFirstOpen_AutoRecord")]
        public bool IsFirstOpen_AutoRecord { get; set; }
    }
}
