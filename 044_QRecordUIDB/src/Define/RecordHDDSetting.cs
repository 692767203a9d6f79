namespace QRecordUIDB.Define
{
    /// <summary>
    /// Recording disk settings, stored as one Config group.
    /// </summary>
    public class RecordHDDSetting
    {
        /// <summary>The free space a record disk must keep.</summary>
        public long MinSize { get; set; }
        public string EventImageSaveDir { get; set; }
    }
}
