/*
 * Abstract cancelable event data exposing one int Status, supplied by subclasses.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class OcxReadyEventArgs : CancelEventArgs
    {
        public abstract Int32 Status { get; }
    }
}
