/*
 * Defines the state record carried by streaming state events, the StreamingServerStates values it
 * reports, and IAMCCtrlAddIn, a large contract whose methods return int or string results and
 * whose events deliver info strings, mouse data and a ready status. Many IAMCCtrlAddIn methods
 * take a uid first, and several come in two forms, one adding a leading ctlId or an idx. Every
 * event argument type named here is one of the abstract classes declared in this namespace.
 */
namespace DORSAZA.HostAddInViews
{
    using System.Windows.Forms.Integration;
    using System;

    /// <summary>
    /// Only getters are declared, so a consumer can read but not alter a change record; it reaches
    /// handlers through StreamingStateChangedEventArgs.ChangedState.
    /// </summary>
    public interface IChangedState
    {
        string ItemId { get; }

        string Mrl { get; }

        StreamingServerStates State { get; }
    }

    /// <summary>
    /// Members after NothingSpecial take implicit consecutive values, Opening 1 through Error 9, so
    /// a bitwise combination such as Opening | Buffering yields 3, the same value as Playing.
    /// </summary>
    [Flags]
    public enum StreamingServerStates
    {
        /// <summary>
        /// Zero is also the default of any uninitialized StreamingServerStates field.
        /// </summary>
        NothingSpecial = 0,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Forward,
        Backward,
        Ended,
        Error,
    }

    public interface IAMCCtrlAddIn
    {
        /// <summary>
        /// Live, playback and trigger events carry a Uid with the Info string, while the download
        /// event's InfoEventArgs carries only Info.
        /// </summary>
        event EventHandler<InfoByUserEventArgs> OnLiveInfo;
        event EventHandler<InfoByUserEventArgs> OnPlaybackInfo;
        event EventHandler<InfoByUserEventArgs> OnTriggerEventInfo;
        event EventHandler<InfoEventArgs> OnDownloadInfo;
        /// <summary>
        /// MouseEventArgs here resolves to the abstract class declared in this namespace, since a
        /// namespace's own types are found before imported ones; it carries Button, X, Y and nCH.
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
        /// The payload is a single int Status.
        /// </summary>
        event EventHandler<OcxReadyEventArgs> OnOcxReady;
        ElementHost GetControl();
        /// <summary>
        /// Same ElementHost result as the parameterless overload, with an int idx added.
        /// </summary>
        ElementHost GetControl(int idx);
        void test_live();
        void test_download();
        void test_playback();
        string Version { get; }
        int AudioChannel { get; }
        int AlarmInput { get; }
        string FileDuration { get; }
        int FocusChannel { get; }
        string Action { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        /// <summary>
        /// Read-write like Username and Password; callers must use the name _IPAddress as declared,
        /// leading underscore included.
        /// </summary>
        string _IPAddress { get; set; }
        string PlaybackDateTime { get; }
        string ChannelInfo { get; }
        void ReleaseOCX();
        int IESnapshot(int uid);
        int SetOSDShow(int uid, int oSDKind, int flag);
        int SetChannelTitle(int uid, string channelTitle);
        /// <summary>
        /// Takes uid followed by the same nine parameters as DownloadPBOpen; start and end times
        /// are passed as strings, so their format is whatever the implementation parses.
        /// </summary>
        int MultiCHDownloadPBOpen(int uid, string dVRPB_Username, string dVRPB_Password, string dVRPB_IPAddr, int dVRPB_Port, int dVRPB_Channel, int dVRPB_HddNum, string dVRPB_StartDateTime, string dVRPB_EndDateTime, int dVRPB_IsDisplay);
        int MultiCHDownloadPBControl(int uid, int playControl, int playDirection, int playSpeed);
        int MultiCHDownloadPBClose(int uid);
        int MultiCHDownloadPBExtraControl(int uid, int lParam1, int lParam2, int lParam3, int lParam4);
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
        /// DownloadPBControl and DownloadPBExtraControl take the same arguments as their MultiCH
        /// counterparts minus the leading uid.
        /// </summary>
        int DownloadPBControl(int playControl, int playDirection, int playSpeed);
        int DownloadPBExtraControl(int lParam1, int lParam2, int lParam3, int lParam4);
        int AVC_GetNATSyncInfo(string pServerName, int lServerPort);
        int AVC_Request(int uid, string user, string cGI);
        /// <summary>
        /// AudioOut, Decode and PTZ come as On/Off pairs taking only a uid; DPTZOn and DPTZOff also
        /// take a resolution string.
        /// </summary>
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
        int LiveOpen(int uid, string ip, int port, string uname, string upassword);
        /// <summary>
        /// Adds a leading ctlId before uid; LiveClose, PlaybackOpen and PlaybackClose offer the
        /// same two forms.
        /// </summary>
        int LiveOpen(int ctlId, int uid, string ip, int port, string uname, string upassword);
        int LiveClose(int uid);
        int LiveClose(int ctlId, int uid);
        int SetDeviceCmd(int uid, int cmd);
        int DownloadPBOpen(string dVRPB_Username, string dVRPB_Password, string dVRPB_IPAddr, int dVRPB_Port, int dVRPB_Channel, int dVRPB_HddNum, string dVRPB_StartDateTime, string dVRPB_EndDateTime, int dVRPB_IsDisplay);
        int DownloadPBClose(int reserve);
        int PlaybackOpen(int uid, string filepath);
        int PlaybackOpen(int ctlId, int uid, string filepath);
        int PlaybackClose(int uid);
        int PlaybackClose(int ctlId, int uid);
        /// <summary>
        /// Takes the same three control ints as MultiCHDownloadPBControl, keyed by uid.
        /// </summary>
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
        /// <summary>
        /// Takes the five connection parameters of LiveOpen plus a streamformatmode int.
        /// </summary>
        int SetStreamFormatMode(int uid, string ip, int port, string uname, string upassword, int streamformatmode);
        int SetOCXId(int ocxUId);
        int SetIPPort(int devicekind, string ip, int port);
        int SetAVHChannel(int uId, int avhChannel);
        int CreateRelayServer();
        /// <summary>
        /// Same nine parameters as DownloadPBOpen after a uid; CGIDownloadPBControl takes four
        /// lParams and no uid, whereas CGIDownloadPBExtraControl takes a uid plus four.
        /// </summary>
        int CGIDownloadPBOpen(int uid, string DVRPB_Username, string DVRPB_Password, string DVRPB_IPAddr, int DVRPB_Port, int DVRPB_Channel, int DVRPB_HddNum, string DVRPB_StartDateTime, string DVRPB_EndDateTime, int DVRPB_IsDisplay);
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
        int ChannelCount(int uid);
        /// <summary>
        /// SysDateTime, LiveInfo, FirmwareVer and GetServerConfig return strings rather than the
        /// int results most other methods give.
        /// </summary>
        string SysDateTime(int uid);
        string LiveInfo(int uid);
        string FirmwareVer(int uid);
        string GetServerConfig(int uid, string userInfo, string cgiInfo);
        int SetResolution(int uid, string resolution);
        int SetStreamFormat(int uid, string streamFormat);
        int SetTransferMethod(int uid, string transferMethod);
        /// <summary>
        /// Shares the parameter list of the five-argument LiveOpen.
        /// </summary>
        int SingleLiveOpen(int uid, string ip, int port, string uname, string upassword);
        int SetDownloadPBMode(int uid, int mode, int channel);
        int SetDPTZCmd(int uid, int cmd, int pos);
        int SetLayoutView(int uid, int subchannel, int layoutview);
    }
}
