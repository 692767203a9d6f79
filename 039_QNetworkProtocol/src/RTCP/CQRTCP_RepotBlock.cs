using QNetwork.Tool;

namespace QNetwork.Protocol.RTCP
{
    /// <summary>
    /// 接收报告块: one reception report block of an SR or RR, six 32-bit words.
    /// </summary>
    public class CQRTCP_RepotBlock
    {
        /// <summary>
        /// 来源 SSRC
        /// </summary>
        public uint SSRC { get; set; }
        /// <summary>
        /// Fraction lost since the last report, in 1/256
        /// </summary>
        public byte FractionLost { get; set; }
        /// <summary>
        /// Cumulative number of packets lost (24 bits)
        /// </summary>
        public int PacketsLost { get; set; }
        /// <summary>
        /// Extended highest sequence number received
        /// </summary>
        public uint HighestSequence { get; set; }
        /// <summary>
        /// Interarrival jitter
        /// </summary>
        public uint Jitter { get; set; }
        /// <summary>
        /// Last SR timestamp
        /// </summary>
        public uint LSR { get; set; }
        /// <summary>
        /// Delay since last SR, in 1/65536 s
        /// </summary>
        public uint DLSR { get; set; }
        /// <summary>
        /// 写入, big-endian
        /// </summary>
        /// <param name="bw"></param>
        public void Build(CQBinaryWriter bw)
        {
            bw.Write(SSRC);
            bw.Write(((uint)FractionLost << 24) | ((uint)PacketsLost & 0xFFFFFF));
            bw.Write(HighestSequence);
            bw.Write(Jitter);
            bw.Write(LSR);
            bw.Write(DLSR);
        }
    }
}
