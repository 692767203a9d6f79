/*
 * Plain data holder pairing a file name with a begin index and an end index, all of which can be
 * set after construction.
 */
namespace QRecordService
{
    public class CQMP4Reader_MergeData
    {
        public CQMP4Reader_MergeData()
        {
            // Both indexes start at -1 rather than 0, so an unset range differs from one that
            // starts at index 0.
            BeginIndex = EndIndex = -1;
        }

        public CQMP4Reader_MergeData(string name, int begin, int end)
        {
            FileName = name;
            BeginIndex = begin;
            EndIndex = end;
        }

        /// <summary>
        /// 檔名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 開始索引位置
        /// </summary>
        public int BeginIndex { get; set; }

        /// <summary>
        /// 結束索引位置
        /// </summary>
        public int EndIndex { get; set; }
    }
}
