namespace QRecordUIDB.Define
{
    /// <summary>
    /// Where the camera list comes from: the local list and/or the central MySQL server
    /// (RemoteDB_*). Stored as one Config group.
    /// </summary>
    public class DeviceDataSource
    {
        public bool IsUseLocal { get; set; }
        public bool IsUseRemote { get; set; }
        public string RemoteDB_IP { get; set; }
        public int RemoteDB_Port { get; set; }
        public string RemoteDB_Account { get; set; }
        public string RemoteDB_Password { get; set; }
        public string RemoteDB_DBName { get; set; }
    }
}
