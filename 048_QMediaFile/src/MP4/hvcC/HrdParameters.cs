/*
 * Two plain classes hold HRD parameter values for an hvcC box. Neither class parses, checks or
 * fills anything, so the code that assigns them decides every value and every array length.
 */
namespace QMediaFile.MP4.hvcC
{
    public class HrdParameters
    {
        public byte nal_hrd_parameters_present_flag { get; set;}
        public byte vcl_hrd_parameters_present_flag { get; set;}
        public byte sub_pic_hrd_params_present_flag { get; set;}
        public byte tick_divisor_minus2 { get; set;}
        public byte du_cpb_removal_delay_increment_length_minus1 { get; set;}
        public byte sub_pic_cpb_params_in_pic_timing_sei_flag { get; set;}
        public byte dpb_output_delay_du_length_minus1 { get; set;}
        public byte bit_rate_scale { get; set;}
        public byte cpb_size_scale { get; set;}
        public byte cpb_size_du_scale { get; set;}
        public byte initial_cpb_removal_delay_length_minus1 { get; set;}
        public byte au_cpb_removal_delay_length_minus1 { get; set;}
        public byte dpb_output_delay_length_minus1 { get; set;}
        /// <summary>
        /// No property has an initializer, so these arrays stay null until they are assigned, and
        /// callers must set them before indexing.
        /// </summary>
        public byte[] fixed_pic_rate_general_flag { get; set;}
        public byte[] fixed_pic_rate_within_cvs_flag { get; set;}
        /// <summary>
        /// Fields ending in minus1 keep the stored value, which is one below what it describes.
        /// Nothing here adds the one back.
        /// </summary>
        public uint[] elemental_duration_in_tc_minus1 { get; set;}
        public byte[] low_delay_hrd_flag { get; set;}
        public uint[] cpb_cnt_minus1 { get; set;}
        public SubLayerHrdParameters[] nal_sub_layer_hrd_parameters { get; set; }
        public SubLayerHrdParameters[] vcl_sub_layer_hrd_parameters { get; set; }
    }
    public class SubLayerHrdParameters
    {
        /// <summary>
        /// Unlike HrdParameters, this class uses public fields instead of properties, and each
        /// array is also null until it is assigned.
        /// </summary>
        public uint[] bit_rate_value_minus1;
        public uint[] cpb_size_value_minus1;
        public uint[] cpb_size_du_value_minus1;
        public uint[] bit_rate_du_value_minus1;
        public byte[] cbr_flag;
       
    }
}
