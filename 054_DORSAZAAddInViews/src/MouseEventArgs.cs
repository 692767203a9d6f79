/*
 * Abstract cancelable mouse event data exposing Button, X, Y and nCH as ints.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class MouseEventArgs : CancelEventArgs
    {
        public abstract Int32 Button { get; }
        public abstract Int32 X { get; }
        public abstract Int32 Y { get; }
        public abstract Int32 nCH { get; }
    }
}
