namespace MelbeTra.NVR.AddIn.Controller
{
    /// <summary>
    /// 摘要:
    ///     Playing Status.
    ///
    /// 参数:
    ///   Playing:
    ///     Playing.
    ///
    ///   Stopped:
    ///     Stopped.
    ///
    ///   End:
    ///     End.
    /// </summary>
    public enum InstanceState
    {
        /// <summary>
        /// 摘要:
        ///     Unknow.
        /// </summary>
        Unknow,

        /// <summary>
        /// 摘要:
        ///     Playing.
        /// </summary>
        Playing,

        /// <summary>
        /// 摘要:
        ///     Stopped.
        /// </summary>
        Stopped,

        /// <summary>
        /// 摘要:
        ///     End.
        /// </summary>
        End
    }
}
