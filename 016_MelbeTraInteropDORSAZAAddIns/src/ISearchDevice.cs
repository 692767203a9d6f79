using System.AddIn.Pipeline;

namespace MelbeTra.Interop.DORSAZA.AddIns
{
    /// <summary>
    /// Add-in view of the device search add-in: the device list as a base64 blob of DEVICE_INFO[],
    /// and new network settings for one device as a base64 DEVICE_INFO.
    /// </summary>
    [AddInBase()]
    public interface ISearchDevice
    {
        string GetDeviceList();

        bool SetDeviceInfo(string info, string userId, string userPw);
    }
}
