using System;
using DORSAZA.HostAddInViews;

namespace MelbeTra.nlive555.DORSAZA
{
    /// <summary>
    /// Host view of the nLive555 add-in that nMiddleLive555 activates in its own process: one
    /// client listens to one camera's RTSP stream and reports its triggers through OnEventInfo.
    /// </summary>
    public interface ILive555AddIn
    {
        /// <summary>Opens the camera's stream with its account; false when it cannot.</summary>
        bool LiveOpen(string strUser, string strPassword, string strRtspUrl);

        /// <summary>Closes the stream.</summary>
        bool LiveClose();

        /// <summary>A trigger report: ';'-separated key=value fields.</summary>
        event EventHandler<InfoEventArgs> OnEventInfo;
    }
}
