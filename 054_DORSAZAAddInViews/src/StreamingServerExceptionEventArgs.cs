/*
 * Abstract cancelable event data wrapping an Exception from the streaming server.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class StreamingServerExceptionEventArgs : CancelEventArgs
    {
        public abstract Exception ExceptionObject { get; }
    }
}
