/*
 * Abstract cancelable event data carrying only an Info string, no Uid.
 */
using System;
using System.ComponentModel;

namespace DORSAZA.AddInViews
{
    public abstract class InfoEventArgs : CancelEventArgs
    {
        public abstract String Info { get; }
    }
}
