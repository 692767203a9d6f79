namespace MelbeTra.NVR.AddIn
{
    //
    // 摘要:
    //     This parameter can be set in the applicable session openning @string function. 
    //     Specifies the chain used to "encapsulate" the elementary streams (mux-ing).
    //
    // 参数:
    //   TS:
    //     MPEG 2 Transport Stream (default)
    //
    //   PS:
    //     MPEG 2 Program Stream (extensions: .mpg, .mpeg, .ps)
    //
    //   MP4:
    //     MP4/MPEG 4 (extensions: .mp4, .mov)
    public enum VideoOutputMux
    {
        /// <summary>
        /// TS comes first, so it is 0 and the default value; reordering these members changes their
        /// underlying integer values.
        /// </summary>
        TS, PS, MP4
    }
}
