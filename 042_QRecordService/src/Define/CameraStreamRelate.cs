namespace QRecordService.Define
{
    public class CameraStreamRelate
    {

        public CameraStreamRelate()
        {
        }

        /// <summary>
        /// Camera 主 key
        /// </summary>
        public int Key { get; set; } = 0;

        /// <summary>
        /// Stream 子 key
        /// </summary>
        public int SubKey { get; set; } = 0;
    }
}
