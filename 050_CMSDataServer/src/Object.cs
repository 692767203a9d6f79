/*
 * Plain data holders with no behaviour of their own: socket receive state with a fixed byte buffer
 * and a text accumulator, a request with a name, credentials and an untyped payload, and a
 * timestamped device status record.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace CMSDataServer
{
    public class StateObject
    {
        /// <summary>
        /// Fixed length of buffer, allocated once per instance and never resized here.
        /// </summary>
        public const int BufferSize = 1024;
        public Socket workSocket = null;
        public byte[] buffer = new byte[BufferSize];
        /// <summary>
        /// Kept apart from buffer so text can build up across several chunks.
        /// </summary>
        public StringBuilder sb = new StringBuilder();
    }
    public class Request
    {
        public string name { get; set; }
        public string user { get; set; }
        public string pass { get; set; }
        /// <summary>
        /// Typed as object, so any payload, including null, is stored without conversion.
        /// </summary>
        public object data { get; set; }

        public Request(string sname, string suser, string spass, object odata)
        {
            this.name = sname;
            this.user = suser;
            this.pass = spass;
            this.data = odata;
        }
    }
    public class StatusData
    {
        public int DeviceID { get; set; }
        public string DeviceIP { get; set; }
        public int DevicePort { get; set; }
        public string CHStatus { get; set; }
        public string HDDStatus { get; set; }
        /// <summary>
        /// Stored exactly as passed; the constructor does not stamp the current time.
        /// </summary>
        public DateTime StatusTime { get; set; }

        public StatusData(int deviceID, string deviceIP, int devicePort, string chStatus, string hddStatus, DateTime statusTime)
        {
           DeviceID=deviceID;
           DeviceIP = deviceIP;
           DevicePort = devicePort;
           CHStatus = chStatus;
           HDDStatus = hddStatus;
           StatusTime = statusTime;
        }
    }
}
