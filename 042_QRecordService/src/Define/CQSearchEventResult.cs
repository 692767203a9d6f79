/*
 * Event search result serialized under a SearchEventResult root, with a Datas element whose Data
 * children are the result groups.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QRecordService.Define
{
    /// <summary>
    /// 事件搜尋結果
    /// </summary>
    [XmlRoot("SearchEventResult")]
    public class CQSearchEventResult
    {

        public CQSearchEventResult()
        {
            // Starting with an empty list keeps Datas non-null when there are no results.
            Datas = new List<CQSearchEventGroup>();
        }

        /// <summary>
        /// 結果
        /// </summary>
        [XmlArray("Datas")]
        [XmlArrayItem("Data")]
        public List<CQSearchEventGroup> Datas { get; set; }

    }
}
