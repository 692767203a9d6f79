namespace QRecordUIDB.Define
{
    /// <summary>
    /// Recording state of a camera stream, sent by member name in the record status messages
    /// (CQRecordStatusChange_Push, CQCameraRecordStatus, CQCameraRecordStatus_Push).
    /// </summary>
    public enum RecordStatuss
    {
        /// <summary>
        /// Not recording.
        /// </summary>
        Stop,

        /// <summary>
        /// Recording continuously or by schedule.
        /// </summary>
        Record,

        /// <summary>
        /// Recording because of an event.
        /// </summary>
        EventRecord,

        /// <summary>
        /// Recording failed (stream lost or disk error).
        /// </summary>
        Error,
    }
}
