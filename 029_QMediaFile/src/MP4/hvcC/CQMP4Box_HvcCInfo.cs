/*
 * Decodes HEVC video parameter set and sequence parameter set NAL units, as found in an hvcC box,
 * into VPS and SPS objects. A caller hands Parse a bit reader placed at a NAL unit header. Parse
 * reads the two-byte header and passes the rest of the unit to the VPS or SPS parser according to
 * its type; for any other type it reads nothing past the header. Both parsers share the
 * profile/tier/level and HRD helpers, and the SPS parser also builds short-term reference picture
 * sets, scaling lists and VUI data. Every reader call advances one shared bit position, so the
 * reads must follow the syntax order exactly.
 */
using QMediaFile.Tool.H265;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QMediaFile.MP4.hvcC
{
    /// <summary>
    /// Keeps the most recently parsed VPS and SPS. One instance can parse several NAL units in
    /// turn, and each VPS or SPS unit replaces the earlier object of its kind.
    /// </summary>
    public class CQMP4Box_HvcCInfo
    {
        /// <summary>
        /// Null until Parse meets a VPS NAL unit, and replaced by a fresh object on every later
        /// one.
        /// </summary>
        public CQMP4Box_hvcC_VPS VPS { get; set; }
        /// <summary>
        /// Null until Parse meets an SPS NAL unit, and replaced by a fresh object on every later
        /// one.
        /// </summary>
        public CQHEVC_SPS SPS { get; set; }

        /// <summary>
        /// Leaves both properties null; nothing is read until Parse is called.
        /// </summary>
        public CQMP4Box_HvcCInfo()
        {

        }
        /// <summary>
        /// Consumes exactly 16 bits, the whole two-byte header split as 1 + 6 + 6 + 3. Only the
        /// type is returned. The forbidden bit, layer id and temporal id are read just to move the
        /// reader on and are then dropped, so none of them is checked.
        /// </summary>
        private NALUnitType processNALUnitHeader(CQBitstreamReader bs)
        {
            byte forbidden_zero_bit = (byte)bs.getBits(1); //should be 0
            // The 6-bit value is cast straight to the enum, so type numbers the enum does not name
            // still pass and end in the default branch of Parse.
            NALUnitType nal_unit_type = (NALUnitType)(int)bs.getBits(6);
            byte nuh_layer_id = (byte)bs.getBits(6);
            byte nuh_temporal_id_plus1 = (byte)bs.getBits(3);
            return nal_unit_type;
        }


        /// <summary>
        /// Expects the reader on the first bit of a NAL unit header. On return the reader stands
        /// after the last field the chosen parser read, or right after the header for other types;
        /// it is not moved to the end of the unit.
        /// </summary>
        public void Parse(CQBitstreamReader bs)
        {
            var nal = processNALUnitHeader(bs);

            switch (nal)
            {
                case NALUnitType.NAL_VPS:
                    // The object must be created before ParseVPS runs, because that method writes
                    // into the VPS property instead of returning a value.
                    VPS = new CQMP4Box_hvcC_VPS();
                    ParseVPS(bs);
                    break;
                case NALUnitType.NAL_SPS:
                    // Same ordering need as for the VPS: ParseSPS and its helpers write into the
                    // SPS property.
                    SPS = new CQHEVC_SPS();
                    ParseSPS(bs);
                    break;
                default:
                    break;
            }

        }

        // 7.3.2.2.1 General Sequence Parameter Set RBSP syntax
        // NAL type 33  7.4.3.2.1 General Sequence Parameter Set RBSP Semantics
        private void ParseSPS(CQBitstreamReader bs)
        {


            // Fixed-width fields of 4 + 3 + 1 bits come first. The 3-bit sub-layer count read here
            // sizes the sub-layer part of the profile/tier/level block and the ordering arrays
            // below.
            SPS.sps_video_parameter_set_id = (byte)bs.getBits(4);
            SPS.sps_max_sub_layers_minus1 = (byte)bs.getBits(3);

            SPS.sps_temporal_id_nesting_flag = (byte)bs.getBits(1);

            SPS.profile_tier_level = Parse_ProfileTierLevel(SPS.sps_max_sub_layers_minus1, bs);

            // From here most values are unsigned Exp-Golomb codes, so their bit length depends on
            // the value.
            SPS.sps_seq_parameter_set_id = bs.getGolombU();

            SPS.chroma_format_idc = bs.getGolombU();
            // The separate colour plane flag is only present in the stream when chroma_format_idc
            // is 3; in every other case it is set to 0 so the field always has a defined value.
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
            // The four window offsets are read only when the flag is set and are not assigned here
            // otherwise.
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
            // Each array gets one slot per sub-layer. With the ordering flag at 0 the loop starts
            // at the top index, so only the last slot is read and lower slots stay 0; for example
            // sps_max_sub_layers_minus1 = 2 with the flag 0 reads index 2 only. The top slot is
            // therefore always filled, which the range checks in processShortTermRefPicSet depend
            // on.
            SPS.sps_max_dec_pic_buffering_minus1 = new uint[SPS.sps_max_sub_layers_minus1 + 1];
            SPS.sps_max_num_reorder_pics = new uint[SPS.sps_max_sub_layers_minus1 + 1];
            SPS.sps_max_latency_increase = new uint[SPS.sps_max_sub_layers_minus1 + 1];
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
            // Scaling list data is read only when both the enabled flag and the data-present flag
            // are set; otherwise scaling_list_data is not assigned.
            SPS.scaling_list_enabled_flag = (byte)bs.getBits(1);
            if (SPS.scaling_list_enabled_flag > 0)
            {
                SPS.sps_scaling_list_data_present_flag = (byte)bs.getBits(1);
                if (SPS.sps_scaling_list_data_present_flag>0)
                {
                    SPS.scaling_list_data = processScalingListData(bs);
                }
            }

            SPS.amp_enabled_flag = (byte)bs.getBits(1);
            SPS.sample_adaptive_offset_enabled_flag = (byte)bs.getBits(1);

            // The PCM group is two 4-bit depths, two Exp-Golomb sizes and a loop-filter flag, all
            // present only when pcm_enabled_flag is set.
            SPS.pcm_enabled_flag = (byte)bs.getBits(1);
            if (SPS.pcm_enabled_flag > 0)
            {
                SPS.pcm_sample_bit_depth_luma_minus1 = (byte)bs.getBits(4);
                SPS.pcm_sample_bit_depth_chroma_minus1 = (byte)bs.getBits(4);
                SPS.log2_min_pcm_luma_coding_block_size_minus3 = bs.getGolombU();
                SPS.log2_diff_max_min_pcm_luma_coding_block_size = bs.getGolombU();
                SPS.pcm_loop_filter_disabled_flag = (byte)bs.getBits(1);
            }

            // A count above 64 throws before any set is read, which also bounds the list and the
            // loop below.
            SPS.num_short_term_ref_pic_sets = bs.getGolombU();
            if (SPS.num_short_term_ref_pic_sets > 64)
            {
                throw new Exception("SPS: num_short_term_ref_pic_sets > 64");
            }
            SPS.short_term_ref_pic_set = new List<ShortTermRefPicSet>();
            // Sets are parsed in index order and appended to the same list that is passed in, so
            // set i can predict from any earlier set already stored. This loop must run after the
            // decoded picture buffer sizes are read, since the explicit branch checks its counts
            // against them.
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
                // Both arrays are sized by the count already capped at 32. Each POC LSB is read
                // with a width of log2_max_pic_order_cnt_lsb_minus4 + 4 bits; for example a coded
                // value of 4 gives 8-bit entries.
                SPS.lt_ref_pic_poc_lsb_sps = new uint[(int)SPS.num_long_term_ref_pics_sps];
                SPS.used_by_curr_pic_lt_sps_flag = new byte[(int)SPS.num_long_term_ref_pics_sps];
                for (int i = 0; i < SPS.num_long_term_ref_pics_sps; i++)
                {
                    SPS.lt_ref_pic_poc_lsb_sps[i] = bs.getBits((int)SPS.log2_max_pic_order_cnt_lsb_minus4 + 4);
                    SPS.used_by_curr_pic_lt_sps_flag[i] = (byte)bs.getBits(1);
                }
            }

            SPS.sps_temporal_mvp_enabled_flag = (byte)bs.getBits(1);
            SPS.strong_intra_smoothing_enabled_flag = (byte)bs.getBits(1);
            // VUI is optional. The sub-layer count is passed through because an HRD block inside
            // the VUI sizes its per-sub-layer arrays from it.
            SPS.vui_parameters_present_flag = (byte)bs.getBits(1);
            if (SPS.vui_parameters_present_flag > 0)
            {
                SPS.vui_parameters = processVuiParameters(SPS.sps_max_sub_layers_minus1, bs);
            }
            // Parsing ends at the extension flag; any extension data or trailing bits after it are
            // left unread.
            SPS.sps_extension_flag = (byte)bs.getBits(1);

        }


        // 7.3.7 short_term_ref_pic_set( stRpsIdx ) syntax
        //7.4.8 Short-term reference picture set semantics
        private ShortTermRefPicSet processShortTermRefPicSet(int stRpsIdx, uint num_short_term_ref_pic_sets, List<ShortTermRefPicSet> refPicSets, CQHEVC_SPS sps, CQBitstreamReader bs)
        {
            // Decodes the set at index stRpsIdx. It is either predicted from an earlier set in
            // refPicSets or listed explicitly as negative and positive POC deltas, and refPicSets
            // must already hold every set with a lower index.
            var refSet = new ShortTermRefPicSet();

            {
                // These defaults cover set 0, which never carries a prediction flag, and every
                // case where delta_idx_minus1 is not coded.
                refSet.inter_ref_pic_set_prediction_flag = 0;
                refSet.delta_idx_minus1 = 0;

                if (stRpsIdx > 0)
                {
                    refSet.inter_ref_pic_set_prediction_flag = (byte)bs.getBits(1);
                }
                if (refSet.inter_ref_pic_set_prediction_flag > 0)
                {
                    // delta_idx_minus1 is only coded when the index equals the total count. The
                    // SPS loop stops at count - 1, so for calls from there it stays 0 and the
                    // reference is the directly preceding set.
                    if (stRpsIdx == num_short_term_ref_pic_sets)
                        refSet.delta_idx_minus1 = bs.getGolombU();
                    refSet.delta_rps_sign = (byte)bs.getBits(1);
                    refSet.abs_delta_rps_minus1 = bs.getGolombU();

                    // Keeps RefRpsIdx = stRpsIdx - (delta_idx_minus1 + 1) from going negative. For
                    // example stRpsIdx 3 with delta_idx_minus1 0 gives RefRpsIdx 2.
                    if (refSet.delta_idx_minus1 >= (uint)stRpsIdx)
                    {
                        throw new Exception("ShortTermRefPicSet: delta_idx_minus1 out of range");
                    }
                    var RefRpsIdx = stRpsIdx - (int)(refSet.delta_idx_minus1 + 1);
                    uint NumDeltaPocs = 0;
                    // NumDeltaPocs is the picture count of the reference set. For a predicted
                    // reference it counts entries whose used_by_curr_pic_flag or use_delta_flag is
                    // nonzero, so flag pairs (1,0), (0,1), (0,0) give 2. For an explicit reference
                    // it is num_negative_pics + num_positive_pics.
                    if (refPicSets[RefRpsIdx].inter_ref_pic_set_prediction_flag > 0)
                    {
                        for (int j = 0; j < refPicSets[RefRpsIdx].used_by_curr_pic_flag.Length; j++)
                            if (refPicSets[RefRpsIdx].used_by_curr_pic_flag[j] > 0 || refPicSets[RefRpsIdx].use_delta_flag[j] > 0)
                            NumDeltaPocs++;
                    }
                    else
                        NumDeltaPocs = refPicSets[RefRpsIdx].num_negative_pics + refPicSets[RefRpsIdx].num_positive_pics;

                    // One more entry than NumDeltaPocs is read. use_delta_flag is read only when
                    // used_by_curr_pic_flag is 0 and otherwise stays at the array default 0; a
                    // later set that predicts from this one still counts such entries through
                    // their used flag.
                    refSet.used_by_curr_pic_flag = new byte[(int)NumDeltaPocs + 1];
                    refSet.use_delta_flag = new byte[(int)NumDeltaPocs + 1];
                    for (int j = 0; j <= NumDeltaPocs; j++)
                    {
                        refSet.used_by_curr_pic_flag[j] = (byte)bs.getBits(1);
                        if (refSet.used_by_curr_pic_flag[j]==0)
                            refSet.use_delta_flag[j] = (byte)bs.getBits(1);
                    }
                }

                else
                {
                    refSet.num_negative_pics = bs.getGolombU();       // [ 0 ... sps_max_dec_pic_buffering_minus1[ sps_max_sub_layers_minus1 ] ]
                    refSet.num_positive_pics = bs.getGolombU();   // [ 0 ... sps_max_dec_pic_buffering_minus1[ sps_max_sub_layers_minus1 ] ]
                    // Both counts are bounded by the decoded picture buffer value at the top
                    // sub-layer index, which the SPS ordering loop always fills. The check also
                    // limits the array sizes allocated below.
                    if (refSet.num_negative_pics > sps.sps_max_dec_pic_buffering_minus1[sps.sps_max_sub_layers_minus1])
                    {
                        throw new Exception("ShortTermRefPicSet: num_negative_pics > sps_max_dec_pic_buffering_minus1");
                    }
                    if (refSet.num_positive_pics > sps.sps_max_dec_pic_buffering_minus1[sps.sps_max_sub_layers_minus1])
                    {
                        throw new Exception("ShortTermRefPicSet: num_negative_pics > sps_max_dec_pic_buffering_minus1");
                    }

                    // Negative deltas come first, each a delta-minus-1 code followed by a one-bit
                    // used flag. The positive list follows in the same pattern, so the order of
                    // these two loops matters.
                    refSet.delta_poc_s0_minus1 = new uint[(int)refSet.num_negative_pics];
                    refSet.used_by_curr_pic_s0_flag = new byte[(int)refSet.num_negative_pics];
                    for (int i = 0; i < refSet.num_negative_pics; i++)
                    {
                        refSet.delta_poc_s0_minus1[i] = bs.getGolombU();
                        refSet.used_by_curr_pic_s0_flag[i] = (byte)bs.getBits(1);
                    }

                    refSet.delta_poc_s1_minus1 = new uint[(int)refSet.num_positive_pics];
                    refSet.used_by_curr_pic_s1_flag = new byte[(int)refSet.num_positive_pics];
                    for (int i = 0; i < refSet.num_positive_pics; i++)
                    {
                        refSet.delta_poc_s1_minus1[i] = bs.getGolombU();
                        refSet.used_by_curr_pic_s1_flag[i] = (byte)bs.getBits(1);
                    }
                }
            }
            return refSet;
        }



        //Annex E.2.1 - VUI parameters syntax
        private VuiParameters processVuiParameters(int sps_max_sub_layers_minus1, CQBitstreamReader bs)
        {
            var vuiParameters = new VuiParameters();

            // Aspect ratio fields start at 0 and are overwritten only when present. The explicit
            // 16-bit SAR width and height follow only when aspect_ratio_idc is 255.
            vuiParameters.aspect_ratio_idc = 0;
            vuiParameters.sar_width = 0;
            vuiParameters.sar_height = 0;

            vuiParameters.aspect_ratio_info_present_flag = (byte)bs.getBits(1);
            if (vuiParameters.aspect_ratio_info_present_flag > 0)
            {
                vuiParameters.aspect_ratio_idc = (byte)bs.getBits(8);
                if (vuiParameters.aspect_ratio_idc == 255)
                {
                    vuiParameters.sar_width = (ushort)bs.getBits(16);
                    vuiParameters.sar_height = (ushort)bs.getBits(16);
                }
            }

            // overscan_appropriate_flag is read only when the info flag is set and is not assigned
            // otherwise.
            vuiParameters.overscan_info_present_flag = (byte)bs.getBits(1);
            if (vuiParameters.overscan_info_present_flag > 0)
            {
                //if( overscan_info_present_flag ) 
                vuiParameters.overscan_appropriate_flag = (byte)bs.getBits(1);
            }

            // Fallback values kept when the video signal type block is absent. The three colour
            // fields also keep theirs when the block is present but its colour description flag is
            // 0.
            vuiParameters.video_format = 5;
            vuiParameters.video_full_range_flag = 0;
            vuiParameters.colour_primaries = 2;
            vuiParameters.transfer_characteristics = 2; //unspecified
            vuiParameters.matrix_coeffs = 2; //unspecified
            vuiParameters.video_signal_type_present_flag = (byte)bs.getBits(1);
            if (vuiParameters.video_signal_type_present_flag > 0)
            {
                vuiParameters.video_format = (byte)bs.getBits(3);
                vuiParameters.video_full_range_flag = (byte)bs.getBits(1);
                vuiParameters.colour_description_present_flag = (byte)bs.getBits(1);
                if (vuiParameters.colour_description_present_flag > 0)
                {
                    vuiParameters.colour_primaries = (byte)bs.getBits(8);
                    vuiParameters.transfer_characteristics = (byte)bs.getBits(8);
                    vuiParameters.matrix_coeffs = (byte)bs.getBits(8);
                }
            }
            // Both chroma location types default to 0 and are replaced by two Exp-Golomb values
            // only when their presence flag is set.
            vuiParameters.chroma_sample_loc_type_top_field = 0;
            vuiParameters.chroma_sample_loc_type_bottom_field = 0;
            vuiParameters.chroma_loc_info_present_flag = (byte)bs.getBits(1);
            if (vuiParameters.chroma_loc_info_present_flag > 0)
            {
                vuiParameters.chroma_sample_loc_type_top_field = bs.getGolombU();
                vuiParameters.chroma_sample_loc_type_bottom_field = bs.getGolombU();
            }

            vuiParameters.neutral_chroma_indication_flag = (byte)bs.getBits(1);

            // Three single-bit flags in a row. Only the display window flag leads to further
            // reads.
            vuiParameters.field_seq_flag = (byte)bs.getBits(1);
            vuiParameters.frame_field_info_present_flag = (byte)bs.getBits(1);
            vuiParameters.default_display_window_flag = (byte)bs.getBits(1);
            // Display window offsets start at 0 and are replaced by four Exp-Golomb values only
            // when default_display_window_flag is set.
            vuiParameters.def_disp_win_left_offset = 0;
            vuiParameters.def_disp_win_right_offset = 0;
            vuiParameters.def_disp_win_right_offset = 0;
            vuiParameters.def_disp_win_bottom_offset = 0;
            if (vuiParameters.default_display_window_flag > 0)
            {
                vuiParameters.def_disp_win_left_offset = bs.getGolombU();
                vuiParameters.def_disp_win_right_offset = bs.getGolombU();
                vuiParameters.def_disp_win_top_offset = bs.getGolombU();
                vuiParameters.def_disp_win_bottom_offset = bs.getGolombU();
            }

            vuiParameters.vui_timing_info_present_flag = (byte)bs.getBits(1);
            if (vuiParameters.vui_timing_info_present_flag > 0)
            {
                // Timing uses two full 32-bit reads. The POC tick count and the HRD block can only
                // appear inside this timing block.
                vuiParameters.vui_num_units_in_tick = bs.getBits(32);
                vuiParameters.vui_time_scale = bs.getBits(32);
                vuiParameters.vui_poc_proportional_to_timing_flag = (byte)bs.getBits(1);
                if (vuiParameters.vui_poc_proportional_to_timing_flag > 0)
                {
                    vuiParameters.vui_num_ticks_poc_diff_one_minus1 = bs.getGolombU();
                }
                vuiParameters.vui_hrd_parameters_present_flag = (byte)bs.getBits(1);
                if (vuiParameters.vui_hrd_parameters_present_flag > 0)
                {
                    // The HRD block inside the VUI always carries its common part, hence the
                    // literal 1 for commonInfPresentFlag.
                    vuiParameters.hrd_parameters = processHrdParameters(1, sps_max_sub_layers_minus1, bs);
                }
            }

            // Last VUI group. Three flags are followed by five Exp-Golomb limits, and the SPS
            // extension flag is read after it returns.
            vuiParameters.bitstream_restriction_flag = (byte)bs.getBits(1);
            if (vuiParameters.bitstream_restriction_flag > 0)
            {
                vuiParameters.tiles_fixed_structure_flag = (byte)bs.getBits(1);
                vuiParameters.motion_vectors_over_pic_boundaries_flag = (byte)bs.getBits(1);
                vuiParameters.restricted_ref_pic_lists_flag = (byte)bs.getBits(1);
                vuiParameters.min_spatial_segmentation_idc = bs.getGolombU();
                vuiParameters.max_bytes_per_pic_denom = bs.getGolombU();
                vuiParameters.max_bits_per_min_cu_denom = bs.getGolombU();
                vuiParameters.log2_max_mv_length_horizontal = bs.getGolombU();
                vuiParameters.log2_max_mv_length_vertical = bs.getGolombU();
            }
            return vuiParameters;
        }


        // 7.3.4 Scaling list data syntax
        // 7.4.5 Scaling list data semantics
        private ScalingListData processScalingListData(CQBitstreamReader bs)
        {
            // Arrays are jagged by size class. Sizes 0 to 2 hold six matrices each and size 3
            // holds two. DC coefficients exist only for sizes 2 and 3, stored at index sizeId - 2.
            var scalingListData = new ScalingListData();

            scalingListData.scaling_list_pred_mode_flag = new byte[4][];
            scalingListData.scaling_list_pred_matrix_id_delta = new uint[4][];
            scalingListData.scaling_list_dc_coef_minus8 = new uint[2][];
            scalingListData.scaling_list_delta_coef = new uint[4][][];
            for (int sizeId = 0; sizeId < 4; sizeId++)
            {
                // For larger TUs, only matrixID 0 and 3 are used (luma/chroma)  eq 7-40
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

                // The bound follows the allocation above: two matrices for size 3, six for the
                // others.
                for (int matrixId = 0; matrixId < (sizeId == 3 ? 2 : 6); matrixId++)
                {
                    scalingListData.scaling_list_pred_mode_flag[sizeId][matrixId] = (byte)bs.getBits(1);
                    // Flag 0 means the matrix is taken from another one named by a delta code, and
                    // its coefficient array stays null. Flag 1 means it is coded explicitly as
                    // coefficient deltas, preceded by a DC value for the larger sizes.
                    if (scalingListData.scaling_list_pred_mode_flag[sizeId][matrixId] == 0)
                        scalingListData.scaling_list_pred_matrix_id_delta[sizeId][matrixId] = bs.getGolombU();
                    else
                    {
                        // coefNum is capped at 64. sizeId 0 gives 1 << 4 = 16, sizeId 1 gives 1 <<
                        // 6 = 64, sizeId 2 gives 1 << 8 = 256 which is capped to 64, and sizeId 3
                        // also ends at 64.
                        var coefNum = Math.Min(64, (1 << (4 + (sizeId << 1)))); //# eq 7-42
                        if (sizeId > 1)
                        {
                            scalingListData.scaling_list_dc_coef_minus8[sizeId - 2][matrixId] = (uint)bs.getGolombS();
                        }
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

        // 7.3.2.1.1 General video parameter set RBSP syntax
        //NAL type 32 video_parameter_set_rbsp()   
        // 7.4.3.1 Video parameter set RBSP semantics

        private void ParseVPS(CQBitstreamReader bs)
        {
            // Fixed header: a 4-bit id, 2 reserved bits, a 6-bit layer count, a 3-bit sub-layer
            // count, the temporal nesting flag and 16 reserved bits. The reserved values are read
            // only to move the reader on and are then dropped.
            VPS.vps_video_parameter_set_id = (byte)bs.getBits(4);
            byte vps_reserved_three_2bits = (byte)bs.getBits(2);
            VPS.vps_max_layers_minus1 = (byte)bs.getBits(6);
            VPS.vps_max_sub_layers_minus1 = (byte)bs.getBits(3);
            VPS.vps_temporal_id_nesting_flag = (byte)bs.getBits(1);
            ushort vps_reserved_ffff_16bits = (ushort)bs.getBits(16);

            // The 3-bit sub-layer count just read sizes the sub-layer part of the
            // profile/tier/level block.
            VPS.profile_tier_level = Parse_ProfileTierLevel(VPS.vps_max_sub_layers_minus1, bs);

            VPS.vps_sub_layer_ordering_info_present_flag = (byte)bs.getBits(1);
            // Same layout as the SPS ordering arrays. With the ordering flag at 0 only the slot at
            // the top sub-layer index is read and the others stay 0.
            VPS.vps_max_dec_pic_buffering_minus1 = new uint[VPS.vps_max_sub_layers_minus1 + 1];
            VPS.vps_max_num_reorder_pics = new uint[VPS.vps_max_sub_layers_minus1 + 1];
            VPS.vps_max_latency_increase_plus1 = new uint[VPS.vps_max_sub_layers_minus1 + 1];
            for (int i = (VPS.vps_sub_layer_ordering_info_present_flag > 0) ? 0 : VPS.vps_max_sub_layers_minus1; i <= VPS.vps_max_sub_layers_minus1; i++)
            {
                VPS.vps_max_dec_pic_buffering_minus1[i] = bs.getGolombU();
                VPS.vps_max_num_reorder_pics[i] = bs.getGolombU();
                VPS.vps_max_latency_increase_plus1[i] = bs.getGolombU();
            }

            VPS.vps_max_layer_id = (byte)bs.getBits(6); //0..63
            VPS.vps_num_layer_sets_minus1 = bs.getGolombU();    //0..1023
            // The count is capped at 1023 before the outer array is allocated, which keeps that
            // array at 1024 entries at most.
            if (VPS.vps_num_layer_sets_minus1 > 1023)
            {
                throw new Exception("VPS: vps_num_layer_sets_minus1 > 1023");
            }
            // Index 0 is left null because the loop starts at 1. Each later layer set reads
            // vps_max_layer_id + 1 one-bit flags, so vps_max_layer_id 2 gives three flags per set.
            VPS.layer_id_included_flag = new byte[(int)VPS.vps_num_layer_sets_minus1 + 1][];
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
                // The HRD count may not exceed the number of layer sets, vps_num_layer_sets_minus1
                // + 1.
                VPS.vps_num_hrd_parameters = bs.getGolombU();
                if (VPS.vps_num_hrd_parameters > VPS.vps_num_layer_sets_minus1 + 1)
                {
                    throw new Exception("VPS: vps_num_hrd_parameters > vps_num_layer_sets_minus1 + 1");
                }
                if (VPS.vps_num_hrd_parameters != 0)
                {
                    VPS.hrd_layer_set_idx = new uint[(int)VPS.vps_num_hrd_parameters];
                    VPS.cprms_present_flag = new byte[(int)VPS.vps_num_hrd_parameters];
                    // The first HRD entry always has its common parameters present. Later entries
                    // read this flag from the stream before their HRD block.
                    VPS.cprms_present_flag[0] = 1;
                    for (int i = 0; i < VPS.vps_num_hrd_parameters; i++)
                    {
                        VPS.hrd_layer_set_idx[i] = bs.getGolombU();
                        if (i > 0)
                        {
                            VPS.cprms_present_flag[i] = (byte)bs.getBits(1);
                        }
                        // For each entry, the layer set index, the optional flag and the HRD block
                        // are read one after another, so these reads interleave entry by entry.
                        VPS.hrd_parameters.Add(processHrdParameters(VPS.cprms_present_flag[i], VPS.vps_max_sub_layers_minus1, bs));
                    }
                }
            }

            // Parsing ends at the extension flag; any VPS extension data after it is left unread.
            VPS.vps_extension_flag = (byte)bs.getBits(1);
        }

        private HrdParameters processHrdParameters(byte commonInfPresentFlag, int maxNumSubLayersMinus1, CQBitstreamReader bs)
        {
            // Reads one HRD block. When commonInfPresentFlag is 0 the common part is skipped and
            // the NAL and VCL presence flags stay 0, so no sub-layer HRD data is read for this
            // block.
            var hrdParameters = new HrdParameters();

            hrdParameters.nal_hrd_parameters_present_flag = 0;
            hrdParameters.vcl_hrd_parameters_present_flag = 0;

            hrdParameters.sub_pic_hrd_params_present_flag = 0;
            hrdParameters.sub_pic_cpb_params_in_pic_timing_sei_flag = 0;

            if (commonInfPresentFlag > 0)
            {
                hrdParameters.nal_hrd_parameters_present_flag = (byte)bs.getBits(1);
                hrdParameters.vcl_hrd_parameters_present_flag = (byte)bs.getBits(1);
                // The sub-picture, scale and length fields exist only when at least one of the NAL
                // or VCL flags is set.
                if (hrdParameters.nal_hrd_parameters_present_flag>0 || hrdParameters.vcl_hrd_parameters_present_flag>0)
                {
                    hrdParameters.sub_pic_hrd_params_present_flag = (byte)bs.getBits(1);
                    if (hrdParameters.sub_pic_hrd_params_present_flag>0)
                    {
                        hrdParameters.tick_divisor_minus2 = (byte)bs.getBits(8);
                        hrdParameters.du_cpb_removal_delay_increment_length_minus1 = (byte)bs.getBits(5);
                        hrdParameters.sub_pic_cpb_params_in_pic_timing_sei_flag = (byte)bs.getBits(1);
                        hrdParameters.dpb_output_delay_du_length_minus1 = (byte)bs.getBits(5);
                    }

                    hrdParameters.bit_rate_scale = (byte)bs.getBits(4);
                    hrdParameters.cpb_size_scale = (byte)bs.getBits(4);
                    // cpb_size_du_scale is only present alongside sub-picture HRD parameters.
                    if (hrdParameters.sub_pic_hrd_params_present_flag>0)
                        hrdParameters.cpb_size_du_scale = (byte)bs.getBits(4);

                    hrdParameters.initial_cpb_removal_delay_length_minus1 = (byte)bs.getBits(5);
                    hrdParameters.au_cpb_removal_delay_length_minus1 = (byte)bs.getBits(5);
                    hrdParameters.dpb_output_delay_length_minus1 = (byte)bs.getBits(5);
                }
            }

            // Per-sub-layer arrays get maxNumSubLayersMinus1 + 1 slots and start at 0. That
            // default matters below, where unread flags and counts steer later reads.
            hrdParameters.fixed_pic_rate_general_flag = new byte[maxNumSubLayersMinus1 + 1];
            hrdParameters.fixed_pic_rate_within_cvs_flag = new byte[maxNumSubLayersMinus1 + 1];
            hrdParameters.elemental_duration_in_tc_minus1 = new uint[maxNumSubLayersMinus1 + 1];
            hrdParameters.low_delay_hrd_flag = new byte[maxNumSubLayersMinus1 + 1];
            hrdParameters.cpb_cnt_minus1 = new uint[maxNumSubLayersMinus1 + 1];

            // The NAL and VCL sub-layer arrays are allocated only when their presence flag is set
            // and stay null otherwise.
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
                // A set general flag forces the within-CVS flag to 1 without reading it; only a
                // cleared general flag reads it from the stream.
                if (hrdParameters.fixed_pic_rate_general_flag[i]>0)
                    hrdParameters.fixed_pic_rate_within_cvs_flag[i] = 1;

                if (hrdParameters.fixed_pic_rate_general_flag[i] == 0)
                    hrdParameters.fixed_pic_rate_within_cvs_flag[i] = (byte)bs.getBits(1);

                // With a fixed rate the duration is read and low_delay_hrd_flag stays 0, so
                // cpb_cnt_minus1 is read next. Without it, low_delay_hrd_flag is read, and a value
                // of 1 leaves cpb_cnt_minus1 at 0.
                if (hrdParameters.fixed_pic_rate_within_cvs_flag[i]>0 )
                    hrdParameters.elemental_duration_in_tc_minus1[i] = bs.getGolombU();
                else
                    hrdParameters.low_delay_hrd_flag[i] = (byte)bs.getBits(1);

                if (hrdParameters.low_delay_hrd_flag[i] == 0)
                    hrdParameters.cpb_cnt_minus1[i] = bs.getGolombU();

                // Caps cpb_cnt_minus1 at 31, so each sub-layer block below holds at most 32
                // entries.
                if (hrdParameters.cpb_cnt_minus1[i] > 31)
                {
                    throw new Exception("HrdParameters: cpb_cnt_minus1 > 31");
                }

                // NAL sub-layer data is read before VCL data for the same sub-layer, and both use
                // that sub-layer's CPB count.
                if (hrdParameters.nal_hrd_parameters_present_flag > 0)
                    hrdParameters.nal_sub_layer_hrd_parameters[i] = processSubLayerHrdParameters(hrdParameters.sub_pic_hrd_params_present_flag, hrdParameters.cpb_cnt_minus1[i], bs);

                if (hrdParameters.vcl_hrd_parameters_present_flag > 0)
                    hrdParameters.vcl_sub_layer_hrd_parameters[i] = processSubLayerHrdParameters(hrdParameters.sub_pic_hrd_params_present_flag, hrdParameters.cpb_cnt_minus1[i], bs);
            }
            return hrdParameters;
        }

        private SubLayerHrdParameters processSubLayerHrdParameters(byte sub_pic_hrd_params_present_flag,uint CpbCnt, CQBitstreamReader bs)
        {
            // Reads CpbCnt + 1 entries, so cpb_cnt_minus1 0 gives one. The DU arrays are always
            // allocated but only filled when sub-picture HRD parameters are present, and stay 0
            // otherwise.
            var subHrd = new SubLayerHrdParameters();
            subHrd.bit_rate_value_minus1 = new uint[(int)CpbCnt + 1];
            subHrd.cpb_size_value_minus1 = new uint[(int)CpbCnt + 1];
            subHrd.cpb_size_du_value_minus1 = new uint[(int)CpbCnt + 1];
            subHrd.bit_rate_du_value_minus1 = new uint[(int)CpbCnt + 1];
            subHrd.cbr_flag = new byte[(int)CpbCnt + 1];

            for (int i = 0; i <= CpbCnt; i++)
            {
                subHrd.bit_rate_value_minus1[i] = bs.getGolombU();
                subHrd.cpb_size_value_minus1[i] = bs.getGolombU();
                if (sub_pic_hrd_params_present_flag > 0)
                {
                    subHrd.cpb_size_du_value_minus1[i] = bs.getGolombU();
                    subHrd.bit_rate_du_value_minus1[i] = bs.getGolombU();
                }
                subHrd.cbr_flag[i] = (byte)bs.getBits(1);
            }

            return subHrd;
        }

        // 7.3.3 Profile, tier and level syntax
        // 7.4.4 Profile, tier and level semantics
        public ProfileTierLevel Parse_ProfileTierLevel(byte max_sub_layers_minus1, CQBitstreamReader bs)
        {
            // The general part is fixed at 2 + 1 + 5 + 32 + 4 + 44 + 8 = 96 bits. The 44 reserved
            // bits are consumed as 32 + 12 and dropped.
            var profileTierLevel = new ProfileTierLevel();

            profileTierLevel.general_profile_space = (byte)bs.getBits(2);
            profileTierLevel.general_tier_flag = (byte)bs.getBits(1);
            profileTierLevel.general_profile_idc = (byte)bs.getBits(5);
            for (int j = 0; j < 32; j++)
            {
                profileTierLevel.general_profile_compatibility_flag[j] = (byte)bs.getBits(1);
            }
            profileTierLevel.general_progressive_source_flag = (byte)bs.getBits(1);
            profileTierLevel.general_interlaced_source_flag = (byte)bs.getBits(1);
            profileTierLevel.general_non_packed_constraint_flag = (byte)bs.getBits(1);
            profileTierLevel.general_frame_only_constraint_flag = (byte)bs.getBits(1);
            uint general_reserved_zero_44bits = bs.getBits(32);
            ushort general_reserved_zero_44bits1 = (ushort)bs.getBits(12);

            profileTierLevel.general_level_idc = (byte)bs.getBits(8);

            // Sub-layer arrays have max_sub_layers_minus1 slots, with no +1. A value of 0 leaves
            // them empty and skips every loop below.
            profileTierLevel.sub_layer_profile_present_flag = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_level_present_flag = new byte[max_sub_layers_minus1];

            for (int i = 0; i < max_sub_layers_minus1; i++)
            {
                profileTierLevel.sub_layer_profile_present_flag[i] = (byte)bs.getBits(1);
                profileTierLevel.sub_layer_level_present_flag[i] = (byte)bs.getBits(1);
            }

            // When sub-layers exist, 2 reserved bits are skipped for each index from
            // max_sub_layers_minus1 up to 7, filling the flag pairs out to 16 bits. For example
            // max_sub_layers_minus1 = 2 reads 2 flag pairs (4 bits) and then 6 reserved pairs (12
            // bits).
            if (max_sub_layers_minus1 > 0)
            {
                for (int i = max_sub_layers_minus1; i < 8; i++)
                {
                    bs.getBits(2); //sub_layer_reserved_zero_2bits[ i ] all 0
                }
            }


            profileTierLevel.sub_layer_profile_space = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_tier_flag = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_profile_idc = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_profile_compatibility_flag = new byte[max_sub_layers_minus1][];
            profileTierLevel.sub_layer_progressive_source_flag = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_interlaced_source_flag = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_non_packed_constraint_flag = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_frame_only_constraint_flag = new byte[max_sub_layers_minus1];
            profileTierLevel.sub_layer_level_idc = new byte[max_sub_layers_minus1];

            // A sub-layer with its profile flag set adds 2 + 1 + 5 + 32 + 4 + 44 = 88 bits. Its
            // compatibility array is only created in that case and stays null when the flag is 0.
            for (int i = 0; i < max_sub_layers_minus1; i++)
            {
                if (profileTierLevel.sub_layer_profile_present_flag[i] > 0)
                {
                    profileTierLevel.sub_layer_profile_space[i] = (byte)bs.getBits(2);
                    profileTierLevel.sub_layer_tier_flag[i] = (byte)bs.getBits(1);
                    profileTierLevel.sub_layer_profile_idc[i] = (byte)bs.getBits(5);
                    profileTierLevel.sub_layer_profile_compatibility_flag[i] = new byte[32];
                    for (int j = 0; j < 32; j++)
                    {
                        profileTierLevel.sub_layer_profile_compatibility_flag[i][j] = (byte)bs.getBits(1);
                    }
                    profileTierLevel.sub_layer_progressive_source_flag[i] = (byte)bs.getBits(1);
                    profileTierLevel.sub_layer_interlaced_source_flag[i] = (byte)bs.getBits(1);
                    profileTierLevel.sub_layer_non_packed_constraint_flag[i] = (byte)bs.getBits(1);
                    profileTierLevel.sub_layer_frame_only_constraint_flag[i] = (byte)bs.getBits(1);
                    // The 44 reserved bits are consumed as 32 + 12 bits, as in the general part.
                    bs.getBits(32);
                    bs.getBits(12);
                }

                if (profileTierLevel.sub_layer_level_present_flag[i] > 0)
                {
                    profileTierLevel.sub_layer_level_idc[i] = (byte)bs.getBits(8);
                }
                else
                {
                    // A sub-layer without a coded level gets 1 instead of being left at 0.
                    profileTierLevel.sub_layer_level_idc[i] = 1; //unknown
                }
            }
            return profileTierLevel;
        }
    }

}
