/*
 * Abstract cancelable event data exposing an int State, supplied by subclasses.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class RecorderStateEventArgs : CancelEventArgs
    {
        public abstract Int32 State { get; }
    }
}
