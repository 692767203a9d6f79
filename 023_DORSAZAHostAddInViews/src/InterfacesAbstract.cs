/*
 * Declares the abstract event argument classes used by the add-in interfaces; each exposes only
 * abstract getters, so a concrete subclass supplies the values, and each derives from
 * CancelEventArgs, inheriting a settable Cancel flag.
 */
namespace DORSAZA.HostAddInViews
{
    using System.ComponentModel;

    public abstract class InfoByUserEventArgs : CancelEventArgs
    {
        public abstract int Uid { get; }

        public abstract string Info { get; }
    }

    public abstract class OcxReadyEventArgs : CancelEventArgs
    {
        public abstract int Status { get; }
    }

    public abstract class StreamingStateChangedEventArgs : CancelEventArgs
    {
        public abstract IChangedState ChangedState { get; }
    }

    public abstract class StreamingServerExceptionEventArgs : CancelEventArgs
    {
        public abstract System.Exception ExceptionObject { get; }
    }

    public abstract class MouseEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Button, X and Y are plain ints rather than Windows Forms mouse types.
        /// </summary>
        public abstract int Button { get; }

        public abstract int X { get; }

        public abstract int Y { get; }

        public abstract int nCH { get; }
    }

    public abstract class InfoEventArgs : CancelEventArgs
    {
        public abstract string Info { get; }
    }

    public abstract class RecorderExceptionEventArgs : CancelEventArgs
    {
        public abstract System.Exception ExceptionObject { get; }
    }

    public abstract class RecorderStateEventArgs : CancelEventArgs
    {
        public abstract int State { get; }
    }
}
