namespace CMSDataModel
{
    /// <summary>
    /// One device channel of the CMS: a camera, or a recorder channel grouped under its recorder by
    /// ParentID. A recorder's own first channel is its own parent and counts as the parent row.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The name of the device.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The IP address of the device.
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// The device ID of the recorder the device is grouped under; 0 for none.
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// Whether the device is a recorder's parent row, the one that stands for all its channels.
        /// </summary>
        public bool IsParent { get; set; }

        /// <summary>
        /// Whether the device plays a custom alert sound instead of the default.
        /// </summary>
        public bool IsCustomSound { get; set; }

        /// <summary>
        /// Constructor. The arguments follow the columns of the device list; the model keeps the
        /// ones the callers read.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="mappingChID">Channel of the media server mapping</param>
        /// <param name="name">Name</param>
        /// <param name="ip">IP</param>
        /// <param name="port">Port</param>
        /// <param name="channel">Channel</param>
        /// <param name="account">Account</param>
        /// <param name="password">Password</param>
        /// <param name="status">Status</param>
        /// <param name="isSelected">Whether the device is selected</param>
        /// <param name="modelID">Device group ID of the model</param>
        /// <param name="model">Product model</param>
        /// <param name="parentID">ParentID</param>
        /// <param name="isNVR">Whether the device is an NVR</param>
        /// <param name="isDVR">Whether the device is a DVR</param>
        /// <param name="isPTZ">Whether the device is a PTZ camera</param>
        /// <param name="isZoom">Whether the device has a zoom lens</param>
        /// <param name="osdMenu">OSD menu flag</param>
        /// <param name="channels">Number of channels</param>
        /// <param name="args">Device arguments</param>
        /// <param name="hasAlarmOut">Whether the device has an alarm output</param>
        /// <param name="isAlarm">Whether the device is in alarm</param>
        /// <param name="isVisible">Whether the device is shown</param>
        /// <param name="isWorking">Whether the device works</param>
        /// <param name="buildingID">Building ID</param>
        /// <param name="floorID">Floor ID</param>
        /// <param name="areaID">Area ID</param>
        /// <param name="buildingName">Building name</param>
        /// <param name="floorName">Floor name</param>
        /// <param name="areaName">Area name</param>
        /// <param name="group">Group</param>
        /// <param name="isMulticast">Whether the stream is multicast</param>
        /// <param name="scheduleID">Recording schedule ID</param>
        /// <param name="scheduleName">Recording schedule name</param>
        /// <param name="livePerm">Live permission</param>
        /// <param name="playbackPerm">Playback permission</param>
        /// <param name="backupPerm">Backup permission</param>
        /// <param name="recordPerm">Record permission</param>
        /// <param name="healthCheck">Whether the health check is on</param>
        /// <param name="enforceStatus">Enforce status</param>
        /// <param name="isIO">Whether the device is an IO box</param>
        /// <param name="ioGroup">IO group</param>
        /// <param name="remark">Remark</param>
        public Device(int id, int mappingChID, string name, string ip, int port, int channel, string account, string password,
                      string status, bool isSelected, int modelID, string model, int parentID, bool isNVR, bool isDVR,
                      bool isPTZ, bool isZoom, int osdMenu, int channels, string args, bool hasAlarmOut, bool isAlarm,
                      bool isVisible, bool isWorking, int buildingID, int floorID, int areaID, string buildingName,
                      string floorName, string areaName, Group group, bool isMulticast, int scheduleID, string scheduleName,
                      bool livePerm, bool playbackPerm, bool backupPerm, bool recordPerm, bool healthCheck,
                      bool enforceStatus, bool isIO, IOGroup ioGroup, string remark)
        {
            ID = id;
            Name = name;
            IP = ip;
            ParentID = parentID;
            // A recorder's parent row is the one whose parent is itself.
            IsParent = id == parentID && (isNVR || isDVR);
        }
    }
}
