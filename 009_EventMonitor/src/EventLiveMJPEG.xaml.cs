/*
 * A WPF user control that shows one camera's live MJPEG stream and, on a background thread, sends
 * resolution and frame-rate requests to that camera. Open stops any earlier stream and hides the
 * image. It queues a lowering request for the previous camera if that camera was a profile camera,
 * and puts a raising request for the new camera at the front of the queue. It then starts the
 * decoder and restarts a 20-second close timer. Frames are drawn only while their URL equals
 * m_LastURL, which Open sets and Close clears. The request list is shared with the worker thread
 * and guarded by locking on the list itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Threading;

namespace EventMonitor
{
    /// <summary>
    /// EventLiveMJPEG.xaml 的互動邏輯
    /// </summary>
    public partial class EventLiveMJPEG : UserControl
    {
        public MjpegProcessor.MjpegDecoder _mjpeg;
        /// <summary>
        /// Restarted by every Open; if 20 seconds pass with no further Open, its tick closes and
        /// hides the control.
        /// </summary>
        private DispatcherTimer m_TimerClose;
        private BackgroundWorker m_ThreadCGI;
        /// <summary>
        /// The URL whose frames are drawn. For non-profile cameras with a resolution it includes
        /// the "&amp;resolution=" suffix that Open adds.
        /// </summary>
        private string m_LastURL;
        /// <summary>
        /// Pending camera requests; the worker takes from index 0. Every add, insert or removal
        /// locks this list.
        /// </summary>
        private List<MJPEGCGI> m_MJPEGCGList;
        /// <summary>
        /// Connection settings for the camera now streaming; null after Close.
        /// </summary>
        private EventMonitorCommon.CGI.ResolutionControl m_CurrentCGI;
        
        /// <summary>
        /// Set for the current camera; it decides whether switching away or closing queues a
        /// lowering request.
        /// </summary>
        private bool m_IsProfile;
        /// <summary>
        /// MaxFPS is used for raising requests and MinFPS for lowering ones; the worker reads them
        /// when a request is sent, not when it is queued.
        /// </summary>
        public int MaxFPS { get; set; }
        public int MinFPS { get; set; }
        public EventLiveMJPEG()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            m_LastURL = "";
            m_ThreadCGI = new BackgroundWorker();
            m_ThreadCGI.DoWork += new DoWorkEventHandler(m_ThreadCGI_DoWork);
            m_TimerClose = new DispatcherTimer();
            m_TimerClose.Interval = TimeSpan.FromSeconds(20);
            m_TimerClose.Tick += new EventHandler(m_TimerClose_Tick);

            _mjpeg = new MjpegProcessor.MjpegDecoder();
            _mjpeg.MyFrameReady += new EventHandler<MjpegProcessor.MyFrameReadyEventArgs>(_mjpeg_MyFrameReady);
            _mjpeg.Error += new EventHandler<MjpegProcessor.ErrorEventArgs>(_mjpeg_Error);
            m_MJPEGCGList = new List<MJPEGCGI>();
        }

        /// <summary>
        /// Raised by the decoder for each frame. Frames whose URL does not match m_LastURL are
        /// logged and dropped, such as late frames from a stream that was switched away from.
        /// </summary>
        private void _mjpeg_MyFrameReady(object sender, MjpegProcessor.MyFrameReadyEventArgs e)
        {
            // Open hides the image, and the first matching frame shows it again, but only while
            // the control itself is visible.
            if(this.Visibility == Visibility.Visible && image.Visibility != Visibility.Visible && m_LastURL == e.URL)
            {
                Trace.WriteLine("MJPEG End:" + DateTime.Now.ToString("HH:mm:ss.fff"));
                image.Visibility = Visibility.Visible;
            }
            if (e.URL == m_LastURL)
            {
                var i = new BitmapImage();
                i.BeginInit();
                i.StreamSource = new MemoryStream(e.FrameBuffer);
                i.EndInit();
                image.Source = i;
            }
            else
            {
                Trace.WriteLine("Event Monitor: Url diff e.URL" + e.URL);
                Trace.WriteLine("Event Monitor: Url diff m_LastURL" + m_LastURL);
            }
        }

        /// <summary>
        /// Runs for the control's lifetime and never returns, so after the first start IsBusy stays
        /// true and Open never starts it again. Requests are sent one at a time, first in the list
        /// first, and each is taken off the list, under its lock, before it is sent, so a failed
        /// request is not sent again. It sleeps 500 ms only when the queue is empty, and logs any
        /// exception and keeps looping.
        /// </summary>
        private void m_ThreadCGI_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    if (m_MJPEGCGList.Count > 0)
                    {
                        MJPEGCGI request;
                        lock (m_MJPEGCGList)
                        {
                            request = m_MJPEGCGList[0];
                            m_MJPEGCGList.RemoveAt(0);
                        }
                        if (request.IsProfile)
                        {
                            // For a raising request this gives 1280x720 at MaxFPS; for a lowering
                            // request it gives 720x480 at MinFPS.
                            int w = request.Change? 1280 : 720;
                            int h = request.Change ? 720: 480;
                            int fps = request.Change ? MaxFPS : MinFPS;
                            request.CGI.ChangeProfile(w, h, fps, 4);
                        }
                        else
                        {
                            // Non-profile cameras get the queued resolution string unchanged; only
                            // the frame rate differs between raising and lowering.
                            request.CGI.Change(request.Resolution,request.Change ? MaxFPS :MinFPS);
                        }
                    }

                    // Checked after taking a request, so a non-empty queue is drained with no
                    // pause between sends.
                    if (m_MJPEGCGList.Count == 0)
                    {
                        Thread.Sleep(500);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Event Monitor m_ThreadCGI_DoWork: " + ex.Message);
                    Trace.WriteLine("Event Monitor m_ThreadCGI_DoWork: " + ex.StackTrace);
                }

            }
        }
        private void m_TimerClose_Tick(object sender, EventArgs e)
        {
            // Cleared first so that frames arriving during the close are dropped.
            m_LastURL = "";
            m_TimerClose.Stop();
            this.Close();
            this.Visibility = Visibility.Hidden;
        }

         void _mjpeg_Error(object sender, MjpegProcessor.ErrorEventArgs e)
        {
            Trace.WriteLine("Event Monitor MGPEG Err: " + e.Message);
            Trace.WriteLine("Event Monitor MGPEG Err: " + e.ErrorCode);
        }
         /// <summary>
         /// Returns false, after logging, if any step throws. Opening the same URL again only
         /// restarts the close timer and refreshes the device name.
         /// </summary>
         public bool Open(string url, EventMonitorCommon.Define.EventData data)
         {
             bool iReturn = true;
             try
             {
                 m_TimerClose.Stop();
                 if (m_LastURL != url)
                 {
                     // Synchronous at Send priority, so the old stream is stopped and the image
                     // hidden before the new stream starts.
                     this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, (Action)(() =>
                     {
                         _mjpeg.StopStream();
                         image.Visibility = Visibility.Hidden;

                     }));
                     // The previous camera is queued at the back for lowering. The profile branch
                     // of the worker ignores the Resolution this request carries.
                     if (m_CurrentCGI != null && m_IsProfile)
                     {
                         lock (m_MJPEGCGList)
                             m_MJPEGCGList.Add(new EventMonitor.MJPEGCGI(m_CurrentCGI, false, m_IsProfile, data.Live.Resolution));
                     }
                     m_CurrentCGI = new EventMonitorCommon.CGI.ResolutionControl();

                     m_CurrentCGI.IP = data.Live.IP;
                     // The channel is added to the base port; for example, port 80 with channel 2
                     // gives 82.
                     m_CurrentCGI.Port = data.Live.Port + data.Live.Channel;
                     m_CurrentCGI.Password = data.Live.Password;
                     m_CurrentCGI.Account = data.Live.Account;
                     m_IsProfile = data.Live.IsProfileCamera;
                     // Only non-profile cameras get the resolution in the stream URL; profile
                     // cameras are set through the worker's profile request instead.
                     if (!m_IsProfile && !string.IsNullOrEmpty(data.Live.Resolution))
                     { 
                         url = url + "&resolution=" + data.Live.Resolution;
                     }
                     Trace.WriteLine("Event Monitor URL=" + url);
                     // Inserted at index 0, so the new camera's raising request is sent before the
                     // previous camera's lowering request that was just queued.
                     lock (m_MJPEGCGList)
                         m_MJPEGCGList.Insert(0, new EventMonitor.MJPEGCGI(m_CurrentCGI, true, data.Live.IsProfileCamera, data.Live.Resolution));
                     _mjpeg.ParseStream(new Uri(url), data.Live.Account, data.Live.Password);
                     m_LastURL = url;
                 }
                 m_TimerClose.Start();
                 // The worker is started on the first Open only, since it stays busy afterwards.
                 if (!m_ThreadCGI.IsBusy)
                 {
                     m_ThreadCGI.RunWorkerAsync();
                 }
                 // Asynchronous, so the name may be shown after Open has returned.
                 this.Dispatcher.BeginInvoke((Action)(() =>
                 {

                     textblock_devicename.Text = data.DeviceName;
                 }));


             }
             catch (Exception e)
             {
                 Trace.WriteLine("Event Monitor OpenLiveMJPEG: " + e.Message);
                 Trace.WriteLine("Event Monitor OpenLiveMJPEG: " + e.StackTrace);
                 iReturn = false;
             }
             return iReturn;
         }

        /// <summary>
        /// Returns false, after logging, if any step throws. Only profile cameras are queued for
        /// lowering here; for others, nothing is sent when the view closes.
        /// </summary>
        public bool Close()
        {
            bool iReturn = true;
            try
            {

                m_TimerClose.Stop();
                _mjpeg.StopStream();
                // Cleared so that a later Open of the same URL starts the stream again.
                m_LastURL = "";
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    image.Visibility = Visibility.Hidden;
                    textblock_devicename.Text = "";
                }));
                if (m_CurrentCGI != null)
                {
                    if (m_IsProfile)
                    {
                        lock (m_MJPEGCGList)
                            m_MJPEGCGList.Add(new EventMonitor.MJPEGCGI(m_CurrentCGI, false, m_IsProfile));
                    }
                    m_CurrentCGI = null;
                }


            }
            catch (Exception e)
            {
                Trace.WriteLine("Event Monitor CloseLiveMJPEG: " + e.Message);
                Trace.WriteLine("Event Monitor CloseLiveMJPEG: " + e.StackTrace);
                iReturn = false;
            }
            return iReturn;
        }
    }

    /// <summary>
    /// A queued camera request. Change true means raise (MaxFPS) and false means lower (MinFPS).
    /// IsProfile picks ChangeProfile or Change, and Resolution is used only by Change.
    /// </summary>
    public class MJPEGCGI
    {
        public MJPEGCGI(EventMonitorCommon.CGI.ResolutionControl cgi, bool change, bool isprofile)
        {
            CGI = cgi;
            Change = change;
            IsProfile = isprofile;
            Resolution = "";
        }
        public MJPEGCGI(EventMonitorCommon.CGI.ResolutionControl cgi, bool change, bool isprofile,string resolution)
        {
            CGI = cgi;
            Change = change;
            IsProfile = isprofile;
            Resolution = resolution;
        }
        public EventMonitorCommon.CGI.ResolutionControl CGI { get; set; }
        public bool Change { get; set; }
        public bool IsProfile { get; set;}
        public string Resolution { get; set;}

    }
}
