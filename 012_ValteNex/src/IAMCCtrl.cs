/*
 * Declares, for managed callers, a COM dual interface whose members take connection details (ip,
 * port, user name, password), file paths, channel numbers, flags and uid values, and return either
 * an int or a BSTR string. The runtime binds it to a COM object by the IID in the Guid attribute.
 * Calls from C# go through the vtable in declaration order, while late-bound callers reach the
 * same members through IDispatch by their DispId. Most members take a uid as first argument, and
 * many come in groups with matching signatures, such as open/control/close sets and On/Off pairs.
 */
namespace ValteNex {
    /// <summary>
    /// ComImport means no managed implementation exists: an instance comes from casting a COM
    /// object reference, and that cast works only if the object answers QueryInterface for the Guid
    /// below. With no InterfaceType attribute, the runtime treats this imported interface as dual.
    /// Its vtable therefore begins with the three IUnknown and four IDispatch entries, and the
    /// members declared here follow from index 7 on.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.Guid("DBAF1646-7AE8-48DC-B5B3-285A6F2B7F46")]
    public interface IAMCCtrl {
        /// <summary>
        /// test_live, test_download and test_playback take nothing and return nothing, so their
        /// native form is a bare HRESULT call. PreserveSig is not set, so a failing HRESULT is
        /// thrown as a COMException rather than returned. As the first declared member, test_live
        /// sits at vtable index 7.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void test_live();
        [System.Runtime.InteropServices.DispId(2)]
        void test_download();
        [System.Runtime.InteropServices.DispId(3)]
        void test_playback();
        /// <summary>
        /// DispIds skip values here (4, 6, 10 and 12 are absent), so they cannot be inferred from
        /// position. get_GetSysDateTime is the fourth member, which puts it at vtable index 10 (7 +
        /// 3) even though its DispId is 5. Vtable calls ignore the DispId; only IDispatch callers
        /// depend on it matching what the object accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_GetSysDateTime([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// The BStr return marshalling converts the BSTR handed back by the object into a managed
        /// string and frees the native buffer, so the caller owns nothing extra. A null BSTR comes
        /// back as a null string, so callers must check for null before using the result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_GetFirmwareVer([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// The int returned here is the native [out, retval] value, not the HRESULT. A call can
        /// therefore succeed at the COM level and still return a status the caller has to examine.
        /// This interface gives no meaning to any particular value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        int get_SetAudioChannel([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int channel);
        [System.Runtime.InteropServices.DispId(9)]
        int get_GetAudioChannel([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// get_SetOverlayFlag takes a flag but no uid, so nothing in its signature ties the setting
        /// to one uid, unlike the surrounding members.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        int get_SetOverlayFlag([System.Runtime.InteropServices.In] int flag);
        [System.Runtime.InteropServices.DispId(13)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_GetLiveInfo([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// For each BStr input the marshaller allocates a BSTR before the call and releases it
        /// afterwards, so the object must not keep the pointer. A null managed string goes across
        /// as a null BSTR, which is distinct from an empty one.
        /// </summary>
        [System.Runtime.InteropServices.DispId(14)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_GetServerConfig([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string UserInfo, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string CgiInfo);
        /// <summary>
        /// The argument order is uid, ip, port, uname, upassword. Because ip, uname and upassword
        /// are all strings, swapping any two of them still compiles, so a mistake would go
        /// unnoticed. get_SetStreamFormatMode reuses this exact prefix and adds one int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(15)]
        int get_LiveOpen([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ip, [System.Runtime.InteropServices.In] int port, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string uname, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string upassword);
        /// <summary>
        /// get_LiveClose takes only the uid, the same first argument that get_LiveOpen receives.
        /// </summary>
        [System.Runtime.InteropServices.DispId(16)]
        int get_LiveClose([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(17)]
        int get_SetDeviceCmd([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int cmd);
        /// <summary>
        /// This nine-parameter list (three strings, three ints, two date-time strings and a display
        /// int) recurs in get_DownloadPBOpen2. The MultiCH, CGI, MultiCH...2 and BackupData open
        /// members carry the same list with a uid added in front. The date-time values are plain
        /// BSTRs, so this declaration fixes no format for them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(18)]
        int get_DownloadPBOpen([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Username, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Password, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_IPAddr, [System.Runtime.InteropServices.In] int DVRPB_Port, [System.Runtime.InteropServices.In] int DVRPB_Channel, [System.Runtime.InteropServices.In] int DVRPB_HddNum, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_StartDateTime, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_EndDateTime, [System.Runtime.InteropServices.In] int DVRPB_IsDisplay);
        /// <summary>
        /// get_DownloadPBClose takes an int named reserve rather than a uid, which matches
        /// get_DownloadPBOpen, whose list has no uid either.
        /// </summary>
        [System.Runtime.InteropServices.DispId(19)]
        int get_DownloadPBClose([System.Runtime.InteropServices.In] int reserve);
        [System.Runtime.InteropServices.DispId(20)]
        int get_PlaybackOpen([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filepath);
        [System.Runtime.InteropServices.DispId(21)]
        int get_PlaybackClose([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// The trio PlayControl, PlayDirection, PlaySpeed reappears in get_DownloadPBControl and
        /// get_MultiCHDownloadPBControl, in the same order, after a uid where one is present.
        /// </summary>
        [System.Runtime.InteropServices.DispId(22)]
        int get_PlaybackControl([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int PlayControl, [System.Runtime.InteropServices.In] int PlayDirection, [System.Runtime.InteropServices.In] int PlaySpeed);
        /// <summary>
        /// get_SaveCurrentImage takes a destination path and an int nFormat with no uid, so the
        /// signature does not say which stream the image comes from.
        /// </summary>
        [System.Runtime.InteropServices.DispId(23)]
        int get_SaveCurrentImage([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filepath, [System.Runtime.InteropServices.In] int nFormat);
        [System.Runtime.InteropServices.DispId(24)]
        int get_AudioOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(25)]
        int get_AudioOff([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// get_DvrPBOpen takes its selection as a single search string, unlike the download open
        /// members, which split the same kind of request into typed fields.
        /// </summary>
        [System.Runtime.InteropServices.DispId(26)]
        int get_DvrPBOpen([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string search);
        [System.Runtime.InteropServices.DispId(27)]
        int get_DvrPBClose([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// Both motion-detection setters take no uid. The channel goes across as an int and the
        /// settings as one BSTR, whose layout this interface does not define.
        /// </summary>
        [System.Runtime.InteropServices.DispId(28)]
        int get_SetMotDetChannel([System.Runtime.InteropServices.In] int channel);
        [System.Runtime.InteropServices.DispId(29)]
        int get_SetMotDetInfo([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string MotInfo);
        /// <summary>
        /// get_RecordOn takes a target file path, while get_RecordOff takes only the uid, so
        /// stopping needs only the uid and not the path.
        /// </summary>
        [System.Runtime.InteropServices.DispId(30)]
        int get_RecordOn([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filepath);
        [System.Runtime.InteropServices.DispId(31)]
        int get_RecordOff([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(32)]
        int get_SetStreamFormat([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string StreamFormat);
        /// <summary>
        /// Each On/Off pair from here (network independent, alarm record, and later decode, PTZ,
        /// deblocking, deinterlace and proxy) takes only the uid. Each On is declared just before
        /// its Off, so each pair occupies adjacent vtable slots.
        /// </summary>
        [System.Runtime.InteropServices.DispId(33)]
        int get_SetNetworkIndependentOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(34)]
        int get_SetNetworkIndependentOff([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(35)]
        int get_AlarmRecordOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(36)]
        int get_AlarmRecordOff([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// These three setters (file size, scale index, selected channel) each take one Int32 and
        /// no uid. Their range is whatever the object accepts, since the declaration sets no limit.
        /// </summary>
        [System.Runtime.InteropServices.DispId(37)]
        int get_SetRecordFileSize([System.Runtime.InteropServices.In] int recordfilesize);
        [System.Runtime.InteropServices.DispId(38)]
        int get_SetScaleView([System.Runtime.InteropServices.In] int scaleindex);
        [System.Runtime.InteropServices.DispId(39)]
        int get_SetSelectChannel([System.Runtime.InteropServices.In] int selectchannel);
        /// <summary>
        /// The DispId jumps from 39 to 45 here, but the vtable index only advances by one. Vtable
        /// slots follow declaration order alone, so gaps in DispIds never open gaps in slots.
        /// </summary>
        [System.Runtime.InteropServices.DispId(45)]
        int get_DownloadPBControl([System.Runtime.InteropServices.In] int PlayControl, [System.Runtime.InteropServices.In] int PlayDirection, [System.Runtime.InteropServices.In] int PlaySpeed);
        /// <summary>
        /// The four lParam ints are passed through untyped. get_PlaybackExtraControl,
        /// get_MultiCHDownloadPBExtraControl and get_CGIDownloadPBExtraControl have the same
        /// four-int tail after a uid, so a caller can build the values once and reuse them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(46)]
        int get_DownloadPBExtraControl([System.Runtime.InteropServices.In] int lParam1, [System.Runtime.InteropServices.In] int lParam2, [System.Runtime.InteropServices.In] int lParam3, [System.Runtime.InteropServices.In] int lParam4);
        /// <summary>
        /// get_AVC_GetNATSyncInfo takes a server name as a BSTR and a port as an int, without a
        /// uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(48)]
        int get_AVC_GetNATSyncInfo([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pServerName, [System.Runtime.InteropServices.In] int lServerPort);
        /// <summary>
        /// get_AVC_Request and get_SetCGICommand start with the same uid, User, CGI arguments. The
        /// second adds two out parameters that receive extra results besides the int return.
        /// </summary>
        [System.Runtime.InteropServices.DispId(49)]
        int get_AVC_Request([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string User, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string CGI);
        [System.Runtime.InteropServices.DispId(50)]
        int get_AudioOutOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(51)]
        int get_AudioOutOff([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// The transfer method is passed as a string, so any value the object rejects shows up only
        /// at call time, either through the return value or a COMException.
        /// </summary>
        [System.Runtime.InteropServices.DispId(52)]
        int get_SetTransferMethod([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string TransferMethod);
        /// <summary>
        /// get_DownloadFilePath takes only a path, with neither a uid nor a session argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(53)]
        int get_DownloadFilePath([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filepath);
        [System.Runtime.InteropServices.DispId(54)]
        int get_SetFlip([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int IsFlip);
        /// <summary>
        /// get_InitDeviceCmd sends a string with the uid, while get_SetDeviceCmd (DispId 17) sends
        /// an int command. The two are not interchangeable despite their similar names.
        /// </summary>
        [System.Runtime.InteropServices.DispId(56)]
        int get_InitDeviceCmd([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string info);
        [System.Runtime.InteropServices.DispId(57)]
        int get_SetResizeResolution([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int IsResize);
        [System.Runtime.InteropServices.DispId(58)]
        int get_SetPlusMinusChannel([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int Action);
        [System.Runtime.InteropServices.DispId(59)]
        int get_SetSequence([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int Action, [System.Runtime.InteropServices.In] int IsSequence);
        /// <summary>
        /// get_SetFocusRectFlag, like get_SetOverlayFlag, takes a bare flag with no uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(60)]
        int get_SetFocusRectFlag([System.Runtime.InteropServices.In] int flag);
        [System.Runtime.InteropServices.DispId(61)]
        int get_IESnapshot([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// get_SetOSDShow, get_SetIconShow, get_SetBorderShow and get_ShowErrorMsg all have the
        /// shape (uid, kind, flag). Only the meaning of the kind argument differs, and this
        /// interface does not enumerate it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(62)]
        int get_SetOSDShow([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int OSDKind, [System.Runtime.InteropServices.In] int flag);
        [System.Runtime.InteropServices.DispId(63)]
        int get_SetChannelTitle([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ChannelTitle);
        [System.Runtime.InteropServices.DispId(64)]
        int get_MultiCHDownloadPBOpen([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Username, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Password, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_IPAddr, [System.Runtime.InteropServices.In] int DVRPB_Port, [System.Runtime.InteropServices.In] int DVRPB_Channel, [System.Runtime.InteropServices.In] int DVRPB_HddNum, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_StartDateTime, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_EndDateTime, [System.Runtime.InteropServices.In] int DVRPB_IsDisplay);
        [System.Runtime.InteropServices.DispId(65)]
        int get_MultiCHDownloadPBControl([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int PlayControl, [System.Runtime.InteropServices.In] int PlayDirection, [System.Runtime.InteropServices.In] int PlaySpeed);
        [System.Runtime.InteropServices.DispId(66)]
        int get_MultiCHDownloadPBClose([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(67)]
        int get_MultiCHDownloadPBExtraControl([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int lParam1, [System.Runtime.InteropServices.In] int lParam2, [System.Runtime.InteropServices.In] int lParam3, [System.Runtime.InteropServices.In] int lParam4);
        /// <summary>
        /// get_ReConstructStart takes a file path plus two untyped ints, and get_ReConstructStop
        /// ends the operation with just the uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(68)]
        int get_ReConstructStart([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filepath, [System.Runtime.InteropServices.In] int lParam1, [System.Runtime.InteropServices.In] int lParam2);
        [System.Runtime.InteropServices.DispId(69)]
        int get_ReConstructStop([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// The progress value comes back as a BSTR, whereas get_BackupDataPercent returns an int.
        /// Callers therefore have to parse this result rather than read a number directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(70)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_GetMultiCHDownloadPBPercent([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(71)]
        int get_SetIconShow([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int IconKind, [System.Runtime.InteropServices.In] int flag);
        [System.Runtime.InteropServices.DispId(72)]
        int get_MultiCHDownloadPBCloseAll([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(73)]
        int get_SetBorderShow([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int MachineKind, [System.Runtime.InteropServices.In] int flag);
        [System.Runtime.InteropServices.DispId(74)]
        int get_DecodeOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(75)]
        int get_DecodeOff([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(76)]
        int get_PTZOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(77)]
        int get_PTZOff([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(78)]
        int get_PlaybackExtraControl([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int lParam1, [System.Runtime.InteropServices.In] int lParam2, [System.Runtime.InteropServices.In] int lParam3, [System.Runtime.InteropServices.In] int lParam4);
        /// <summary>
        /// get_GetDeviceInfo takes three input ints and returns only an int. Any information beyond
        /// that single int is not carried back through this signature.
        /// </summary>
        [System.Runtime.InteropServices.DispId(79)]
        int get_GetDeviceInfo([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int lParam1, [System.Runtime.InteropServices.In] int lParam2, [System.Runtime.InteropServices.In] int lParam3);
        [System.Runtime.InteropServices.DispId(80)]
        int get_SetStreamFormatMode([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ip, [System.Runtime.InteropServices.In] int port, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string uname, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string upassword, [System.Runtime.InteropServices.In] int streamformatmode);
        /// <summary>
        /// get_GetIVSInfo returns its data as a BSTR for a given uid and ChannelNo, so the channel
        /// is chosen per call rather than by a prior setter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(81)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_GetIVSInfo([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int ChannelNo);
        [System.Runtime.InteropServices.DispId(82)]
        int get_SetPBChannel([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int channel);
        [System.Runtime.InteropServices.DispId(83)]
        int get_CGIDownloadPBOpen([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Username, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Password, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_IPAddr, [System.Runtime.InteropServices.In] int DVRPB_Port, [System.Runtime.InteropServices.In] int DVRPB_Channel, [System.Runtime.InteropServices.In] int DVRPB_HddNum, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_StartDateTime, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_EndDateTime, [System.Runtime.InteropServices.In] int DVRPB_IsDisplay);
        /// <summary>
        /// get_CGIDownloadPBControl takes four ints and no uid, while get_CGIDownloadPBExtraControl
        /// two members later takes a uid followed by four ints. Calls to the two cannot share the
        /// same argument list.
        /// </summary>
        [System.Runtime.InteropServices.DispId(84)]
        int get_CGIDownloadPBControl([System.Runtime.InteropServices.In] int lParam1, [System.Runtime.InteropServices.In] int lParam2, [System.Runtime.InteropServices.In] int lParam3, [System.Runtime.InteropServices.In] int lParam4);
        [System.Runtime.InteropServices.DispId(85)]
        int get_CGIDownloadPBClose([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(86)]
        int get_CGIDownloadPBExtraControl([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int lParam1, [System.Runtime.InteropServices.In] int lParam2, [System.Runtime.InteropServices.In] int lParam3, [System.Runtime.InteropServices.In] int lParam4);
        /// <summary>
        /// The out byte is marshalled as a pointer to a single byte and the out int as a pointer to
        /// an Int32, both written by the object. The method's int return is still a separate retval
        /// value, so one call yields three results.
        /// </summary>
        [System.Runtime.InteropServices.DispId(87)]
        int get_SetCGICommand([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string User, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string CGI, out byte pbReturn, out int plReturn);
        [System.Runtime.InteropServices.DispId(88)]
        int get_DeblockingOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(89)]
        int get_DeblockingOff([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(90)]
        int get_DeinterlaceOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(91)]
        int get_DeinterlaceOff([System.Runtime.InteropServices.In] int uid);
        /// <summary>
        /// count and milliseconds are Int32 values. A TimeSpan converted to milliseconds has to be
        /// cast, and anything above int.MaxValue (2,147,483,647 ms, about 24.8 days) would
        /// overflow.
        /// </summary>
        [System.Runtime.InteropServices.DispId(92)]
        int get_SetAutoRelogin([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int count, [System.Runtime.InteropServices.In] int milliseconds);
        /// <summary>
        /// get_SetOCXID takes a single int with no uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(93)]
        int get_SetOCXID([System.Runtime.InteropServices.In] int lOCXID);
        [System.Runtime.InteropServices.DispId(94)]
        int get_SetAVHChannel([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int AVHChannel);
        /// <summary>
        /// get_SetIPPort takes devicekind, ip, port, and get_SetProxyServerIPPort takes the same
        /// three after a uid. Moving a call from one to the other shifts every argument by one
        /// position.
        /// </summary>
        [System.Runtime.InteropServices.DispId(97)]
        int get_SetIPPort([System.Runtime.InteropServices.In] int devicekind, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ip, [System.Runtime.InteropServices.In] int port);
        [System.Runtime.InteropServices.DispId(98)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_GetDeviceStatus([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(99)]
        int get_ProxyOn([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(100)]
        int get_ProxyOff([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(101)]
        int get_SetProxyServerIPPort([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int devicekind, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ip, [System.Runtime.InteropServices.In] int port);
        [System.Runtime.InteropServices.DispId(102)]
        int get_SetQueueReserveCount([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int QueueReserveCount);
        [System.Runtime.InteropServices.DispId(103)]
        int get_ShowErrorMsg([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int msgkind, [System.Runtime.InteropServices.In] int flag);
        /// <summary>
        /// get_DownloadPBOpen2 has exactly the same parameter list as get_DownloadPBOpen. They are
        /// told apart only by name, DispId 104 and their own vtable slot, so choosing the wrong one
        /// still compiles.
        /// </summary>
        [System.Runtime.InteropServices.DispId(104)]
        int get_DownloadPBOpen2([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Username, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Password, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_IPAddr, [System.Runtime.InteropServices.In] int DVRPB_Port, [System.Runtime.InteropServices.In] int DVRPB_Channel, [System.Runtime.InteropServices.In] int DVRPB_HddNum, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_StartDateTime, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_EndDateTime, [System.Runtime.InteropServices.In] int DVRPB_IsDisplay);
        [System.Runtime.InteropServices.DispId(105)]
        int get_MultiCHDownloadPBOpen2([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Username, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_Password, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_IPAddr, [System.Runtime.InteropServices.In] int DVRPB_Port, [System.Runtime.InteropServices.In] int DVRPB_Channel, [System.Runtime.InteropServices.In] int DVRPB_HddNum, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_StartDateTime, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DVRPB_EndDateTime, [System.Runtime.InteropServices.In] int DVRPB_IsDisplay);
        /// <summary>
        /// Both resolution setters take the resolution as a string, and the matching flag setter at
        /// the end of the interface takes an int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(106)]
        int get_SetResolution([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string resolution);
        [System.Runtime.InteropServices.DispId(107)]
        int get_SetSwitchResolution([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string resolution);
        [System.Runtime.InteropServices.DispId(108)]
        int get_SetSingleChannel([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int channel);
        [System.Runtime.InteropServices.DispId(109)]
        int get_SetMobilePath([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int mobilepath);
        [System.Runtime.InteropServices.DispId(110)]
        int get_SetMonitor([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int flag);
        /// <summary>
        /// Each colour component is a full Int32. The declaration does not restrict the values to a
        /// byte range or pack them into one value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(111)]
        int get_SetRectRGBColor([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int rcolor, [System.Runtime.InteropServices.In] int gcolor, [System.Runtime.InteropServices.In] int bcolor);
        /// <summary>
        /// get_SetDrag, get_SetAutoFocus and later get_SetDblClkSwitchCut take only a flag, so they
        /// are not scoped to a uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(112)]
        int get_SetDrag([System.Runtime.InteropServices.In] int flag);
        [System.Runtime.InteropServices.DispId(113)]
        int get_SetAutoFocus([System.Runtime.InteropServices.In] int flag);
        /// <summary>
        /// A seek is given both as a time string and as an int position in the same call. The
        /// declaration does not say which one takes precedence.
        /// </summary>
        [System.Runtime.InteropServices.DispId(114)]
        int get_CGIDownloadPBSeek([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string seektime, [System.Runtime.InteropServices.In] int seekpos);
        /// <summary>
        /// get_BackupDataOpen repeats the download open shape with a uid in front, under different
        /// parameter names. Its progress is read through get_BackupDataPercent and it is ended with
        /// get_BackupDataClose, using the same uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(115)]
        int get_BackupDataOpen([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Username, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Password, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPAddr, [System.Runtime.InteropServices.In] int port, [System.Runtime.InteropServices.In] int channel, [System.Runtime.InteropServices.In] int HddNum, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string StartDateTime, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string EndDateTime, [System.Runtime.InteropServices.In] int IsDisplay);
        [System.Runtime.InteropServices.DispId(116)]
        int get_BackupDataClose([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(117)]
        int get_BackupDataPercent([System.Runtime.InteropServices.In] int uid);
        [System.Runtime.InteropServices.DispId(118)]
        int get_SetDblClkSwitchCut([System.Runtime.InteropServices.In] int flag);
        /// <summary>
        /// Unlike the other On/Off pairs, get_DPTZOn and get_DPTZOff both take a resolution string
        /// in addition to the uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(119)]
        int get_DPTZOn([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string resolution);
        [System.Runtime.InteropServices.DispId(120)]
        int get_DPTZOff([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string resolution);
        /// <summary>
        /// get_SetLayoutView takes a subchannel and a layoutview index, both Int32, after the uid.
        /// </summary>
        [System.Runtime.InteropServices.DispId(121)]
        int get_SetLayoutView([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int subchannel, [System.Runtime.InteropServices.In] int layoutview);
        /// <summary>
        /// As the last declared member, get_SetSwitchResolutionFlag holds the highest vtable index.
        /// A member appended after it leaves every existing slot unchanged, while inserting or
        /// reordering members anywhere above shifts all later slots and breaks vtable calls against
        /// the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(122)]
        int get_SetSwitchResolutionFlag([System.Runtime.InteropServices.In] int uid, [System.Runtime.InteropServices.In] int flag);
    }
}
