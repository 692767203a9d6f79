/*
 * Checks the byte layouts and values of small protocol types: big-endian integers from
 * CQBinaryWriter, an RTCP receiver report, SDP media records and FTP MLSD lines.
 */
using System;
using System.IO;
using QNetwork.Protocol.FTP;
using QNetwork.Protocol.RTCP;
using QNetwork.Protocol.SDP;
using QNetwork.Tool;
using Xunit;

namespace Tests.QNetworkProtocol
{
    public class ProtocolDataTests
    {
        [Fact]
        public void BinaryWriter_WritesBigEndian()
        {
            MemoryStream ms = new MemoryStream();
            CQBinaryWriter bw = new CQBinaryWriter(ms);
            bw.Write((short)0x1234);
            bw.Write((ushort)0xABCD);
            bw.Write(0x01020304);
            bw.Write(0xA1B2C3D4u);
            bw.Write(1L);
            bw.Write(0x0102030405060708UL);
            // Each value comes out most significant byte first, so 1L is seven zero bytes then 01.
            Assert.Equal("12-34-AB-CD-01-02-03-04-A1-B2-C3-D4-00-00-00-00-00-00-00-01-01-02-03-04-05-06-07-08",
                BitConverter.ToString(ms.ToArray()));
        }

        [Fact]
        public void RtcpReceiverReport_WritesHeaderSsrcAndEachBlock()
        {
            CQRTCP_RR rr = new CQRTCP_RR { SSRC = 0x11223344 };
            // Fraction lost fills one byte and packets lost the next three, so 3 appears as 00 00
            // 03.
            rr.RRs.Add(new CQRTCP_RepotBlock { SSRC = 0x55667788, FractionLost = 0x10, PacketsLost = 3, HighestSequence = 0x00010002, Jitter = 5, LSR = 6, DLSR = 7 });
            MemoryStream ms = new MemoryStream();
            Assert.True(rr.Build(ms));
            // V=2 RC=1, PT=201, length 7 (8 words minus one), SSRC, then one six-word block.
            Assert.Equal("81-C9-00-07-11-22-33-44-55-66-77-88-10-00-00-03-00-01-00-02-00-00-00-05-00-00-00-06-00-00-00-07",
                BitConverter.ToString(ms.ToArray()));
        }

        [Fact]
        public void SdpMedia_HoldsItsRtpmapAndFmtp()
        {
            media_data media = new media_data { type = media_data.types.video, port = 0, protocol = "RTP/AVP", payload = 96, track = "trackID=1" };
            media.rtpmap = new rtpmap_data { payload = 96, encode = "H264", clock_rate = 90000 };
            media.ftmp = new fmtp_data { payload = 96, parameters = "packetization-mode=1;profile-level-id=42001f" };
            Assert.Equal("video", media.typestr);

            // media_data copies on assignment, rtpmap included: changing the copy leaves media's
            // encode at H264.
            media_data copy = media;
            copy.type = media_data.types.none;
            copy.rtpmap.encode = "H265";
            // typestr is empty for none and the lower-case type name otherwise.
            Assert.Equal("", copy.typestr);
            Assert.Equal("H264", media.rtpmap.encode);
            Assert.Equal(96, copy.ftmp.payload);
            Assert.Equal("audio", new media_data { type = media_data.types.audio }.typestr);
            // A new CQMediaData's RTPmap clock rate starts at 0.
            Assert.Equal(0, new CQMediaData().RTPmap.clock_rate);
        }

        [Fact]
        public void FtpMlsd_WritesFileAndDirLines()
        {
            DateTime modify = new DateTime(2024, 3, 5, 14, 7, 9);
            CQFtpMLSDCommandData file = new CQFtpMLSDCommandData { Type = "file", Modify = modify, Size = 512, FileName = "a.txt" };
            CQFtpMLSDCommandData dir = new CQFtpMLSDCommandData { Type = "dir", Modify = modify, Size = 512, FileName = "rec" };
            // The facts are type, modify as yyyyMMddHHmmss and size, each ending in ';', then a
            // space and the name; the dir line leaves out size even though Size is set.
            Assert.Equal("type=file;modify=20240305140709;size=512; a.txt\r\n", file.ToString());
            Assert.Equal("type=dir;modify=20240305140709; rec\r\n", dir.ToString());
        }
    }
}
