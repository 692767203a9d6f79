namespace QRecordUIDB
{
    /// <summary>
    /// A recording device (channel) as the recorder service's device list returns it
    /// (IQService.GetDeviceList); the channel is the key of its searches.
    /// </summary>
    public class DeviceData
    {
        public int Channel { get; set; }
        public string Name { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
    }
}
