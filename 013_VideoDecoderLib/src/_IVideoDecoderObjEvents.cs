/*
 * Declares the dispatch-only COM event interface a video decoder object uses to report live
 * information and button and mouse-move notifications. It also declares one delegate per event,
 * each matching that method's parameters. The delegates let managed handlers receive the same
 * arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoDecoderLib
{

    /// <summary>
    /// Calls arrive through IDispatch Invoke and are matched by the DispId values below, not by
    /// method order, so changing an ID breaks the binding.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("59BF2E94-6926-4DE7-9428-13010728719F")]
    public interface _IVideoDecoderObjEvents
    {
        /// <summary>
        /// The info string arrives as a COM BSTR and is marshalled to a managed string.
        /// </summary>
        [DispId(1)]
        void OnLiveInfo([In] int theUid, [In, MarshalAs(UnmanagedType.BStr)] string theInfo);
        /// <summary>
        /// The seven mouse methods share one signature and use IDs 2 through 8.
        /// </summary>
        [DispId(2)]
        void OnLButtonDown([In] int theButton, [In] int theXPos, [In] int theYPos);
        [DispId(3)]
        void OnLButtonDblClk([In] int theButton, [In] int theXPos, [In] int theYPos);
        [DispId(4)]
        void OnLButtonUp([In] int theButton, [In] int theXPos, [In] int theYPos);
        [DispId(5)]
        void OnMouseMove([In] int theButton, [In] int theXPos, [In] int theYPos);
        [DispId(6)]
        void OnRButtonDown([In] int theButton, [In] int theXPos, [In] int theYPos);
        [DispId(7)]
        void OnRButtonDblClk([In] int theButton, [In] int theXPos, [In] int theYPos);
        [DispId(8)]
        void OnRButtonUp([In] int theButton, [In] int theXPos, [In] int theYPos);
    }


    /// <summary>
    /// ComVisible(false) keeps these delegates out of any exported type library.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnLButtonDblClkEventHandler([In] int theButton, [In] int theXPos, [In] int theYPos);

    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnLButtonDownEventHandler([In] int theButton, [In] int theXPos, [In] int theYPos);

    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnLButtonUpEventHandler([In] int theButton, [In] int theXPos, [In] int theYPos);

    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnLiveInfoEventHandler([In] int theUid, [In, MarshalAs(UnmanagedType.BStr)] string theInfo);

    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnMouseMoveEventHandler([In] int theButton, [In] int theXPos, [In] int theYPos);

    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnRButtonDblClkEventHandler([In] int theButton, [In] int theXPos, [In] int theYPos);

    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnRButtonDownEventHandler([In] int theButton, [In] int theXPos, [In] int theYPos);

    [ComVisible(false)]
    public delegate void _IVideoDecoderObjEvents_OnRButtonUpEventHandler([In] int theButton, [In] int theXPos, [In] int theYPos);
}
