using System.Collections.Generic;
using System.Xml.Serialization;
using QRecordUIDB.Define;

namespace QRecordService.Define
{
    /// <summary>
    /// 오레코드 전체 정보 \
    /// 
    /// Memo:\
    /// 미디어서버가 상태정보 전송시 사용 \
    /// ICQRecordManagerCallback.NotifyChangedEvents -> (List[CQRecordStatus]) \
    /// </summary>
    public class CameraRecordStatuss
    {
        public CameraRecordStatuss()
        {
            // Starts as an empty list, so a status notice with no cameras still serializes with no
            // null entries.
            RecordStatus = new List<CameraRecordStatus>();
        }

        public List<CameraRecordStatus> RecordStatus { get; set; }
    }
    
    /// <summary>
    /// 녹화 상태 정보 \
    /// \
    /// Memo:\
    /// 녹화상태 통신시 사용 \
    /// CQCameraRecordStatuss.RecordStatus -> (List[CQCameraRecordStatus] \
    /// </summary>
    public class CameraRecordStatus
    {
        /// <summary>
        /// A camera with no streams yet has an empty list rather than null.
        /// </summary>
        public CameraRecordStatus()
        {
            StreamStatus = new List<CameraStreamRecordStatus>();
        }

        /// <summary>
        /// 카메라 ID - CQCameraInfo.ID
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        /// <summary>
        /// With XmlElement on a list there is no wrapper element: each stream status appears
        /// directly under the camera as a repeated Info element.
        /// </summary>
        [XmlElement("Info")]
        public List<CameraStreamRecordStatus> StreamStatus { get; set; }
    }

    /// <summary>
    /// 스트림 별 녹화상태 (갯수가 0보다 큰건 갯수에 따라 달라짐)
    /// </summary>
    public class CameraStreamRecordStatus
    {
        /// <summary>
        /// 스트림 ID / 카메라에 따라 0보다 큰 값일 수 도 있음
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        /// <summary>
        /// 녹화 상태
        /// </summary>
        [XmlAttribute("Status")]
        public RecordStatuss Status { get; set; }
    }
}
