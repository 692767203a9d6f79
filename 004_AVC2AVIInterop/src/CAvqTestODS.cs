/*
 * Holds XML-serializable settings: a root element with a grid size, a list of OSD entries, a list
 * of AVC path strings and output and temp AVI paths. Each OSD entry has a type, a position and
 * text, and its enum type is written as an integer attribute through a proxy property.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace AVC2AVI_Interop
{
    [XmlRootAttribute("AVITestODS")]
    public class CQAVITestODS
    {
        [XmlAttributeAttribute("Col")]
        public Int32 Col { get; set; }

        [XmlAttributeAttribute("Row")]
        public Int32 Row { get; set; }

        [XmlArrayAttribute("OSDs"), XmlArrayItemAttribute("OSD")]
        public List<OSDData> OSDs { get; set; }

        [XmlArrayAttribute("AVCs"), XmlArrayItemAttribute("AVC")]
        public List<String> AVCs { get; set; }

        [XmlAttributeAttribute("OutputAVI")]
        public String OutputAVI { get; set; }

        [XmlAttributeAttribute("TempAVI")]
        public String TempAVI { get; set; }

        public CQAVITestODS()
        {
            AVCs = new List<string>();
            OSDs = new List<OSDData>();
            // Col and Row default to 3 when the XML omits them, because XmlSerializer runs this
            // constructor before it assigns attributes.
            Col = Row = 3;
        }
    }

    public class OSDData
    {
        public enum OSDTypes { OSD, AutoTime };

        [XmlIgnore]
        public OSDTypes OSDType { get; set; }
        /// <summary>
        /// Writes OSDType as its integer value, so AutoTime is stored as 1.
        /// </summary>
        [XmlAttributeAttribute("OSDType")]
        public Int32 OSDType_XML
        {
            get { return (Int32)OSDType; }
            set { OSDType = (OSDTypes)value; }
        }

        [XmlAttributeAttribute("Pos")]
        public Int32 Pos { get; set; }

        [XmlAttributeAttribute("OSD")]
        public String OSD { get; set; }
    }
}
