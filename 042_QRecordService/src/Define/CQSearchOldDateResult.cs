/*
 * Shapes an old-date search result as XML rooted at SearchOldDateResult, with one Data group per
 * ID, and each group lists its dates as RecordDate items under RecordDates.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QRecordService.Define
{
    /// <summary>
    /// 검색 결과 \
    /// \
    /// Memo:\
    /// 통신 데이터 \
    /// </summary>
    [XmlRoot("SearchOldDateResult")]
    public class CQSearchOldDateResult
    {
        public CQSearchOldDateResult()
        {
            Datas = new List<CQSearchOldDateGroup>();
        }

        [XmlArray("Datas")]
        [XmlArrayItem("Data")]
        public List<CQSearchOldDateGroup> Datas { get; set; }
    }

    /// <summary>
    /// 검색 결과 구분
    /// </summary>
    public class CQSearchOldDateGroup
    {
        public CQSearchOldDateGroup()
        {
            // Lists start empty rather than null, so a result with no groups or dates still
            // serializes as empty Datas or RecordDates elements.
            RecordDates = new List<DateTime>();
        }
        /// <summary>
        /// 구분 키 (Camera ID)
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        [XmlArray("RecordDates")]
        [XmlArrayItem("RecordDate")]
        public List<DateTime> RecordDates { get; set; }
    }
}
