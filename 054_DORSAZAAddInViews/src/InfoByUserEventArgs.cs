/*
 * Abstract cancelable event data pairing an int Uid with an Info string.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class InfoByUserEventArgs : CancelEventArgs
    {
        public abstract Int32  Uid { get; }
        public abstract String Info { get; }
    }
}
