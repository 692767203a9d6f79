namespace EventMonitorCommon
{    /// <summary>
    /// Map the received events to the DeviceID, which equals to the known information before receiving the data
    /// </summary>
    public class EventMappingDeviceData
    {
        /// <summary>
        /// IP address
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// Channel ID
        /// </summary>
        public int Channel { get; set; }
        /// <summary>
        /// Device ID in the system 
        /// </summary>
        public int DeviceID { get; set; }

        /// <summary>
        /// A new instance has IP null and Channel and DeviceID at 0, so set all three before using
        /// it to map an event.
        /// </summary>
        public EventMappingDeviceData()
        {
        }

    }
}
