using QRecordUIDB.Define;

namespace QRecordService.Define
{
    /// <summary>
    /// 카메라 정보 수정 요청사항 \
    /// \
    /// Memo:\
    /// 카메라 변경 -> 큐레코드 \
    /// ICQRecordManagerCallback.NotifyChangedCameraInfo -> (CQCameraEdit_PushData[])
    /// </summary>
    public class CQCameraEdit_PushData
    {
        /// <summary>
        /// 카메라 아이디
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 타입
        /// </summary>
        public CameraEditTypes EditType { get; set; }

        /// <summary>
        /// 카메라 정보 (삭제일때는 NULL처리해서 올라옴)
        /// </summary>
        public CameraData Data { get; set; }

        /// <summary>
        /// 카메라 변경 타입
        /// </summary>
        public enum CameraEditTypes
        {
            /// <summary>
            /// Order gives the stored numeric values: Add 0, Delete 1, Update 2, Off_Line 3,
            /// On_Line 4. Inserting a member before others shifts these values.
            /// </summary>
            Add,
            Delete,
            Update,
            /// <summary>
            /// The names and the callbacks beside them do not match on these two lines. Check the
            /// sender before relying on either one.
            /// </summary>
            Off_Line,       // ICQMediaMessageServiceCallback.EnteredCamera - 큐레코드 전용
            On_Line,        // ICQMediaMessageServiceCallback.ExitedCamera  - 큐레코드 전용
        }
    }
}
