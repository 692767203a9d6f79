using System.IO;

namespace QRecordComponent
{
    /// <summary>
    /// The bytes of one media frame: CQEventRecordData keeps the frames of an event record, and
    /// CQMP4GOPBuffer.AddFrame appends a frame to its GOP and keeps the frame's size.
    /// </summary>
    public class CQMediaFrameData : MemoryStream
    {
    }
}
