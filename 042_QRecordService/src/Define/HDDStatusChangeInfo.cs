using System;
using System.Xml.Serialization;

namespace QRecordService.Define
{
    /// <summary>
    /// 硬碟狀態
    /// </summary>
    [XmlRoot("HDDInfos")]
    public class CQHDDStatusChange_Push
    {
        public CQHDDStatusChange_Push()
        {
            // HDDs starts empty so callers can add to it without a null check.
            HDDs = new System.Collections.Generic.List<CQHDDStatusChange_PushData>();
        }

        /// <summary>
        /// XmlElement with no wrapper writes each drive as a repeated HDDInfo element directly
        /// under HDDInfos.
        /// </summary>
        [XmlElement("HDDInfo")]
        public System.Collections.Generic.List<CQHDDStatusChange_PushData> HDDs { get; set; }
    }

    /// <summary>
    /// 事件觸發訊息
    /// </summary>
    public class CQEventTrigger_PushData
    {
        /// <summary>
        /// 事件唯一ＩＤ
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        /// <summary>
        /// 事件Key
        /// </summary>
        [XmlAttribute("EventID")]
        public int EvenKey { get; set; }

        /// <summary>
        /// 觸發發生時間
        /// </summary>
        [XmlAttribute("Time")]
        public DateTime Time { get; set; }

        /// <summary>
        /// 觸發名稱
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// 截圖
        /// </summary>
        public byte[] Image { get; set; }
    }

    /// <summary>
    /// 覆蓋資料
    /// </summary>
    public class CQOverwriteData_PushData
    {
        /// <summary>
        /// 影片單元ＩＤ
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        /// <summary>
        /// 影像單元子ＩＤ
        /// </summary>
        [XmlAttribute("SubKey")]
        public int SubKey { get; set; }

        /// <summary>
        /// 開始時間
        /// </summary>
        [XmlAttribute("Begin")]
        public DateTime Begin { get; set; }

        /// <summary>
        /// 結束時間
        /// </summary>
        [XmlAttribute("End")]
        public DateTime End { get; set; }

        /// <summary>
        /// 檔名
        /// </summary>
        [XmlAttribute("File")]
        public string File { get; set; }
    }
}
