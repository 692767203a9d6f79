/*
 * Holds one packet of the device search protocol as raw fields and turns it into bytes for SetIP,
 * Reset and Reboot. The constructor sizes every array to its wire length, and ToArray writes the
 * fields in wire order. The packet stays 204 bytes as long as no array is replaced.
 */
namespace GarviZoDeviceSearch.Define
{
    using System;
    using System.IO;
    using System.Text;

    internal class CQBroadcastProperties
    {
        public byte[] bDns;
        public byte[] bGateway;
        public byte bID;
        public byte[] bIP;
        public byte[] bMAC;
        public byte[] bNetmask;
        public byte bResult;
        public byte[] chPassword;
        public byte[] chPrivate;
        public byte[] chSearchName;
        public byte[] chUsername;
        public ushort wCheckSum;
        public ushort wPort;

        /// <summary>
        /// Arrays start zero-filled. Any field a sender leaves alone goes out as zeros, and shorter
        /// strings are padded with NUL bytes.
        /// </summary>
        public CQBroadcastProperties()
        {
            this.chSearchName = new byte[0x10];
            this.bMAC = new byte[6];
            this.chUsername = new byte[0x10];
            this.chPassword = new byte[0x10];
            this.bIP = new byte[4];
            this.bNetmask = new byte[4];
            this.bGateway = new byte[4];
            this.bDns = new byte[4];
            this.chPrivate = new byte[0x80];
        }

        public byte[] ToArray()
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output);
            // Each array is written at its current length, so replacing one with a differently
            // sized array shifts every later field.
            writer.Write(this.chSearchName, 0, this.chSearchName.Length);
            writer.Write(this.bID);
            writer.Write(this.bResult);
            writer.Write(this.bMAC, 0, this.bMAC.Length);
            writer.Write(this.chUsername, 0, this.chUsername.Length);
            writer.Write(this.chPassword, 0, this.chPassword.Length);
            writer.Write(this.bIP, 0, this.bIP.Length);
            writer.Write(this.bNetmask, 0, this.bNetmask.Length);
            writer.Write(this.bGateway, 0, this.bGateway.Length);
            writer.Write(this.bDns, 0, this.bDns.Length);
            Array.Reverse(BitConverter.GetBytes(this.wPort));
            // BinaryWriter writes wPort and wCheckSum little-endian, the order in which
            // ReadRecvData reads them.
            writer.Write(this.wPort);
            writer.Write(this.wCheckSum);
            writer.Write(this.chPrivate, 0, this.chPrivate.Length);
            
            var buffer = output.ToArray();
            output.Close();
            output.Dispose();
            return buffer;
        }
    }
}
