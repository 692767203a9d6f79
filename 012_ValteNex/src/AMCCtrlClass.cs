/*
 * Declares a managed COM wrapper for an ActiveX control. Because the class is ComImport with a
 * Guid, constructing it asks COM to create the native object registered under that CLSID. Every
 * method and event is extern with no managed body, so each call passes through the runtime
 * straight to the native object, and the runtime marshals the arguments and the result. Most
 * members return an int that only the control interprets. Seven members return a BSTR string, and
 * the three test_ members return nothing. Events come back through the source interface named on
 * the class.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ValteNex
{
	/// <summary>
	/// ComImport with this Guid makes new AMCCtrlClass() create the COM object whose CLSID is that
	/// Guid, and creation throws a COMException if that class is not registered on the machine.
	/// FCanCreate and FControl mark the coclass as creatable and as a control.
	/// ClassInterfaceType.None means no class interface is generated, so callers reach members only
	/// through IAMCCtrl, AMCCtrl and the events interface. The ComSourceInterfaces string names the
	/// event interface and ends in the double null terminator that this attribute's string form
	/// requires.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[ComSourceInterfaces("ValteNex._IAMCCtrlEvents\0\0")]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("E20EC898-E4EE-4A20-A5A5-E10144FDC6BA")]
	public class AMCCtrlClass : IAMCCtrl, AMCCtrl, _IAMCCtrlEvents_Event
	{
		/// <summary>
		/// The three test_ members are the only ones that take no arguments and return void, so any
		/// effect they have shows only through the control's events or state. DispIds 1 to 3 are
		/// followed by a gap at 4, so a member's id cannot be worked out from its position in the
		/// list.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public extern virtual void test_live();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public extern virtual void test_download();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public extern virtual void test_playback();

		/// <summary>
		/// The returned BSTR is copied into a managed string and then freed by the marshaler, and
		/// the format of the text is set by the control. SpecialName with the get_ prefix marks
		/// this as the getter of a property that takes uid as its argument, which is the form every
		/// get_ member here shares.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string get_GetSysDateTime([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string get_GetFirmwareVer([In] int uid);

		/// <summary>
		/// This is still a property getter to COM even though its name says Set. It takes two
		/// arguments, uid then channel, and the int comes straight back from the control.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		[SpecialName]
		public extern virtual int get_SetAudioChannel([In] int uid, [In] int channel);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(9)]
		public extern virtual int get_GetAudioChannel([In] int uid);

		/// <summary>
		/// Takes only a flag and no uid, unlike the audio-channel members before it. The DispId
		/// jumps from 9 to 11 here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(11)]
		public extern virtual int get_SetOverlayFlag([In] int flag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(13)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string get_GetLiveInfo([In] int uid);

		/// <summary>
		/// Each [In] BSTR is allocated for the call and released when it returns, so the control
		/// sees the strings only for the length of the call. A null managed string is passed as a
		/// null BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		public extern virtual string get_GetServerConfig([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string UserInfo, [In] [MarshalAs(UnmanagedType.BStr)] string CgiInfo);

		/// <summary>
		/// The connection arguments arrive in the order ip, port, user name, password. Port is a
		/// 32-bit int, so a value outside 0 to 65535 is not rejected on the managed side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(15)]
		public extern virtual int get_LiveOpen([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In] [MarshalAs(UnmanagedType.BStr)] string uname, [In] [MarshalAs(UnmanagedType.BStr)] string upassword);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		[SpecialName]
		public extern virtual int get_LiveClose([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		[SpecialName]
		public extern virtual int get_SetDeviceCmd([In] int uid, [In] int cmd);

		/// <summary>
		/// Takes no uid, unlike MultiCHDownloadPBOpen and CGIDownloadPBOpen, which take these same
		/// nine arguments after a leading uid. The start and end date-times stay strings, and no
		/// DateTime conversion happens before they reach the control.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		[SpecialName]
		public extern virtual int get_DownloadPBOpen([In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);

		/// <summary>
		/// Its single argument is named reserve rather than uid, which matches DownloadPBOpen
		/// taking no uid. The value is handed over unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(19)]
		public extern virtual int get_DownloadPBClose([In] int reserve);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(20)]
		public extern virtual int get_PlaybackOpen([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string filepath);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(21)]
		public extern virtual int get_PlaybackClose([In] int uid);

		/// <summary>
		/// PlayControl, PlayDirection and PlaySpeed are plain ints with no enum behind them, so the
		/// valid values are whatever the control accepts. DownloadPBControl takes the same three
		/// ints without a uid, and MultiCHDownloadPBControl takes them after a uid.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		[SpecialName]
		public extern virtual int get_PlaybackControl([In] int uid, [In] int PlayControl, [In] int PlayDirection, [In] int PlaySpeed);

		/// <summary>
		/// Takes a path and an int format but no uid.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		[SpecialName]
		public extern virtual int get_SaveCurrentImage([In] [MarshalAs(UnmanagedType.BStr)] string filepath, [In] int nFormat);

		/// <summary>
		/// AudioOn and AudioOff take identical arguments. The same On/Off naming repeats for
		/// Record, AlarmRecord, NetworkIndependent, AudioOut, Decode, PTZ, Deblocking, Deinterlace,
		/// Proxy and DPTZ.
		/// </summary>
		[DispId(24)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_AudioOn([In] int uid);

		[DispId(25)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_AudioOff([In] int uid);

		/// <summary>
		/// The search argument is a single BSTR, so all search criteria must travel packed into
		/// that one string.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		public extern virtual int get_DvrPBOpen([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string search);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		public extern virtual int get_DvrPBClose([In] int uid);

		/// <summary>
		/// SetMotDetChannel and SetMotDetInfo take no uid, and the detection info is passed as one
		/// string.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		public extern virtual int get_SetMotDetChannel([In] int channel);

		[DispId(29)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetMotDetInfo([In] [MarshalAs(UnmanagedType.BStr)] string MotInfo);

		/// <summary>
		/// Takes the destination path as a BSTR. RecordOff takes only the uid, so the path is given
		/// once, here.
		/// </summary>
		[SpecialName]
		[DispId(30)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_RecordOn([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string filepath);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(31)]
		[SpecialName]
		public extern virtual int get_RecordOff([In] int uid);

		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetStreamFormat([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string StreamFormat);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(33)]
		[SpecialName]
		public extern virtual int get_SetNetworkIndependentOn([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		[SpecialName]
		public extern virtual int get_SetNetworkIndependentOff([In] int uid);

		[DispId(35)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_AlarmRecordOn([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(36)]
		[SpecialName]
		public extern virtual int get_AlarmRecordOff([In] int uid);

		/// <summary>
		/// The size has no uid and no unit in its signature. The int goes through unchanged,
		/// including zero or negative values.
		/// </summary>
		[DispId(37)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetRecordFileSize([In] int recordfilesize);

		[DispId(38)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetScaleView([In] int scaleindex);

		[DispId(39)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetSelectChannel([In] int selectchannel);

		/// <summary>
		/// Takes no uid, matching DownloadPBOpen. The DispIds jump from 39 to 45 before this
		/// member.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(45)]
		[SpecialName]
		public extern virtual int get_DownloadPBControl([In] int PlayControl, [In] int PlayDirection, [In] int PlaySpeed);

		/// <summary>
		/// The four lParam ints are generic slots whose meaning lies with the control. The
		/// ExtraControl members for multi-channel download, CGI download and playback take the same
		/// four slots after a uid.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(46)]
		public extern virtual int get_DownloadPBExtraControl([In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);

		/// <summary>
		/// Despite Get in its name, only an int comes back. The server name is a BSTR and the port
		/// is an unchecked int.
		/// </summary>
		[DispId(48)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_AVC_GetNATSyncInfo([In] [MarshalAs(UnmanagedType.BStr)] string pServerName, [In] int lServerPort);

		/// <summary>
		/// User and CGI are separate BSTRs. SetCGICommand takes the same three leading arguments
		/// and adds two out parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(49)]
		[SpecialName]
		public extern virtual int get_AVC_Request([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string User, [In] [MarshalAs(UnmanagedType.BStr)] string CGI);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50)]
		[SpecialName]
		public extern virtual int get_AudioOutOn([In] int uid);

		[SpecialName]
		[DispId(51)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_AudioOutOff([In] int uid);

		[SpecialName]
		[DispId(52)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetTransferMethod([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string TransferMethod);

		/// <summary>
		/// Takes only a path, with no uid.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(53)]
		[SpecialName]
		public extern virtual int get_DownloadFilePath([In] [MarshalAs(UnmanagedType.BStr)] string filepath);

		[DispId(54)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetFlip([In] int uid, [In] int IsFlip);

		/// <summary>
		/// info is one BSTR, whereas SetDeviceCmd takes its command as an int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(56)]
		[SpecialName]
		public extern virtual int get_InitDeviceCmd([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string info);

		[DispId(57)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetResizeResolution([In] int uid, [In] int IsResize);

		[SpecialName]
		[DispId(58)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetPlusMinusChannel([In] int uid, [In] int Action);

		/// <summary>
		/// Action and IsSequence are passed as 32-bit ints with no boolean conversion, so
		/// IsSequence is not limited to 0 and 1 on the managed side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(59)]
		[SpecialName]
		public extern virtual int get_SetSequence([In] int uid, [In] int Action, [In] int IsSequence);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(60)]
		public extern virtual int get_SetFocusRectFlag([In] int flag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(61)]
		[SpecialName]
		public extern virtual int get_IESnapshot([In] int uid);

		[SpecialName]
		[DispId(62)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetOSDShow([In] int uid, [In] int OSDKind, [In] int flag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(63)]
		[SpecialName]
		public extern virtual int get_SetChannelTitle([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string ChannelTitle);

		/// <summary>
		/// Takes the same nine arguments as DownloadPBOpen, preceded by uid.
		/// MultiCHDownloadPBControl, MultiCHDownloadPBClose, MultiCHDownloadPBExtraControl and
		/// MultiCHDownloadPBCloseAll each take a uid first as well.
		/// </summary>
		[DispId(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_MultiCHDownloadPBOpen([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);

		[DispId(65)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_MultiCHDownloadPBControl([In] int uid, [In] int PlayControl, [In] int PlayDirection, [In] int PlaySpeed);

		[DispId(66)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_MultiCHDownloadPBClose([In] int uid);

		[SpecialName]
		[DispId(67)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_MultiCHDownloadPBExtraControl([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(68)]
		public extern virtual int get_ReConstructStart([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string filepath, [In] int lParam1, [In] int lParam2);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(69)]
		public extern virtual int get_ReConstructStop([In] int uid);

		/// <summary>
		/// The percentage comes back as a BSTR, not a number, so callers must parse the text.
		/// BackupDataPercent, by contrast, returns an int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(70)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string get_GetMultiCHDownloadPBPercent([In] int uid);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(71)]
		public extern virtual int get_SetIconShow([In] int uid, [In] int IconKind, [In] int flag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(72)]
		[SpecialName]
		public extern virtual int get_MultiCHDownloadPBCloseAll([In] int uid);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(73)]
		public extern virtual int get_SetBorderShow([In] int uid, [In] int MachineKind, [In] int flag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(74)]
		[SpecialName]
		public extern virtual int get_DecodeOn([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(75)]
		[SpecialName]
		public extern virtual int get_DecodeOff([In] int uid);

		[DispId(76)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_PTZOn([In] int uid);

		[SpecialName]
		[DispId(77)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_PTZOff([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(78)]
		[SpecialName]
		public extern virtual int get_PlaybackExtraControl([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);

		/// <summary>
		/// Returns only an int. Its three lParam inputs are passed by value, so nothing is written
		/// back into them.
		/// </summary>
		[DispId(79)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_GetDeviceInfo([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3);

		/// <summary>
		/// Repeats LiveOpen's ip, port, uname and upassword after the uid and adds an int mode at
		/// the end.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(80)]
		[SpecialName]
		public extern virtual int get_SetStreamFormatMode([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In] [MarshalAs(UnmanagedType.BStr)] string uname, [In] [MarshalAs(UnmanagedType.BStr)] string upassword, [In] int streamformatmode);

		/// <summary>
		/// Returns a BSTR for one channel number of one uid, and ChannelNo is passed unchanged.
		/// </summary>
		[DispId(81)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual string get_GetIVSInfo([In] int uid, [In] int ChannelNo);

		[DispId(82)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetPBChannel([In] int uid, [In] int channel);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(83)]
		[SpecialName]
		public extern virtual int get_CGIDownloadPBOpen([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);

		/// <summary>
		/// Unlike CGIDownloadPBOpen, CGIDownloadPBClose and CGIDownloadPBExtraControl, this member
		/// takes no uid. Its first generic int sits where those members put the uid, and because
		/// every argument is an int, passing a uid here still compiles.
		/// </summary>
		[DispId(84)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_CGIDownloadPBControl([In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(85)]
		public extern virtual int get_CGIDownloadPBClose([In] int uid);

		[DispId(86)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_CGIDownloadPBExtraControl([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);

		/// <summary>
		/// pbReturn is declared as a single out byte and plReturn as an out int. Both are written
		/// back through pointers that the marshaler supplies, and the method's own int result is
		/// separate from them.
		/// </summary>
		[DispId(87)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetCGICommand([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string User, [In] [MarshalAs(UnmanagedType.BStr)] string CGI, out byte pbReturn, out int plReturn);

		[DispId(88)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_DeblockingOn([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(89)]
		[SpecialName]
		public extern virtual int get_DeblockingOff([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(90)]
		[SpecialName]
		public extern virtual int get_DeinterlaceOn([In] int uid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(91)]
		public extern virtual int get_DeinterlaceOff([In] int uid);

		/// <summary>
		/// count and milliseconds are plain ints. For example, count 3 with milliseconds 5000
		/// reaches the control as exactly those two numbers, with no TimeSpan or range check in
		/// between.
		/// </summary>
		[SpecialName]
		[DispId(92)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetAutoRelogin([In] int uid, [In] int count, [In] int milliseconds);

		/// <summary>
		/// Takes an id as its only argument, with no uid.
		/// </summary>
		[DispId(93)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetOCXID([In] int lOCXID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(94)]
		[SpecialName]
		public extern virtual int get_SetAVHChannel([In] int uid, [In] int AVHChannel);

		/// <summary>
		/// Takes the uid first, then the device kind, as IAMCCtrl (019's copy) declares it.
		/// </summary>
		[DispId(97)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetIPPort([In] int uid, [In] int devicekind, [In] [MarshalAs(UnmanagedType.BStr)] string ip, [In] int port);

		/// <summary>
		/// The status text comes back as a BSTR copied into a managed string.
		/// </summary>
		[SpecialName]
		[DispId(98)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual string get_GetDeviceStatus([In] int uid);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(99)]
		public extern virtual int get_ProxyOn([In] int uid);

		[DispId(100)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_ProxyOff([In] int uid);

		/// <summary>
		/// This takes both a uid and a device kind. The order is uid first, like SetIPPort, and
		/// swapping the two compiles without error because both are ints.
		/// </summary>
		[DispId(101)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetProxyServerIPPort([In] int uid, [In] int devicekind, [In] [MarshalAs(UnmanagedType.BStr)] string ip, [In] int port);

		[DispId(102)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetQueueReserveCount([In] int uid, [In] int QueueReserveCount);

		/// <summary>
		/// msgkind then flag follows the same kind-then-flag shape as SetOSDShow, SetIconShow and
		/// SetBorderShow.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(103)]
		public extern virtual int get_ShowErrorMsg([In] int uid, [In] int msgkind, [In] int flag);

		/// <summary>
		/// Has the same signature as DownloadPBOpen under its own DispId, 104.
		/// MultiCHDownloadPBOpen2 likewise mirrors MultiCHDownloadPBOpen.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(104)]
		public extern virtual int get_DownloadPBOpen2([In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(105)]
		public extern virtual int get_MultiCHDownloadPBOpen2([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In] [MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);

		/// <summary>
		/// The resolution is a string rather than a width and height pair. SetSwitchResolution,
		/// DPTZOn and DPTZOff take it the same way.
		/// </summary>
		[DispId(106)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetResolution([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string resolution);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(107)]
		[SpecialName]
		public extern virtual int get_SetSwitchResolution([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string resolution);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(108)]
		public extern virtual int get_SetSingleChannel([In] int uid, [In] int channel);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(109)]
		[SpecialName]
		public extern virtual int get_SetMobilePath([In] int uid, [In] int mobilepath);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(110)]
		[SpecialName]
		public extern virtual int get_SetMonitor([In] int uid, [In] int flag);

		/// <summary>
		/// The colour components are three separate ints. Nothing here limits them to 0 to 255, so
		/// a value such as 300 reaches the control unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(111)]
		[SpecialName]
		public extern virtual int get_SetRectRGBColor([In] int uid, [In] int rcolor, [In] int gcolor, [In] int bcolor);

		/// <summary>
		/// SetDrag, SetAutoFocus, SetFocusRectFlag and SetDblClkSwitchCut each take one flag and no
		/// uid.
		/// </summary>
		[DispId(112)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetDrag([In] int flag);

		[DispId(113)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetAutoFocus([In] int flag);

		/// <summary>
		/// The seek point goes both as a time string and as an int position, and both are sent
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(114)]
		[SpecialName]
		public extern virtual int get_CGIDownloadPBSeek([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string seektime, [In] int seekpos);

		/// <summary>
		/// Has the same argument layout as MultiCHDownloadPBOpen, a uid followed by the nine
		/// download arguments, under different parameter names.
		/// </summary>
		[SpecialName]
		[DispId(115)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_BackupDataOpen([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string Username, [In] [MarshalAs(UnmanagedType.BStr)] string Password, [In] [MarshalAs(UnmanagedType.BStr)] string IPAddr, [In] int port, [In] int channel, [In] int HddNum, [In] [MarshalAs(UnmanagedType.BStr)] string StartDateTime, [In] [MarshalAs(UnmanagedType.BStr)] string EndDateTime, [In] int IsDisplay);

		[DispId(116)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_BackupDataClose([In] int uid);

		/// <summary>
		/// Returns the percentage as an int, unlike the string that GetMultiCHDownloadPBPercent
		/// returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(117)]
		public extern virtual int get_BackupDataPercent([In] int uid);

		[DispId(118)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetDblClkSwitchCut([In] int flag);

		[DispId(119)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_DPTZOn([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string resolution);

		[SpecialName]
		[DispId(120)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_DPTZOff([In] int uid, [In] [MarshalAs(UnmanagedType.BStr)] string resolution);

		/// <summary>
		/// subchannel and layoutview are ints passed after the uid with no managed checks.
		/// </summary>
		[DispId(121)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetLayoutView([In] int uid, [In] int subchannel, [In] int layoutview);

		[SpecialName]
		[DispId(122)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual int get_SetSwitchResolutionFlag([In] int uid, [In] int flag);

		/// <summary>
		/// Members 123 to 140 of IAMCCtrl (019's copy), in the same form as above.
		/// </summary>
		[DispId(123)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetRecordChannel([In] int uid, [In] int channel);

		/// <summary>
		/// Every string here, deskey included, goes as a BSTR that is freed after the call.
		/// SetPushNotifyURL takes these same eight arguments plus a url at the end.
		/// </summary>
		[DispId(124)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetPushNotify([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uuid, [In, MarshalAs(UnmanagedType.BStr)] string deskey, [In, MarshalAs(UnmanagedType.BStr)] string Username, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string message);

		/// <summary>
		/// type and timeout are separate ints, and the timeout carries no unit in the signature.
		/// </summary>
		[DispId(125)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetTimeout([In] int uid, [In] int type, [In] int timeout);

		[DispId(126)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetDownloadPBMode([In] int uid, [In] int mode, [In] int channel);

		[DispId(127)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetDPTZCmd([In] int uid, [In] int cmd, [In] int pos);

		/// <summary>
		/// Has the same argument list as LiveOpen under DispId 128.
		/// </summary>
		[DispId(128)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SingleLiveOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uname, [In, MarshalAs(UnmanagedType.BStr)] string upassword);

		[DispId(129)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetPushNotifyURL([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uuid, [In, MarshalAs(UnmanagedType.BStr)] string deskey, [In, MarshalAs(UnmanagedType.BStr)] string Username, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string message, [In, MarshalAs(UnmanagedType.BStr)] string url);

		[DispId(130)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetRtspPath([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string rtsppath);

		[DispId(131)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetReceiveBufferSize([In] int uid, [In] int type, [In] int recvbufsize);

		[DispId(132)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetDownloadPBConfig([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);

		[DispId(133)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetCacheTime([In] int uid, [In] int cachetime);

		/// <summary>
		/// The path and the file name are separate BSTRs, with the type int placed before them.
		/// </summary>
		[DispId(134)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetFilePathName([In] int uid, [In] int type, [In, MarshalAs(UnmanagedType.BStr)] string filepath, [In, MarshalAs(UnmanagedType.BStr)] string filename);

		[DispId(135)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetProperties([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);

		[DispId(136)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetFocusChannel([In] int focuschannel);

		/// <summary>
		/// The points arrive as a count plus two BSTRs for X and Y, so thePointCount is not checked
		/// against those strings on the managed side. The colour is again three separate ints.
		/// </summary>
		[DispId(137)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetObjectDetection([In] int theUid, [In] int theCmd, [In] int theSubChannel, [In] int theRectId, [In] int thePointCount, [In, MarshalAs(UnmanagedType.BStr)] string theXInfo, [In, MarshalAs(UnmanagedType.BStr)] string theYInfo, [In] int theRColor, [In] int theGColor, [In] int theBColor);

		[DispId(138)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_SetLiveConfig([In] int theUid, [In] int theParam1, [In] int theParam2, [In] int theParam3, [In] int theParam4);

		/// <summary>
		/// At twelve arguments this is the longest list in the class. Enable, interval, width,
		/// height and the keep-aspect flag are ints with no managed range checks, and
		/// PlaybackGetThumbnailClose takes only theUid.
		/// </summary>
		[DispId(139)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_PlaybackGetThumbnail([In] int theUid, [In] int theEnable, [In, MarshalAs(UnmanagedType.BStr)] string theAVCFile, [In] int theTargetSubChannel, [In, MarshalAs(UnmanagedType.BStr)] string theStartTime, [In, MarshalAs(UnmanagedType.BStr)] string theEndTime, [In, MarshalAs(UnmanagedType.BStr)] string theOutFilePath, [In] int theInterval, [In] int theWidth, [In] int theHeight, [In] int theKeepAspectRatio, [In, MarshalAs(UnmanagedType.BStr)] string theFileTag);

		[DispId(140)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public extern virtual int get_PlaybackGetThumbnailClose([In] int theUid);

		/// <summary>
		/// The events of _IAMCCtrlEvents_Event; the runtime connects them through _IAMCCtrlEvents_EventProvider.
		/// </summary>
		public extern virtual event _IAMCCtrlEvents_OnLiveInfoEventHandler OnLiveInfo;
		/// <summary>
		/// Adding a handler with += subscribes it through the source interface, and removing it
		/// with -= unsubscribes it.
		/// </summary>
		public extern virtual event _IAMCCtrlEvents_OnDownloadInfoEventHandler OnDownloadInfo;
		public extern virtual event _IAMCCtrlEvents_OnPlaybackInfoEventHandler OnPlaybackInfo;
		public extern virtual event _IAMCCtrlEvents_OnMouseMoveEventHandler OnMouseMove;
		public extern virtual event _IAMCCtrlEvents_OnLButtonDownEventHandler OnLButtonDown;
		public extern virtual event _IAMCCtrlEvents_OnLButtonDblClkEventHandler OnLButtonDblClk;
		public extern virtual event _IAMCCtrlEvents_OnLButtonUpEventHandler OnLButtonUp;
		public extern virtual event _IAMCCtrlEvents_OnOcxReadyEventHandler OnOcxReady;
		public extern virtual event _IAMCCtrlEvents_OnEventInfoEventHandler OnEventInfo;
		public extern virtual event _IAMCCtrlEvents_OnDevEventInfoEventHandler OnDevEventInfo;
		/// <summary>
		/// The right-button events follow the same down, double-click and up trio as the
		/// left-button events above.
		/// </summary>
		public extern virtual event _IAMCCtrlEvents_OnRButtonDownEventHandler OnRButtonDown;
		public extern virtual event _IAMCCtrlEvents_OnRButtonDblClkEventHandler OnRButtonDblClk;
		public extern virtual event _IAMCCtrlEvents_OnRButtonUpEventHandler OnRButtonUp;
		public extern virtual event _IAMCCtrlEvents_OnMouseHoverEventHandler OnMouseHover;
	}
}
