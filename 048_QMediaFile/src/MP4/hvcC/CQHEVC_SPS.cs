/*
 * Plain data holders for a decoded H.265 sequence parameter set. CQHEVC_SPS keeps each syntax
 * element under its standard name and points to a ShortTermRefPicSet list and a VuiParameters
 * object, which in turn holds an HrdParameters object. None of these types parse or check
 * anything, so whoever fills them must follow the standard's conditions; a field whose presence
 * flag is 0 keeps its default. Elements ending in _minus1, _minus2, _minus3, _minus4 or _minus8
 * hold the coded value, not the real one.
 */
using System.Collections.Generic;

namespace QMediaFile.MP4.hvcC
{
    /// <summary>
    /// H.265 sequence parameter set (7.3.2.2.1), the fields in syntax order as CQH265_ExtraData and
    /// CQMP4Box_HvcCInfo read them. Arrays and child structures stay null until the reader sets them.
    /// </summary>
    public class CQHEVC_SPS
    {
        public byte sps_video_parameter_set_id { get; set; }
        /// <summary>
        /// The number of temporal sub-layers is this value plus one (0 to 6 per the standard),
        /// which sizes the per-sub-layer arrays below.
        /// </summary>
        public byte sps_max_sub_layers_minus1 { get; set; }
        public byte sps_temporal_id_nesting_flag { get; set; }
        public ProfileTierLevel profile_tier_level { get; set; }
        public uint sps_seq_parameter_set_id { get; set; }
        /// <summary>
        /// 0 is monochrome, 1 is 4:2:0, 2 is 4:2:2 and 3 is 4:4:4; separate_colour_plane_flag is
        /// coded only when this is 3.
        /// </summary>
        public uint chroma_format_idc { get; set; }
        public byte separate_colour_plane_flag { get; set; }
        /// <summary>
        /// This is the coded size, which may be larger than the shown picture. For example,
        /// 1920x1088 with 4:2:0 and conf_win_bottom_offset 4 gives 1088 - 2*4 = 1080 visible rows.
        /// </summary>
        public uint pic_width_in_luma_samples { get; set; }
        public uint pic_height_in_luma_samples { get; set; }
        public byte conformance_window_flag { get; set; }
        /// <summary>
        /// The offsets are in chroma sample units: each is multiplied by 2 in both directions for
        /// 4:2:0 and by 1 for 4:4:4. They are only coded when conformance_window_flag is 1.
        /// </summary>
        public uint conf_win_left_offset { get; set; }
        public uint conf_win_right_offset { get; set; }
        public uint conf_win_top_offset { get; set; }
        public uint conf_win_bottom_offset { get; set; }
        public uint bit_depth_luma_minus8 { get; set; }
        public uint bit_depth_chroma_minus8 { get; set; }
        public uint log2_max_pic_order_cnt_lsb_minus4 { get; set; }
        /// <summary>
        /// When this is 0, the standard codes the three arrays below only for the highest
        /// sub-layer, so the lower entries are not coded.
        /// </summary>
        public byte sps_sub_layer_ordering_info_present_flag { get; set; }
        public uint[] sps_max_dec_pic_buffering_minus1 { get; set; }
        public uint[] sps_max_num_reorder_pics { get; set; }
        public uint[] sps_max_latency_increase { get; set; }
        /// <summary>
        /// The minimum coding block is 1 &lt;&lt; (value + 3), and the largest block (CTB) is that
        /// size shifted left by the diff. For example, 0 and 3 give 8 and 64.
        /// </summary>
        public uint log2_min_luma_coding_block_size_minus3 { get; set; }
        public uint log2_diff_max_min_luma_coding_block_size { get; set; }
        public uint log2_min_transform_block_size_minus2 { get; set; }
        public uint log2_diff_max_min_transform_block_size { get; set; }
        public uint max_transform_hierarchy_depth_inter { get; set; }
        public uint max_transform_hierarchy_depth_intra { get; set; }
        public byte scaling_list_enabled_flag { get; set; }
        public byte sps_scaling_list_data_present_flag { get; set; }
        public ScalingListData scaling_list_data { get; set; }
        public byte amp_enabled_flag { get; set; }
        public byte sample_adaptive_offset_enabled_flag { get; set; }
        public byte pcm_enabled_flag { get; set; }
        /// <summary>
        /// These PCM fields and the three after them are coded only when pcm_enabled_flag is 1.
        /// </summary>
        public byte pcm_sample_bit_depth_luma_minus1 { get; set; }
        public byte pcm_sample_bit_depth_chroma_minus1 { get; set; }
        public uint log2_min_pcm_luma_coding_block_size_minus3 { get; set; }
        public uint log2_diff_max_min_pcm_luma_coding_block_size { get; set; }
        public byte pcm_loop_filter_disabled_flag { get; set; }
        /// <summary>
        /// The count of entries expected in short_term_ref_pic_set, from 0 to 64 per the standard.
        /// </summary>
        public uint num_short_term_ref_pic_sets { get; set; }
        public List<ShortTermRefPicSet> short_term_ref_pic_set { get; set; }
        public byte long_term_ref_pics_present_flag { get; set; }
        /// <summary>
        /// Sets the length of both long-term arrays that follow; it is coded only when
        /// long_term_ref_pics_present_flag is 1.
        /// </summary>
        public uint num_long_term_ref_pics_sps { get; set; }
        public uint[] lt_ref_pic_poc_lsb_sps { get; set; }
        public byte[] used_by_curr_pic_lt_sps_flag { get; set; }
        public byte sps_temporal_mvp_enabled_flag { get; set; }
        public byte strong_intra_smoothing_enabled_flag { get; set; }
        public byte vui_parameters_present_flag { get; set; }
        public VuiParameters vui_parameters { get; set; }
        public byte sps_extension_flag { get; set; }
    }

    /// <summary>
    /// One short-term reference picture set (7.3.7). A predicted set fills the first group of
    /// fields, an explicit set the negative and positive picture lists.
    /// </summary>
    public class ShortTermRefPicSet
    {
        /// <summary>
        /// Coded only for sets after the first. When it is 1, the set is predicted from an earlier
        /// set and the explicit fields below stay unused.
        /// </summary>
        public byte inter_ref_pic_set_prediction_flag { get; set; }
        /// <summary>
        /// Coded only for a set carried in a slice header; for sets in the SPS it is inferred as 0,
        /// so the reference is the set just before.
        /// </summary>
        public uint delta_idx_minus1 { get; set; }
        public byte delta_rps_sign { get; set; }
        public uint abs_delta_rps_minus1 { get; set; }
        public byte[] used_by_curr_pic_flag { get; set; }
        public byte[] use_delta_flag { get; set; }
        /// <summary>
        /// In the explicit form these counts size the s0 arrays (pictures before the current one)
        /// and the s1 arrays (pictures after it).
        /// </summary>
        public uint num_negative_pics { get; set; }
        public uint num_positive_pics { get; set; }
        public uint[] delta_poc_s0_minus1 { get; set; }
        public byte[] used_by_curr_pic_s0_flag { get; set; }
        public uint[] delta_poc_s1_minus1 { get; set; }
        public byte[] used_by_curr_pic_s1_flag { get; set; }
    }

    /// <summary>
    /// VUI parameters of an SPS (E.2.1), including its timing and optional HRD parameters.
    /// </summary>
    public class VuiParameters
    {
        public byte aspect_ratio_info_present_flag { get; set; }
        /// <summary>
        /// A value of 255 means the sample aspect ratio is given by sar_width and sar_height
        /// instead of a table entry.
        /// </summary>
        public byte aspect_ratio_idc { get; set; }
        public ushort sar_width { get; set; }
        public ushort sar_height { get; set; }
        public byte overscan_info_present_flag { get; set; }
        public byte overscan_appropriate_flag { get; set; }
        public byte video_signal_type_present_flag { get; set; }
        public byte video_format { get; set; }
        public byte video_full_range_flag { get; set; }
        public byte colour_description_present_flag { get; set; }
        public byte colour_primaries { get; set; }
        public byte transfer_characteristics { get; set; }
        public byte matrix_coeffs { get; set; }
        public byte chroma_loc_info_present_flag { get; set; }
        public uint chroma_sample_loc_type_top_field { get; set; }
        public uint chroma_sample_loc_type_bottom_field { get; set; }
        public byte neutral_chroma_indication_flag { get; set; }
        public byte field_seq_flag { get; set; }
        public byte frame_field_info_present_flag { get; set; }
        public byte default_display_window_flag { get; set; }
        public uint def_disp_win_left_offset { get; set; }
        public uint def_disp_win_right_offset { get; set; }
        public uint def_disp_win_top_offset { get; set; }
        public uint def_disp_win_bottom_offset { get; set; }
        public byte vui_timing_info_present_flag { get; set; }
        /// <summary>
        /// One clock tick lasts vui_num_units_in_tick / vui_time_scale seconds, for example 1001 /
        /// 30000 for about 29.97 pictures per second.
        /// </summary>
        public uint vui_num_units_in_tick { get; set; }
        public uint vui_time_scale { get; set; }
        public byte vui_poc_proportional_to_timing_flag { get; set; }
        public uint vui_num_ticks_poc_diff_one_minus1 { get; set; }
        /// <summary>
        /// hrd_parameters is filled only when this is 1.
        /// </summary>
        public byte vui_hrd_parameters_present_flag { get; set; }
        public HrdParameters hrd_parameters { get; set; }
        public byte bitstream_restriction_flag { get; set; }
        public byte tiles_fixed_structure_flag { get; set; }
        public byte motion_vectors_over_pic_boundaries_flag { get; set; }
        public byte restricted_ref_pic_lists_flag { get; set; }
        public uint min_spatial_segmentation_idc { get; set; }
        public uint max_bytes_per_pic_denom { get; set; }
        public uint max_bits_per_min_cu_denom { get; set; }
        public uint log2_max_mv_length_horizontal { get; set; }
        public uint log2_max_mv_length_vertical { get; set; }
    }
}
