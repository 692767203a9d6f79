using System.Runtime.InteropServices;

namespace VideoDecoderLib
{
    /// <summary>
    /// The coclass interface of the VideoDecoderObj control: its default interface
    /// IVideoDecoderObj together with its event interface. "new VideoDecoderObj()" creates a
    /// VideoDecoderObjClass through the CoClass attribute.
    /// </summary>
    [ComImport]
    [Guid("9ECD6342-87A7-4EF5-8C28-DBA22A8F517B")]
    [CoClass(typeof(VideoDecoderObjClass))]
    public interface VideoDecoderObj : IVideoDecoderObj, _IVideoDecoderObjEvents_Event
    {
    }

    /// <summary>
    /// The .NET events of the source interface _IVideoDecoderObjEvents. The runtime connects a
    /// handler through _IVideoDecoderObjEvents_EventProvider, which advises one sink per handler.
    /// </summary>
    [ComEventInterface(typeof(_IVideoDecoderObjEvents), typeof(_IVideoDecoderObjEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IVideoDecoderObjEvents_Event
    {
        event _IVideoDecoderObjEvents_OnLiveInfoEventHandler OnLiveInfo;
        event _IVideoDecoderObjEvents_OnLButtonDownEventHandler OnLButtonDown;
        event _IVideoDecoderObjEvents_OnLButtonDblClkEventHandler OnLButtonDblClk;
        event _IVideoDecoderObjEvents_OnLButtonUpEventHandler OnLButtonUp;
        event _IVideoDecoderObjEvents_OnMouseMoveEventHandler OnMouseMove;
        event _IVideoDecoderObjEvents_OnRButtonDownEventHandler OnRButtonDown;
        event _IVideoDecoderObjEvents_OnRButtonDblClkEventHandler OnRButtonDblClk;
        event _IVideoDecoderObjEvents_OnRButtonUpEventHandler OnRButtonUp;
    }
}
