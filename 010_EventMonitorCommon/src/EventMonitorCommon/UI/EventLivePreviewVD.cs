using System.Windows.Controls;

namespace EventMonitorCommon.UI
{
    /// <summary>
    /// Raised when a preview has written its snapshot file.
    /// </summary>
    public delegate void SnapshotOKEventHandler(EventLivePreviewVD sender);

    /// <summary>
    /// The live preview of one listed event through the video decoder. It sits in the event's
    /// list item (whose DataContext is the EventData) and reports when its snapshot is written, so
    /// the list can show that file.
    /// </summary>
    public class EventLivePreviewVD : UserControl
    {
        public event SnapshotOKEventHandler OnSnapshotOK;
    }
}
