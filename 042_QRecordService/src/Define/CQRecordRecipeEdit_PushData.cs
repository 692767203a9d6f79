using QRecordUIDB.Define;

namespace QRecordService.Define
{
    /// <summary>
    /// 녹화 사항 수정 요청사항 \
    /// \
    /// Memo:\
    /// 녹화 사항 변경 -> 큐레코드 \
    /// 변경 시점 ICQRecordManagerCallback.NotifyChangedRecordInfo -> (CQCameraEdit_PushData[])
    /// </summary>
    public class CQRecordRecipeEdit_PushData
    {
        /// <summary>
        /// 녹화 사항 아이디
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 타입
        /// </summary>
        public RecordRecipeEditTypes EditType { get; set; }

        /// <summary>
        /// 녹화 사항 정보 (삭제일때는 NULL처리해서 올라옴)
        /// </summary>
        public RecordRecipeData Data { get; set; }

        /// <summary>
        /// 녹화 사항 변경 타입
        /// </summary>
        public enum RecordRecipeEditTypes
        {
            /// <summary>
            /// Numeric values Add 0, Delete 1, Update 2 follow this order. On Delete, Data arrives
            /// as null, so read only ID.
            /// </summary>
            Add,
            Delete,
            Update,
        }
    }
}
