/*
 * Event data for stream state changes: the abstract args expose an IChangedState giving ItemId,
 * Mrl and a StreamingServerStates value.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class StreamingStateChangedEventArgs : CancelEventArgs
    {
        public abstract IChangedState ChangedState { get; }
    }

    public interface IChangedState
    {
        string ItemId { get; }
        string Mrl { get; }
        StreamingServerStates State { get; }
    }

    [FlagsAttribute]
    public enum StreamingServerStates
    {
        /// <summary>
        /// Values run consecutively in declaration order, from NothingSpecial = 0 through Error =
        /// 9.
        /// </summary>
        NothingSpecial = 0, Opening, Buffering, Playing, Paused,
        Stopped, Forward, Backward, Ended, Error
    };
}
