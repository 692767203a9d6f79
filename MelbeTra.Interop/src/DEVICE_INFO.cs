using System;

namespace MelbeTra.Interop
{
    /// <summary>
    /// Network settings of one device found by the device search; serializable so the add-in can
    /// pass it as a base64 blob.
    /// </summary>
    [Serializable]
    public struct DEVICE_INFO
    {
        /// <summary>IP address.</summary>
        public string IP;
        /// <summary>HTTP port.</summary>
        public int Port;
        /// <summary>MAC address, "00:11:22:33:44:55".</summary>
        public string MAC;
        /// <summary>Netmask.</summary>
        public string Netmask;
        /// <summary>Gateway.</summary>
        public string Gateway;
        /// <summary>DNS server.</summary>
        public string DNS;
        /// <summary>Device type, e.g. "IP CAMERA" or "NVR".</summary>
        public string Type;
    }
}
