namespace CMSDataModel
{
    /// <summary>
    /// Face detector settings for one device; Likelihood is stored as given with no range check,
    /// and the three flags are independent.
    /// </summary>
    public class FD
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The name of the device's Face Detector.
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// The likelihood of the device's Face Detector.
        /// </summary>
        public int Likelihood { get; set; }

        /// <summary>
        /// Whether the device's Face Detector shows the rectangle.
        /// </summary>
        public bool ShowRectangle { get; set; }

        /// <summary>
        /// Whether the device's Face Detector alarms has the rectangle.
        /// </summary>
        public bool EnableAlarmIn { get; set; }

        /// <summary>
        /// Whether the device's Face Detector alarms when the alarm stops.
        /// </summary>
        public bool EnableAlarmOut { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="deviceName">DeviceName</param>
        /// <param name="likelihood">Likelihood</param>
        /// <param name="showRectangle">ShowRectangle</param>
        /// <param name="enableAlarmIn">EnableAlarmIn</param>
        /// <param name="enableAlarmOut">EnableAlarmOut</param>
        public FD(int id, string deviceName, int likelihood, bool showRectangle, bool enableAlarmIn, bool enableAlarmOut)
        {
            // All values are copied straight from the arguments; nothing here validates the device
            // name or likelihood.
            ID = id;
            DeviceName = deviceName;
            Likelihood = likelihood;
            ShowRectangle = showRectangle;
            EnableAlarmIn = enableAlarmIn;
            EnableAlarmOut = enableAlarmOut;
        }
    }
}
