/*
 * Holds one device's connection details, flags and permission markers as an object a UI can bind
 * to. Only DeviceStatus, DeviceRecStatus and IsDeviceAlive raise PropertyChanged when set; every
 * other property changes without notice. The main constructor derives IsParent and IsSingleChannel
 * from the ids and the NVR/DVR flags, while the copy constructor takes IsParent from the source
 * device.
 */
using System;
using System.ComponentModel;

namespace AudioGroup
{
    public class Device : INotifyPropertyChanged
    {
        public String DeviceId { get; set; }
        public String DeviceName { get; set; }
        public String DeviceIp { get; set; }
        public String DevicePort { get; set; }
        public String DeviceChannel { get; set; }
        public String DeviceUsername { get; set; }
        public String DevicePassword { get; set; }
        /// <summary>
        /// Stored in the Status field; each set raises a change for "DeviceStatus" so bound views
        /// refresh, even if the value is unchanged.
        /// </summary>
        public String DeviceStatus
        {
            get { return Status; }
            set
            {
                Status = value;
                OnPropertyChanged("DeviceStatus");
            }
        }
        public String DeviceRecStatus
        {
            get { return RecStatus; }
            set
            {
                RecStatus = value;
                OnPropertyChanged("DeviceRecStatus");
            }
        }
        public Boolean DevicePlayback { get; set; }
        public String DeviceModelId { get; set; }
        public String DeviceModelName { get; set; }
        public String DeviceParentId { get; set; }
        /// <summary>
        /// These flags are strings, and the constructor treats IsNVR and IsDVR as set only when
        /// they equal exactly "1".
        /// </summary>
        public String IsMulticast { get; set; }
        public String IsNVR { get; set; }
        public String IsDVR { get; set; }
        public String IsLivePerm { get; set; }
        public String IsPlaybackPerm { get; set; }
        public String IsBackupPerm { get; set; }
        public String IsRecordPerm { get; set; }
        public String DeviceTotalChannels { get; set; }
        /// <summary>
        /// Computed once in the constructor and not recomputed if DeviceId, DeviceParentId, IsNVR
        /// or IsDVR change later.
        /// </summary>
        public bool IsParent { get; set; }
        public bool IsSingleChannel { get; set; }
        public bool IsFirstGroup { get; set; }

        /// <summary>
        /// Backing fields for the notifying properties; writing them directly skips the change
        /// event.
        /// </summary>
        private String Status;
        private String RecStatus;
        private bool IsAlive;

        /// <summary>
        /// Status values go through their properties here, but no handler can be attached yet, so
        /// no event reaches anyone.
        /// </summary>
        public Device(String deviceId, String deviceName, String deviceIp, String devicePort, String deviceChannel, String deviceUsername, 
                      String devicePassword, String deviceStatus, String deviceRecStatus, bool devicePlayback, String deviceModelId, 
                      String deviceModelName, String deviceParentId, String isMulticast, String isNVR, String isDVR, String isLivePerm, 
                      String isPlaybackPerm, String isBackupPerm, String isRecordPerm, String deviceTotalChannels, bool isDeviceAlive, bool isFirstGroup)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
            DeviceIp = deviceIp;
            DevicePort = devicePort;
            DeviceChannel = deviceChannel;
            DeviceUsername = deviceUsername;
            DevicePassword = devicePassword;
            DeviceStatus = deviceStatus;
            DeviceRecStatus = deviceRecStatus;
            DevicePlayback = devicePlayback;
            DeviceModelId = deviceModelId;
            DeviceModelName = deviceModelName;
            DeviceParentId = deviceParentId;
            IsMulticast = isMulticast;
            IsNVR = isNVR;
            IsDVR = isDVR;
            IsLivePerm = isLivePerm;
            IsPlaybackPerm = isPlaybackPerm;
            IsBackupPerm = isBackupPerm;
            IsRecordPerm = isRecordPerm;
            DeviceTotalChannels = deviceTotalChannels;
            // A device is a parent when it is its own parent and is an NVR or DVR. For example, id
            // "5", parent "5", isNVR "1" gives IsParent true and IsSingleChannel false; id "7",
            // parent "5" gives false and true.
            if (deviceId == deviceParentId && (isNVR == "1" || isDVR == "1"))
                IsParent = true;
            else
                IsParent = false;
            IsSingleChannel = !IsParent;
            IsDeviceAlive = isDeviceAlive;
            IsFirstGroup = isFirstGroup;
        }

        /// <summary>
        /// Copies every property value but not the PropertyChanged subscribers, since the new
        /// object has its own empty event. A null argument throws NullReferenceException on the
        /// first read.
        /// </summary>
        public Device(Device device)
        {
            DeviceId = device.DeviceId;
            DeviceName = device.DeviceName;
            DeviceIp = device.DeviceIp;
            DevicePort = device.DevicePort;
            DeviceChannel = device.DeviceChannel;
            DeviceUsername = device.DeviceUsername;
            DevicePassword = device.DevicePassword;
            DeviceStatus = device.DeviceStatus;
            DeviceRecStatus = device.DeviceRecStatus;
            DevicePlayback = device.DevicePlayback;
            DeviceModelId = device.DeviceModelId;
            DeviceModelName = device.DeviceModelName;
            DeviceParentId = device.DeviceParentId;
            IsMulticast = device.IsMulticast;
            IsNVR = device.IsNVR;
            IsDVR = device.IsDVR;
            IsLivePerm = device.IsLivePerm;
            IsPlaybackPerm = device.IsPlaybackPerm;
            IsBackupPerm = device.IsBackupPerm;
            IsRecordPerm = device.IsRecordPerm;
            DeviceTotalChannels = device.DeviceTotalChannels;
            IsParent = device.IsParent;
            // Derived again from the source's IsParent, so the copy keeps IsSingleChannel equal to
            // !IsParent even if the source's two flags had been set apart.
            IsSingleChannel = !device.IsParent;
            IsDeviceAlive = device.IsDeviceAlive;
            IsFirstGroup = device.IsFirstGroup;
        }


        public bool IsDeviceAlive
        {
            get { return IsAlive; }
            set
            {
                IsAlive = value;
                OnPropertyChanged("IsDeviceAlive");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String name)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
