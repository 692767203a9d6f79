/*
 * Declares the managed binding to a native COM video decoder control. It pairs a dual interface of
 * thirty integer-returning calls with a creatable class that the runtime binds to the native
 * object. Callers construct VideoDecoderObjClass and then call its members, passing theUid as the
 * first argument of every call except get_SetOCXID, which is keyed by theOCXID. Integers cross as
 * 32-bit values and text as BSTRs. Results come back as 32-bit ints whose meaning lies in the
 * native control. Notifications flow the other way, raised by the control through the event source
 * interface named on the class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VideoDecoderLib
{
    /// <summary>
    /// ComImport and the Guid make this the interface identity the runtime asks the COM object for.
    /// Because the interface is dual, early-bound calls use vtable slots taken from declaration
    /// order. Reordering, inserting or removing members here would send calls to the wrong native
    /// entry point, even with every DispId left as it is.
    /// </summary>
    [ComImport]
    [Guid("9ECD6342-87A7-4EF5-8C28-DBA22A8F517B")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IVideoDecoderObj
    {
        /// <summary>
        /// DispId values only steer late-bound IDispatch callers; an early-bound call from .NET is
        /// routed purely by this member's position. The int result is passed back untouched, so any
        /// success or error code must be checked by the caller.
        /// </summary>
        [DispId(2)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_LiveClose([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// For an [In] BStr argument the marshaler allocates a BSTR copy of the string for the call
        /// and frees it afterwards. The native side therefore cannot keep the pointer past the
        /// call. A null C# string goes across as a null BSTR rather than an empty one.
        /// </summary>
        [DispId(3)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetTransferMethod(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theTransfermethod);

        /// <summary>
        /// Same shape as the member above: theUid followed by one text value, with no managed check
        /// on which strings the control accepts.
        /// </summary>
        [DispId(4)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetStreamFormat(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theStreamformat);

        /// <summary>
        /// Resolution is passed as text, not as width and height integers, so any parsing happens
        /// natively.
        /// </summary>
        [DispId(5)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetResolution(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theResolution);

        /// <summary>
        /// Unlike the path setters that take BSTRs, theMobilepath is marshaled as an I4, so callers
        /// pass an integer here, not a string.
        /// </summary>
        [DispId(6)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetMobilePath(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theMobilepath);

        /// <summary>
        /// Takes only theUid; it forms an on/off pair with get_AudioOff below.
        /// </summary>
        [DispId(7)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_AudioOn([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// Counterpart of get_AudioOn, with the identical single-argument signature.
        /// </summary>
        [DispId(8)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_AudioOff([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// theFlag is an arbitrary 32-bit value passed through unchanged; no boolean conversion
        /// happens here.
        /// </summary>
        [DispId(9)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetOverlayFlag(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theFlag);

        /// <summary>
        /// The three color components travel as separate 32-bit values rather than one packed int.
        /// Nothing on the managed side limits their range, so any clamping is left to the control.
        /// theKind is passed through as given.
        /// </summary>
        [DispId(10)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetRGBColor(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theKind,
            [In][MarshalAs(UnmanagedType.I4)] int theRColor,
            [In][MarshalAs(UnmanagedType.I4)] int theGColor,
            [In][MarshalAs(UnmanagedType.I4)] int theBColor);

        /// <summary>
        /// The title string is copied into a temporary BSTR for the call only.
        /// </summary>
        [DispId(11)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetChannelTitle(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theChannelTitle);

        /// <summary>
        /// theCount and theMillisecond are raw ints; no TimeSpan conversion is done, so a caller
        /// holding a TimeSpan must convert it to whole milliseconds first.
        /// </summary>
        [DispId(12)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetAutoRelogin(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theCount,
            [In][MarshalAs(UnmanagedType.I4)] int theMillisecond);

        /// <summary>
        /// Three ints in a fixed order: theUid, theMsgKind, theFlag. Swapping the last two would
        /// still compile but change the meaning on the native side.
        /// </summary>
        [DispId(13)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_ShowErrorMsg(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theMsgKind,
            [In][MarshalAs(UnmanagedType.I4)] int theFlag);

        /// <summary>
        /// Sets the path as text only; nothing here validates or escapes it.
        /// </summary>
        [DispId(14)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetRtspPath(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theRtspPath);

        /// <summary>
        /// Takes only theUid; paired with get_DecodeOff.
        /// </summary>
        [DispId(15)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_DecodeOn([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// Counterpart of get_DecodeOn, with the identical signature.
        /// </summary>
        [DispId(16)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_DecodeOff([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// theType is an opaque selector forwarded as is, so one member serves several timeout
        /// kinds. theTimeout carries no unit conversion.
        /// </summary>
        [DispId(17)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetTimeout(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.I4)] int theTimeout);

        /// <summary>
        /// Follows the same uid/type/value layout as get_SetTimeout, with theRecvBufSize as the
        /// value.
        /// </summary>
        [DispId(18)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetReceiveBufferSize(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.I4)] int theRecvBufSize);

        /// <summary>
        /// Mixes an int selector with a BSTR path. Argument order must match the native signature
        /// exactly, because the marshaler converts each argument by position.
        /// </summary>
        [DispId(19)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetFolderPath(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.BStr)] string theFolderpath);

        /// <summary>
        /// The file path goes as a BSTR and theFormat as a plain int selector; the file itself is
        /// written by the native control, not by managed code.
        /// </summary>
        [DispId(20)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SaveCurrentImage(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theFilepath,
            [In][MarshalAs(UnmanagedType.I4)] int theFormat);

        /// <summary>
        /// The cache time value is forwarded unchanged as a 32-bit int.
        /// </summary>
        [DispId(21)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetCacheTime(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theCachetime);

        /// <summary>
        /// The string argument sits between two ints. Changing its position in this declaration
        /// would shift every following argument on the native side without any compile error.
        /// </summary>
        [DispId(22)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetIPPort(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.BStr)] string theIp,
            [In][MarshalAs(UnmanagedType.I4)] int thePort);

        /// <summary>
        /// Takes theUid and one channel number, both as I4.
        /// </summary>
        [DispId(23)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetSingleChannel(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theChannel);

        /// <summary>
        /// This is an ordinary dispatch member with DispId 24, distinct from IUnknown::Release.
        /// Calling it does not change the runtime wrapper's reference count; that is handled by
        /// Marshal.ReleaseComObject or by garbage collection of the wrapper.
        /// </summary>
        [DispId(24)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_Release([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// The only member not keyed by theUid; its single argument is theOCXID.
        /// </summary>
        [DispId(25)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetOCXID([In][MarshalAs(UnmanagedType.I4)] int theOCXID);

        /// <summary>
        /// Four untyped integer parameters whose roles are fixed by the native control, so their
        /// order here is the only contract visible on the managed side.
        /// </summary>
        [DispId(26)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetLiveConfig(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theParam1,
            [In][MarshalAs(UnmanagedType.I4)] int theParam2,
            [In][MarshalAs(UnmanagedType.I4)] int theParam3,
            [In][MarshalAs(UnmanagedType.I4)] int theParam4);

        /// <summary>
        /// The widest call, with ten arguments. Point coordinates travel as two text arguments next
        /// to thePointCount, and nothing on the managed side checks that the strings hold that many
        /// values.
        /// </summary>
        [DispId(27)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetObjectDetection(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theCmd,
            [In][MarshalAs(UnmanagedType.I4)] int theSubChannel,
            [In][MarshalAs(UnmanagedType.I4)] int theRectId,
            [In][MarshalAs(UnmanagedType.I4)] int thePointCount,
            [In][MarshalAs(UnmanagedType.BStr)] string theXInfo,
            [In][MarshalAs(UnmanagedType.BStr)] string theYInfo,
            [In][MarshalAs(UnmanagedType.I4)] int theRColor,
            [In][MarshalAs(UnmanagedType.I4)] int theGColor,
            [In][MarshalAs(UnmanagedType.I4)] int theBColor);

        /// <summary>
        /// Takes seven arguments, the credentials among them, all as BSTRs. Each string is copied
        /// into native memory for the duration of the call and released after it returns. Pair it
        /// with get_MetaDataClose for the same theUid.
        /// </summary>
        [DispId(28)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_MetaDataOpen(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theIp,
            [In][MarshalAs(UnmanagedType.I4)] int thePort,
            [In][MarshalAs(UnmanagedType.BStr)] string theUsername,
            [In][MarshalAs(UnmanagedType.BStr)] string thePassword,
            [In][MarshalAs(UnmanagedType.BStr)] string theTransfermethod,
            [In][MarshalAs(UnmanagedType.BStr)] string theRtspPath);

        /// <summary>
        /// Closes what get_MetaDataOpen opened for the same theUid.
        /// </summary>
        [DispId(29)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_MetaDataClose([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// Bitmap width and height are passed alongside the path as separate ints; they are not
        /// read from the file on the managed side.
        /// </summary>
        [DispId(30)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetBitmapInfo(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.BStr)] string theBitmapPath,
            [In][MarshalAs(UnmanagedType.I4)] int theBitmapWidth,
            [In][MarshalAs(UnmanagedType.I4)] int theBitmapHeight);

        /// <summary>
        /// Username, password and URL are three separate BSTRs following theUid, in that order.
        /// </summary>
        [DispId(31)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        int get_SetParameter(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theUsername,
            [In][MarshalAs(UnmanagedType.BStr)] string thePassword,
            [In][MarshalAs(UnmanagedType.BStr)] string theUrl);
    }

    /// <summary>
    /// ComImport on a class makes the Guid its CLSID, so `new VideoDecoderObjClass()` has the
    /// runtime create the native object through COM. FControl marks it as a control, and
    /// ClassInterfaceType.None means no automatic class interface is generated. ComSourceInterfaces
    /// names the interface the control uses to raise events.
    /// </summary>
    [ComImport]
    [Guid("51E7B612-8D5F-4367-84AD-83CA8CAB2848")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_IVideoDecoderObjEvents))]
    public class VideoDecoderObjClass : IVideoDecoderObj, VideoDecoderObj, _IVideoDecoderObjEvents_Event
    {
        /// <summary>
        /// Each extern member has no managed body; the runtime forwards the call to the matching
        /// member of the wrapped COM object. Its signature and marshaling attributes must mirror
        /// the interface member with the same name, or the class no longer implements
        /// IVideoDecoderObj.
        /// </summary>
        [DispId(2)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_LiveClose([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// Mirrors the interface member with DispId 3; the two declarations must change together.
        /// </summary>
        [DispId(3)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetTransferMethod(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theTransfermethod);

        [DispId(4)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetStreamFormat(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theStreamformat);

        [DispId(5)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetResolution(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theResolution);

        [DispId(6)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetMobilePath(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theMobilepath);

        [DispId(7)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_AudioOn([In][MarshalAs(UnmanagedType.I4)] int theUid);

        [DispId(8)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_AudioOff([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// Mirrors DispId 9; the flag is forwarded without interpretation.
        /// </summary>
        [DispId(9)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetOverlayFlag(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theFlag);

        [DispId(10)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetRGBColor(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theKind,
            [In][MarshalAs(UnmanagedType.I4)] int theRColor,
            [In][MarshalAs(UnmanagedType.I4)] int theGColor,
            [In][MarshalAs(UnmanagedType.I4)] int theBColor);

        [DispId(11)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetChannelTitle(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theChannelTitle);

        [DispId(12)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetAutoRelogin(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theCount,
            [In][MarshalAs(UnmanagedType.I4)] int theMillisecond);

        [DispId(13)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_ShowErrorMsg(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theMsgKind,
            [In][MarshalAs(UnmanagedType.I4)] int theFlag);

        [DispId(14)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetRtspPath(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theRtspPath);

        [DispId(15)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_DecodeOn([In][MarshalAs(UnmanagedType.I4)] int theUid);

        [DispId(16)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_DecodeOff([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// Mirrors DispId 17. Being virtual, it could be overridden in a derived class, but the
        /// base call always reaches the native object.
        /// </summary>
        [DispId(17)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetTimeout(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.I4)] int theTimeout);

        [DispId(18)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetReceiveBufferSize(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.I4)] int theRecvBufSize);

        [DispId(19)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetFolderPath(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.BStr)] string theFolderpath);

        [DispId(20)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SaveCurrentImage(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theFilepath,
            [In][MarshalAs(UnmanagedType.I4)] int theFormat);

        [DispId(21)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetCacheTime(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theCachetime);

        [DispId(22)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetIPPort(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.BStr)] string theIp,
            [In][MarshalAs(UnmanagedType.I4)] int thePort);

        [DispId(23)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetSingleChannel(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theChannel);

        /// <summary>
        /// Mirrors DispId 24; see the interface member for how this differs from releasing the
        /// wrapper itself.
        /// </summary>
        [DispId(24)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_Release([In][MarshalAs(UnmanagedType.I4)] int theUid);

        /// <summary>
        /// Mirrors DispId 25, the single member whose argument is theOCXID rather than theUid.
        /// </summary>
        [DispId(25)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetOCXID([In][MarshalAs(UnmanagedType.I4)] int theOCXID);

        [DispId(26)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetLiveConfig(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theParam1,
            [In][MarshalAs(UnmanagedType.I4)] int theParam2,
            [In][MarshalAs(UnmanagedType.I4)] int theParam3,
            [In][MarshalAs(UnmanagedType.I4)] int theParam4);

        /// <summary>
        /// Mirrors DispId 27, all ten arguments in the same order and with the same marshaling as
        /// the interface declaration.
        /// </summary>
        [DispId(27)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetObjectDetection(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theCmd,
            [In][MarshalAs(UnmanagedType.I4)] int theSubChannel,
            [In][MarshalAs(UnmanagedType.I4)] int theRectId,
            [In][MarshalAs(UnmanagedType.I4)] int thePointCount,
            [In][MarshalAs(UnmanagedType.BStr)] string theXInfo,
            [In][MarshalAs(UnmanagedType.BStr)] string theYInfo,
            [In][MarshalAs(UnmanagedType.I4)] int theRColor,
            [In][MarshalAs(UnmanagedType.I4)] int theGColor,
            [In][MarshalAs(UnmanagedType.I4)] int theBColor);

        /// <summary>
        /// Mirrors DispId 28, converting the five string arguments to BSTRs exactly as the
        /// interface version does.
        /// </summary>
        [DispId(28)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_MetaDataOpen(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theIp,
            [In][MarshalAs(UnmanagedType.I4)] int thePort,
            [In][MarshalAs(UnmanagedType.BStr)] string theUsername,
            [In][MarshalAs(UnmanagedType.BStr)] string thePassword,
            [In][MarshalAs(UnmanagedType.BStr)] string theTransfermethod,
            [In][MarshalAs(UnmanagedType.BStr)] string theRtspPath);

        [DispId(29)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_MetaDataClose([In][MarshalAs(UnmanagedType.I4)] int theUid);

        [DispId(30)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetBitmapInfo(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.I4)] int theType,
            [In][MarshalAs(UnmanagedType.BStr)] string theBitmapPath,
            [In][MarshalAs(UnmanagedType.I4)] int theBitmapWidth,
            [In][MarshalAs(UnmanagedType.I4)] int theBitmapHeight);

        /// <summary>
        /// Mirrors DispId 31, the last member in vtable order. A new member would go after this one
        /// in both declarations.
        /// </summary>
        [DispId(31)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_SetParameter(
            [In][MarshalAs(UnmanagedType.I4)] int theUid,
            [In][MarshalAs(UnmanagedType.BStr)] string theUsername,
            [In][MarshalAs(UnmanagedType.BStr)] string thePassword,
            [In][MarshalAs(UnmanagedType.BStr)] string theUrl);

        /// <summary>
        /// The events of _IVideoDecoderObjEvents_Event; the runtime connects them through
        /// _IVideoDecoderObjEvents_EventProvider.
        /// </summary>
        public virtual extern event _IVideoDecoderObjEvents_OnLiveInfoEventHandler OnLiveInfo;
        /// <summary>
        /// Mouse notifications come as separate events for left and right button down, up and
        /// double-click, plus movement. Each event has its own delegate type, which fixes the
        /// handler's signature.
        /// </summary>
        public virtual extern event _IVideoDecoderObjEvents_OnLButtonDownEventHandler OnLButtonDown;
        public virtual extern event _IVideoDecoderObjEvents_OnLButtonDblClkEventHandler OnLButtonDblClk;
        public virtual extern event _IVideoDecoderObjEvents_OnLButtonUpEventHandler OnLButtonUp;
        public virtual extern event _IVideoDecoderObjEvents_OnMouseMoveEventHandler OnMouseMove;
        public virtual extern event _IVideoDecoderObjEvents_OnRButtonDownEventHandler OnRButtonDown;
        public virtual extern event _IVideoDecoderObjEvents_OnRButtonDblClkEventHandler OnRButtonDblClk;
        /// <summary>
        /// Completes the right-button group; adding or removing an event here would not match the
        /// control's event interface.
        /// </summary>
        public virtual extern event _IVideoDecoderObjEvents_OnRButtonUpEventHandler OnRButtonUp;
    }
}
