/*
 * Builds an RTCP receiver report: the constructor sets the RR type and a random SSRC, and Build
 * sets Count and Length from the block list before calling the base Build, then writes the SSRC
 * and each block.
 */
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
            System.Random random=new Random((int)System.DateTime.Now.Ticks);
            SSRC = (uint)random.Next();
            RRs = new List<CQRTCP_RepotBlock>();
        }
        public uint SSRC { get; set; }
        public override bool Build(Stream data)
        {
            bool bOK = true;
            Count = RRs.Count;
            // One word for the SSRC plus six per block, so two blocks give 13.
            Length = 1 + 6 * RRs.Count;
            base.Build(data);
            CQBinaryWriter bw = new CQBinaryWriter(data);
            //SSRC
            bw.Write(SSRC);
            // The report blocks follow the SSRC, six words each.
            foreach (CQRTCP_RepotBlock block in RRs)
            {
                block.Build(bw);
            }
            return bOK;
        }

    }
}
