/*
 * Holds jagged arrays of scaling-list values with no logic of its own; the code that fills it sets
 * every array's shape.
 */
namespace QMediaFile.MP4.hvcC
{
    public class ScalingListData
    {
        public byte[][] scaling_list_pred_mode_flag;
        public uint[][] scaling_list_pred_matrix_id_delta;
        public uint[][] scaling_list_dc_coef_minus8;
        public uint[][][] scaling_list_delta_coef;
    }
}
