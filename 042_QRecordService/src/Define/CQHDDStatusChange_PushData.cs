using System.Xml.Serialization;

namespace QRecordService.Define
{
    /// <summary>
    /// 硬碟容量訊息
    /// </summary>
    public class CQHDDStatusChange_PushData
    {
        /// <summary>
        /// The enum is nested in this class, so outside code refers to it as
        /// CQHDDStatusChange_PushData.HDDStates.
        /// </summary>
        public CQHDDStatusChange_PushData() { }

        /// <summary>
        /// 硬碟編號名稱
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// 總容量 MB
        /// </summary>
        [XmlAttribute("Total")]
        public long Total { get; set; }

        /// <summary>
        /// 剩餘容量 Free
        /// </summary>
        [XmlAttribute("Free")]
        public long Free { get; set; }

         /// <summary>
        /// 狀態
        /// </summary>
        [XmlAttribute("State")]
        public HDDStates HDDState { get; set; }

        /// <summary>
        /// State is written by member name (Normal, Full, Overwrite), so renaming a member breaks
        /// XML that is already stored or sent.
        /// </summary>
        public enum HDDStates
        {
            /// <summary>
            /// 正常
            /// </summary>
            Normal,

            /// <summary>
            /// 已滿
            /// </summary>
            Full,
            
            /// <summary>
            /// 可覆蓋
            /// </summary>
            Overwrite
        }
    }

}
