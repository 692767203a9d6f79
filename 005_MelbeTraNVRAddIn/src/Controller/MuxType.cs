using System;

namespace MelbeTra.NVR.AddIn.Controller
{
    /// <summary>
    /// 摘要:
    ///     VOD support Video Codec Type.
    ///
    /// 参数:
    ///   TS:
    ///     MPEG 2 Transport Stream (default).
    ///
    ///   PS:
    ///     MPEG 2 Program Stream (extensions: .mpg, .mpeg, .ps).
    /// </summary>
    public enum MuxType
    {
        /// <summary>
        /// 摘要:
        ///     MPEG 2 Transport Stream (default).
        /// </summary>
        TS,

        /// <summary>
        /// 摘要:
        ///     MPEG 2 Program Stream (extensions: .mpg, .mpeg, .ps).
        /// </summary>
        PS
    }
}
