/*
 * Declares how .NET code calls a COM object through early binding, so that no managed
 * implementation exists and every call crosses into native code. Casting a runtime callable
 * wrapper to this interface queries the object for the IID in the Guid attribute. Each call then
 * goes through the vtable slot given by the method's position in the declaration. Most methods
 * take an integer uid first and pass text as BSTRs. Because no method is marked PreserveSig, each
 * int or string result comes back through the hidden retval parameter, and a failing HRESULT is
 * raised as a COMException instead of being returned.
 */
using System.Runtime.InteropServices;

namespace ValteNex
{
    /// <summary>
    /// ComImport with no InterfaceType attribute makes the runtime treat this as a dual interface.
    /// Early-bound calls from C# use vtable order, while the DispId values matter only to
    /// late-bound IDispatch callers. Inserting, removing or reordering any member shifts every
    /// later slot, so existing calls would reach a different native method with mismatched
    /// arguments.
    /// </summary>
    [ComImport]
    [Guid("DBAF1646-7AE8-48DC-B5B3-285A6F2B7F46")]
    [TypeLibType((short)4288)]
    public interface IAMCCtrl
    {
        /// <summary>
        /// The three test_ methods take no arguments and return nothing. Since they are not
        /// PreserveSig, a failing HRESULT from them still surfaces as a COMException.
        /// </summary>
        [DispId(1)]
        void test_live();
        [DispId(2)]
        void test_download();
        [DispId(3)]
        void test_playback();
        /// <summary>
        /// DispIds here are not contiguous (4 is absent, as are 6, 10 and 12). That is harmless for
        /// early binding, because slot position comes from declaration order, not from these
        /// numbers.
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_GetSysDateTime([In] int uid);
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_GetFirmwareVer([In] int uid);
        [DispId(8)]
        int get_SetAudioChannel([In] int uid, [In] int channel);
        [DispId(9)]
        int get_GetAudioChannel([In] int uid);
        /// <summary>
        /// Unlike most members, this one takes no uid. The same holds for SetMotDetChannel,
        /// SetRecordFileSize, SetScaleView, SetSelectChannel, SetFocusRectFlag, SetDrag,
        /// SetAutoFocus, SetDblClkSwitchCut, SetFocusChannel and SetOCXID.
        /// </summary>
        [DispId(11)]
        int get_SetOverlayFlag([In] int flag);
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_GetLiveInfo([In] int uid);
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_GetServerConfig([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string UserInfo, [In, MarshalAs(UnmanagedType.BStr)] string CgiInfo);
        /// <summary>
        /// Arguments bind by position only, so swapping two same-typed parameters, such as uname
        /// and upassword, still compiles and silently sends the wrong values.
        /// </summary>
        [DispId(15)]
        int get_LiveOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uname, [In, MarshalAs(UnmanagedType.BStr)] string upassword);
        [DispId(16)]
        int get_LiveClose([In] int uid);
        [DispId(17)]
        int get_SetDeviceCmd([In] int uid, [In] int cmd);
        /// <summary>
        /// Nine positional arguments mix strings and ints. This open call takes no uid, whereas
        /// DownloadPBClose just below does take one.
        /// </summary>
        [DispId(18)]
        int get_DownloadPBOpen([In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);
        [DispId(19)]
        int get_DownloadPBClose([In] int uid);
        /// <summary>
        /// DownloadPBControl and DownloadPBExtraControl take no uid, while their MultiCH
        /// counterparts later in the list take a leading uid with the same remaining parameters.
        /// </summary>
        [DispId(20)]
        int get_PlaybackOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string filepath);
        [DispId(21)]
        int get_PlaybackClose([In] int uid);
        [DispId(22)]
        int get_PlaybackControl([In] int uid, [In] int PlayControl, [In] int PlayDirection, [In] int PlaySpeed);
        [DispId(23)]
        int get_SaveCurrentImage([In, MarshalAs(UnmanagedType.BStr)] string filepath, [In] int nFormat);
        [DispId(24)]
        int get_AudioOn([In] int uid);
        [DispId(25)]
        int get_AudioOff([In] int uid);
        [DispId(26)]
        int get_DvrPBOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string search);
        [DispId(27)]
        int get_DvrPBClose([In] int uid);
        [DispId(28)]
        int get_SetMotDetChannel([In] int channel);
        [DispId(29)]
        int get_SetMotDetInfo([In, MarshalAs(UnmanagedType.BStr)] string MotInfo);
        [DispId(30)]
        int get_RecordOn([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string filepath);
        [DispId(31)]
        int get_RecordOff([In] int uid);
        [DispId(32)]
        int get_SetStreamFormat([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string StreamFormat);
        [DispId(33)]
        int get_SetNetworkIndependentOn([In] int uid);
        [DispId(34)]
        int get_SetNetworkIndependentOff([In] int uid);
        [DispId(35)]
        int get_AlarmRecordOn([In] int uid);
        [DispId(36)]
        int get_AlarmRecordOff([In] int uid);
        [DispId(37)]
        int get_SetRecordFileSize([In] int recordfilesize);
        [DispId(38)]
        int get_SetScaleView([In] int scaleindex);
        [DispId(39)]
        int get_SetSelectChannel([In] int selectchannel);
        [DispId(45)]
        int get_DownloadPBControl([In] int PlayControl, [In] int PlayDirection, [In] int PlaySpeed);
        /// <summary>
        /// The four lParam values are plain ints with no structure imposed here. Their
        /// interpretation belongs entirely to the native side.
        /// </summary>
        [DispId(46)]
        int get_DownloadPBExtraControl([In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);
        [DispId(48)]
        int get_AVC_GetNATSyncInfo([In, MarshalAs(UnmanagedType.BStr)] string pServerName, [In] int lServerPort);
        [DispId(49)]
        int get_AVC_Request([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string User, [In, MarshalAs(UnmanagedType.BStr)] string CGI);
        [DispId(50)]
        int get_AudioOutOn([In] int uid);
        [DispId(51)]
        int get_AudioOutOff([In] int uid);
        [DispId(52)]
        int get_SetTransferMethod([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string TransferMethod);
        [DispId(53)]
        int get_DownloadFilePath([In, MarshalAs(UnmanagedType.BStr)] string filepath);
        [DispId(54)]
        int get_SetFlip([In] int uid, [In] int IsFlip);
        [DispId(56)]
        int get_InitDeviceCmd([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string info);
        [DispId(57)]
        int get_SetResizeResolution([In] int uid, [In] int IsResize);
        [DispId(58)]
        int get_SetPlusMinusChannel([In] int uid, [In] int Action);
        [DispId(59)]
        int get_SetSequence([In] int uid, [In] int Action, [In] int IsSequence);
        [DispId(60)]
        int get_SetFocusRectFlag([In] int flag);
        [DispId(61)]
        int get_IESnapshot([In] int uid);
        [DispId(62)]
        int get_SetOSDShow([In] int uid, [In] int OSDKind, [In] int flag);
        [DispId(63)]
        int get_SetChannelTitle([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ChannelTitle);
        /// <summary>
        /// This has the same parameter list as DownloadPBOpen with a uid prepended. Its separate
        /// slot and DispId 64 mean it invokes a different native method.
        /// </summary>
        [DispId(64)]
        int get_MultiCHDownloadPBOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);
        [DispId(65)]
        int get_MultiCHDownloadPBControl([In] int uid, [In] int PlayControl, [In] int PlayDirection, [In] int PlaySpeed);
        [DispId(66)]
        int get_MultiCHDownloadPBClose([In] int uid);
        [DispId(67)]
        int get_MultiCHDownloadPBExtraControl([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);
        [DispId(68)]
        int get_ReConstructStart([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string filepath, [In] int lParam1, [In] int lParam2);
        [DispId(69)]
        int get_ReConstructStop([In] int uid);
        /// <summary>
        /// The progress result is returned as a string here, whereas BackupDataPercent further down
        /// returns an int.
        /// </summary>
        [DispId(70)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_GetMultiCHDownloadPBPercent([In] int uid);
        [DispId(71)]
        int get_SetIconShow([In] int uid, [In] int IconKind, [In] int flag);
        [DispId(72)]
        int get_MultiCHDownloadPBCloseAll([In] int uid);
        [DispId(73)]
        int get_SetBorderShow([In] int uid, [In] int MachineKind, [In] int flag);
        [DispId(74)]
        int get_DecodeOn([In] int uid);
        [DispId(75)]
        int get_DecodeOff([In] int uid);
        [DispId(76)]
        int get_PTZOn([In] int uid);
        [DispId(77)]
        int get_PTZOff([In] int uid);
        [DispId(78)]
        int get_PlaybackExtraControl([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);
        [DispId(79)]
        int get_GetDeviceInfo([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3);
        [DispId(80)]
        int get_SetStreamFormatMode([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uname, [In, MarshalAs(UnmanagedType.BStr)] string upassword, [In] int streamformatmode);
        [DispId(81)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_GetIVSInfo([In] int uid, [In] int ChannelNo);
        [DispId(82)]
        int get_SetPBChannel([In] int uid, [In] int channel);
        [DispId(83)]
        int get_CGIDownloadPBOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);
        [DispId(84)]
        int get_CGIDownloadPBControl([In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);
        [DispId(85)]
        int get_CGIDownloadPBClose([In] int uid);
        [DispId(86)]
        int get_CGIDownloadPBExtraControl([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);
        /// <summary>
        /// The two out parameters receive values copied back after the call. pbReturn is marshaled
        /// as a pointer to a single byte, and plReturn as a pointer to one int. If the HRESULT
        /// fails, the exception is thrown instead of returning, so the caller should not rely on
        /// those variables.
        /// </summary>
        [DispId(87)]
        int get_SetCGICommand([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string User, [In, MarshalAs(UnmanagedType.BStr)] string CGI, out byte pbReturn, out int plReturn);
        [DispId(88)]
        int get_DeblockingOn([In] int uid);
        [DispId(89)]
        int get_DeblockingOff([In] int uid);
        [DispId(90)]
        int get_DeinterlaceOn([In] int uid);
        [DispId(91)]
        int get_DeinterlaceOff([In] int uid);
        [DispId(92)]
        int get_SetAutoRelogin([In] int uid, [In] int count, [In] int milliseconds);
        [DispId(93)]
        int get_SetOCXID([In] int lOCXID);
        [DispId(94)]
        int get_SetAVHChannel([In] int uid, [In] int AVHChannel);
        /// <summary>
        /// SetIPPort and SetProxyServerIPPort share the same signature (uid, devicekind, ip, port).
        /// Only their slot and DispId distinguish them.
        /// </summary>
        [DispId(97)]
        int get_SetIPPort([In] int uid, [In] int devicekind, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port);
        [DispId(98)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_GetDeviceStatus([In] int uid);
        [DispId(99)]
        int get_ProxyOn([In] int uid);
        [DispId(100)]
        int get_ProxyOff([In] int uid);
        [DispId(101)]
        int get_SetProxyServerIPPort([In] int uid, [In] int devicekind, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port);
        [DispId(102)]
        int get_SetQueueReserveCount([In] int uid, [In] int QueueReserveCount);
        [DispId(103)]
        int get_ShowErrorMsg([In] int uid, [In] int msgkind, [In] int flag);
        /// <summary>
        /// This has a signature identical to DownloadPBOpen, yet it occupies its own slot and
        /// DispId 104, so overload resolution cannot be used. Callers pick it by name.
        /// </summary>
        [DispId(104)]
        int get_DownloadPBOpen2([In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);
        /// <summary>
        /// This mirrors MultiCHDownloadPBOpen exactly, and likewise differs from it only by slot
        /// and DispId 105.
        /// </summary>
        [DispId(105)]
        int get_MultiCHDownloadPBOpen2([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Username, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_Password, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_IPAddr, [In] int DVRPB_Port, [In] int DVRPB_Channel, [In] int DVRPB_HddNum, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_StartDateTime, [In, MarshalAs(UnmanagedType.BStr)] string DVRPB_EndDateTime, [In] int DVRPB_IsDisplay);
        [DispId(106)]
        int get_SetResolution([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string resolution);
        [DispId(107)]
        int get_SetSwitchResolution([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string resolution);
        [DispId(108)]
        int get_SetSingleChannel([In] int uid, [In] int channel);
        [DispId(109)]
        int get_SetMobilePath([In] int uid, [In] int mobilepath);
        [DispId(110)]
        int get_SetMonitor([In] int uid, [In] int flag);
        /// <summary>
        /// The colour is passed as three separate int channel values rather than a packed value.
        /// SetObjectDetection later uses the same three-int pattern.
        /// </summary>
        [DispId(111)]
        int get_SetRectRGBColor([In] int uid, [In] int rcolor, [In] int gcolor, [In] int bcolor);
        [DispId(112)]
        int get_SetDrag([In] int flag);
        [DispId(113)]
        int get_SetAutoFocus([In] int flag);
        /// <summary>
        /// The seek target is given twice, as a string seektime and an int seekpos. Their relation
        /// is not defined by this declaration.
        /// </summary>
        [DispId(114)]
        int get_CGIDownloadPBSeek([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string seektime, [In] int seekpos);
        /// <summary>
        /// This repeats the DownloadPBOpen parameter shape with a leading uid and without the
        /// DVRPB_ prefixes. Progress is read through BackupDataPercent, and the operation is ended
        /// with BackupDataClose.
        /// </summary>
        [DispId(115)]
        int get_BackupDataOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string Username, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string IPAddr, [In] int port, [In] int channel, [In] int HddNum, [In, MarshalAs(UnmanagedType.BStr)] string StartDateTime, [In, MarshalAs(UnmanagedType.BStr)] string EndDateTime, [In] int IsDisplay);
        [DispId(116)]
        int get_BackupDataClose([In] int uid);
        [DispId(117)]
        int get_BackupDataPercent([In] int uid);
        [DispId(118)]
        int get_SetDblClkSwitchCut([In] int flag);
        [DispId(119)]
        int get_DPTZOn([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string resolution);
        [DispId(120)]
        int get_DPTZOff([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string resolution);
        [DispId(121)]
        int get_SetLayoutView([In] int uid, [In] int subchannel, [In] int layoutview);
        [DispId(122)]
        int get_SetSwitchResolutionFlag([In] int uid, [In] int flag);
        [DispId(123)]
        int get_SetRecordChannel([In] int uid, [In] int channel);
        /// <summary>
        /// Seven of the eight parameters are strings passed positionally, so ordering mistakes are
        /// not caught by the compiler. SetPushNotifyURL below takes the same list plus a trailing
        /// url.
        /// </summary>
        [DispId(124)]
        int get_SetPushNotify([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uuid, [In, MarshalAs(UnmanagedType.BStr)] string deskey, [In, MarshalAs(UnmanagedType.BStr)] string Username, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string message);
        [DispId(125)]
        int get_SetTimeout([In] int uid, [In] int type, [In] int timeout);
        [DispId(126)]
        int get_SetDownloadPBMode([In] int uid, [In] int mode, [In] int channel);
        [DispId(127)]
        int get_SetDPTZCmd([In] int uid, [In] int cmd, [In] int pos);
        [DispId(128)]
        int get_SingleLiveOpen([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uname, [In, MarshalAs(UnmanagedType.BStr)] string upassword);
        [DispId(129)]
        int get_SetPushNotifyURL([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string ip, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string uuid, [In, MarshalAs(UnmanagedType.BStr)] string deskey, [In, MarshalAs(UnmanagedType.BStr)] string Username, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string message, [In, MarshalAs(UnmanagedType.BStr)] string url);
        [DispId(130)]
        int get_SetRtspPath([In] int uid, [In, MarshalAs(UnmanagedType.BStr)] string rtsppath);
        [DispId(131)]
        int get_SetReceiveBufferSize([In] int uid, [In] int type, [In] int recvbufsize);
        [DispId(132)]
        int get_SetDownloadPBConfig([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);
        [DispId(133)]
        int get_SetCacheTime([In] int uid, [In] int cachetime);
        /// <summary>
        /// Both filepath and filename are passed as separate BSTRs, alongside an int type selector
        /// whose values are not defined here.
        /// </summary>
        [DispId(134)]
        int get_SetFilePathName([In] int uid, [In] int type, [In, MarshalAs(UnmanagedType.BStr)] string filepath, [In, MarshalAs(UnmanagedType.BStr)] string filename);
        [DispId(135)]
        int get_SetProperties([In] int uid, [In] int lParam1, [In] int lParam2, [In] int lParam3, [In] int lParam4);
        [DispId(136)]
        int get_SetFocusChannel([In] int focuschannel);
        /// <summary>
        /// Polygon points are passed as a count plus two strings holding the X and Y data. Any
        /// string format and the agreement between thePointCount and the strings are left to the
        /// native code.
        /// </summary>
        [DispId(137)]
        int get_SetObjectDetection([In] int theUid, [In] int theCmd, [In] int theSubChannel, [In] int theRectId, [In] int thePointCount, [In, MarshalAs(UnmanagedType.BStr)] string theXInfo, [In, MarshalAs(UnmanagedType.BStr)] string theYInfo, [In] int theRColor, [In] int theGColor, [In] int theBColor);
        [DispId(138)]
        int get_SetLiveConfig([In] int theUid, [In] int theParam1, [In] int theParam2, [In] int theParam3, [In] int theParam4);
        /// <summary>
        /// The twelve positional parameters include five strings, so this is the easiest call to
        /// get wrong by misordering. PlaybackGetThumbnailClose takes just the same theUid.
        /// </summary>
        [DispId(139)]
        int get_PlaybackGetThumbnail([In] int theUid, [In] int theEnable, [In, MarshalAs(UnmanagedType.BStr)] string theAVCFile, [In] int theTargetSubChannel, [In, MarshalAs(UnmanagedType.BStr)] string theStartTime, [In, MarshalAs(UnmanagedType.BStr)] string theEndTime, [In, MarshalAs(UnmanagedType.BStr)] string theOutFilePath, [In] int theInterval, [In] int theWidth, [In] int theHeight, [In] int theKeepAspectRatio, [In, MarshalAs(UnmanagedType.BStr)] string theFileTag);
        /// <summary>
        /// This is the last vtable slot. Any newly exposed native method must be declared after it
        /// so the earlier slots keep their positions.
        /// </summary>
        [DispId(140)]
        int get_PlaybackGetThumbnailClose([In] int theUid);
    }
}
