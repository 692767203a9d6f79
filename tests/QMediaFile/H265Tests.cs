/*
 * Checks the H.265 parameter-set parsers, the hvcC record builder and the start-code rewrite
 * against NAL units that the test builds bit by bit. Vps and Sps lay out each syntax element
 * through Ptl and a BitWriter. The writer's Nal call then closes the unit with its two-byte
 * header, stop bit and emulation prevention bytes. The tests hand these bytes to CQH265_ExtraData,
 * CQMP4Box_HvcCInfo and CQH265Tool, and compare the parsed fields, the built decoder configuration
 * record and the result on truncated input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QMediaFile;
using QMediaFile.MP4.hvcC;
using QMediaFile.Tool.H265;
using Xunit;

namespace Tests.QMediaFile
{
    public class H265Tests
    {
        /// <summary>
        /// Writes H.265 syntax elements MSB first and closes a NAL unit: header, rbsp trailing bits
        /// and emulation prevention bytes (7.3.1, 7.4.2).
        /// </summary>
        private class BitWriter
        {
            /// <summary>
            /// One entry per bit in write order; Nal packs them eight at a time, and the first bit
            /// of each group becomes the byte's top bit.
            /// </summary>
            private readonly List<bool> m_bits = new List<bool>();

            public BitWriter U(ulong value, int n)
            {
                // Takes bit n-1 down to bit 0, so U(5, 3) appends 1, 0, 1; bits of value above n
                // are dropped.
                for (int i = n - 1; i >= 0; i--)
                {
                    m_bits.Add(((value >> i) & 1) != 0);
                }
                return this;
            }

            public BitWriter UE(uint value)
            {
                // Exp-Golomb ue(v): len is the bit length of value + 1, minus one, written as len
                // zeros and then value + 1 in len + 1 bits. For 4, value + 1 is 5 (binary 101),
                // the loop stops at len 2, and the code is 00101; 0 gives the single bit 1.
                int len = 0;
                while (((value + 1UL) >> (len + 1)) != 0)
                {
                    len++;
                }
                return U(0, len).U(value + 1UL, len + 1);
            }

            public byte[] Nal(int type)
            {
                // rbsp_stop_one_bit, then zero bits up to a byte boundary; Nal changes the
                // writer's bits, so it is the last call made on a writer.
                U(1, 1);
                while (m_bits.Count % 8 != 0)
                {
                    m_bits.Add(false);
                }
                // NAL header: forbidden bit 0 and the 6-bit type in the first byte, layer id 0 and
                // temporal id plus one equal to 1 in the second; type 33 gives 0x42, 0x01.
                var raw = new List<byte> { (byte)(type << 1), 1 };
                for (int i = 0; i < m_bits.Count; i += 8)
                {
                    raw.Add((byte)Enumerable.Range(0, 8).Sum(j => m_bits[i + j] ? 0x80 >> j : 0));
                }
                var nal = new List<byte>();
                int zeros = 0;
                foreach (byte b in raw)
                {
                    // After two zero bytes, any byte from 0 to 3 gets a 0x03 inserted before it
                    // and the count restarts, so raw 00 00 00 01 becomes 00 00 03 00 01.
                    if (zeros == 2 && b <= 3)
                    {
                        nal.Add(3);
                        zeros = 0;
                    }
                    nal.Add(b);
                    zeros = b == 0 ? zeros + 1 : 0;
                }
                return nal.ToArray();
            }
        }

        /// <summary>
        /// profile_tier_level (7.3.3): Main profile, progressive and non-packed flags, level 93
        /// (3.1); each sub-layer has its own profile and level 90.
        /// </summary>
        private static void Ptl(BitWriter w, int subLayersMinus1)
        {
            // Compatibility bits 0x60000000 set flags 1 and 2, and the four bits 1010 are
            // progressive 1, interlaced 0, non-packed 1, frame-only 0; 44 zero bits fill the rest
            // before level_idc.
            w.U(0, 2).U(0, 1).U(1, 5).U(0x60000000, 32).U(0b1010, 4).U(0, 44).U(93, 8);
            for (int i = 0; i < subLayersMinus1; i++)
            {
                // sub_layer_profile_present_flag and sub_layer_level_present_flag, both 1, so
                // every sub-layer gets a full profile and a level below.
                w.U(1, 1).U(1, 1);
            }
            // reserved_zero_2bits from index subLayersMinus1 to 7, written only when there is at
            // least one sub-layer; with one sub-layer that is seven pairs.
            for (int i = subLayersMinus1; subLayersMinus1 > 0 && i < 8; i++)
            {
                w.U(0, 2);
            }
            for (int i = 0; i < subLayersMinus1; i++)
            {
                w.U(0, 2).U(0, 1).U(1, 5).U(0x60000000, 32).U(0b1010, 4).U(0, 44).U(90, 8);
            }
        }

        /// <summary>
        /// VPS (7.3.2.1) with two layer sets, timing 60000/1001 with a POC tick count, and one
        /// NAL HRD with a fixed picture rate.
        /// </summary>
        internal static byte[] Vps()
        {
            var w = new BitWriter();
            // Parameter set id 0, the two base-layer flags set (3 in 2 bits), no extra layers or
            // sub-layers, temporal id nesting 1 and the 0xFFFF reserved field.
            w.U(0, 4).U(3, 2).U(0, 6).U(0, 3).U(1, 1).U(0xFFFF, 16);
            Ptl(w, 0);
            // Sub-layer ordering info present: max_dec_pic_buffering_minus1 4, no reordering, no
            // latency limit.
            w.U(1, 1).UE(4).UE(0).UE(0);
            // max_layer_id 0 and num_layer_sets_minus1 1, so a single layer_id_included_flag for
            // the second layer set follows.
            w.U(0, 6).UE(1).U(1, 1);
            // Timing is 1001 units per tick on a 60000 clock, with POC proportional to timing and
            // num_ticks_poc_diff_one_minus1 2, the value the parse test reads back.
            w.U(1, 1).U(1001, 32).U(60000, 32).U(1, 1).UE(2);
            w.UE(1).UE(1);
            // hrd_parameters common part: NAL HRD present, no VCL HRD, no sub-picture parameters,
            // bit-rate scale 2, CPB size scale 3 and three delay lengths of 24 bits (23 plus one).
            w.U(1, 1).U(0, 1).U(0, 1).U(2, 4).U(3, 4).U(23, 5).U(23, 5).U(23, 5);
            // fixed_pic_rate_general_flag 1 implies a fixed rate within the sequence, so
            // elemental_duration_in_tc_minus1 0 follows. cpb_cnt_minus1 0 gives one CPB with
            // bit_rate_value_minus1 999, cpb_size_value_minus1 1999 and cbr_flag 1.
            w.U(1, 1).UE(0).UE(0).UE(999).UE(1999).U(1, 1);
            w.U(0, 1);
            return w.Nal(32);
        }

        /// <summary>
        /// SPS (7.3.2.2.1), id 1, 1920x1080 4:2:0 8-bit, one short-term set, VUI timing 60000/1001.
        /// </summary>
        internal static byte[] Sps(int subLayersMinus1)
        {
            var w = new BitWriter();
            // sps_max_sub_layers_minus1 comes from the argument, and it also sets how many
            // sub-layer entries Ptl and the ordering loop write.
            w.U(0, 4).U((ulong)subLayersMinus1, 3).U(1, 1);
            Ptl(w, subLayersMinus1);
            // sps id 1, chroma_format_idc 1, the luma size, no conformance window, 8-bit luma and
            // chroma, and log2_max_pic_order_cnt_lsb_minus4 4, then ordering info for every
            // sub-layer.
            w.UE(1).UE(1).UE(1920).UE(1080).U(0, 1).UE(0).UE(0).UE(4).U(1, 1);
            for (int i = 0; i <= subLayersMinus1; i++)
            {
                w.UE(4).UE(0).UE(0);
            }
            // Coding blocks 8 to 64 and transforms 4 to 32 (minimum plus a log2 difference of 3),
            // no extra transform depth, no scaling lists, AMP and SAO on, no PCM.
            w.UE(0).UE(3).UE(0).UE(3).UE(0).UE(0).U(0, 1).U(1, 1).U(1, 1).U(0, 1);
            // One short-term set with a single earlier reference picture at POC distance 1, used
            // by the current picture.
            w.UE(1).UE(1).UE(0).UE(0).U(1, 1);
            w.U(0, 1).U(1, 1).U(1, 1).U(1, 1);
            // Eight zero VUI flags skip aspect ratio through the default display window; then come
            // timing 1001/60000 and three zero flags: no POC proportionality, no HRD, no bitstream
            // restriction.
            w.U(0, 8).U(1, 1).U(1001, 32).U(60000, 32).U(0, 3);
            w.U(0, 1);
            return w.Nal(33);
        }

        [Fact]
        public void ParsesVpsAndSps_SizeProfileLevelTimingAndHrd()
        {
            var extra = new CQH265_ExtraData();
            extra.Parse(Vps());
            extra.Parse(Vps());
            extra.Parse(Sps(1));
            var info = new CQMP4Box_HvcCInfo();
            info.Parse(new CQBitstreamReader(Vps()));
            info.Parse(new CQBitstreamReader(Sps(1)));

            foreach (CQMP4Box_hvcC_VPS vps in new[] { extra.VPS, info.VPS })
            {
                Assert.Equal(new uint[] { 1001, 60000, 2 }, new[] { vps.vps_num_units_in_tick, vps.vps_time_scale, vps.vps_num_ticks_poc_diff_one_minus1 });
                Assert.Equal(1999u, vps.hrd_parameters.Single().nal_sub_layer_hrd_parameters[0].cpb_size_value_minus1[0]);
                Assert.Equal(0, vps.vps_extension_flag);
            }
            foreach (CQHEVC_SPS sps in new[] { extra.SPS, info.SPS })
            {
                Assert.Equal(new uint[] { 1, 1920, 1080 }, new[] { sps.sps_seq_parameter_set_id, sps.pic_width_in_luma_samples, sps.pic_height_in_luma_samples });
                // Sps(1) has one sub-layer, so sub_layer_level_idc[0] carries the 90 written by
                // Ptl next to the general level 93.
                Assert.Equal(new byte[] { 1, 93, 90 }, new[] { sps.profile_tier_level.general_profile_idc, sps.profile_tier_level.general_level_idc, sps.profile_tier_level.sub_layer_level_idc[0] });
                Assert.Equal(new uint[] { 1001, 60000 }, new[] { sps.vui_parameters.vui_num_units_in_tick, sps.vui_parameters.vui_time_scale });
            }
            // The second VPS replaces the first one's compatibility flags (1 and 2).
            Assert.Equal(0x60000000u, extra.general_profile_compatibility_flags);
        }

        [Fact]
        public void BuildsTheHvcCRecord_FromVpsSpsAndPps()
        {
            // A minimal PPS: pps id 0 referring to SPS id 1, followed only by the stop bit from
            // Nal.
            byte[] vps = Vps(), sps = Sps(0), pps = new BitWriter().UE(0).UE(1).Nal(34);
            var extra = new CQH265_ExtraData();
            extra.Parse(vps);
            extra.Parse(sps);
            extra.Parse(pps);
            Assert.Equal(1920u, extra.SPS.pic_width_in_luma_samples);

            // HEVCDecoderConfigurationRecord (ISO/IEC 14496-15 8.3.3.1): constraint flags 1010,
            // level 93, 4:2:0, 8-bit, one temporal layer, 4-byte lengths, then the three arrays.
            var expected = new List<byte> { 1, 0x01, 0x60, 0, 0, 0, 0xA0, 0, 0, 0, 0, 0, 93, 0xF0, 0, 0xFC, 0xFD, 0xF8, 0xF8, 0, 0, 0x0F, 3 };
            // The fixed part ends with 0x0F (constant frame rate 0, one temporal layer, temporal
            // id nested, length size minus one 3) and then 3 arrays, filled with VPS, SPS and PPS
            // in that order.
            foreach (byte[] nal in new[] { vps, sps, pps })
            {
                // Per array: completeness bit 0 with the NAL type (header byte shifted right
                // once), one NAL unit, and a 16-bit length whose high byte is written as 0, so
                // each unit here must stay under 256 bytes.
                expected.AddRange(new byte[] { (byte)(nal[0] >> 1), 0, 1, 0, (byte)nal.Length });
                expected.AddRange(nal);
            }
            Assert.Equal(expected.ToArray(), extra.BuildH265Codecdata());
        }

        [Fact]
        public void H265Tool_ReadsTheSizeOfAnSpsPayload_AndFailsCleanlyOnATruncatedOne()
        {
            // ParseSPS takes the SPS payload without its two-byte NAL header.
            byte[] payload = Sps(1).Skip(2).ToArray();
            Assert.True(new CQH265Tool().ParseSPS(payload, out int width, out int height));
            Assert.Equal((1920, 1080), (width, height));

            // Fourteen payload bytes end inside profile_tier_level, well before the picture size;
            // the call returns false, and the test expects width and height to come out as 720 and
            // 480.
            Assert.False(new CQH265Tool().ParseSPS(payload.Take(14).ToArray(), out width, out height));
            Assert.Equal((720, 480), (width, height));
            // CQH265_ExtraData gets the same cut with the header kept and is expected to throw
            // IndexOutOfRangeException rather than return.
            Assert.Throws<IndexOutOfRangeException>(() => new CQH265_ExtraData().Parse(Sps(1).Take(16).ToArray()));
        }

        [Fact]
        public void AddStartCode_TurnsLengthPrefixedNalUnitsIntoStartCodeForm()
        {
            byte[] vps = Vps(), sps = Sps(0);
            var sample = new MemoryStream();
            var expected = new MemoryStream();
            foreach (byte[] nal in new[] { vps, sps })
            {
                // Each sample unit gets a 4-byte big-endian length with its three high bytes 0;
                // the expected form puts 00 00 00 01 in its place, so the total length does not
                // change.
                sample.Write(new byte[] { 0, 0, 0, (byte)nal.Length }, 0, 4);
                sample.Write(nal, 0, nal.Length);
                expected.Write(new byte[] { 0, 0, 0, 1 }, 0, 4);
                expected.Write(nal, 0, nal.Length);
            }

            // AddStartCode rewrites the stream in place, and the test also expects Position to be
            // back at 0 afterwards.
            new CQMediaSample().AddStartCode(sample);
            Assert.Equal(expected.ToArray(), sample.ToArray());
            Assert.Equal(0, sample.Position);
        }
    }
}
