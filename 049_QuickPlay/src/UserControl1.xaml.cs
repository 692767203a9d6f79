/*
 * Plays back a time range of recorded video from a networked recorder through the hosted media
 * control ax. It either streams the range directly (Preview) or downloads it, converts it to an
 * AVI with an external program and plays that file in ui_zoomplayer (Playback). Start stores the
 * request in QuickPlaycontent and arms m_TimerPlay, whose single tick opens a stream or download
 * chosen by Quickplayui.Mode. The control then reports through OnPlaybackInfo and OnDownloadInfo,
 * whose text messages are parsed into percentages, play times and mode changes; in Downlaod mode a
 * report of 100 starts m_ThreadAVC2AVI, whose completion switches to Playback. Seek state in
 * m_IsSeek, m_IsMin and m_LastSeekTime is shared by the slider handlers, the seek timer and the
 * progress handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using AxValteNex;
using System.Threading;
using System.Text;
using PlaybackSkin.CGI;
using PlaybackSkin.UI;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using AVC2AVI_Interop;
using System.Windows.Threading;
using System.Globalization;
using QuickPlay.DB;
using PlaybackSkin.Data;
using QuickPlay.Define;
using QuickPlay.UIData;
using static AVC2AVI_Interop.AVC2AVI;
using PlayBack;
using PlayBack.DB;
using ZoomPlayer;
namespace QuickPlay
{
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>
    public partial class Play : UserControl
    {
        public LocaLization Localization { get; set; }

        /// <summary>
        /// Holds both the request (device, credentials, channel, time range) and the running state
        /// (content mode, percents, file names) that nearly every handler here reads and writes.
        /// </summary>
        public QuickPlayContent QuickPlaycontent { get; set; } 

        public delegate void CloseTimelineEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised near the end of Close, after both control sessions are shut and before the
        /// downloaded and converted files are deleted.
        /// </summary>
        public event CloseTimelineEventHandler OnCloseTimeline;

        /// <summary>
        /// Raised from Grid_MouseDown and TitleBar_MouseDown only while CanDrag is true, passing
        /// the mouse event arguments through as the EventArgs.
        /// </summary>
        public event EventHandler OnQuickPlayMosueDown;

        /// <summary>
        /// Holds the UI mode that picks the branch in almost every handler, along with the message
        /// text, the channel selection list and its enable flag.
        /// </summary>
        public QuickPlayUI Quickplayui { get; set; }


        /// <summary>
        /// Starts false in the constructor; gates whether mouse presses are forwarded through
        /// OnQuickPlayMosueDown.
        /// </summary>
        public  bool CanDrag { get; set; }

        /// <summary>
        /// Every call to the media control uses this single slot.
        /// </summary>
        const int DownloadPlackID = 0;

        /// <summary>
        /// Supplies the snapshot folder, the backup folder and m_List, the camera records that are
        /// filtered by IP and Port to count a device's channels and to build the channel list.
        /// </summary>
        DataBase m_DB = null;

 
        /// <summary>
        /// One-second timer used as a one-shot: its tick stops it first, so each Start gives
        /// exactly one attempt to open the stream or download for the current mode.
        /// </summary>
        DispatcherTimer m_TimerPlay;

        /// <summary>
        /// True while the user drags the seek slider, and in Preview until the stream's clock
        /// reaches the seek target; while set, progress reports leave PlayPercent alone so the
        /// slider is not pulled away from the user.
        /// </summary>
        bool m_IsSeek = false;

        /// <summary>
        /// True when the latest Preview seek target lies before the current play time, so
        /// m_TimerSeek_Tick waits for the clock to fall back to the target instead of rising to it.
        /// </summary>
        bool m_IsMin;

        /// <summary>
        /// These two flags decide whether fast and rewind appear once ui_zoomplayer opens a file;
        /// the constructor sets them true and Start sets them false, and nothing else changes them.
        /// </summary>
        bool m_IsShowRewindInZommPlayer;

        bool m_IsShowForwardInZommPlayer;


        Filter m_AVC2AVIProgress;

        /// <summary>
        /// Created in UserControl_Loaded, so the control must be loaded before a download reports
        /// completion; it runs the AVI conversion off the UI thread and its completion handler
        /// opens the result.
        /// </summary>
        BackgroundWorker m_ThreadAVC2AVI;



        /// <summary>
        /// Half-second timer started when Preview playback succeeds; it polls the control's clock
        /// to update PlayPercent, finish pending seeks and reopen the stream once the clock passes
        /// EndTime.
        /// </summary>
        DispatcherTimer m_TimerSeek;

        MELBETRA_CGI m_CGI;

        /// <summary>
        /// Creates the state objects and both timers and reads the snapshot folder, but starts
        /// nothing; the timers are started only later by Start, the playback success report and the
        /// selection and button handlers.
        /// </summary>
        public Play()
        {
            Quickplayui = new QuickPlayUI();
            Localization = LocaLization.Create();
            QuickPlaycontent = new QuickPlayContent();
            // Loads the XAML and, through IComponentConnector.Connect, assigns the named elements
            // and attaches their handlers, so the fields used below are only valid after this
            // call.
            InitializeComponent();
            m_CGI = new MELBETRA_CGI();
            m_IsSeek = false;
            m_TimerPlay = new DispatcherTimer();
            m_TimerPlay.Interval = TimeSpan.FromSeconds(1);
            m_TimerPlay.Tick += new EventHandler(m_TimerPlay_Tick);
            m_DB = new DataBase(@"server=127.0.0.1;uid=root;pwd=<password>;database=AVM600System");
            String fileName;
            // GetSnapshotPath returns the folder through its out parameter; it becomes DBSavePath,
            // where button_clientsnap_Click writes its JPEG files.
            m_DB.GetSnapshotPath(out fileName);
            QuickPlaycontent.DBSavePath = fileName;
            m_TimerSeek = new DispatcherTimer();
            m_TimerSeek.Tick += new EventHandler(m_TimerSeek_Tick);
            m_TimerSeek.Interval = TimeSpan.FromMilliseconds(500);
            m_LastSeekTime = DateTime.Now;
            CanDrag = false;
            m_Presec = -60;
            // Both true so fast and rewind would be shown for a file opened before any Start;
            // Start clears both.
            this.m_IsShowForwardInZommPlayer = this.m_IsShowRewindInZommPlayer = true;
        }

        /// <summary>
        /// Target time of the latest Preview seek, moved 5 seconds later for backward seeks; it is
        /// compared with the control's clock to decide when the seek has finished.
        /// </summary>
        DateTime m_LastSeekTime;
        /// <summary>
        /// Each tick reads the control's current time for the slot and derives the play position
        /// from it. Example: StartTime 10:00:00, EndTime 10:10:00 and a control time of 10:02:30
        /// give now 150 s of a 600 s total, so PlayPercent 25 unless a seek is pending.
        /// </summary>
        void m_TimerSeek_Tick(object sender, EventArgs e)
        {
            try
            {
           
               
                // Parsing uses the current culture; a string that fails to parse throws, the catch
                // below only traces it, and that tick changes nothing.
                DateTime cur = DateTime.Parse(ax.get_GetSysDateTime(DownloadPlackID));
                // Past the end of the requested range: the stream session is closed and reopened
                // over the same StartTime to EndTime range.
                if (cur.Ticks > QuickPlaycontent.EndTime.Ticks)
                {
                    ax.get_CGIDownloadPBClose(DownloadPlackID);
                    int newchannel = 0;
                    // Channel 0 is replaced by the number of database records with this IP and
                    // Port minus one; for example three records for the device give channel 2.
                    if (QuickPlaycontent.Channel == 0)
                    {
                        var list = from qq in m_DB.m_List where qq.IP == QuickPlaycontent.IP && qq.Port == QuickPlaycontent.Port select qq;
                        newchannel= list.ToList().Count-1;
                    }
                    else
                    {
                        newchannel = QuickPlaycontent.Channel;
                    }
                    // Mode 0 is the by-channel value noted at the download open in
                    // m_TimerPlay_Tick; this reopen passes it as a literal.
                    ax.get_SetDownloadPBMode(DownloadPlackID, 0, newchannel);
                    QuickPlaycontent.Channel = newchannel ;
                    ax.get_CGIDownloadPBOpen(DownloadPlackID, QuickPlaycontent.UserName, QuickPlaycontent.Password,
                        QuickPlaycontent.IP, QuickPlaycontent.Port, QuickPlaycontent.Channel, 0xff,
                        QuickPlaycontent.StartTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)
                        , QuickPlaycontent.EndTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), 1);

                    // The pause runs on the dispatcher thread, because DispatcherTimer ticks do,
                    // so the UI stalls for half a second before the extra control call.
                    System.Threading.Thread.Sleep(500);
                    if(QuickPlaycontent.Channel != 0)
                    {
                        ax.get_CGIDownloadPBExtraControl(DownloadPlackID, 5, QuickPlaycontent.Channel, 0, 0);
                    }

                }


                // Both spans are measured from StartTime; if EndTime equals StartTime the total is
                // zero, the division gives infinity or NaN and the int cast yields an unspecified
                // value instead of throwing.
                TimeSpan total = new TimeSpan(QuickPlaycontent.EndTime.Ticks - QuickPlaycontent.StartTime.Ticks);
                TimeSpan now = new TimeSpan(cur.Ticks - QuickPlaycontent.StartTime.Ticks);
                // PlayTime follows the control's clock even while a seek is pending; only
                // PlayPercent is held back.
                QuickPlaycontent.PlayTime = cur;
                if (m_IsSeek)
                {
                    // A pending seek ends when the clock crosses the target: a backward seek waits
                    // until the clock is at or below m_LastSeekTime, a forward one until it is at
                    // or above.
                    if (m_IsMin)
                    {
                        if (m_LastSeekTime >= cur)
                        {
                            m_IsSeek = false;
                        }
                    }
                    else
                    {
                        if (m_LastSeekTime <= cur)
                        {
                            m_IsSeek = false;
                        }
                    }

                }
                else
                {
                    QuickPlaycontent.PlayPercent = (int)((now.TotalMilliseconds / total.TotalMilliseconds) * 100);
                }


            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }



        }
        int m_Presec;
        /// <summary>
        /// Stops itself at once, then opens a session for Quickplayui.Mode: Preview streams the
        /// range through the CGI playback calls, the three download modes close any earlier
        /// download and open a new one, and None and Playback do nothing.
        /// </summary>
        void m_TimerPlay_Tick(object sender, EventArgs e)
        {
            m_TimerPlay.Stop();
            int ret = 0;
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:

                    try
                    {
                        int newchannel = 0;
                        // Same channel-0 rule as in m_TimerSeek_Tick: channel 0 becomes the
                        // device's record count minus one.
                        if (QuickPlaycontent.Channel == 0)
                        {
                            var list = from qq in m_DB.m_List where qq.IP == QuickPlaycontent.IP && qq.Port == QuickPlaycontent.Port select qq;
                            newchannel= newchannel = list.ToList().Count-1;
                        }
                        else
                        {
                            newchannel = QuickPlaycontent.Channel;
                        }
                        // The host of the control is made visible and the overlay flag set before
                        // the open, for every Preview attempt.
                        winformhost.Visibility = Visibility.Visible;
                        ax.get_SetOverlayFlag(DownloadPlackID);
                        // Channel 0 opens by device (mode 1) with the computed channel; any other
                        // channel opens by channel (mode 0), following the comment at the download
                        // open below.
                        if (QuickPlaycontent.Channel==0)
                        {
                            ax.get_SetDownloadPBMode(DownloadPlackID, 1, newchannel);
                        }
                        else
                        {
                            ax.get_SetDownloadPBMode(DownloadPlackID, 0, newchannel);
                        }
                        // Channel is rewritten here, so later ticks and reopens see the computed
                        // channel instead of 0.
                        QuickPlaycontent.Channel = newchannel;
                        System.Diagnostics.Trace.WriteLine("begin "+ QuickPlaycontent .StartTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
                        System.Diagnostics.Trace.WriteLine("end " + QuickPlaycontent.EndTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
                        // The range is formatted with the invariant culture, so the separators do
                        // not change with the user's regional settings.
                        ax.get_CGIDownloadPBOpen(DownloadPlackID, QuickPlaycontent.UserName, QuickPlaycontent.Password,
                            QuickPlaycontent.IP, QuickPlaycontent.Port, QuickPlaycontent.Channel, 0xff,
                            QuickPlaycontent.StartTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo )
                            , QuickPlaycontent.EndTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), 1);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                    // The message is cleared even when the open threw, because the catch above
                    // only traces.
                    Quickplayui.Message = "";
                    break;
                case QuickPlayUI.EnumMode.Downlaod:
                case QuickPlayUI.EnumMode.OnlyDownloadPlayback:
                case QuickPlayUI.EnumMode.OnlyDownloadPlaybackWaitReplay:
                    try
                    {
                        // WaitReplay is turned back into OnlyDownloadPlayback, so a pass ended by
                        // CloseOnlyDownload reopens through the OnlyDownloadPlayback path on this
                        // tick.
                        if (Quickplayui.Mode == QuickPlayUI.EnumMode.OnlyDownloadPlaybackWaitReplay)
                        {
                            Quickplayui.Mode = QuickPlayUI.EnumMode.OnlyDownloadPlayback;
                        }

                        if (Quickplayui.Mode == QuickPlayUI.EnumMode.OnlyDownloadPlayback)
                        {
                            winformhost.Visibility = Visibility.Visible;
                            ax.get_SetOverlayFlag(DownloadPlackID);
                        }
                        winformhost.Visibility = Visibility.Visible;
                        ax.get_SetOverlayFlag(DownloadPlackID);


                        // Any earlier download session on the slot is closed before a new one
                        // opens.
                        ax.get_DownloadPBClose(DownloadPlackID);
                        if (Quickplayui.Mode == QuickPlayUI.EnumMode.Downlaod)
                        {
                            // A return of 0 when setting the save folder counts as failure; the
                            // exception is caught below, ret stays 0 and the tick returns without
                            // marking a download.
                            ret = ax.get_DownloadFilePath(QuickPlaycontent.Savepath);
                            if (ret == 0)
                            {
                                throw new System.IndexOutOfRangeException("get_DownloadFilePath Fail");
                            }


                        
                            ax.get_SetDownloadPBMode(DownloadPlackID, 0, QuickPlaycontent.Channel);//0-by channel, 1-by device

                            ret = ax.get_DownloadPBOpen(QuickPlaycontent.UserName, QuickPlaycontent.Password, QuickPlaycontent.IP,
                               QuickPlaycontent.Port, QuickPlaycontent.Channel, QuickPlaycontent.HDDNum,
                               QuickPlaycontent.StartTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo),
                               QuickPlaycontent.EndTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), 1);
                               
                        }
                        else
                        {
                            // OnlyDownloadPlayback opens with the second open call and no save
                            // folder or mode call; its return code is handled like the first.
                            ret = ax.get_DownloadPBOpen2(QuickPlaycontent.UserName, QuickPlaycontent.Password, QuickPlaycontent.IP, QuickPlaycontent.Port, QuickPlaycontent.Channel, QuickPlaycontent.HDDNum,
                                      QuickPlaycontent.StartTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), QuickPlaycontent.EndTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), 1);
                        }


                        ax.get_SetChannelTitle(DownloadPlackID, "");
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }

                    // ret 0 means the open failed or was never reached; nothing is recorded and
                    // m_TimerPlay stays stopped until something starts it again.
                    if (ret == 0)
                    {
                        return;
                    }

                    // -16 is handled as an empty range: the control host, zoom button and client
                    // player are hidden and the message is set.
                    if (ret == -16)
                    {
                        this.winformhost.Visibility = Visibility.Hidden;
                        this.button_zoom.Visibility = Visibility.Collapsed;
                        this.ui_zoomplayer.Visibility = Visibility.Hidden;

                        Quickplayui.Message = "No Record Data";
                        return;
                    }

                    // DownloadBeginTick is the reference point for the remaining-time estimate in
                    // ax_OnDownloadInfo.
                    QuickPlaycontent.DownloadBeginTick = DateTime.Now.Ticks;
                    QuickPlaycontent.Mode = QuickPlayContent.ContentMode.Downloading;
                    // The three names share Savepath, the start time and the channel as two digits
                    // (channel 3 gives "_03") and differ only by .avc, .grp and .idx; DeleteFile
                    // removes all three, and the .avc name is the converter's input.
                    QuickPlaycontent.FileName = QuickPlaycontent.Savepath
                       + QuickPlaycontent.StartTime.ToString("yyyyMMdd_HHmmss", DateTimeFormatInfo.InvariantInfo) + "_" + QuickPlaycontent.Channel.ToString("d2") + ".avc";
                    QuickPlaycontent.FileName1 = QuickPlaycontent.Savepath
                        + QuickPlaycontent.StartTime.ToString("yyyyMMdd_HHmmss", DateTimeFormatInfo.InvariantInfo) + "_" + QuickPlaycontent.Channel.ToString("d2") + ".grp";
                    QuickPlaycontent.FileName2 = QuickPlaycontent.Savepath
                        + QuickPlaycontent.StartTime.ToString("yyyyMMdd_HHmmss", DateTimeFormatInfo.InvariantInfo) + "_" + QuickPlaycontent.Channel.ToString("d2") + ".idx";
                    System.Diagnostics.Trace.WriteLine(QuickPlaycontent.FileName);
                    
                    // IsDownload marks a successful open; ax_OnDownloadInfo starts the conversion
                    // on a 100 report only while it is true.
                    QuickPlaycontent.IsDownload = true;
                    break;
                case QuickPlayUI.EnumMode.Playback:
                    break;
            }

        }

        /// <summary>
        /// Ends one OnlyDownloadPlayback pass: the mode becomes WaitReplay so the play controls or
        /// the next m_TimerPlay tick reopen it, the download session is closed, the close and
        /// change-time buttons are disabled, and the progress high-water mark returns to 0 so the
        /// next pass can raise it again.
        /// </summary>
        private void CloseOnlyDownload(bool isreapt=false)
        {

            Quickplayui.Mode = QuickPlayUI.EnumMode.OnlyDownloadPlaybackWaitReplay;
            ax.get_DownloadPBClose(DownloadPlackID);
            Action aa = new Action(() => {
                this.button_close.IsEnabled = false;
                this.button_changeplaytime.IsEnabled = false;
            });
            // The button changes are queued on the dispatcher rather than applied directly.
            Dispatcher.BeginInvoke(aa);
            QuickPlaycontent.OnlyDownloadProgress = 0;

        }

        /// <summary>
        /// Stores the request and enters Downlaod mode, so this public entry point always downloads
        /// and converts instead of streaming; close and change-time stay disabled until the control
        /// or the conversion reports back.
        /// </summary>
        public void Start(string devicename, string ip, Int32 port, String account, String password, Int32 channel, DateTime begin, DateTime end)
        {
            System.Diagnostics.Trace.WriteLine("QuickPlay Start(string devicename, string ip, int port, string account, string password, int channel, DateTime begin, DateTime end)");
            Quickplayui.Message = "Get Recording Data..";
            this.button_close .IsEnabled= false;
            this.button_changeplaytime.IsEnabled = false;
            QuickPlaycontent.IP =ip;
            QuickPlaycontent.Port = port;
            QuickPlaycontent.UserName = account;
            QuickPlaycontent.Password = password;
            QuickPlaycontent.StartTime = begin;
            QuickPlaycontent.EndTime = end;
            QuickPlaycontent.DeviceName = devicename;
            QuickPlaycontent.Channel = channel;
            QuickPlaycontent.EndTime =end;
            QuickPlaycontent.StartTime=begin;
            Quickplayui.Mode = QuickPlayUI.EnumMode.Downlaod;
           Start();

        }

        /// <summary>
        /// Shared restart path for the public Start and button_changeplaytime_Click: sets the
        /// slider range, hides fast, rewind, backup and snapshot, closes both control sessions if a
        /// content mode is set, resets progress and arms m_TimerPlay for one open attempt a second
        /// later.
        /// </summary>
        void Start()
        {
            slider_seek1.EndTime = QuickPlaycontent.EndTime;
            QuickPlaycontent.PlayTime=slider_seek1.StartTime = QuickPlaycontent.StartTime;
            this.button_clientfast.Visibility=this.button_clientrewind.Visibility = Visibility.Collapsed ;
            // Cleared so ui_zoomplayer_OnOpenFileResult keeps fast and rewind hidden for files
            // opened after this point.
            this.m_IsShowForwardInZommPlayer = this.m_IsShowRewindInZommPlayer = false;

            this.button_backup.Visibility = this.button_clientsnap.Visibility = Visibility.Collapsed;
            // The content mode is None only before the first download and after Close, so only
            // then are the session closes skipped.
            if (QuickPlaycontent.Mode != QuickPlayContent.ContentMode.None)
            {
                ax.get_CGIDownloadPBClose(DownloadPlackID);
                ax.get_DownloadPBClose(DownloadPlackID);

            }
            QuickPlaycontent.PlayPercent = 0;

            Quickplayui.IsMediaControl = false;
            this.button_close.IsEnabled = false;
            this.button_changeplaytime.IsEnabled = false;
            m_TimerPlay.Start();
        }



        /// <summary>
        /// The control's events and the conversion worker are wired here on load rather than in the
        /// constructor, so control reports are handled only after the control is loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try {
                // Clears the download folder under the program folder at each load. A missing
                // folder only produces a trace.
                System.IO.Directory.Delete(QuickPlaycontent.Savepath, true);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            ax.OnDownloadInfo += new _IAMCCtrlEvents_OnDownloadInfoEventHandler( ax_OnDownloadInfo);
            ax.OnPlaybackInfo += new _IAMCCtrlEvents_OnPlaybackInfoEventHandler(ax_OnPlaybackInfo);
          
            m_AVC2AVIProgress = new Filter(m_AVC2AVI_OnFilter);


            ui_zoomplayer.SetScale(new Size(0, 0));
            m_ThreadAVC2AVI = new BackgroundWorker();
            this.m_ThreadAVC2AVI.DoWork += new DoWorkEventHandler(m_ThreadAVC2AVI_DoWork);
            this.m_ThreadAVC2AVI.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_ThreadAVC2AVI_RunWorkerCompleted);

        }

        void m_AVC2AVI_OnFilter(int state, int percent)
        {
        }

        /// <summary>
        /// An empty or null Result means success: the AVI opens at the current PlayPercent and
        /// backup and change-time are enabled. DoWork leaves Result null whenever the converter
        /// exits within its wait, whatever the converter itself did, and sets text only on timeout,
        /// which is traced here.
        /// </summary>
        void m_ThreadAVC2AVI_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            String ret = (String)e.Result;
            if (String.IsNullOrEmpty(ret))
            {
                OpenClientPlay(QuickPlaycontent.PlayPercent);
                Quickplayui.IsCanBackup = true;
                this.button_changeplaytime.IsEnabled = true;
            }
            else
            {
                System.Diagnostics.Trace.WriteLine(ret);
            }

        }

        /// <summary>
        /// Writes the input .avc name and output .avi name, one per line, to Play30Tr.txt in the
        /// current directory and runs AVITest.exe from the application folder with that file name
        /// as its only argument. It waits at most 20 seconds; exceptions are only traced and leave
        /// Result null, and Is2AVI is cleared in every case.
        /// </summary>
        void m_ThreadAVC2AVI_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                try
                {
                    // The letters in ".avi" are not DateTime format specifiers, so they are copied
                    // as written; device name Cam1 gives Savepath + "Cam1_" + date_time + ".avi".
                    QuickPlaycontent.FileName_AVI = QuickPlaycontent.Savepath + QuickPlaycontent.DeviceName + "_" +
                        QuickPlaycontent.StartTime.ToString("yyyyMMdd_HHmmss.avi", DateTimeFormatInfo.InvariantInfo);
                    Process process1 = new Process();
                    String fileName = "Play30Tr.txt";
                    // Encoding.Default writes the two names in the system's default code page.
                    StreamWriter w = new StreamWriter(fileName, false, System.Text.Encoding.Default);
                    try
                    {
                        w.WriteLine(QuickPlaycontent.FileName);
                        w.WriteLine(QuickPlaycontent.FileName_AVI);
                    }
                    finally
                    {
                        if (w != null) ((IDisposable)w).Dispose();
                    }
                    process1.StartInfo = new ProcessStartInfo(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"AVITest.exe", fileName);
                    process1.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process1.Start();
                    // WaitForExit takes milliseconds, so the converter gets 20 seconds before it
                    // is killed and the timeout text is returned.
                    var exited = process1.WaitForExit(20000);
                    if (exited == false)
                    {
                        e.Result = "Transform avi fail";
                        process1.Kill();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

            }
            finally
            {
                QuickPlaycontent.Is2AVI = false;
            }
        }
        /// <summary>
        /// Parses the control's playback text reports. Every report re-enables close, and in
        /// Preview change-time. Reports containing the success, fail or no-data phrases set the
        /// media controls and message; all others are progress reports whose second ';' field is
        /// split on '=' and '%', so a field "p=42%" yields "42" at index 1.
        /// </summary>
        void ax_OnPlaybackInfo(object sender, _IAMCCtrlEvents_OnPlaybackInfoEvent e)
        {

            try
            {
                // UI changes are queued through the dispatcher, while the state fields below are
                // written directly in this handler.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (Quickplayui.Mode == QuickPlayUI.EnumMode.Preview)
                    {
                        this.button_changeplaytime.IsEnabled = true;
                    }
                    
                    this.button_close.IsEnabled = true;
                }));
                if (e.info.Contains("Playback success"))
                {
                    ax.get_SetChannelTitle(DownloadPlackID, "");
                    // Only Preview polls the stream clock; the download modes get their position
                    // from the progress reports below.
                    if (Quickplayui.Mode == QuickPlayUI.EnumMode.Preview)
                    {
                        m_TimerSeek.Start();
                    }

                    // Media controls are enabled for every successful playback except in Downlaod
                    // mode, where playing waits for the converted file.
                    Quickplayui.IsMediaControl = true;
                    if (Quickplayui.Mode == QuickPlayUI.EnumMode.Downlaod)
                    {
                        Quickplayui.IsMediaControl = false;
                    }

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        togglebutton_playpause.IsChecked = true;
                    }));
                    Quickplayui.Message = "";
                    ax.get_SetChannelTitle(DownloadPlackID, "");
                }
                else if (e.info.Contains("Playback fail"))
                {
                    // Invoke waits for the UI change to finish, unlike the BeginInvoke calls
                    // above.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.winformhost.Visibility = Visibility.Hidden;
                        this.button_zoom.Visibility = Visibility.Collapsed;
                    }));
                    Quickplayui.Message = "NVR recording, please review later";
                }
                else if (e.info.Contains("No record data"))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.winformhost.Visibility = Visibility.Hidden;
                        this.button_zoom.Visibility = Visibility.Collapsed;
                    }));
                    Quickplayui.Message = "No Record Data";
                }
                else
                {
                    switch (Quickplayui.Mode)
                    {
                        case QuickPlayUI.EnumMode.OnlyDownloadPlayback:
                            // A report without a ';' throws IndexOutOfRangeException here; the
                            // outer catch traces it and the report is dropped.
                            String[] array5 = e.info.Split(';');
                            String[] array6 = array5[1].Split(new char[] { '=', '%' });

                            Double onlydownload = 0;
                            if (Double.TryParse(array6[1], out onlydownload))
                            {
                                // OnlyDownload records how far playback got; ax_OnDownloadInfo
                                // scales download progress by it.
                                QuickPlaycontent.OnlyDownload = onlydownload;
                            }
                            break;
                        case QuickPlayUI.EnumMode.Preview:
                            String[] arraystring = e.info.Split(';');
                            String[] array = arraystring[1].Split(new char[] { '=', '%' });

                            int playprocess;
                            // In Preview the time for the percent is only traced. Example: a
                            // 10-minute range at 30 gives StartTime plus 3 minutes.
                            if (Int32.TryParse(array[1], out playprocess))
                            {
                                QuickPlaycontent.PlayPercent = playprocess;
                                Double processTime = (QuickPlaycontent.EndTime.Ticks - QuickPlaycontent.StartTime.Ticks);
                                processTime = processTime / 100 * (playprocess);
                                DateTime process = QuickPlaycontent.StartTime.AddTicks((Int64)processTime);

                                System.Diagnostics.Trace.WriteLine(process, this.ToString());
                            }
                            break;
                        case QuickPlayUI.EnumMode.Downlaod:
                        case QuickPlayUI.EnumMode.Playback:
                            // Progress is ignored while the user drags the slider, so the slider
                            // is not moved under the pointer.
                            if (!m_IsSeek)
                            {
                                String[] array1 = e.info.Split(';');
                                String[] array2 = array1[1].Split(new char[] { '=', '%' });

                                int progrees;
                                if (Int32.TryParse(array2[1], out progrees))
                                {
                                    // PlayTime is StartTime plus that share of the range; 25 of a
                                    // 600 s range gives StartTime plus 150 s.
                                    QuickPlaycontent.PlayPercent = progrees;
                                    Double processTime = (QuickPlaycontent.EndTime.Ticks - QuickPlaycontent.StartTime.Ticks);
                                    processTime = processTime / 100 * (progrees);
                                    QuickPlaycontent.PlayTime = QuickPlaycontent.StartTime.AddTicks((Int64)processTime);
                                }
                                // progrees stays 0 when parsing fails, so an unparsable report
                                // takes the 0 branch. At 100, client play ends in ClientPlaying,
                                // the download closes in DownloadOK_Play, and in every case the
                                // content mode becomes DownloadOK.
                                if (progrees == 100)
                                {
                                    if (QuickPlaycontent.Mode == QuickPlayContent.ContentMode.ClientPlaying)
                                    {
                                        System.Diagnostics.Trace.WriteLine(progrees.ToString());
                                        QuickPlaycontent.IsClientPlay = false;



                                    }
                                    else if (QuickPlaycontent.Mode == QuickPlayContent.ContentMode.DownloadOK_Play)
                                    {
                                        ax.get_DownloadPBClose(DownloadPlackID);
                                        QuickPlaycontent.IsDownload = false;

                                    }
                                    QuickPlaycontent.Mode = QuickPlayContent.ContentMode.DownloadOK;

                                }
                                else if (progrees == 0)
                                {
                                    // At 0, client play ends only in ClientPlaying with Direction
                                    // equal to 1.
                                    if (QuickPlaycontent.Mode == QuickPlayContent.ContentMode.ClientPlaying && QuickPlaycontent.Direction==1)
                                    {
                                        QuickPlaycontent.IsClientPlay = false;


                                    }
                                }
                                else
                                {
                                    if (QuickPlaycontent.Mode == QuickPlayContent.ContentMode.Downloading)
                                    {
                                        // While downloading, play progress is scaled by download
                                        // progress with integer math: 50 with 40 percent
                                        // downloaded gives PlayPercent 20.
                                        QuickPlaycontent.PlayPercent = progrees * QuickPlaycontent.DownloadPercent / 100;
                                    }
                                }



                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Handles download progress reports, split the same way as playback reports, for
        /// OnlyDownloadPlayback and Downlaod; other modes ignore them.
        /// </summary>
        void ax_OnDownloadInfo(object sender, _IAMCCtrlEvents_OnDownloadInfoEvent e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.OnlyDownloadPlayback:
                    String[] array = e.info.Split(';');
                    String[] array1 = array[1].Split(new char[] { '=', '%' });
                    Double downloadpercent = 0;
                    if (Double.TryParse(array1[1], out downloadpercent))
                    {
                        // Download percent is scaled by how far playback reached and kept only if
                        // it is higher than before, so progress never moves back within a pass.
                        // Example: download 50 and OnlyDownload 80 give 40, and PlayTime becomes
                        // StartTime plus 40 percent of the range.
                        Double progress1 = (downloadpercent / (Double)100);
                        progress1 = QuickPlaycontent.OnlyDownload * progress1;
                        if (progress1 > QuickPlaycontent.OnlyDownloadProgress)
                        {
                            QuickPlaycontent.OnlyDownloadProgress = progress1;
                            Double processTime = (QuickPlaycontent.EndTime.Ticks - QuickPlaycontent.StartTime.Ticks);
                            processTime = processTime / 100 * (progress1);
                            QuickPlaycontent.PlayTime = QuickPlaycontent.StartTime.AddTicks((Int64)processTime);
                        }
                        // Once both reach 99 the pass ends, the host is hidden and m_TimerPlay is
                        // armed; with the mode now WaitReplay, its tick reopens the pass a second
                        // later.
                        if (downloadpercent >= 99 && QuickPlaycontent.OnlyDownload >= 99)
                        {
                            CloseOnlyDownload(true);
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                winformhost.Visibility = Visibility.Hidden;
                            }));
                            m_TimerPlay.Start();
                        }

                    }
                    break;

                case QuickPlayUI.EnumMode.Downlaod:
                    String[] array2 = e.info.Split(';');
                    String[] array3 = array2.Length >= 2 ? array2[1].Split(new char[] { '=', '%' }) : new String[0];

                    // A message without a "name=value" second field is ignored.
                    if (array3.Length >= 2)
                    {
                        // Completion is recognised only by the exact text "100"; the download is
                        // closed and conversion started only if the open had set IsDownload.
                        if (array3[1] == "100")
                        {
                            if (QuickPlaycontent.IsDownload == true)
                            {
                                ax.get_DownloadPBClose(DownloadPlackID);

                                m_ThreadAVC2AVI.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            int percent = 0;
                            if (Int32.TryParse(array3[1], out percent))
                            {
                                QuickPlaycontent.DownloadPercent = percent;
                                // Remaining time is elapsed ticks divided by the fraction done,
                                // minus elapsed: 30 s elapsed at 25 percent gives 30 / 0.25 - 30 =
                                // 90 s, stored in ticks.
                                if (percent > 0)
                                {
                                    Int64 ticks = DateTime.Now.Ticks;
                                    ticks = ticks - QuickPlaycontent.DownloadBeginTick;

                                    Double ticksdouble = ticks;
                                    Double progress = percent / (Double)100;
                                    QuickPlaycontent.DownloadTick = (Int64)(ticksdouble / progress - ticksdouble);
                                }
                            }

                        }

                    }
                    break;

            }

        }


        /// <summary>
        /// In Playback, moves the client player to the slider value as a percent; in every mode it
        /// clears m_IsSeek.
        /// </summary>
        private void slider_seek_LostMouseCapture(object sender, MouseEventArgs e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    break;
                case QuickPlayUI.EnumMode.Downlaod:
                    break;
                case QuickPlayUI.EnumMode.Playback:
                    this.ui_zoomplayer.SetPos(slider_seek1.Value);

                    break;
            }
            m_IsSeek = false;
        }

        private void slider_seek_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_IsSeek = true;
        }

        /// <summary>
        /// Preview sends a control command to the stream session, Playback rewinds the local file
        /// and the other modes do nothing.
        /// </summary>
        private void button_clientrewind_Click(object sender, RoutedEventArgs e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    ax.get_CGIDownloadPBControl(DownloadPlackID, 3, 0, 0);
                    break;
                case QuickPlayUI.EnumMode.Downlaod:
                    break;
                case QuickPlayUI.EnumMode.Playback:
                    ui_zoomplayer.Rewind();
                    break;
            }
        }

        /// <summary>
        /// Uses the same command values as togglebutton_playpause_Click, where 1 goes with
        /// ui_zoomplayer.Pause and 0 with Play.
        /// </summary>
        private void button_clientpause_Click(object sender, RoutedEventArgs e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    ax.get_CGIDownloadPBControl(DownloadPlackID, 1, 0, 0);
                    break;
                case QuickPlayUI.EnumMode.Playback:
                    ui_zoomplayer.Pause();
                    break;
                case QuickPlayUI.EnumMode.OnlyDownloadPlayback:
                    ax.get_DownloadPBControl(1, 0, 0);
                    break;
                case QuickPlayUI.EnumMode.Downlaod:
                    break;
            }

        }

        /// <summary>
        /// Preview sends a control command to the stream session, Playback fast-forwards the local
        /// file and other modes do nothing.
        /// </summary>
        private void button_clientfast_Click(object sender, RoutedEventArgs e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    ax.get_CGIDownloadPBControl(DownloadPlackID, 2, 0, 0);
                    break;
                case QuickPlayUI.EnumMode.Playback:
                    ui_zoomplayer.FastForword();
                    break;
            }
        }

        /// <summary>
        /// The file name is DBSavePath plus device name and the current local time, e.g. Cam1_
        /// followed by yyyyMMdd_HHmmss and .jpg; the success box is shown after the switch in every
        /// mode, whatever the save calls did.
        /// </summary>
        private void button_clientsnap_Click(object sender, RoutedEventArgs e)
        {
            QuickPlaycontent.SnapPath = Path.Combine(QuickPlaycontent.DBSavePath, QuickPlaycontent.DeviceName + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", DateTimeFormatInfo.InvariantInfo) + ".jpg");
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    ax.get_SaveCurrentImage(QuickPlaycontent.SnapPath, 1);
                    break;
                case QuickPlayUI.EnumMode.Playback:
                    ui_zoomplayer.SnapShot(QuickPlaycontent.SnapPath);
                    break;
            }
            MessageBox.Show("Snapshot Success");
        }


        /// <summary>
        /// Opens the converted AVI in ui_zoomplayer at pos percent, hides the control host and
        /// switches to Playback; if SetFile throws, the steps after it are skipped and the mode is
        /// unchanged.
        /// </summary>
        void OpenClientPlay(int pos = 0)
        {

            try
            {
                ui_zoomplayer.Visibility = Visibility.Visible;
                ui_zoomplayer.SetFile(QuickPlaycontent.FileName_AVI, pos, true);
                QuickPlaycontent.IsDownload = false;
                winformhost.Visibility = Visibility.Hidden;
                Quickplayui.Mode = QuickPlayUI.EnumMode.Playback;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

        }


        /// <summary>
        /// Same play branches as the checked path of togglebutton_playpause_Click.
        /// </summary>
        private void button_play_Click(object sender, RoutedEventArgs e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    m_IsSeek = false;
                    ax.get_CGIDownloadPBControl(DownloadPlackID, 0, 0, 0);
                    break;
                case QuickPlayUI.EnumMode.Playback:
                    ui_zoomplayer.Play();
                    break;
                case QuickPlayUI.EnumMode.OnlyDownloadPlayback:
                    ax.get_DownloadPBControl(0, 0, 0);
                    break;
                case QuickPlayUI.EnumMode.OnlyDownloadPlaybackWaitReplay:
                    winformhost.Visibility = Visibility.Hidden;
             
                    m_TimerPlay.Start();
                    break;
                case QuickPlayUI.EnumMode.Downlaod:
                    break;
            }

        }


        /// <summary>
        /// Fills the selection list with this device's cameras ordered by Device_id, leaving out
        /// "/ch0", and attaches a preview image to each one whose number has a matching "n.jpg" in
        /// tempSnap under the application folder, then hides both players and shows the selection
        /// grid.
        /// </summary>
        void ShowSelectChannel()
        {
            Quickplayui.SelectList.Clear();
            var v = from p in m_DB.m_List where p.IP == QuickPlaycontent.IP && p.Port == QuickPlaycontent.Port select p;
            var v1 = v.OrderBy(p => p.Device_id);
            var list = v1.ToList();
            Quickplayui.SelectList.Clear();
            // SelectEnable is set true only at the end, so while it is still false this cleared
            // selection does not trigger a channel switch.
            Listbox_selectchannel.SelectedIndex = -1;
            String path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"tempSnap\" + QuickPlaycontent.Deiveid.ToString() + @"\";
            Dictionary<String, String> DictSnap = new Dictionary<string, string>();
            try
            {
                if (System.IO.Directory.Exists(path))
                {

                    // File names within one folder are unique, so Dictionary.Add meets no
                    // duplicate keys here.
                    var filelist = System.IO.Directory.GetFiles(path).ToList();
                    foreach (var item in filelist)
                    {
                        // Files are keyed by their name, so "...\12.jpg" gives "12.jpg".
                        DictSnap.Add(Path.GetFileName(item), item);
                    }

                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            foreach (var item in list)
            {
                if (item.Channel != "/ch0")
                {
                    // The first three characters are dropped, so "/ch12" becomes "12" and looks
                    // for "12.jpg".
                    var name = item.Channel.Remove(0, 3);
                    Int32 v11;
                    if (Int32.TryParse(name, out v11))
                    {
                        String path1 = v11.ToString() + ".jpg";
                        if (DictSnap.ContainsKey(path1))
                        {
                            // The bytes are read into a MemoryStream, so the file on disk is
                            // closed when the using block ends and the image keeps only the copy.
                            using (var v2 = new System.IO.BinaryReader(File.Open(DictSnap[path1], FileMode.Open)))
                            {
                                System.IO.FileInfo file = new System.IO.FileInfo(DictSnap[path1]);
                                var image = v2.ReadBytes((int)file.Length);
                                v2.Close();
                                var src = new BitmapImage();
                                src.BeginInit();
                                src.StreamSource = new MemoryStream(image);
                                src.EndInit();
                                src.CacheOption = BitmapCacheOption.OnLoad;
                                item.PreviewImage = src;
                            }

                        }
                    }

                    Quickplayui.SelectList.Add(item);
                }

            }
            winformhost.Visibility = Visibility.Hidden;
            ui_zoomplayer.Visibility = Visibility.Hidden;
            this.grid_selectchannel.Visibility = Visibility.Visible;
            Quickplayui.SelectEnable = true;
        }

        /// <summary>
        /// Stops seek polling and local playback, shuts both control sessions, restores the host,
        /// then resets the flags and content mode to None, raises OnCloseTimeline and deletes the
        /// files. The flag resets are repeated after the try so they happen even when a step inside
        /// it throws.
        /// </summary>
        void Close()
        {
            try
            {
                m_TimerSeek.Stop();
                this.ui_zoomplayer.Stop();
                QuickPlaycontent.IsClientPlay = QuickPlaycontent.IsDownload = false;
                this.grid_selectchannel.Visibility = Visibility.Collapsed;
                this.winformhost.Visibility = Visibility.Visible;
                ax.get_DownloadPBClose(DownloadPlackID);
                ax.get_CGIDownloadPBClose(DownloadPlackID);


            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            QuickPlaycontent.IsClientPlay = false;
            QuickPlaycontent.IsDownload = false;
            QuickPlaycontent.Mode = QuickPlayContent.ContentMode.None;
            if (OnCloseTimeline != null)
            {
                OnCloseTimeline(this, new EventArgs());
            }
            DeleteFile();
            
        }

        /// <summary>
        /// Each file is deleted in its own try so one failure does not stop the rest; File.Exists
        /// returns false for a null or empty name, so unset names are skipped.
        /// </summary>
        void DeleteFile()
        {
            try
            {
                if (File.Exists(QuickPlaycontent.FileName))
                {
                    File.Delete(QuickPlaycontent.FileName);
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                if (File.Exists(QuickPlaycontent.FileName1))
                {
                    File.Delete(QuickPlaycontent.FileName1);
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                if (File.Exists(QuickPlaycontent.FileName2))
                {
                    File.Delete(QuickPlaycontent.FileName2);
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            try
            {
                if (File.Exists(QuickPlaycontent.FileName_AVI))
                {
                    File.Delete(QuickPlaycontent.FileName_AVI);
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

  



        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            Close();

        }
        /// <summary>
        /// Forwards the press only when CanDrag is set and the sender is not a SeekBar1.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is PlaybackSkin.SeekBar1)
            {
                return;
            }
            if (CanDrag)
            {
                if (OnQuickPlayMosueDown != null)
                {
                    OnQuickPlayMosueDown(this, e);
                }
            }

        }

        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (CanDrag)
            {
                if (OnQuickPlayMosueDown != null)
                {
                    OnQuickPlayMosueDown(this, e);
                }
            }
        }



        /// <summary>
        /// In Preview, switches from streaming to download: resets progress, disables close and
        /// change-time, stops seek polling, closes the stream, hides change-time and arms
        /// m_TimerPlay so its next tick opens the download. In Playback it toggles ShowZoom.
        /// </summary>
        private void button_zoom_Click(object sender, RoutedEventArgs e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    QuickPlaycontent.PlayPercent = 0;
                    Quickplayui.IsMediaControl = false;
                    this.button_close.IsEnabled = false;
                    this.button_changeplaytime.IsEnabled = false;
                    m_TimerSeek.Stop();
                    ax.get_CGIDownloadPBClose(DownloadPlackID);
                    Quickplayui.Mode = QuickPlayUI.EnumMode.Downlaod;
                    this.button_changeplaytime.Visibility = Visibility.Collapsed;
                    m_TimerPlay.Start();


                    break;
                case QuickPlayUI.EnumMode.Playback:
                    QuickPlaycontent.ShowZoom = !QuickPlaycontent.ShowZoom;

                    break;
            }
        }

        /// <summary>
        /// PlayPercent truncates while PlayTime uses the full value: 37.6 gives PlayPercent 37 and
        /// PlayTime StartTime plus 37.6 percent of the range.
        /// </summary>
        private void ui_zoomplayer_OnPlaypos(double percent)
        {
            if (m_IsSeek == false)
            {
                QuickPlaycontent.PlayPercent = (int)percent;
                Double processTime = (QuickPlaycontent.EndTime.Ticks - QuickPlaycontent.StartTime.Ticks);
                processTime = processTime / 100 * (percent);
                QuickPlaycontent.PlayTime = QuickPlaycontent.StartTime.AddTicks((Int64)processTime);
            }
        }



        /// <summary>
        /// Takes the channel number after the first three characters, so "/ch5" gives 5; a
        /// non-numeric tail leaves Channel unchanged. Selection is then disabled and m_TimerPlay
        /// armed to open the new channel in the current mode.
        /// </summary>
        private void Listbox_selectchannel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Quickplayui.SelectEnable)
            {
                var data = (CameraData)Listbox_selectchannel.SelectedItem;
                Int32 newchn;
                var chnheadstring = data.Channel.Remove(0, 3);
                if (Int32.TryParse(chnheadstring, out newchn))
                {
                    QuickPlaycontent.Channel = newchn;
                }
                Quickplayui.SelectEnable = false;
                QuickPlaycontent.DeviceName = data.DeviceName;

                m_TimerPlay.Start();
                this.grid_selectchannel.Visibility = Visibility.Collapsed;
                winformhost.Visibility = Visibility.Visible;
                ui_zoomplayer.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Copies the AVI into the backup folder from the database; File.Copy without overwrite
        /// throws if the name already exists there, the catch only traces it, and no message
        /// appears.
        /// </summary>
        private void button_backup_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(QuickPlaycontent.FileName_AVI))
            {

                System.IO.FileInfo fileinfo = new System.IO.FileInfo(QuickPlaycontent.FileName_AVI);
                try
                {
                    String path;

                    m_DB.GetBackupPath(out path);
                    path = path + "\\" + fileinfo.Name;
                    File.Copy(QuickPlaycontent.FileName_AVI, path);
                    MessageBox.Show("Backup Success");
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("QuickPlay button_backup_Click " + ex.Message);
                }

            }
        }

        /// <summary>
        /// In Preview the slider value is a percent of the range: 30 on a 10-minute range gives
        /// StartTime plus 3 minutes. A target before PlayTime is a backward seek and is moved 5 s
        /// later; m_IsSeek stays set until m_TimerSeek_Tick sees the clock reach the target. A seek
        /// result other than 1 is shown to the user.
        /// </summary>
        private void slider_seek1_OnDragEnd(object sender, RoutedEventArgs e)
        {
            switch (Quickplayui.Mode)
            {
                case QuickPlayUI.EnumMode.None:
                    break;
                case QuickPlayUI.EnumMode.Preview:
                    Double tick = (QuickPlaycontent.EndTime - QuickPlaycontent.StartTime).TotalMilliseconds;
                    Double percenttick = (tick) / 100 * this.slider_seek1.Value;
                    m_LastSeekTime = QuickPlaycontent.StartTime.AddMilliseconds(percenttick);
                    m_IsMin = m_LastSeekTime < QuickPlaycontent.PlayTime;
                    if (m_IsMin)
                    {
                        m_LastSeekTime = m_LastSeekTime.AddSeconds(5);
                    }
                    String s = m_LastSeekTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                    var seekret = ax.get_CGIDownloadPBSeek(DownloadPlackID, s, 0);
                    System.Diagnostics.Trace.WriteLine("Seek Time : " + s);
                    if (seekret != 1)
                    {
                        MessageBox.Show(String.Format("get_CGIDownloadPBSeek Fail {0}\r\n{1}", seekret, s));
                    }
                    break;
                case QuickPlayUI.EnumMode.Playback:

                    ui_zoomplayer.SetPos(this.slider_seek1.Value);
                    m_IsSeek = false;

                    break;
                case QuickPlayUI.EnumMode.Downlaod:
                    break;
            }








        }

        private void slider_seek1_OnDragBegin(object sender, RoutedEventArgs e)
        {
            m_IsSeek = true;
        }

        /// <summary>
        /// IsClientPlay is set whether or not the file opened; on success the media controls are
        /// enabled and fast and rewind are shown only if their flags allow, while on failure the
        /// error text becomes the message.
        /// </summary>
        private void ui_zoomplayer_OnOpenFileResult(object sender, OpenFileResultEventArgs e)
        {
            QuickPlaycontent.IsClientPlay = true;
            if (e.Result == true)
            {
                Quickplayui.IsMediaControl = true;
                togglebutton_playpause.IsChecked = true;
                this.button_clientfast.Visibility = m_IsShowForwardInZommPlayer == true ? Visibility.Visible : Visibility.Collapsed;
                this.button_clientrewind.Visibility = m_IsShowRewindInZommPlayer == true ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                Quickplayui.Message = e.Error.Message;
            }
        }

        /// <summary>
        /// Either direction leaves the play toggle checked.
        /// </summary>
        private void ui_zoomplayer_OnPlayDirectionChange(object sender, PlayDirectionEventArgs e)
        {
            switch (e.Direction)
            {
                case PlayDirectionEventArgs.Directions.Backward:
                    togglebutton_playpause.IsChecked = true;
                    break;
                case PlayDirectionEventArgs.Directions.Forward:

                    togglebutton_playpause.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// IsChecked true plays; false or null pauses. In WaitReplay only the checked path acts,
        /// hiding the host and arming m_TimerPlay so its tick reopens the download pass.
        /// </summary>
        private void togglebutton_playpause_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (button != null)
            {
                if (button.IsChecked == true && button.IsChecked.HasValue)
                {
                    switch (Quickplayui.Mode)
                    {
                        case QuickPlayUI.EnumMode.None:
                            break;
                        case QuickPlayUI.EnumMode.Preview:
                            m_IsSeek = false;
                            ax.get_CGIDownloadPBControl(DownloadPlackID, 0, 0, 0);
                            break;
                        case QuickPlayUI.EnumMode.Playback:
                            ui_zoomplayer.Play();
                            break;
                        case QuickPlayUI.EnumMode.OnlyDownloadPlayback:
                            ax.get_DownloadPBControl(0, 0, 0);
                            break;
                        case QuickPlayUI.EnumMode.OnlyDownloadPlaybackWaitReplay:
                            winformhost.Visibility = Visibility.Hidden;

                            m_TimerPlay.Start();
                            break;
                        case QuickPlayUI.EnumMode.Downlaod:
                            break;
                    }
                }
                else
                {
                    switch (Quickplayui.Mode)
                    {
                        case QuickPlayUI.EnumMode.None:
                            break;
                        case QuickPlayUI.EnumMode.Preview:
                            ax.get_CGIDownloadPBControl(DownloadPlackID, 1, 0, 0);
                            break;
                        case QuickPlayUI.EnumMode.Playback:
                            ui_zoomplayer.Pause();
                            break;
                        case QuickPlayUI.EnumMode.OnlyDownloadPlayback:
                            ax.get_DownloadPBControl(1, 0, 0);
                            break;
                        case QuickPlayUI.EnumMode.Downlaod:
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Stops both sessions and the client player and deletes the files before the dialog opens
        /// with PlayTime; OK restarts as a download of the chosen range with PlayTime moved to its
        /// start, and any other result closes the panel.
        /// </summary>
        private void button_changeplaytime_Click(object sender, RoutedEventArgs e)
        {
            m_TimerSeek.Stop();
            ax.get_CGIDownloadPBClose(DownloadPlackID);
            ax.get_DownloadPBClose(DownloadPlackID);
            this.ui_zoomplayer.Stop();
            DeleteFile();
            Window_ChangePrePostTime dialog = new Window_ChangePrePostTime();
            ChangePrePostAlramUI times = new ChangePrePostAlramUI(QuickPlaycontent.PlayTime);
            dialog.ui_chnageprepost.DataContext = times;

            var ret=dialog.ShowDialog();
            if(ret==true)
            {
                QuickPlaycontent.PlayTime = QuickPlaycontent.StartTime = times.PreTime;
                QuickPlaycontent.EndTime = times.PostTime;
                Quickplayui.Mode = QuickPlayUI.EnumMode.Downlaod;
                this.Start();
            }
            else
            {
                Close();
            }

        }
    }
}
