using System.Runtime.InteropServices;

namespace ValteNex
{
    /// <summary>
    /// The coclass interface of the AMCCtrl control: its default interface IAMCCtrl together with
    /// its event interface. "new AMCCtrl()" creates an AMCCtrlClass through the CoClass attribute.
    /// </summary>
    [ComImport]
    [Guid("DBAF1646-7AE8-48DC-B5B3-285A6F2B7F46")]
    [CoClass(typeof(AMCCtrlClass))]
    public interface AMCCtrl : IAMCCtrl, _IAMCCtrlEvents_Event
    {
    }

    /// <summary>
    /// The .NET events of the source interface _IAMCCtrlEvents. The runtime connects a handler
    /// through _IAMCCtrlEvents_EventProvider, which advises one sink helper per handler.
    /// </summary>
    [ComEventInterface(typeof(_IAMCCtrlEvents), typeof(_IAMCCtrlEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IAMCCtrlEvents_Event
    {
        event _IAMCCtrlEvents_OnLiveInfoEventHandler OnLiveInfo;
        event _IAMCCtrlEvents_OnDownloadInfoEventHandler OnDownloadInfo;
        event _IAMCCtrlEvents_OnPlaybackInfoEventHandler OnPlaybackInfo;
        event _IAMCCtrlEvents_OnMouseMoveEventHandler OnMouseMove;
        event _IAMCCtrlEvents_OnLButtonDownEventHandler OnLButtonDown;
        event _IAMCCtrlEvents_OnLButtonDblClkEventHandler OnLButtonDblClk;
        event _IAMCCtrlEvents_OnLButtonUpEventHandler OnLButtonUp;
        event _IAMCCtrlEvents_OnOcxReadyEventHandler OnOcxReady;
        event _IAMCCtrlEvents_OnEventInfoEventHandler OnEventInfo;
        event _IAMCCtrlEvents_OnDevEventInfoEventHandler OnDevEventInfo;
        event _IAMCCtrlEvents_OnRButtonDownEventHandler OnRButtonDown;
        event _IAMCCtrlEvents_OnRButtonDblClkEventHandler OnRButtonDblClk;
        event _IAMCCtrlEvents_OnRButtonUpEventHandler OnRButtonUp;
        event _IAMCCtrlEvents_OnMouseHoverEventHandler OnMouseHover;
    }
}
