/*
 * Pairs one received datagram buffer with its byte count, and carries the name and model code that
 * Parse extracts for GetDeivceType.
 */
namespace GarviZoDeviceSearch.Define
{
    public class CQTempRecvData
    {
        public CQTempRecvData(byte[] data, int size)
        {
            this.Data = data;
            this.Size = size;
        }

        public byte[] Data { get; set; }

        public int DeviceID { get; set; }

        public int Size { get; set; }

        public string SearchDevice { get; set; }
    }
}
