/*
 * Plays back a recorded clip around an event through the hosted control `ax`, and shows its state
 * in a WPF user control. PlaybackBegin works out a time window from the event time and the pre and
 * next offsets. It puts the UI into a busy state, closes any earlier download session and opens a
 * new one for that window. The control's info callbacks then move the UI to playing or to a
 * failure message, and update progress from percentages parsed out of the info strings. Two
 * dispatcher timers end the session, and each path ends in Close, which hides the control and sets
 * OCXUseState back to None.
 */
using EventMonitor.MultiLanguages;
using EventMonitor.UIData;
using EventMonitorCommon;
using EventMonitorCommon.Define;
using PlaybackSkin;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EventMonitor
{
    /// <summary>
    /// OCXPlayback.xaml 的互動邏輯
    /// </summary>
    public partial class OCXPlayback : UserControl 
    {
        /// <summary>
        /// Close and the fail timer set the state to None, and PlaybackBegin sets EventPlayck while
        /// a session is open.
        /// </summary>
        public enum OCXUseStates
        {
            None = 0,
            LivePlayback = 1,
            EventPlayck = 2,
        }

        /// <summary>
        /// Closes playback once the window length plus some slack has passed. It gets no interval
        /// here: TimerOCXStopStart sets one each time it starts the timer.
        /// </summary>
        System.Windows.Threading.DispatcherTimer m_TimerCheckPlayback;
        /// <summary>
        /// Runs once, five seconds after a failure message is set, so the message stays on screen
        /// for a while before the control closes.
        /// </summary>
        System.Windows.Threading.DispatcherTimer m_TimerFailClose;
        /// <summary>
        /// Offsets in seconds saved by PlaybackBegin and used again to size the check timer
        /// whenever it restarts.
        /// </summary>
        int m_Next, m_Previous;
        public OCXUseStates OCXUseState { get; set; }
        public UIData.OCXPlaybackUI OCXPlaybackui { get; set; } = null;
        public OCXPlayback()
        {
            InitializeComponent();
            
            
            // The DataContext and the property point to the same object, so values set by the
            // callbacks below show up through the bindings.
            this.DataContext = OCXPlaybackui = new UIData.OCXPlaybackUI();
            m_TimerCheckPlayback = new System.Windows.Threading.DispatcherTimer();
            m_TimerCheckPlayback.Tick += m_TimerCheckPlayback_Tick;
            m_TimerFailClose = new System.Windows.Threading.DispatcherTimer();
            m_TimerFailClose.Interval = TimeSpan.FromSeconds(5);
            m_TimerFailClose.Tick += m_TimerFailClose_Tick;
            OCXUseState = OCXUseStates.None;
        }

        private void m_TimerFailClose_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire only once per Start.
            m_TimerFailClose.Stop();
            Close();
            OCXUseState = OCXUseStates.None;
        }
        public void UpdateCGIProgress()
        {
            // Ratio turns milliseconds since BeginTime into a percent. For a 20 s window, Ratio =
            // 100 / 20000 = 0.005, so a time 15 s after BeginTime gives 15000 * 0.005 = 75.
            double Ratio = 100 / (OCXPlaybackui.EndTime - OCXPlaybackui.BeginTime).TotalMilliseconds;
            DateTime current;
            double currentPercent;
            if (DateTime.TryParse(ax.get_GetSysDateTime(0), out current))
            {
                currentPercent = (current - OCXPlaybackui.BeginTime).TotalMilliseconds * Ratio;
                OCXPlaybackui.Progress = currentPercent;
                // The close threshold is 99 rather than 100, so the session ends even if the
                // reported time never reaches EndTime exactly.
                if (currentPercent >= 99)
                {
                    m_TimerFailClose.Stop();
                    Close();
                }
            }
            else
            {
                // If the time can't be parsed, Progress keeps its previous value.
                System.Diagnostics.Trace.WriteLine("");
            }
        }
        private void m_TimerCheckPlayback_Tick(object sender, EventArgs e)
        {
            // This tick calls Close but doesn't stop the timer itself. Close stops it.
            Close();
        }

        private void button_playback_close_Click(object sender, RoutedEventArgs e)
        {
            m_TimerFailClose.Stop();
            Close();
        }

        /// <summary>
        /// The finally block hides the control and resets the state even when one of the `ax` close
        /// calls throws.
        /// </summary>
        void Close()
        {
            try
            {
                // Stopping the check timer here keeps it from firing Close again after the session
                // has already ended.
                m_TimerCheckPlayback.Stop();
                 grid_playbackControl.Visibility = Visibility.Collapsed;
                ax.get_DownloadPBClose(0);
                ax.get_CGIDownloadPBClose(0);
            }
            catch (Exception ec)
            {
                System.Diagnostics.Trace.WriteLine(ec.Message);
            }
            finally
            {
                // Invoke runs the visibility change on the control's dispatcher thread and waits
                // for it to finish.
                this.Dispatcher.Invoke(() =>
                {
                    this.Visibility = Visibility.Collapsed;
                });
                OCXPlaybackui.PlaybackFail = "";
                OCXUseState = OCXUseStates.None;
            }
        }

        private void togglebutton_play_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton tb = sender as ToggleButton;
            if (null != tb)
            {
                // A checked toggle sends mode 0 and an unchecked one sends mode 1. These are the
                // same values the speed and direction handlers send for IsPlaying true and false.
                if (true == tb.IsChecked.GetValueOrDefault() && tb.IsChecked.HasValue)
                {
                    
                    ax.get_DownloadPBControl(0, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
                else
                {
                    ax.get_DownloadPBControl(1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }
        /// <summary>
        /// Restarts the check timer with a fresh countdown. Math.Abs makes a negative pre count as
        /// its length. For example, pre = -10 and next = 20 give 10 + 20 + 2 = 32 seconds.
        /// </summary>
        void TimerOCXStopStart(int pre,int next,int ex = 2)
        {
            m_TimerCheckPlayback.Stop();
            m_TimerCheckPlayback.Interval = TimeSpan.FromSeconds(Math.Abs(pre) + Math.Abs(next) + ex);
            m_TimerCheckPlayback.Start();
        }

        /// <summary>
        /// Blocks the calling thread for 30 ms and returns true whatever the arguments are.
        /// </summary>
        private bool CheckNVRaLive(string ip,int port,string account,string password)
        {
            System.Threading.Thread.Sleep(30);
            return true;
        }
        /// <summary>
        /// Returns false only when an exception is caught. The failure branch after CheckNVRaLive
        /// still returns true and reports through PlaybackFail and the fail timer instead.
        /// </summary>
        public bool PlaybackBegin(EventData data, int pre, int next, bool live)
        {
            bool ok = true;
            try
            {
                OCXPlaybackui.PlaybackFail = "";
                // Both offsets are added to the event time. An event at 12:00:00 with pre = -10
                // and next = 20 gives a window from 11:59:50 to 12:00:20, and CurrentTime starts
                // at the window's beginning.
                OCXPlaybackui.CurrentTime = OCXPlaybackui.BeginTime = data.EventTime.AddSeconds(pre);
                OCXPlaybackui.EndTime = data.EventTime.AddSeconds(next);
                // Copy runs before the open call below. That call reads Account, Password, IP and
                // Port from OCXPlaybackui, while CheckNVRaLive reads them from data.Live.
                OCXPlaybackui.Copy(data.Live);
                // With InvariantInfo the date separator is always '/', so the strings passed to
                // DownloadPBOpen2 don't depend on the machine's culture.
                var sBegin = OCXPlaybackui.BeginTime.ToString("yyyy/MM/dd HH:mm:ss",
                    System.Globalization.DateTimeFormatInfo.InvariantInfo);
                var sEnd = OCXPlaybackui.EndTime.ToString("yyyy/MM/dd HH:mm:ss",
                    System.Globalization.DateTimeFormatInfo.InvariantInfo);
                Trace.WriteLine("Event Monitor PlaybackBegin " + data);
                Trace.WriteLine("Event Monitor PlaybackBegin begin: " + sBegin + "  End: " + sEnd);
                OCXPlaybackui.IsPlaying = false;
                m_Next = next;
                m_Previous = pre;
                // Invoke is synchronous, so the controls are disabled and the busy panel is shown
                // before the download is opened.
                this.Dispatcher.Invoke(() =>
                {
                    stackpanel_allcontrol.IsEnabled = stackpanel_control.IsEnabled = false;
                    textbox_busytitle.Text = live ? "Event Triggering.." : "Please Wait";
                    // In live mode the playback control bar is collapsed, and the busy title shows
                    // the triggering text.
                    grid_playbackControl.Visibility = live ? Visibility.Collapsed : Visibility.Visible; 
                    radiobutton_forward.IsChecked = true;
                    radiobutton_speed1.IsChecked = true;
                    stackpanel_control.IsEnabled = false;
                    grid_playback.Visibility = Visibility.Hidden;
                    border_busy.Visibility = Visibility.Visible;
                });
                // Stopping both timers keeps a close that is still pending from the previous
                // session from closing the new one.
                m_TimerFailClose.Stop();
                m_TimerCheckPlayback.Stop();
                OCXUseState = OCXUseStates.EventPlayck;
                // Any earlier download and CGI sessions are closed before the new one opens.
                ax.get_DownloadPBClose(0);
                ax.get_CGIDownloadPBClose(0);


                if(CheckNVRaLive(data.Live.IP, data.Live.Port, data.Live.Account, data.Live.Password))
                {
                    Trace.WriteLine("Event Monitor DownloadPBOpen Start");
                    ax.get_SetDownloadPBMode(0, 0, data.Live.Channel);
                    ax.get_DownloadPBOpen2(OCXPlaybackui.Account, OCXPlaybackui.Password, OCXPlaybackui.IP, OCXPlaybackui.Port, data.Live.Channel, 255, sBegin, sEnd, 1);
                    ax.get_SetChannelTitle(0, data.DeviceName);
                    Trace.WriteLine("Event Monitor DownloadPBOpen End");
                }
                else
                {
                    // Shows the playback grid with the player host hidden, so the failure text is
                    // visible until the fail timer closes the control.
                    this.Dispatcher.BeginInvoke(new Action(() => { 
                    border_busy.Visibility = Visibility.Hidden;
                    grid_playback.Visibility = Visibility.Visible;
                    winformhost.Visibility = Visibility.Hidden;

                    }));

                    Trace.WriteLine("Event Monitor NVR is busy, please try later");
                    OCXPlaybackui.PlaybackFail = "Recording event, please review later";
                    m_TimerFailClose.Start();

                }


            }
            catch (Exception ec)
            {
                // Any exception in the steps above hides the player, sets a fixed failure text and
                // starts the five-second close.
                this.Dispatcher.Invoke(() => {
                    winformhost.Visibility = Visibility.Hidden;
                });
                Trace.WriteLine("Event Monitor " + ec.Message);
                ok = false;
                Trace.WriteLine("Event Monitor Error " + ec.Message+ ec.StackTrace);
                OCXPlaybackui.PlaybackFail = "Playback Fail(0x10)";
                m_TimerFailClose.Start();
            }
            
            return ok;
        }

        /// <summary>
        /// Sorts each info string by the text it contains: success gives 1, fail gives -1 and no
        /// record gives -16. Anything else keeps 0 and is parsed as a progress report. If a case
        /// throws, the catch below logs it.
        /// </summary>
        private void ax_OnPlaybackInfo(object sender, AxValteNex._IAMCCtrlEvents_OnPlaybackInfoEvent e)
        {
            try
            {
                int playcode = 0;
                if(e.info.Contains("Playback success"))
                {
                    playcode = 1;
                }
                else if (e.info.Contains("Playback fail"))
                {
                    playcode = -1;
                }
                else if(e.info.Contains("No record data"))
                {
                    playcode = -16;
                }
                switch (playcode)
                {
                    case 1:
                        this.Dispatcher.BeginInvoke(new Action(()=> {
                            stackpanel_allcontrol.IsEnabled = stackpanel_control.IsEnabled = true;
                            border_busy.Visibility = Visibility.Hidden; 
                            grid_playback.Visibility = Visibility.Visible;
                            winformhost.Visibility = Visibility.Visible;
                            stackpanel_control.IsEnabled = true;
                            OCXPlaybackui.IsPlaying = true;
                        }));
                        
                        // Progress restarts from 0 for the new clip, and the check timer starts
                        // counting the window length from this point.
                        OCXPlaybackui.Progress = 0;
                        ax.get_SetOverlayFlag(0);
                        TimerOCXStopStart(m_Previous, m_Next);
                        break;
                    case 0:
                        // Expects a second ';' field holding '=' and '%'. For example, "a;b=45%"
                        // splits into "b=45%" and then into "b", "45", "", so PlayPercent becomes
                        // 45.
                        string[] status = e.info.Split(new char[] { ';' });
                        string[] percenstr = status[1].Split(new char[] { '=', '%' });
                        double download_percent = 0;
                        if (double.TryParse(percenstr[1], out download_percent))
                        {
                            OCXPlaybackui.PlayPercent = download_percent;
                        }
                        break;
                    default:
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            border_busy.Visibility = Visibility.Hidden;
                            grid_playback.Visibility = Visibility.Visible;
                            winformhost.Visibility = Visibility.Hidden;
                            stackpanel_control.IsEnabled = true;
                        }));

                        // Code -16 gets its own text. Other codes appear in the message, so a fail
                        // report reads "Playback Fail (-1)".
                        string bufFail = (playcode == -16) ? "No Record Data" : "Playback Fail (" + playcode + ")";
                        Trace.WriteLine("Event Monitor " + bufFail);
                        OCXPlaybackui.PlaybackFail = bufFail;
                        m_TimerFailClose.Start();
                        break;
                }

            }
            catch (Exception ec)
            {
                Trace.WriteLine("ax_OnPlaybackInfo  "+ec.Message);
            }
        }
        /// <summary>
        /// Parses the percentage the same way as the progress case above. Progress is
        /// DownloadPercent scaled by PlayPercent: a download of 50% with PlayPercent 80 gives 0.5 *
        /// 80 = 40.
        /// </summary>
        private void ax_OnDownloadInfo(object sender, AxValteNex._IAMCCtrlEvents_OnDownloadInfoEvent e)
        {
            string[] status = e.info.Split(new char[] { ';' });
            string[] percenstr = status[1].Split(new char[] { '=', '%' });
            double download_percent = 0;
            if (double.TryParse(percenstr[1], out download_percent))
            {
                OCXPlaybackui.DownloadPercent = download_percent;
                double target = OCXPlaybackui.DownloadPercent / 100;
                target = OCXPlaybackui.PlayPercent * target;
                // Moving forward, Progress only rises. A lower target leaves Progress and
                // CurrentTime as they were.
                if (target > OCXPlaybackui.Progress)
                {
                    OCXPlaybackui.Progress = target;
                    // CurrentTime is the same fraction of the window. A target of 40 in a 30 s
                    // window gives BeginTime plus 12 s.
                    OCXPlaybackui.CurrentTime = OCXPlaybackui.BeginTime.AddMilliseconds((OCXPlaybackui.EndTime - OCXPlaybackui.BeginTime).TotalMilliseconds * (target / 100));
                }

                // Reaching 99 ends the session, the same threshold UpdateCGIProgress uses.
                if (target >= 99)
                {
                    Close();
                    return;
                }
                else if (OCXPlaybackui.Direction == 1)
                {
                    OCXPlaybackui.Progress = target;
                    OCXPlaybackui.CurrentTime = OCXPlaybackui.BeginTime.AddMilliseconds((OCXPlaybackui.EndTime - OCXPlaybackui.BeginTime).TotalMilliseconds * (target / 100));
                    if (target <= 0)
                    {
                        Close();
                    }
                }
            }
        }
        private void radiobutton_speed1_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if(null!=radioButton)
            {
                if(true== radioButton.IsChecked.GetValueOrDefault() && radioButton.IsChecked.HasValue)
                {
                    // The five speed buttons set Speed from 0 to 4 in order. Each then sends the
                    // current mode and direction again, so the new speed takes effect without
                    // changing play or pause.
                    OCXPlaybackui.Speed = 0;
                    ax.get_DownloadPBControl(OCXPlaybackui.IsPlaying ? 0 : 1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }
        private void radiobutton_speed2_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (null != radioButton)
            {
                if (true == radioButton.IsChecked.GetValueOrDefault() && radioButton.IsChecked.HasValue)
                {
                    OCXPlaybackui.Speed = 1;
                    ax.get_DownloadPBControl(OCXPlaybackui.IsPlaying ? 0 : 1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }

        private void radiobutton_speed3_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (null != radioButton)
            {
                if (true == radioButton.IsChecked.GetValueOrDefault() && radioButton.IsChecked.HasValue)
                {
                    OCXPlaybackui.Speed = 2;
                    ax.get_DownloadPBControl(OCXPlaybackui.IsPlaying ? 0 : 1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }

        private void radiobutton_speed4_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (null != radioButton)
            {
                if (true == radioButton.IsChecked.GetValueOrDefault() && radioButton.IsChecked.HasValue)
                {
                    OCXPlaybackui.Speed = 3;
                    ax.get_DownloadPBControl(OCXPlaybackui.IsPlaying ? 0 : 1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }

        private void radiobutton_speed5_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (null != radioButton)
            {
                if (true == radioButton.IsChecked.GetValueOrDefault() && radioButton.IsChecked.HasValue)
                {
                    OCXPlaybackui.Speed = 4;
                    ax.get_DownloadPBControl(OCXPlaybackui.IsPlaying ? 0 : 1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }

        private void radiobutton_forward_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (null != radioButton)
            {
                if (true == radioButton.IsChecked.GetValueOrDefault() && radioButton.IsChecked.HasValue)
                {
                    // Changing direction restarts the check timer, so the full window length is
                    // available again from this point.
                    TimerOCXStopStart(m_Previous, m_Next);
                    OCXPlaybackui.Direction = 0;
                    ax.get_DownloadPBControl(OCXPlaybackui.IsPlaying ? 0 : 1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }

        private void radiobutton_rewind_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (null != radioButton)
            {
                if (true == radioButton.IsChecked.GetValueOrDefault() && radioButton.IsChecked.HasValue)
                {
                    TimerOCXStopStart(m_Previous, m_Next);
                    // Direction 1 is the rewind case that ax_OnDownloadInfo handles by letting
                    // progress fall.
                    OCXPlaybackui.Direction = 1;
                    ax.get_DownloadPBControl(OCXPlaybackui.IsPlaying ? 0 : 1, OCXPlaybackui.Direction, OCXPlaybackui.Speed);
                }
            }
        }

        private void button_cgirewind_Click(object sender, RoutedEventArgs e)
        {
            // The four CGI buttons differ only in the second argument: 3 here, 2 for forward, 1
            // for pause and 0 for play. The other arguments are always 0.
            ax.get_CGIDownloadPBControl(0, 3, 0, 0);
        }

        private void button_cgiforward_Click(object sender, RoutedEventArgs e)
        {
            ax.get_CGIDownloadPBControl(0, 2, 0, 0);
        }

        private void button_cgipause_Click(object sender, RoutedEventArgs e)
        {
            ax.get_CGIDownloadPBControl(0, 1, 0, 0);
        }

        private void button_cgiplay_Click(object sender, RoutedEventArgs e)
        {
            ax.get_CGIDownloadPBControl(0, 0, 0, 0);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
