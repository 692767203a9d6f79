/*
 * Checks the size arithmetic of the MP4 box classes. Each test builds a box tree from the library
 * types, calls CalculateSize on its root, and compares Size with the length of a byte image made
 * by Box and Full. Those byte images hold zero-filled bodies, because only lengths are compared.
 * Track and TrackBytes describe the same track as objects and as bytes, so a change to one must be
 * mirrored in the other.
 */
using System;
using System.Linq;
using System.Text;
using QMediaFile.MP4.Define;
using QMediaFile.MP4.Define.Fragment;
using Xunit;

namespace Tests.QMediaFile
{
    public class MP4BoxTests
    {
        /// <summary>
        /// A box as ISO/IEC 14496-12 lays it out: 32-bit big-endian size, type, body.
        /// </summary>
        private static byte[] Box(string type, params byte[][] body)
        {
            // The 8 counts the size and type fields, so Full("smhd", Z(4)) gives 8 + 4 flag bytes
            // + 4 = 16.
            int size = 8 + body.Sum(b => b.Length);
            return new[] { BE(size), Encoding.ASCII.GetBytes(type) }.Concat(body).SelectMany(b => b).ToArray();
        }

        /// <summary>
        /// A full box: version and flags come first in the body.
        /// </summary>
        private static byte[] Full(string type, params byte[][] body)
        {
            return Box(type, new[] { Z(4) }.Concat(body).ToArray());
        }

        private static byte[] BE(int value)
        {
            return Enumerable.Reverse(BitConverter.GetBytes(value)).ToArray();
        }

        private static byte[] Z(int count)
        {
            return new byte[count];
        }

        private static CQMP4Box_trak Track(string handler, int samples)
        {
            var trak = new CQMP4Box_trak();
            trak.mdia.hdlr = new CQMP4Box_hdlr(handler);
            CQMP4Box_minf minf = trak.mdia.minf;
            if (handler == CQMP4Box_hdlr.video)
            {
                minf.vmhd = new CQMP4Box_vmhd();
                minf.stbl.stss = new CQMP4Box_stss();
                // One sync-sample entry; audio tracks get no stss box, which matches the empty
                // bytes TrackBytes receives for them.
                minf.stbl.stss.Table.Add(1);
            }
            else
            {
                minf.smhd = new CQMP4Box_smhd();
            }
            // One stts run covering every sample, one stsc entry putting all samples in one chunk,
            // one size per sample and one chunk offset. Only these entry counts affect the sizes.
            minf.stbl.stts.Table.Add(new CQMP4Box_stts.TableData((uint)samples, 3000));
            minf.stbl.stsc.Table.Add(new CQMP4Box_stsc.TableData(1, (uint)samples, 1));
            minf.stbl.stsz.Table.AddRange(Enumerable.Repeat(100u, samples));
            minf.stbl.stco.Table.Add(48);
            return trak;
        }

        private static byte[] TrackBytes(string handler, string name, byte[] mediaHeader, byte[] stss, int samples)
        {
            // The stsz body holds flags, sample size, count and 4 bytes per sample, so 5 samples
            // give 8 + 4 + 4 + 4 + 20 = 40 bytes.
            return Box("trak", Full("tkhd", Z(80)), Box("edts", Full("elst", BE(0))), Box("mdia", Full("mdhd", Z(20)),
                Full("hdlr", Z(4), Encoding.ASCII.GetBytes(handler), Z(12), Encoding.ASCII.GetBytes(name + "\0")),
                Box("minf", mediaHeader, Box("dinf", Full("dref", BE(1), Full("url "))),
                    Box("stbl", Full("stts", BE(1), Z(8)), stss, Full("stsc", BE(1), Z(12)),
                        Full("stsz", Z(4), BE(samples), Z(4 * samples)), Full("stco", BE(1), Z(4))))));
        }

        [Fact]
        public void MoovWithAVideoAndAnAudioTrack_IsSizedAsTheBoxesAreDefined()
        {
            var moov = new CQMP4Box_moov();
            moov.traks.Add(Track(CQMP4Box_hdlr.video, 3));
            moov.traks.Add(Track(CQMP4Box_hdlr.audio, 5));
            moov.CalculateSize();

            byte[] audio = TrackBytes("soun", "AudioHandler", Full("smhd", Z(4)), new byte[0], 5);
            byte[] expected = Box("moov", Full("mvhd", Z(96)),
                TrackBytes("vide", "VideoHandler", Full("vmhd", Z(8)), Full("stss", BE(1), Z(4)), 3), audio);
            Assert.Equal(expected.Length, (int)moov.Size);
            Assert.Equal(audio.Length, (int)moov.traks[1].Size);
            Assert.Equal(16u, moov.traks[1].mdia.minf.smhd.Size);
        }

        private class CQMP4Box_large : CQMP4Box
        {
            public CQMP4Box_large() : base("mdat")
            {
            }

            protected override void CalculateSizeCore(ulong data)
            {
                // Five billion extra bytes push the size past what 32 bits can hold.
                base.CalculateSizeCore(data + 5000000000UL);
            }
        }

        [Fact]
        public void Fragment_IsSizedAsTheBoxesAreDefined_AndALargeBoxTakesALargesize()
        {
            var moof = new CQMP4Box_moof();
            // Each of these tfhd flags adds one 4-byte field, the last two Z(4) in the expected
            // tfhd.
            moof.traf.tfhd.Flags = 0x08 | 0x20;
            // With these flags, trun carries one data offset plus two 4-byte fields per sample, so
            // three samples add 4 + 8 * 3 bytes after the count.
            moof.traf.turn.Flags = 0x01 | 0x200 | 0x400;
            moof.traf.turn.Table.AddRange(Enumerable.Range(0, 3).Select(i => new CQMP4Box_turn.TableData()));
            // Version 1 adds 16 bytes to the uuid body, the last Z(16) below.
            moof.traf.uuid.Version = 1;
            moof.CalculateSize();

            byte[] expected = Box("moof", Full("mfhd", Z(4)), Box("traf", Full("tfhd", Z(4), Z(4), Z(4)),
                Full("trun", BE(3), Z(4), Z(8 * 3)), Box("uuid", Z(16), Z(4), Z(16))));
            Assert.Equal(expected.Length, (int)moof.Size);
            Assert.Equal("trun", moof.traf.turn.Type);

            // Size 1, then the 64-bit largesize after the type: a 16-byte header.
            var large = new CQMP4Box_large();
            large.CalculateSize();
            Assert.Equal(1u, large.Size);
            Assert.Equal(5000000000UL + 16, large.RealSize);
        }
    }
}
