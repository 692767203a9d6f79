using System;

namespace MelbeTra.NVR.AddIn.Controller
{
    /// <summary>
    /// 摘要:
    ///     Vlm Command Type.
    ///
    /// 参数:
    ///   New:
    ///     Create a new broadcast
    ///
    ///   Setup:
    ///     Setup a VOD media
    ///
    ///   Show:
    ///     Show media information
    ///
    ///   Del:
    ///     Delete a broadcast
    ///
    ///   Control:
    ///     Start, stop or pause a broadcast
    ///
    ///   Save:
    ///     Save the current configuration to a file
    ///
    ///   Load:
    ///     Load a configuration file, replacing the current configuration
    ///
    ///   Schedule:
    ///     Schedule stream manipulation commands. this command is equivalent to adding
    ///     "time" and "append" instead of the command name for and controlling broadcasts.
    /// </summary>
    public enum VlmCommand
    {
        /// <summary>
        /// 摘要:
        ///     Create a new broadcast.
        /// </summary>
        New,

        /// <summary>
        /// 摘要:
        ///     Setup a VOD media.
        /// </summary>
        Setup,

        /// <summary>
        /// 摘要:
        ///     Show media information.
        /// </summary>
        Show,

        /// <summary>
        /// 摘要:
        ///     Delete a broadcast.
        /// </summary>
        Del,

        /// <summary>
        /// 摘要:
        ///     Start, stop or pause a broadcast.
        /// </summary>
        Control,

        /// <summary>
        /// 摘要:
        ///     Save the current configuration to a file.
        /// </summary>
        Save,

        /// <summary>
        /// 摘要:
        ///     Load a configuration file, replacing the current configuration.
        /// </summary>
        Load,

        /// <summary>
        /// 摘要:
        ///     Schedule stream manipulation commands. this command is equivalent to adding
        ///     "time" and "append" instead of the command name for and controlling broadcasts.
        /// </summary>
        Schedule
    }
}
