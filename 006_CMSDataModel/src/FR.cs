namespace CMSDataModel
{
    /// <summary>
    /// Face recognizer settings for one device; TCIT is stored as given with no range check.
    /// </summary>
    public class FR
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The name of the device's Face Recognizer.
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// The TCIT of the device's Face Recognizer.
        /// </summary>
        public int TCIT { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="deviceName">DeviceName</param>
        /// <param name="tcit">TCIT</param>
        public FR(int id, string deviceName, int tcit)
        {
            ID = id;
            DeviceName = deviceName;
            TCIT = tcit;
        }
    }
}
