using System.IO;
using QNetwork.Tool;

namespace QNetwork.Protocol.RTCP
{
    /// <summary>
    /// RTCP 封包: the common header (version 2, count, packet type, length); each packet type
    /// writes its body after it.
    /// </summary>
    public class CQRTCPPacket
    {
        /// <summary>
        /// 封包类型 (RFC 3550)
        /// </summary>
        public enum Payloads
        {
            SR = 200,
            RR = 201,
            SDES = 202,
            BYE = 203,
            APP = 204,
        }
        /// <summary>
        /// 封包类型
        /// </summary>
        public Payloads Type { get; set; }
        /// <summary>
        /// Count field (report blocks, items or sources), 0 to 31
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Length of the packet in 32-bit words minus one
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 写入标头, big-endian
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual bool Build(Stream data)
        {
            CQBinaryWriter bw = new CQBinaryWriter(data);
            bw.Write((byte)(0x80 | (Count & 0x1F)));
            bw.Write((byte)Type);
            bw.Write((ushort)Length);
            return true;
        }
    }
}
