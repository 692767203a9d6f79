/*
 * Abstract cancelable event data wrapping the Exception a recorder reports.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class RecorderExceptionEventArgs : CancelEventArgs
    {
        public abstract Exception ExceptionObject { get; }
    }
}
