/*
 * Builds an HEVC decoder configuration record (the hvcC box payload) and reads the parameter sets
 * that feed it. Callers pass one NAL unit at a time to Parse. Parse reads the two-byte NAL header
 * and, for VPS, SPS and PPS units, keeps the raw bytes as a new entry in NALs; VPS and SPS
 * payloads are then decoded bit by bit through the profile_tier_level, HRD, VUI, scaling-list and
 * reference-picture-set readers. ParseVPS copies profile space, tier, profile idc, compatibility
 * flags, level and source flags into the record fields, and ParseSPS copies chroma format and bit
 * depths. BuildH265Codecdata then writes those fields and the stored units, so the parameter sets
 * should be parsed before it is called; entries come out in the order Parse received them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QMediaFile.MP4.hvcC;

namespace QMediaFile.Tool.H265
{
    public class CQH265_ExtraData
    {
        /// <summary>
        /// The five reserved values are all-ones bit patterns. BuildH265Codecdata shifts them into
        /// the high bits of the bytes or word they share with the 12-bit, 2-bit, 2-bit, 3-bit and
        /// 3-bit fields, so changing them changes those reserved bits in the output.
        /// </summary>
        public int reserved1 = 0b1111;
        public int reserved2 = 0b111111;
        public int reserved3 = 0b111111;
        public int reserved4 = 0b11111;
        public int reserved5 = 0b11111;

        /// <summary>
        /// The version starts at 1 and is written as the first output byte. The list is created
        /// here because Parse and BuildH265Codecdata both use NALs without a null check.
        /// </summary>
        public CQH265_ExtraData()
        {
            configurationVersion = 1;
            NALs = new List<CQNalData>();
        }

        /// <summary>
        /// Parse adds one entry per recognised NAL, in call order, and each entry holds one unit.
        /// Two SPS units therefore produce two separate arrays of the same type in the record.
        /// </summary>
        public List<CQNalData> NALs { get; set; }
        /// <summary>
        /// SPS and VPS are replaced by a new object each time a unit of that type is parsed, so
        /// they describe the last one seen.
        /// </summary>
        public CQHEVC_SPS SPS { get; set; }
        public CQMP4Box_hvcC_VPS VPS { get; set; }

        /// <summary>
        /// ParseVPS fills the profile space, tier, profile idc, compatibility flags and level, and
        /// ParseSPS fills chromaFormat and both bit depths. The others keep their defaults unless a
        /// caller sets them.
        /// </summary>
        public byte configurationVersion { get; set; }
        public int general_profile_space { get; set; }
        public bool general_tier_flag { get; set; }
        public int general_profile_idc { get; set; }
        public uint general_profile_compatibility_flags { get; set; }
        public long general_constraint_indicator_flags { get; set; }
        public byte general_level_idc { get; set; }
        public int min_spatial_segmentation_idc { get; set; }
        public int parallelismType { get; set; }
        public int chromaFormat { get; set; }
        public int bitDepthLumaMinus8 { get; set; }
        public int bitDepthChromaMinus8 { get; set; }
        public ushort avgFrameRate { get; set; }
        public int constantFrameRate { get; set; }
        public int numTemporalLayers { get; set; }
        public bool temporalIdNested { get; set; }
        public int lengthSizeMinusOne { get; set; }

        /// <summary>
        /// Set by ParseVPS from the general profile_tier_level and ORed into the constraint field
        /// by BuildH265Codecdata.
        /// </summary>
        public bool frame_only_constraint_flag { get; set; }
        public bool non_packed_constraint_flag { get; set; }
        public bool interlaced_source_flag { get; set; }
        public bool progressive_source_flag { get; set; }

        /// <summary>
        /// Writes the fixed fields first, then one array per NALs entry. Counts and lengths are
        /// written as 8-bit and 16-bit values, so the casts keep only the low bits of larger
        /// values.
        /// </summary>
        public byte[] BuildH265Codecdata()
        {
            var stream = new MemoryStream();
            var Writer = new BinaryWriter(stream);

            Writer.Write(configurationVersion);
            // Packs profile space into bits 7-6, tier into bit 5 and profile idc into bits 4-0.
            // For example, space 0 with tier set and idc 1 gives 0x21. The addition assumes each
            // value fits its width, since an idc above 31 would carry into the tier bit.
            Writer.Write((byte)((general_profile_space << 6) + (general_tier_flag ? 0b100000 : 0) + general_profile_idc));
            // The 32 compatibility flags go out as one four-byte value whose top bit is flag 0, as
            // ParseVPS built it.
            Writer.Write(CQTool.ToBytes(general_profile_compatibility_flags));

            var cff = general_constraint_indicator_flags;
            // These four flags fill the top four bits of the 48-bit constraint field in the order
            // of profile_tier_level. For example, the progressive source flag is bit 47.
            if (progressive_source_flag) cff |= 0x800000000000;
            if (interlaced_source_flag) cff |= 0x400000000000;
            if (non_packed_constraint_flag) cff |= 0x200000000000;
            if (frame_only_constraint_flag) cff |= 0x100000000000;

            // Write(b, 2, 6) reads b[2] through b[7], so ToBytes must return at least eight bytes
            // for a long; otherwise BinaryWriter throws ArgumentException.
            var b = CQTool.ToBytes(cff);


            // The 48-bit constraint indicator field is the low six bytes of b, then the level.
            Writer.Write(b, 2, 6);
            Writer.Write(general_level_idc);
            // Four reserved ones sit above a 12-bit min_spatial_segmentation_idc; with the default
            // 0 the word is 0xF000.
            Writer.Write(CQTool.ToBytes((ushort)((reserved1 << 12) + min_spatial_segmentation_idc)));
            // Six reserved ones sit above the 2-bit parallelismType, giving 0xFC when the type is
            // 0.
            Writer.Write((byte)((reserved2 << 2) + parallelismType));
            // Same layout for the 2-bit chroma format: chroma_format_idc 1 gives 0xFD.
            Writer.Write((byte)((reserved3 << 2) + chromaFormat));
            // Five reserved ones sit above the 3-bit depth: 8-bit luma (minus8 = 0) gives 0xF8 and
            // 10-bit gives 0xFA.
            Writer.Write((byte)((reserved4 << 3) + bitDepthLumaMinus8));
            Writer.Write((byte)((reserved5 << 3) + bitDepthChromaMinus8));
            Writer.Write(CQTool.ToBytes(avgFrameRate));
            // Fixed byte holding, from the top, constantFrameRate 0 (2 bits), numTemporalLayers 1
            // (3 bits), temporalIdNested 1 (1 bit) and lengthSizeMinusOne 3 (2 bits). Readers of
            // the record therefore expect 4-byte NAL length prefixes in the samples.
            Writer.Write((byte)0b00001111);
            // numOfArrays. The byte cast keeps the low 8 bits, so the count is correct only for up
            // to 255 entries.
            Writer.Write((byte)NALs.Count);
            foreach (var item in NALs)
            {
                // This byte also carries array_completeness in bit 7 and a reserved bit 6. A 6-bit
                // nal_unit_type is at most 63, so both stay 0.
                Writer.Write((byte)item.nal_unit_type);
                // Entries created by Parse hold a single unit, so this count is 1 for them.
                Writer.Write(CQTool.ToBytes((ushort)item.nalUnits.Count));
                foreach (var nal in item.nalUnits)
                {
                    // A 16-bit length prefix comes first, then the unit bytes exactly as they were
                    // given to Parse, NAL header included.
                    Writer.Write(CQTool.ToBytes((ushort)nal.Length));
                    Writer.Write(nal);
                }
            }

            // ToArray copies the buffer, so the result stays valid after the stream is disposed.
            var result = stream.ToArray();
            stream.Close();
            stream.Dispose();

            return result;
        }

        /// <summary>
        /// Consumes the 16-bit NAL header: a forbidden bit, the 6-bit type, the 6-bit layer id and
        /// the 3-bit temporal id plus one. Only the type is returned, and the reader is left at the
        /// first payload bit.
        /// </summary>
        private NALUnitType processNALUnitHeader(CQBitstreamReader bs)
        {
            bs.getBit();
            var nal_unit_type = (NALUnitType)bs.getBits(6);
            bs.getBits(6);
            bs.getBits(3);
            return nal_unit_type;
        }

        /// <summary>
        /// Expects one NAL unit that begins with its two-byte header and has no start code, since
        /// the header is read from bit 0. Units other than VPS, SPS and PPS fall through the switch
        /// and are ignored.
        /// </summary>
        public void Parse(byte[] data)
        {
            CQBitstreamReader bs = new CQBitstreamReader(data);
            var type = processNALUnitHeader(bs);
            switch (type)
            {
                case NALUnitType.NAL_VPS:
                    {
                        VPS = new CQMP4Box_hvcC_VPS();
                        var nalData = new CQNalData { nal_unit_type = (byte)NALUnitType.NAL_VPS };
                        // The caller's array is stored by reference, so changing it afterwards
                        // changes what BuildH265Codecdata writes.
                        nalData.nalUnits.Add(data);
                        // The entry is added before ParseVPS runs. If parsing throws, the raw unit
                        // is still in NALs and VPS holds a partly filled object.
                        NALs.Add(nalData);
                        ParseVPS(bs);
                    }
                    break;
                case NALUnitType.NAL_SPS:
                    {
                        SPS = new CQHEVC_SPS();
                        var nalData = new CQNalData { nal_unit_type = (byte)NALUnitType.NAL_SPS };
                        nalData.nalUnits.Add(data);
                        NALs.Add(nalData);
                        ParseSPS(bs);
                    }
                    break;
                case NALUnitType.NAL_PPS:
                    {
                        // The PPS payload is not decoded; only its raw bytes go into the record.
                        var nalData = new CQNalData { nal_unit_type = (byte)NALUnitType.NAL_PPS };
                        nalData.nalUnits.Add(data);
                        NALs.Add(nalData);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the SPS fields in bitstream order. Each read depends on the widths and flags read
        /// before it, so no step can be reordered or skipped. Only chroma format and bit depths
        /// leave this method as record fields.
        /// </summary>
        private void ParseSPS(CQBitstreamReader bs)
        {
            SPS.sps_video_parameter_set_id = (byte)bs.getBits(4);
            SPS.sps_max_sub_layers_minus1 = (byte)bs.getBits(3);
            SPS.sps_temporal_id_nesting_flag = (byte)bs.getBits(1);
            SPS.profile_tier_level = Parse_ProfileTierLevel(SPS.sps_max_sub_layers_minus1, bs);
            SPS.sps_seq_parameter_set_id = bs.getGolombU();
            SPS.chroma_format_idc = bs.getGolombU();
            // separate_colour_plane_flag exists only for chroma_format_idc 3; in every other case
            // it is set to 0.
            if (SPS.chroma_format_idc == 3)
            {
                SPS.separate_colour_plane_flag = (byte)bs.getBits(1);
            }
            else
            {
                SPS.separate_colour_plane_flag = 0;
            }



            SPS.pic_width_in_luma_samples = bs.getGolombU();
            SPS.pic_height_in_luma_samples = bs.getGolombU();
            SPS.conformance_window_flag = (byte)bs.getBits(1);
            // The four window offsets are coded only when the flag is set; otherwise they are not
            // read.
            if (SPS.conformance_window_flag > 0)
            {
                SPS.conf_win_left_offset = bs.getGolombU();
                SPS.conf_win_right_offset = bs.getGolombU();
                SPS.conf_win_top_offset = bs.getGolombU();
                SPS.conf_win_bottom_offset = bs.getGolombU();
            }
            SPS.bit_depth_luma_minus8 = bs.getGolombU();
            SPS.bit_depth_chroma_minus8 = bs.getGolombU();
            SPS.log2_max_pic_order_cnt_lsb_minus4 = bs.getGolombU();
            SPS.sps_sub_layer_ordering_info_present_flag = (byte)bs.getBits(1);
            SPS.sps_max_dec_pic_buffering_minus1 = new uint[SPS.sps_max_sub_layers_minus1 + 1];
            SPS.sps_max_num_reorder_pics = new uint[SPS.sps_max_sub_layers_minus1 + 1];
            SPS.sps_max_latency_increase = new uint[SPS.sps_max_sub_layers_minus1 + 1];
            // With the ordering-info flag at 0, only the highest sub-layer's entry is coded, so
            // the loop starts at sps_max_sub_layers_minus1. For example, minus1 = 2 reads only
            // index 2 and leaves 0 and 1 at 0. Both cases fill the last index, which
            // processShortTermRefPicSet relies on.
            for (int i = (SPS.sps_sub_layer_ordering_info_present_flag > 0) ? 0 : SPS.sps_max_sub_layers_minus1; i <= SPS.sps_max_sub_layers_minus1; i++)
            {
                SPS.sps_max_dec_pic_buffering_minus1[i] = bs.getGolombU();
                SPS.sps_max_num_reorder_pics[i] = bs.getGolombU();
                SPS.sps_max_latency_increase[i] = bs.getGolombU();
            }
            SPS.log2_min_luma_coding_block_size_minus3 = bs.getGolombU();
            SPS.log2_diff_max_min_luma_coding_block_size = bs.getGolombU();
            SPS.log2_min_transform_block_size_minus2 = bs.getGolombU();
            SPS.log2_diff_max_min_transform_block_size = bs.getGolombU();
            SPS.max_transform_hierarchy_depth_inter = bs.getGolombU();
            SPS.max_transform_hierarchy_depth_intra = bs.getGolombU();
            SPS.scaling_list_enabled_flag = (byte)bs.getBits(1);
            if (SPS.scaling_list_enabled_flag > 0)
            {
                SPS.sps_scaling_list_data_present_flag = (byte)bs.getBits(1);
                if (SPS.sps_scaling_list_data_present_flag > 0)
                {
                    SPS.scaling_list_data = processScalingListData(bs);
                }
            }
            SPS.amp_enabled_flag = (byte)bs.getBits(1);
            SPS.sample_adaptive_offset_enabled_flag = (byte)bs.getBits(1);
            SPS.pcm_enabled_flag = (byte)bs.getBits(1);
            if (SPS.pcm_enabled_flag > 0)
            {
                SPS.pcm_sample_bit_depth_luma_minus1 = (byte)bs.getBits(4);
                SPS.pcm_sample_bit_depth_chroma_minus1 = (byte)bs.getBits(4);
                SPS.log2_min_pcm_luma_coding_block_size_minus3 = bs.getGolombU();
                SPS.log2_diff_max_min_pcm_luma_coding_block_size = bs.getGolombU();
                SPS.pcm_loop_filter_disabled_flag = (byte)bs.getBits(1);
            }
            SPS.num_short_term_ref_pic_sets = bs.getGolombU();
            // Any count above 64 throws before the sets are allocated.
            if (SPS.num_short_term_ref_pic_sets > 64)
            {
                throw new Exception("SPS: num_short_term_ref_pic_sets > 64");
            }
            SPS.short_term_ref_pic_set = new List<ShortTermRefPicSet>();
            // Sets are built in order and appended as they go, because a predicted set refers back
            // to an earlier entry of this same list.
            for (int i = 0; i < SPS.num_short_term_ref_pic_sets; i++)
                SPS.short_term_ref_pic_set.Add(processShortTermRefPicSet(i, SPS.num_short_term_ref_pic_sets, SPS.short_term_ref_pic_set, SPS, bs));
            SPS.long_term_ref_pics_present_flag = (byte)bs.getBits(1);
            if (SPS.long_term_ref_pics_present_flag > 0)
            {
                SPS.num_long_term_ref_pics_sps = bs.getGolombU();
                if (SPS.num_long_term_ref_pics_sps > 32)
                {
                    throw new Exception("SPS: num_long_term_ref_pics_sps > 32");
                }
                SPS.lt_ref_pic_poc_lsb_sps = new uint[SPS.num_long_term_ref_pics_sps];
                SPS.used_by_curr_pic_lt_sps_flag = new byte[SPS.num_long_term_ref_pics_sps];
                for (int i = 0; i < SPS.num_long_term_ref_pics_sps; i++)
                {
                    // Each POC LSB is log2_max_pic_order_cnt_lsb_minus4 + 4 bits wide, so a coded
                    // value of 4 means 8-bit fields.
                    SPS.lt_ref_pic_poc_lsb_sps[i] = bs.getBits((int)SPS.log2_max_pic_order_cnt_lsb_minus4 + 4);
                    SPS.used_by_curr_pic_lt_sps_flag[i] = (byte)bs.getBits(1);
                }
            }
            SPS.sps_temporal_mvp_enabled_flag = (byte)bs.getBits(1);
            SPS.strong_intra_smoothing_enabled_flag = (byte)bs.getBits(1);
            SPS.vui_parameters_present_flag = (byte)bs.getBits(1);
            if (SPS.vui_parameters_present_flag > 0)
            {
                SPS.vui_parameters = processVuiParameters(SPS.sps_max_sub_layers_minus1, bs);
            }
            // Parsing stops at the extension flag; any extension payload after it is not read.
            SPS.sps_extension_flag = (byte)bs.getBits(1);
            // These three values are the only SPS results copied into the record fields.
            chromaFormat = (int)SPS.chroma_format_idc;
            bitDepthChromaMinus8 = (int)SPS.bit_depth_chroma_minus8;
            bitDepthLumaMinus8 = (int)SPS.bit_depth_luma_minus8;
        }

        /// <summary>
        /// Decodes one st_ref_pic_set. A set may be predicted from an earlier set in refPicSets, in
        /// which case its entry count comes from that set. Otherwise it lists negative and positive
        /// POC deltas explicitly.
        /// </summary>
        private ShortTermRefPicSet processShortTermRefPicSet(int stRpsIdx, uint num_short_term_ref_pic_sets, List<ShortTermRefPicSet> refPicSets, CQHEVC_SPS sps, CQBitstreamReader bs)
        {
            ShortTermRefPicSet stRefPicSet = new ShortTermRefPicSet();
            stRefPicSet.inter_ref_pic_set_prediction_flag = 0;
            stRefPicSet.delta_idx_minus1 = 0;
            // The first set can never be predicted, so its flag stays 0 and the explicit branch is
            // taken.
            if (stRpsIdx > 0)
            {
                stRefPicSet.inter_ref_pic_set_prediction_flag = (byte)bs.getBits(1);
            }
            if (stRefPicSet.inter_ref_pic_set_prediction_flag > 0)
            {
                // ParseSPS passes only indices below num_short_term_ref_pic_sets, so this read is
                // skipped. delta_idx_minus1 stays 0, and the reference is always the set just
                // before.
                if (stRpsIdx == num_short_term_ref_pic_sets)
                    stRefPicSet.delta_idx_minus1 = bs.getGolombU();
                stRefPicSet.delta_rps_sign = (byte)bs.getBits(1);
                stRefPicSet.abs_delta_rps_minus1 = bs.getGolombU();
                // For example, stRpsIdx 3 with delta_idx_minus1 0 gives RefRpsIdx 2.
                int RefRpsIdx = stRpsIdx - ((int)stRefPicSet.delta_idx_minus1 + 1);
                uint refPicSetDiff = 0;
                // This computes the reference's delta count. A predicted reference contributes the
                // entries that have either flag set; an explicit one contributes its negative plus
                // positive pictures. For example, an explicit set with 2 negative and 1 positive
                // gives 3, so 4 flag pairs are read below.
                if (refPicSets[RefRpsIdx].inter_ref_pic_set_prediction_flag > 0)
                {
                    for (int i = 0; i < refPicSets[RefRpsIdx].used_by_curr_pic_flag.Length; i++)
                        if (refPicSets[RefRpsIdx].used_by_curr_pic_flag[i] > 0 ||
                            refPicSets[RefRpsIdx].use_delta_flag[i] > 0)
                            refPicSetDiff++;
                }
                else
                    refPicSetDiff = refPicSets[RefRpsIdx].num_negative_pics + refPicSets[RefRpsIdx].num_positive_pics;
                stRefPicSet.used_by_curr_pic_flag = new byte[refPicSetDiff + 1];
                stRefPicSet.use_delta_flag = new byte[refPicSetDiff + 1];
                for (int i = 0; i <= refPicSetDiff; i++)
                {
                    stRefPicSet.used_by_curr_pic_flag[i] = (byte)bs.getBits(1);
                    // use_delta_flag is coded only when used_by_curr_pic_flag is 0; otherwise it
                    // stays 0 in the array.
                    if (stRefPicSet.used_by_curr_pic_flag[i] <= 0)
                        stRefPicSet.use_delta_flag[i] = (byte)bs.getBits(1);
                }
            }
            else
            {
                stRefPicSet.num_negative_pics = bs.getGolombU();
                stRefPicSet.num_positive_pics = bs.getGolombU();
                // Indexes the highest sub-layer entry, which the ordering loop in ParseSPS fills
                // in both of its cases.
                if (stRefPicSet.num_negative_pics > sps.sps_max_dec_pic_buffering_minus1[sps.sps_max_sub_layers_minus1])
                {
                    throw new Exception("ShortTermRefPicSet: num_negative_pics > sps_max_dec_pic_buffering_minus1");
                }
                if (stRefPicSet.num_positive_pics > sps.sps_max_dec_pic_buffering_minus1[sps.sps_max_sub_layers_minus1])
                {
                    throw new Exception("ShortTermRefPicSet: num_negative_pics > sps_max_dec_pic_buffering_minus1");
                }
                // The arrays are sized by the counts just read, so a zero count gives an empty
                // array and no reads.
                stRefPicSet.delta_poc_s0_minus1 = new uint[stRefPicSet.num_negative_pics];
                stRefPicSet.used_by_curr_pic_s0_flag = new byte[stRefPicSet.num_negative_pics];
                for (int i = 0; i < stRefPicSet.num_negative_pics; i++)
                {
                    stRefPicSet.delta_poc_s0_minus1[i] = bs.getGolombU();
                    stRefPicSet.used_by_curr_pic_s0_flag[i] = (byte)bs.getBits(1);
                }

                stRefPicSet.delta_poc_s1_minus1 = new uint[stRefPicSet.num_positive_pics];
                stRefPicSet.used_by_curr_pic_s1_flag = new byte[stRefPicSet.num_positive_pics];
                for (int i = 0; i < stRefPicSet.num_positive_pics; i++)
                {
                    stRefPicSet.delta_poc_s1_minus1[i] = bs.getGolombU();
                    stRefPicSet.used_by_curr_pic_s1_flag[i] = (byte)bs.getBits(1);
                }
            }
            return stRefPicSet;
        }

        /// <summary>
        /// Reads vui_parameters. Conditional fields get a value before their presence flag is read
        /// and keep it when the flag is 0, so absent syntax still has a defined value in the
        /// result.
        /// </summary>
        private VuiParameters processVuiParameters(int sps_max_sub_layers_minus1, CQBitstreamReader bs)
        {
            VuiParameters vui = new VuiParameters();
            vui.aspect_ratio_idc = 0;
            vui.sar_width = 0;
            vui.sar_height = 0;
            vui.aspect_ratio_info_present_flag = (byte)bs.getBits(1);
            if (vui.aspect_ratio_info_present_flag > 0)
            {
                vui.aspect_ratio_idc = (byte)bs.getBits(8);
                // Only aspect_ratio_idc 255 is followed by an explicit 16-bit sample aspect width
                // and height.
                if (vui.aspect_ratio_idc == 255)
                {
                    vui.sar_width = (ushort)bs.getBits(16);
                    vui.sar_height = (ushort)bs.getBits(16);
                }
            }
            vui.overscan_info_present_flag = (byte)bs.getBits(1);
            if (vui.overscan_info_present_flag > 0)
            {
                vui.overscan_appropriate_flag = (byte)bs.getBits(1);
            }
            // These values are kept when the signal type or colour description is not coded.
            vui.video_format = 5;
            vui.video_full_range_flag = 0;
            vui.colour_primaries = 2;
            vui.transfer_characteristics = 2;
            vui.matrix_coeffs = 2;
            vui.video_signal_type_present_flag = (byte)bs.getBits(1);
            if (vui.video_signal_type_present_flag > 0)
            {
                vui.video_format = (byte)bs.getBits(3);
                vui.video_full_range_flag = (byte)bs.getBits(1);
                vui.colour_description_present_flag = (byte)bs.getBits(1);
                if (vui.colour_description_present_flag > 0)
                {
                    vui.colour_primaries = (byte)bs.getBits(8);
                    vui.transfer_characteristics = (byte)bs.getBits(8);
                    vui.matrix_coeffs = (byte)bs.getBits(8);
                }
            }
            vui.chroma_sample_loc_type_top_field = 0;
            vui.chroma_sample_loc_type_bottom_field = 0;
            vui.chroma_loc_info_present_flag = (byte)bs.getBits(1);
            if (vui.chroma_loc_info_present_flag > 0)
            {
                vui.chroma_sample_loc_type_top_field = bs.getGolombU();
                vui.chroma_sample_loc_type_bottom_field = bs.getGolombU();
            }
            vui.neutral_chroma_indication_flag = (byte)bs.getBits(1);
            vui.field_seq_flag = (byte)bs.getBits(1);
            vui.frame_field_info_present_flag = (byte)bs.getBits(1);
            vui.default_display_window_flag = (byte)bs.getBits(1);
            vui.def_disp_win_left_offset = 0;
            vui.def_disp_win_right_offset = 0;
            vui.def_disp_win_right_offset = 0;
            vui.def_disp_win_bottom_offset = 0;
            if (vui.default_display_window_flag > 0)
            {
                vui.def_disp_win_left_offset = bs.getGolombU();
                vui.def_disp_win_right_offset = bs.getGolombU();
                vui.def_disp_win_top_offset = bs.getGolombU();
                vui.def_disp_win_bottom_offset = bs.getGolombU();
            }
            vui.vui_timing_info_present_flag = (byte)bs.getBits(1);
            // Timing counts are full 32-bit reads. HRD parameters can appear only inside timing
            // info, and here they always carry common info.
            if (vui.vui_timing_info_present_flag > 0)
            {
                vui.vui_num_units_in_tick = bs.getBits(32);
                vui.vui_time_scale = bs.getBits(32);
                vui.vui_poc_proportional_to_timing_flag = (byte)bs.getBits(1);
                if (vui.vui_poc_proportional_to_timing_flag > 0)
                {
                    vui.vui_num_ticks_poc_diff_one_minus1 = bs.getGolombU();
                }
                vui.vui_hrd_parameters_present_flag = (byte)bs.getBits(1);
                if (vui.vui_hrd_parameters_present_flag > 0)
                {
                    vui.hrd_parameters = processHrdParameters(1, sps_max_sub_layers_minus1, bs);
                }
            }
            vui.bitstream_restriction_flag = (byte)bs.getBits(1);
            // The restriction block is all-or-nothing: with the flag at 0, none of its seven
            // fields is read.
            if (vui.bitstream_restriction_flag > 0)
            {
                vui.tiles_fixed_structure_flag = (byte)bs.getBits(1);
                vui.motion_vectors_over_pic_boundaries_flag = (byte)bs.getBits(1);
                vui.restricted_ref_pic_lists_flag = (byte)bs.getBits(1);
                vui.min_spatial_segmentation_idc = bs.getGolombU();
                vui.max_bytes_per_pic_denom = bs.getGolombU();
                vui.max_bits_per_min_cu_denom = bs.getGolombU();
                vui.log2_max_mv_length_horizontal = bs.getGolombU();
                vui.log2_max_mv_length_vertical = bs.getGolombU();
            }
            return vui;
        }

        /// <summary>
        /// Reads scaling_list_data into jagged arrays indexed by [sizeId][matrixId]. Sizes 0 to 2
        /// have six matrices and size 3 has two. DC coefficients exist only for sizes 2 and 3 and
        /// are stored at index sizeId - 2.
        /// </summary>
        private ScalingListData processScalingListData(CQBitstreamReader bs)
        {
            ScalingListData scalingListData = new ScalingListData();

            scalingListData.scaling_list_pred_mode_flag = new byte[4][];
            scalingListData.scaling_list_pred_matrix_id_delta = new uint[4][];
            scalingListData.scaling_list_dc_coef_minus8 = new uint[2][];
            scalingListData.scaling_list_delta_coef = new uint[4][][];

            for (int sizeId = 0; sizeId < 4; sizeId++)
            {
                if (sizeId == 3)
                {
                    scalingListData.scaling_list_pred_mode_flag[sizeId] = new byte[2];
                    scalingListData.scaling_list_pred_matrix_id_delta[sizeId] = new uint[2];
                    scalingListData.scaling_list_dc_coef_minus8[sizeId - 2] = new uint[2];
                    scalingListData.scaling_list_delta_coef[sizeId] = new uint[2][];
                }
                else
                {
                    scalingListData.scaling_list_pred_mode_flag[sizeId] = new byte[6];
                    scalingListData.scaling_list_pred_matrix_id_delta[sizeId] = new uint[6];
                    scalingListData.scaling_list_delta_coef[sizeId] = new uint[6][];
                    if (sizeId >= 2)
                    {
                        scalingListData.scaling_list_dc_coef_minus8[sizeId - 2] = new uint[6];
                    }
                }
                for (int matrixId = 0; matrixId < (sizeId == 3 ? 2 : 6); matrixId++)
                {
                    scalingListData.scaling_list_pred_mode_flag[sizeId][matrixId] = (byte)bs.getBits(1);
                    // A flag of 0 means the matrix is taken from another one, signalled by a
                    // delta; only a flag of 1 codes coefficients.
                    if (scalingListData.scaling_list_pred_mode_flag[sizeId][matrixId] <= 0)
                        scalingListData.scaling_list_pred_matrix_id_delta[sizeId][matrixId] = bs.getGolombU();
                    else
                    {
                        // coefNum is 16 for sizeId 0 (1 << 4) and 64 for every larger size,
                        // because 1 << 6, 1 << 8 and 1 << 10 are all capped at 64.
                        int coefNum = Math.Min(64, (1 << (4 + (sizeId << 1))));
                        // For sizes 2 and 3 the DC coefficient is read before the coefficient
                        // list.
                        if (sizeId > 1)
                        {
                            scalingListData.scaling_list_dc_coef_minus8[sizeId - 2][matrixId] = (uint)bs.getGolombS();
                        }
                        // For matrices predicted by a delta, this inner array stays null.
                        scalingListData.scaling_list_delta_coef[sizeId][matrixId] = new uint[coefNum];
                        for (int i = 0; i < coefNum; i++)
                        {
                            scalingListData.scaling_list_delta_coef[sizeId][matrixId][i] = (uint)bs.getGolombS();
                        }
                    }
                }
            }
            return scalingListData;
        }

        // VPS : Video Parameter Set 7.3.2.1
        private void ParseVPS(CQBitstreamReader bs)
        {
            VPS.vps_video_parameter_set_id = (byte)bs.getBits(4);
            bs.getBits(2);
            VPS.vps_max_layers_minus1 = (byte)bs.getBits(6);
            VPS.vps_max_sub_layers_minus1 = (byte)bs.getBits(3);
            VPS.vps_temporal_id_nesting_flag = (byte)bs.getBits(1);
            /*reserved_0xffff_16bits*/
            bs.getBits(16);
            // The sub-layer part of profile_tier_level depends on vps_max_sub_layers_minus1, read
            // just above.
            VPS.profile_tier_level = Parse_ProfileTierLevel(VPS.vps_max_sub_layers_minus1, bs);
            VPS.vps_sub_layer_ordering_info_present_flag = (byte)bs.getBits(1);
            VPS.vps_max_dec_pic_buffering_minus1 = new uint[VPS.vps_max_sub_layers_minus1 + 1];
            VPS.vps_max_num_reorder_pics = new uint[VPS.vps_max_sub_layers_minus1 + 1];
            VPS.vps_max_latency_increase_plus1 = new uint[VPS.vps_max_sub_layers_minus1 + 1];
            // Same sub-layer rule as in ParseSPS: without ordering info, only the last index is
            // read.
            for (int i = (VPS.vps_sub_layer_ordering_info_present_flag > 0) ? 0 : VPS.vps_max_sub_layers_minus1; i <= VPS.vps_max_sub_layers_minus1; i++)
            {
                VPS.vps_max_dec_pic_buffering_minus1[i] = bs.getGolombU();
                VPS.vps_max_num_reorder_pics[i] = bs.getGolombU();
                VPS.vps_max_latency_increase_plus1[i] = bs.getGolombU();
            }
            VPS.vps_max_layer_id = (byte)bs.getBits(6);
            VPS.vps_num_layer_sets_minus1 = bs.getGolombU();
            if (VPS.vps_num_layer_sets_minus1 > 1023)
            {
                throw new Exception("VPS: vps_num_layer_sets_minus1 > 1023");
            }
            // The loop starts at 1, so entry 0 stays null. Every other set gets vps_max_layer_id +
            // 1 flags; for example, max id 0 gives one flag per set.
            VPS.layer_id_included_flag = new byte[VPS.vps_num_layer_sets_minus1 + 1][];
            for (int i = 1; i <= VPS.vps_num_layer_sets_minus1; i++)
            {
                VPS.layer_id_included_flag[i] = new byte[VPS.vps_max_layer_id + 1];
                for (int j = 0; j <= VPS.vps_max_layer_id; j++)
                {
                    VPS.layer_id_included_flag[i][j] = (byte)bs.getBits(1);
                }
            }
            VPS.vps_timing_info_present_flag = (byte)bs.getBits(1);
            if (VPS.vps_timing_info_present_flag > 0)
            {
                VPS.vps_num_units_in_tick = bs.getBits(32);
                VPS.vps_time_scale = bs.getBits(32);
                VPS.vps_poc_proportional_to_timing_flag = (byte)bs.getBits(1);
                if (VPS.vps_poc_proportional_to_timing_flag > 0)
                {
                    VPS.vps_num_ticks_poc_diff_one_minus1 = bs.getGolombU();
                }
                VPS.vps_num_hrd_parameters = bs.getGolombU();
                // At most one HRD structure is allowed per layer set, so this check runs before
                // the arrays are sized.
                if (VPS.vps_num_hrd_parameters > VPS.vps_num_layer_sets_minus1 + 1)
                {
                    throw new Exception("VPS: vps_num_hrd_parameters > vps_num_layer_sets_minus1 + 1");
                }
                if (VPS.vps_num_hrd_parameters != 0)
                {
                    VPS.hrd_layer_set_idx = new uint[VPS.vps_num_hrd_parameters];
                    VPS.cprms_present_flag = new byte[VPS.vps_num_hrd_parameters];
                    // The first HRD structure always carries common info, so its flag is fixed at
                    // 1 and only later structures read it.
                    VPS.cprms_present_flag[0] = 1;
                    for (int i = 0; i < VPS.vps_num_hrd_parameters; i++)
                    {
                        VPS.hrd_layer_set_idx[i] = bs.getGolombU();
                        if (i > 0)
                        {
                            VPS.cprms_present_flag[i] = (byte)bs.getBits(1);
                        }
                        VPS.hrd_parameters.Add(processHrdParameters(VPS.cprms_present_flag[i], VPS.vps_max_sub_layers_minus1, bs));
                    }
                }
            }
            VPS.vps_extension_flag = (byte)bs.getBits(1);

            // Profile space, tier, level, compatibility flags, source flags and profile idc are
            // copied only from the VPS. The SPS profile_tier_level does not feed the record.
            general_profile_space = VPS.profile_tier_level.general_profile_space;
            general_tier_flag = VPS.profile_tier_level.general_tier_flag > 0;
            general_level_idc = VPS.profile_tier_level.general_level_idc;

            // Reset before summing so that parsing a second VPS does not add onto the first one's
            // flags.
            general_profile_compatibility_flags = 0;
            for (int i = 0; i < VPS.profile_tier_level.general_profile_compatibility_flag.Length; i++)
            {
                if (VPS.profile_tier_level.general_profile_compatibility_flag[i] > 0)
                {
                    // Flag i gets weight 2^(Length - i - 1), which puts flag 0 in the top bit.
                    // With 32 flags, flag 1 alone gives 0x40000000 and flag 2 gives 0x20000000.
                    // Math.Pow returns a double that is exact for these powers.
                    general_profile_compatibility_flags += Convert.ToUInt32(Math.Pow(2, VPS.profile_tier_level.general_profile_compatibility_flag.Length - i - 1));
                }
            }
            progressive_source_flag = VPS.profile_tier_level.general_progressive_source_flag > 0;
            interlaced_source_flag = VPS.profile_tier_level.general_interlaced_source_flag > 0;
            non_packed_constraint_flag = VPS.profile_tier_level.general_non_packed_constraint_flag > 0;
            frame_only_constraint_flag = VPS.profile_tier_level.general_frame_only_constraint_flag > 0;
            general_profile_idc = VPS.profile_tier_level.general_profile_idc;
        }

        /// <summary>
        /// Reads hrd_parameters. Without common info both presence flags stay 0, so only the
        /// per-sub-layer timing fields are read and no CPB parameter blocks follow.
        /// </summary>
        private HrdParameters processHrdParameters(byte commonInfPresentFlag,
                                                  int maxNumSubLayersMinus1,
                                                  CQBitstreamReader bs)
        {
            HrdParameters hrdParameters = new HrdParameters();
            hrdParameters.nal_hrd_parameters_present_flag = 0;
            hrdParameters.vcl_hrd_parameters_present_flag = 0;
            hrdParameters.sub_pic_hrd_params_present_flag = 0;
            hrdParameters.sub_pic_cpb_params_in_pic_timing_sei_flag = 0;
            if (commonInfPresentFlag > 0)
            {
                hrdParameters.nal_hrd_parameters_present_flag = (byte)bs.getBits(1);
                hrdParameters.vcl_hrd_parameters_present_flag = (byte)bs.getBits(1);
                if (hrdParameters.nal_hrd_parameters_present_flag > 0 ||
                  hrdParameters.vcl_hrd_parameters_present_flag > 0)
                {
                    hrdParameters.sub_pic_hrd_params_present_flag = (byte)bs.getBits(1);
                    if (hrdParameters.sub_pic_hrd_params_present_flag > 0)
                    {
                        hrdParameters.tick_divisor_minus2 = (byte)bs.getBits(8);
                        hrdParameters.du_cpb_removal_delay_increment_length_minus1 = (byte)bs.getBits(5);
                        hrdParameters.sub_pic_cpb_params_in_pic_timing_sei_flag = (byte)bs.getBits(1);
                        hrdParameters.dpb_output_delay_du_length_minus1 = (byte)bs.getBits(5);
                    }
                    hrdParameters.bit_rate_scale = (byte)bs.getBits(4);
                    hrdParameters.cpb_size_scale = (byte)bs.getBits(4);
                    if (hrdParameters.sub_pic_hrd_params_present_flag > 0)
                        hrdParameters.cpb_size_du_scale = (byte)bs.getBits(4);
                    hrdParameters.initial_cpb_removal_delay_length_minus1 = (byte)bs.getBits(5);
                    hrdParameters.au_cpb_removal_delay_length_minus1 = (byte)bs.getBits(5);
                    hrdParameters.dpb_output_delay_length_minus1 = (byte)bs.getBits(5);
                }
            }
            // One slot per sub-layer; maxNumSubLayersMinus1 0 gives single-entry arrays.
            hrdParameters.fixed_pic_rate_general_flag = new byte[maxNumSubLayersMinus1 + 1];
            hrdParameters.fixed_pic_rate_within_cvs_flag = new byte[maxNumSubLayersMinus1 + 1];
            hrdParameters.elemental_duration_in_tc_minus1 = new uint[maxNumSubLayersMinus1 + 1];
            hrdParameters.low_delay_hrd_flag = new byte[maxNumSubLayersMinus1 + 1];
            hrdParameters.cpb_cnt_minus1 = new uint[maxNumSubLayersMinus1 + 1];
            if (hrdParameters.nal_hrd_parameters_present_flag > 0)
            {
                hrdParameters.nal_sub_layer_hrd_parameters = new SubLayerHrdParameters[maxNumSubLayersMinus1 + 1];
            }
            if (hrdParameters.vcl_hrd_parameters_present_flag > 0)
            {
                hrdParameters.vcl_sub_layer_hrd_parameters = new SubLayerHrdParameters[maxNumSubLayersMinus1 + 1];
            }
            for (int i = 0; i <= maxNumSubLayersMinus1; i++)
            {
                hrdParameters.fixed_pic_rate_general_flag[i] = (byte)bs.getBits(1);
                // A picture rate that is fixed in general is also fixed within the sequence, so
                // the second flag is set to 1 and not read.
                if (hrdParameters.fixed_pic_rate_general_flag[i] > 0)
                    hrdParameters.fixed_pic_rate_within_cvs_flag[i] = 1;
                if (hrdParameters.fixed_pic_rate_general_flag[i] <= 0)
                    hrdParameters.fixed_pic_rate_within_cvs_flag[i] = (byte)bs.getBits(1);
                // Fixed-rate sub-layers code an elemental duration, and the rest code
                // low_delay_hrd_flag instead. Fixed-rate ones therefore keep low_delay at 0.
                if (hrdParameters.fixed_pic_rate_within_cvs_flag[i] > 0)
                    hrdParameters.elemental_duration_in_tc_minus1[i] = bs.getGolombU();
                else
                    hrdParameters.low_delay_hrd_flag[i] = (byte)bs.getBits(1);
                // cpb_cnt_minus1 is read only when low delay is off; otherwise it stays 0, which
                // means one CPB.
                if (hrdParameters.low_delay_hrd_flag[i] <= 0)
                    hrdParameters.cpb_cnt_minus1[i] = bs.getGolombU();
                if (hrdParameters.cpb_cnt_minus1[i] > 31)
                {
                    throw new Exception("HrdParameters: cpb_cnt_minus1 > 31");
                }

                // For each sub-layer, NAL parameters come before VCL parameters, and both are
                // sized by that sub-layer's CPB count.
                if (hrdParameters.nal_hrd_parameters_present_flag > 0)
                    hrdParameters.nal_sub_layer_hrd_parameters[i] = processSubLayerHrdParameters(hrdParameters.sub_pic_hrd_params_present_flag,
                                                                                       hrdParameters.cpb_cnt_minus1[i],
                                                                                       bs);
                if (hrdParameters.vcl_hrd_parameters_present_flag > 0)
                    hrdParameters.vcl_sub_layer_hrd_parameters[i] = processSubLayerHrdParameters(hrdParameters.sub_pic_hrd_params_present_flag,
                                                                                       hrdParameters.cpb_cnt_minus1[i],
                                                                                       bs);
            }
            return hrdParameters;
        }

        /// <summary>
        /// Reads one sub_layer_hrd_parameters block. CpbCnt is cpb_cnt_minus1, so the arrays hold
        /// CpbCnt + 1 entries; 0 gives one. The DU fields are read only with sub-picture HRD and
        /// stay 0 otherwise.
        /// </summary>
        private SubLayerHrdParameters processSubLayerHrdParameters(byte sub_pic_hrd_params_present_flag,
                                                                   uint CpbCnt,
                                                                   CQBitstreamReader bs)
        {
            SubLayerHrdParameters subLayerHrdParameters = new SubLayerHrdParameters();
            subLayerHrdParameters.bit_rate_value_minus1 = new uint[CpbCnt + 1];
            subLayerHrdParameters.cpb_size_value_minus1 = new uint[CpbCnt + 1];
            subLayerHrdParameters.cpb_size_du_value_minus1 = new uint[CpbCnt + 1];
            subLayerHrdParameters.bit_rate_du_value_minus1 = new uint[CpbCnt + 1];
            subLayerHrdParameters.cbr_flag = new byte[CpbCnt + 1];
            for (int i = 0; i <= CpbCnt; i++)
            {
                subLayerHrdParameters.bit_rate_value_minus1[i] = bs.getGolombU();
                subLayerHrdParameters.cpb_size_value_minus1[i] = bs.getGolombU();
                if (sub_pic_hrd_params_present_flag > 0)
                {
                    subLayerHrdParameters.cpb_size_du_value_minus1[i] = bs.getGolombU();
                    subLayerHrdParameters.bit_rate_du_value_minus1[i] = bs.getGolombU();
                }
                subLayerHrdParameters.cbr_flag[i] = (byte)bs.getBits(1);
            }
            return subLayerHrdParameters;
        }

        /// <summary>
        /// Reads profile_tier_level with the general profile always present. The general part is 96
        /// bits: 2 + 1 + 5 profile bits, 32 compatibility flags, 4 source flags, 44 skipped bits
        /// and the 8-bit level.
        /// </summary>
        public ProfileTierLevel Parse_ProfileTierLevel(byte max_sub_layers_minus1, CQBitstreamReader bs)
        {
            ProfileTierLevel profile_tier_level = new ProfileTierLevel();
            profile_tier_level.general_profile_space = (byte)bs.getBits(2);
            profile_tier_level.general_tier_flag = (byte)bs.getBits(1);
            profile_tier_level.general_profile_idc = (byte)bs.getBits(5);
            for (int j = 0; j < 32; j++)
            {
                profile_tier_level.general_profile_compatibility_flag[j] = (byte)bs.getBits(1);
            }
            profile_tier_level.general_progressive_source_flag = (byte)bs.getBits(1);
            profile_tier_level.general_interlaced_source_flag = (byte)bs.getBits(1);
            profile_tier_level.general_non_packed_constraint_flag = (byte)bs.getBits(1);
            profile_tier_level.general_frame_only_constraint_flag = (byte)bs.getBits(1);
            bs.getBits(32);
            bs.getBits(12);
            profile_tier_level.general_level_idc = (byte)bs.getBits(8);
            // These arrays have max_sub_layers_minus1 entries, one per sub-layer below the
            // highest. With 0 they are empty and no sub-layer syntax is read.
            profile_tier_level.sub_layer_profile_present_flag = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_level_present_flag = new byte[max_sub_layers_minus1];
            for (int i = 0; i < max_sub_layers_minus1; i++)
            {
                profile_tier_level.sub_layer_profile_present_flag[i] = (byte)bs.getBits(1);
                profile_tier_level.sub_layer_level_present_flag[i] = (byte)bs.getBits(1);
            }
            // When sub-layer flags are present, they are padded with 2 reserved bits per unused
            // slot up to 8, so flags and padding always total 16 bits. For example, minus1 = 2
            // reads 4 flag bits and then 6 pairs, or 12 bits.
            if (max_sub_layers_minus1 > 0)
            {
                for (int i = max_sub_layers_minus1; i < 8; i++)
                {
                    bs.getBits(2);
                }
            }
            profile_tier_level.sub_layer_profile_space = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_tier_flag = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_profile_idc = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_profile_compatibility_flag = new byte[max_sub_layers_minus1][];
            profile_tier_level.sub_layer_progressive_source_flag = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_interlaced_source_flag = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_non_packed_constraint_flag = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_frame_only_constraint_flag = new byte[max_sub_layers_minus1];
            profile_tier_level.sub_layer_level_idc = new byte[max_sub_layers_minus1];
            for (int i = 0; i < max_sub_layers_minus1; i++)
            {
                // Sub-layer profile info is 88 bits, laid out like the general part without the
                // level.
                if (profile_tier_level.sub_layer_profile_present_flag[i] > 0)
                {
                    profile_tier_level.sub_layer_profile_space[i] = (byte)bs.getBits(2);
                    profile_tier_level.sub_layer_tier_flag[i] = (byte)bs.getBits(1);
                    profile_tier_level.sub_layer_profile_idc[i] = (byte)bs.getBits(5);
                    // Compatibility flags are allocated only for sub-layers that carry profile
                    // info; the others stay null.
                    profile_tier_level.sub_layer_profile_compatibility_flag[i] = new byte[32];
                    for (int j = 0; j < 32; j++)
                    {
                        profile_tier_level.sub_layer_profile_compatibility_flag[i][j] = (byte)bs.getBits(1);
                    }
                    profile_tier_level.sub_layer_progressive_source_flag[i] = (byte)bs.getBits(1);
                    profile_tier_level.sub_layer_interlaced_source_flag[i] = (byte)bs.getBits(1);
                    profile_tier_level.sub_layer_non_packed_constraint_flag[i] = (byte)bs.getBits(1);
                    profile_tier_level.sub_layer_frame_only_constraint_flag[i] = (byte)bs.getBits(1);
                    // The 43 reserved bits and the 1-bit flag after them, as in the general part.
                    bs.getBits(32);
                    bs.getBits(12);
                }
                if (profile_tier_level.sub_layer_level_present_flag[i] > 0)
                {
                    profile_tier_level.sub_layer_level_idc[i] = (byte)bs.getBits(8);
                }
                else
                {
                    // An absent sub-layer level is set to 1.
                    profile_tier_level.sub_layer_level_idc[i] = 1;
                }
            }
            return profile_tier_level;
        }
    }
}
