namespace QRecordUIDB.Define
{
    /// <summary>
    /// A camera as the recorder keeps it, sent with a camera edit push (CQCameraEdit_PushData.Data;
    /// null on Delete).
    /// </summary>
    public class CameraData
    {
        /// <summary>
        /// Camera ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Camera name
        /// </summary>
        public string Name { get; set; }

        public string IP { get; set; }
        public int Port { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Channel on the device
        /// </summary>
        public int Channel { get; set; }
    }
}
