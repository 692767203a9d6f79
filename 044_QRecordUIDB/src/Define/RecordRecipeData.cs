namespace QRecordUIDB.Define
{
    /// <summary>
    /// A record recipe, the recording unit of one camera stream, sent with a recipe edit push
    /// (CQRecordRecipeEdit_PushData.Data; null on Delete).
    /// </summary>
    public class RecordRecipeData
    {
        /// <summary>
        /// Record recipe ID
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Camera ID and the stream key (sub key) it records
        /// </summary>
        public int CameraID { get; set; }
        public int SubKey { get; set; }
    }
}
