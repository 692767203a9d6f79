/*
 * Declares the dispatch event interface a COM control uses to report live, download, playback,
 * event and device-event info strings, readiness status and mouse button, move and hover actions,
 * along with one delegate per event whose signature matches it. A sink object implements the
 * interface and the control calls its members by DispId, so each DispId, rather than the member's
 * name or position, decides which method receives a call. The delegates let .NET code subscribe
 * handlers to single events.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ValteNex
{
    /// <summary>
    /// The Guid names this event interface to COM, and a sink must present this exact identity to
    /// be connected. InterfaceType(2) makes it a dispatch-only interface, so calls arrive through
    /// IDispatch.
    /// </summary>
    [ComImport]
    [TypeLibType(4096)]
    [Guid("916F00B6-FB6A-4371-AF84-F60AFD408C0B")]
    [InterfaceType(2)]
    public interface _IAMCCtrlEvents
    {
        /// <summary>
        /// InternalCall marks members with no managed body here. The info string arrives as a COM
        /// BSTR, and uid identifies the source that the info refers to.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OnLiveInfo(int uid, [MarshalAs(UnmanagedType.BStr)] string info);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnDownloadInfo([MarshalAs(UnmanagedType.BStr)] string info);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnPlaybackInfo(int uid, [MarshalAs(UnmanagedType.BStr)] string info);
        /// <summary>
        /// Mouse events pass a button code and fx, fy coordinates as plain ints, and the control
        /// decides their units.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnMouseMove(int nButton, int fx, int fy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void OnLButtonDown(int nButton, int fx, int fy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void OnLButtonDblClk(int nButton, int fx, int fy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void OnLButtonUp(int nButton, int fx, int fy);
        /// <summary>
        /// Only a status code is passed here, and the shown code does not define its values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void OnOcxReady([In] int status);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void OnEventInfo([In] int uid, [In][MarshalAs(UnmanagedType.BStr)] string info);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void OnDevEventInfo([In] int uid, [In][MarshalAs(UnmanagedType.BStr)] string info);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void OnRButtonDown([In] int nButton, [In] int fx, [In] int fy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void OnRButtonDblClk([In] int nButton, [In] int fx, [In] int fy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void OnRButtonUp([In] int nButton, [In] int fx, [In] int fy);
        /// <summary>
        /// Hover adds nHoverCH after the button and coordinates, so handlers take four ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void OnMouseHover([In] int nButton, [In] int fx, [In] int fy, [In] int nHoverCH);
    }
    /// <summary>
    /// Each delegate mirrors one interface method's parameters and marshalling, so a sink can
    /// forward its arguments unchanged. ComVisible(false) keeps the delegates out of COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnDevEventInfoEventHandler([In] int uid, [In][MarshalAs(UnmanagedType.BStr)] string info);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnDownloadInfoEventHandler([MarshalAs(UnmanagedType.BStr)] string info);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnEventInfoEventHandler([In] int uid, [In][MarshalAs(UnmanagedType.BStr)] string info);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnLButtonDblClkEventHandler(int nButton, int fx, int fy);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnLButtonDownEventHandler(int nButton, int fx, int fy);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnLButtonUpEventHandler(int nButton, int fx, int fy);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnLiveInfoEventHandler(int uid, [MarshalAs(UnmanagedType.BStr)] string info);

    /// <summary>
    /// Four parameters are needed to match OnMouseHover.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnMouseHoverEventHandler([In] int nButton, [In] int fx, [In] int fy, [In] int nHoverCH);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnMouseMoveEventHandler(int nButton, int fx, int fy);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnOcxReadyEventHandler([In] int status);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnPlaybackInfoEventHandler(int uid, [MarshalAs(UnmanagedType.BStr)] string info);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnRButtonDblClkEventHandler([In] int nButton, [In] int fx, [In] int fy);

    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnRButtonDownEventHandler([In] int nButton, [In] int fx, [In] int fy);

    /// <summary>
    /// Right-button up passes the same three ints as the other button events.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAMCCtrlEvents_OnRButtonUpEventHandler([In] int nButton, [In] int fx, [In] int fy);

}
