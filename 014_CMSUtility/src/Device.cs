/*
 * Holds one device's identity, login and network address as settable properties, all filled by the
 * single constructor. ToString returns DeviceName, so a Device added to a list or combo box is
 * shown by its name.
 */
namespace CMS.Utility
{
    public class Device
    {
        public int DeviceId
        {
            get;
            set;
        }

        public string DeviceName
        {
            get;
            set;
        }

        public string DeviceUsername
        {
            get;
            set;
        }
        public string DevicePassword
        {
            get;
            set;
        }
        public string DeviceIp
        {
            get;
            set;
        }
        public int DevicePort
        {
            get;
            set;
        }
        public string isNVR
        {
            get;
            set;
        }
        public bool isParent
        {
            get;
            set;
        }

        public override string ToString()
        {
            return DeviceName;
        }

        /// <summary>
        /// Stores every argument as given, without checks; a null name makes ToString return null.
        /// </summary>
        public Device(int iDeviceId, string strDeviceName, string strDeviceUsername, string strDevicePassword, string strDeviceIp, int iDevicePort,
            string strIsNVR, bool bIsParent)
        {
            DeviceId = iDeviceId;
            DeviceName = strDeviceName;
            DeviceUsername = strDeviceUsername;
            DevicePassword = strDevicePassword;
            DeviceIp = strDeviceIp;
            DevicePort = iDevicePort;
            isNVR = strIsNVR;
            isParent = bIsParent;
        }

    }

}
