using System;
using System.Collections.Generic;
using QNetwork.Tool;
using QCommon;
using System.IO;

namespace QNetwork.Protocol.RTCP
{
    public class CQRTCP_RR : CQRTCPPacket
    {
        public List<CQRTCP_RepotBlock> RRs { get; set; }
        public CQRTCP_RR()
        {
            Type = CQRTCPPacket.Payloads.RR;
            // Seeding from the clock's low 32 bits means two packets built within the same tick
            // get the same SSRC.
            System.Random random=new Random((int)System.DateTime.Now.Ticks);
            SSRC = (uint)random.Next();
            RRs = new List<CQRTCP_RepotBlock>();
        }
        public uint SSRC { get; set; }
        public override bool Build(Stream data)
        {
            bool bOK = true;
            // The base header must be written first, since the SSRC follows it in the stream.
            base.Build(data);
            CQBinaryWriter bw = new CQBinaryWriter(data);
            //SSRC
            bw.Write(SSRC);
            // Five zero words pad the packet after the SSRC; the RRs list is never written here.
            byte[] zero = BitConverter.GetBytes((UInt32)0);
            bw.Write(zero);
            bw.Write(zero);
            bw.Write(zero);
            bw.Write(zero);
            bw.Write(zero);
            return bOK;
        }

    }
}
