/*
 * Exposes device search as a System.AddIn entry point, creating a fresh
 * MelbeTra.Interop.SearchDevice in each call. Device records cross the boundary as Base64 strings:
 * the list is serialized outward, and one record is deserialized before being applied with
 * credentials.
 */
using System;
using System.AddIn;

namespace MelbeTra.Interop.DORSAZA.AddIns
{
    [AddIn("MelbeTra.SearchDevice.AddIn")]
    public class SearchDevice : ISearchDevice
    {
        public string GetDeviceList()
        {
            MelbeTra.Interop.SearchDevice searchDevice = new MelbeTra.Interop.SearchDevice();

            DEVICE_INFO[] deviceInfo = null;
            // The device count is fetched first and passed in to size the list request.
            deviceInfo = searchDevice.GetDeviceList(searchDevice.GetDeviceCount());
            foreach (var info in deviceInfo)
            {
                
            }

            return Util.SerializeBase64(deviceInfo);
        }

        public bool SetDeviceInfo(string info, string userId, string userPw)
        {
            MelbeTra.Interop.SearchDevice searchDevice = new MelbeTra.Interop.SearchDevice();
            // The explicit cast throws if the decoded payload is not a DEVICE_INFO.
            DEVICE_INFO deviceInfo = (DEVICE_INFO)Util.DeserializeBase64(info);
            return System.Convert.ToBoolean(searchDevice.SetDeviceInfo(deviceInfo, userId, userPw));
        }
    }
}
