using System.Configuration;
using System.Linq;
using GarviZoDeviceSearch;
using GarviZoDeviceSearch.Define;

namespace MelbeTra.Interop
{
    /// <summary>
    /// The device search of the interop layer over CQSearhDevice: a search counts the devices that
    /// answer, GetDeviceList hands them out, SetDeviceInfo sends a device new network settings.
    /// Searches and commands go to the subnet of the appSettings value DeviceSearchIP, or to the
    /// whole network when it is not set.
    /// </summary>
    public class SearchDevice
    {
        private readonly string m_SearchIP = ConfigurationManager.AppSettings["DeviceSearchIP"];
        private DEVICE_INFO[] m_Devices = new DEVICE_INFO[0];

        /// <summary>
        /// Searches the network and returns how many devices answered.
        /// </summary>
        public int GetDeviceCount()
        {
            CQSearhDevice search = new CQSearhDevice { SearchIP = m_SearchIP };
            search.Search(1000);
            m_Devices = search.Devices.Values.OrderBy(d => d.IP_Sort).Select(d => new DEVICE_INFO
            {
                IP = d.IP,
                Port = d.Port,
                MAC = d.MAC,
                Netmask = d.Netmask,
                Gateway = d.Gateway,
                DNS = d.DNS,
                Type = d.Type
            }).ToArray();
            return m_Devices.Length;
        }

        /// <summary>
        /// The first count devices of the last search.
        /// </summary>
        public DEVICE_INFO[] GetDeviceList(int count)
        {
            return m_Devices.Take(count).ToArray();
        }

        /// <summary>
        /// Sends the device with info.MAC its new IP, port, netmask, gateway and DNS; 1 when sent, 0 on failure.
        /// </summary>
        public int SetDeviceInfo(DEVICE_INFO info, string userId, string userPw)
        {
            CQIPScanResultData data = new CQIPScanResultData
            {
                IP = info.IP,
                Port = info.Port,
                Netmask = info.Netmask,
                Gateway = info.Gateway,
                DNS = info.DNS
            };
            return CQSearhDevice.SetIP(data, userId, userPw, info.MAC, m_SearchIP) ? 1 : 0;
        }
    }
}
