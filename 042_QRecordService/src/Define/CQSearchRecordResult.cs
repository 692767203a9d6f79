using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QRecordUIDB.Define;

namespace QRecordService.Define
{
    /// <summary>
    /// 검색 결과 \
    /// \
    /// Memo:\
    /// 통신 데이터 \
    /// ICQRecordServiceCallback.OnRecvSearchRecord(UInt32, CQSearchRecordResult)
    /// </summary>
    [XmlRoot("SearchRecordResult")]
    public class CQSearchRecordResult
    {
        /// <summary>
        /// Empty by default, so a search with no hits still serializes as an empty Datas element
        /// that readers can loop over without a null check.
        /// </summary>
        public CQSearchRecordResult()
        {
            Datas = new List<CQSearchRecordGroup>();
        }

        /// <summary>
        /// Serialized as a Datas element with one Data child per group.
        /// </summary>
        [XmlArray("Datas")]
        [XmlArrayItem("Data")]
        public List<CQSearchRecordGroup> Datas { get; set; }
    }

    /// <summary>
    /// 검색 결과 구분 \
    /// \
    /// Memo:\
    /// 실질적인 결과 \
    /// Data[] -> Record[] -> 실질적인 결과
    /// </summary>
    public class CQSearchRecordGroup
    {
        /// <summary>
        /// Starts empty so a camera with no matching records still forms a valid group.
        /// </summary>
        public CQSearchRecordGroup()
        {
            Records = new List<RecordData>();
        }
        /// <summary>
        /// 구분 키 (Camera ID)
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        [XmlArray("Records")]
        [XmlArrayItem("Record")]
        public List<RecordData> Records { get; set; }
    }
}
