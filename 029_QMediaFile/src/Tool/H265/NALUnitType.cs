namespace QMediaFile.Tool.H265
{
    /// <summary>
    /// H.265 NAL unit types (Table 7-1) that the parameter-set parsers tell apart.
    /// </summary>
    public enum NALUnitType
    {
        NAL_VPS = 32,
        NAL_SPS = 33,
        NAL_PPS = 34,
    }
}
