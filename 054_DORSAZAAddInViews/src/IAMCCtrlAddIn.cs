/*
 * Declares the add-in side contract for a video control hosted through the System.AddIn pipeline.
 * The host obtains Windows Forms controls with GetControl. It drives live viewing, playback,
 * recording, download and device commands through the methods, most of which take a uid first and
 * return an int. Notifications come back through the events. These carry either user-tagged info,
 * plain info, mouse positions or a ready status. Overloads of GetControl, LiveOpen, LiveClose,
 * PlaybackOpen and PlaybackClose add a leading int index or ctlId beside the plain form.
 */
using System;
using System.AddIn;
using System.AddIn.Pipeline;
using System.Windows.Forms;

namespace DORSAZA.AddInViews
{
    /// <summary>
    /// AddInBase marks this interface as the add-in view, so System.AddIn discovery looks for
    /// add-ins that implement it.
    /// </summary>
    [AddInBase()]
    public interface IAMCCtrlAddIn
    {
        #region event
        /// <summary>
        /// These three events share InfoByUserEventArgs, so each message carries the Uid it
        /// concerns alongside its Info text; OnDownloadInfo below uses InfoEventArgs, which has no
        /// Uid.
        /// </summary>
        event EventHandler<InfoByUserEventArgs> OnLiveInfo;
        event EventHandler<InfoByUserEventArgs> OnPlaybackInfo;
        event EventHandler<InfoByUserEventArgs> OnTriggerEventInfo;

        event EventHandler<InfoEventArgs> OnDownloadInfo;
        /// <summary>
        /// MouseEventArgs resolves to DORSAZA.AddInViews.MouseEventArgs, not the
        /// System.Windows.Forms type, because C# searches the enclosing namespace before the file's
        /// using directives; handlers therefore get Button, X, Y and nCH as ints.
        /// </summary>
        event EventHandler<MouseEventArgs> OnMouseMove;
        event EventHandler<MouseEventArgs> OnLButtonDown;
        event EventHandler<MouseEventArgs> OnLButtonDblClk;
        event EventHandler<MouseEventArgs> OnLButtonUp;
        event EventHandler<MouseEventArgs> OnMouseHover;
        event EventHandler<MouseEventArgs> OnRButtonDown;
        event EventHandler<MouseEventArgs> OnRButtonDblClk;
        event EventHandler<MouseEventArgs> OnRButtonUp;
        /// <summary>
        /// OnOcxReady reports an int Status through OcxReadyEventArgs.
        /// </summary>
        event EventHandler<OcxReadyEventArgs> OnOcxReady;
        #endregion

        /// <summary>
        /// Returns a Windows Forms Control, which the host can place in its own form or container.
        /// </summary>
        Control GetControl() ;
        /// <summary>
        /// Overload taking an int idx; which control each index selects is left to the implementing
        /// add-in.
        /// </summary>
        Control GetControl(int idx);

        // Test methods
        void test_live();
        void test_download();
        void test_playback();

        #region Public properties

        string Version { get; }
        int AudioChannel { get; }
        int AlarmInput { get; }
        string FileDuration { get; }
        int FocusChannel { get; }
        /// <summary>
        /// Action, Username, Password and _IPAddress are the only settable properties; the others
        /// are read-only.
        /// </summary>
        string Action { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string _IPAddress { get; set; }
        string PlaybackDateTime { get; }
        string ChannelInfo { get; }

        #endregion

        #region Public methods
        /// <summary>
        /// Used to release resources in an dispose pattern so that it is
        /// not a race condition when the application is closing and disposing
        /// resources  in another thread using the UI thread.
        /// </summary>
        void ReleaseOCX();

        int IESnapshot(int uid);
        int SetOSDShow(int uid, int oSDKind, int flag);
        int SetChannelTitle(int uid, string channelTitle);
        /// <summary>
        /// Multi-channel download playback group: Open, Control, ExtraControl, Close, CloseAll and
        /// GetMultiCHDownloadPBPercent each take a uid, start and end times are passed as strings,
        /// and progress comes back as a string rather than a number.
        /// </summary>
        int MultiCHDownloadPBOpen(int uid, string dVRPB_Username,
            string dVRPB_Password, string dVRPB_IPAddr, int dVRPB_Port,
            int dVRPB_Channel, int dVRPB_HddNum,
            string dVRPB_StartDateTime, string dVRPB_EndDateTime,
            int dVRPB_IsDisplay);
        int MultiCHDownloadPBControl(int uid, int playControl, int playDirection, int playSpeed);
        int MultiCHDownloadPBClose(int uid);
        int MultiCHDownloadPBExtraControl(int uid,
            int lParam1, int lParam2, int lParam3, int lParam4);
        int ReConstructStart(int uid, string filepath, int lParam1, int lParam2);
        int ReConstructStop(int uid);
        string GetMultiCHDownloadPBPercent(int uid);
        int SetIconShow(int uid, int iconKind, int flag);
        int MultiCHDownloadPBCloseAll(int uid);
        int SetBorderShow(int uid, int machineKind, int flag);
        int SetNetworkIndependentOn(int uid);
        int SetNetworkIndependentOff(int uid);
        int AlarmRecordOn(int uid);
        int AlarmRecordOff(int uid);
        int SetRecordFileSize(int recordfilesize);
        int SetScaleView(int scaleindex);
        int SetSelectChannel(int selectchannel);
        /// <summary>
        /// These download playback calls take no uid, unlike the MultiCH group above.
        /// </summary>
        int DownloadPBControl(int playControl, int playDirection, int playSpeed);
        int DownloadPBExtraControl(int lParam1,
            int lParam2, int lParam3, int lParam4);
        int AVC_GetNATSyncInfo(string pServerName, int lServerPort);
        int AVC_Request(int uid, string user, string cGI);
        int AudioOutOn(int uid);
        int AudioOutOff(int uid);
        int DecodeOn(int uid);
        int DecodeOff(int uid);
        int PTZOn(int uid);
        int PTZOff(int uid);

        int DPTZOn(int uid, string resolution);
        int DPTZOff(int uid, string resolution);

        int DownloadFilePath(string filepath);
        int SetFlip(int uid, int isFlip);
        int InitDeviceCmd(int uid, string info);
        int SetResizeResolution(int uid, int isResize);
        int SetPlusMinusChannel(int uid, int action);
        int SetSequence(int uid, int action, int isSequence);
        int SetFocusRectFlag(int flag);
        int SetAudioChannel(int channel);
        int SetOverlayFlag(int flag);
        /// <summary>
        /// The second overload adds a leading ctlId before uid; LiveClose, PlaybackOpen and
        /// PlaybackClose follow the same pattern.
        /// </summary>
        int LiveOpen(int uid, string ip, int port, string uname, string upassword);
        int LiveOpen(int ctlId, int uid, string ip, int port, string uname, string upassword);
        int LiveClose(int uid);
        int LiveClose(int ctlId, int uid);
        int SetDeviceCmd(int uid, int cmd);
        /// <summary>
        /// Takes the same connection and time-range parameters as MultiCHDownloadPBOpen but no uid;
        /// DownloadPBClose takes an int named reserve instead.
        /// </summary>
        int DownloadPBOpen(string dVRPB_Username, string dVRPB_Password,
            string dVRPB_IPAddr, int dVRPB_Port, int dVRPB_Channel, int dVRPB_HddNum,
            string dVRPB_StartDateTime, string dVRPB_EndDateTime, int dVRPB_IsDisplay);
        int DownloadPBClose(int reserve);
        int PlaybackOpen(int uid, string filepath);
        int PlaybackOpen(int ctlId, int uid, string filepath);
        int PlaybackClose(int uid);
        int PlaybackClose(int ctlId, int uid);
        int PlaybackControl(int uid, int playControl, int playDirection, int playSpeed);
        int SaveCurrentImage(string filepath, int nFormat);

        int AudioOn(int uid);
        int AudioOff(int uid);
        int DvrPBOpen(int uid, string search);
        int DvrPBClose(int uid);
        int SetMotDetChannel(int channel);
        int SetMotDetInfo(string motInfo);
        int RecordOn(int uid, string filepath);
        int RecordOff(int uid);
        int SetAutoRelogin(int uid, int count, int milliseconds);
        int SetStreamFormatMode(int uid, string ip, int port, string uname, string upassword, int streamformatmode);
        int SetOCXId(int ocxUId);
        int SetIPPort(int devicekind, string ip, int port);
        int SetAVHChannel(int uId, int avhChannel);
        int CreateRelayServer();
        /// <summary>
        /// Same parameter list as MultiCHDownloadPBOpen; CGIDownloadPBControl takes no uid, while
        /// CGIDownloadPBExtraControl and CGIDownloadPBSeek do.
        /// </summary>
        int CGIDownloadPBOpen(int uid, string DVRPB_Username, string DVRPB_Password,
            string DVRPB_IPAddr, int DVRPB_Port, int DVRPB_Channel, int DVRPB_HddNum,
            string DVRPB_StartDateTime, string DVRPB_EndDateTime, int DVRPB_IsDisplay);
        int CGIDownloadPBClose(int uid);
        int CGIDownloadPBControl(int lParam1, int lParam2, int lParam3, int lParam4);
        int CGIDownloadPBExtraControl(int uid, int lParam1, int lParam2, int lParam3, int lParam4);
        int SetSwitchResolutionFlag(int uid, int flag);
        int SetSwitchResolution(int uid, string resolution);
        int SetSingleChannel(int uid, int channel);
        int SetMobilePath(int uid, int mobilepath);
        int SetMonitor(int uid, int flag);
        int SetRectRGBColor(int uid, int rcolor, int gcolor, int bcolor);
        int SetDrag(int flag);
        int CGIDownloadPBSeek(int uid, string seektime, int seekpos);
        int SetAutoFocus(int flag);
        /// <summary>
        /// ChannelCount returns an int; SysDateTime, LiveInfo, FirmwareVer and GetServerConfig
        /// return strings.
        /// </summary>
        int ChannelCount(int uid);
        string SysDateTime(int uid);
        string LiveInfo(int uid);
        string FirmwareVer(int uid);
        string GetServerConfig(int uid, string userInfo, string cgiInfo);
        int SetResolution(int uid, string resolution);
        int SetStreamFormat(int uid, string streamFormat);
        int SetTransferMethod(int uid, string transferMethod);
        int SingleLiveOpen(int uid, string ip, int port, string uname, string upassword);

        int SetDownloadPBMode(int uid, int mode, int channel);


        int SetDPTZCmd(int uid, int cmd, int pos);
        int SetLayoutView(int uid, int subchannel, int layoutview);

        #endregion
    }
}
