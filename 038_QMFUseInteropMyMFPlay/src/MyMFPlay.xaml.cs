/*
 * A WPF user control that hosts a Windows Forms control and runs a player object in QMFUse.dll
 * through that control's window handle. The native object is created on Loaded, and only when the
 * OS version check passes; every other method passes the stored pointer m_Obj to a native call.
 * Open turns clock times into tick offsets from a base time kept in m_Begin and starts a
 * background poller. The poller reports state and position back as clock time through
 * OnPlayTimeChange, and SetPos applies the same base in reverse.
 */
namespace QMFUse_Interop.MyMFPlay
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Diagnostics;

    using System.Windows.Interop; 
    using System.Windows.Forms;

    /// <summary>
    /// Interaction logic for MyMFPlay.xaml
    /// </summary>
    public partial class MyMFPlay : System.Windows.Controls.UserControl
    {
        public delegate void PlayTimeChangeDelegate(long status,DateTime playtime);
        public event PlayTimeChangeDelegate OnPlayTimeChange;

        /// <summary>
        /// Native player handle; stays IntPtr.Zero until UserControl_Loaded creates it, and calls
        /// made before then pass zero as is.
        /// </summary>
        private IntPtr m_Obj;

        private BackgroundWorker m_ThreadRefresh;
        /// <summary>
        /// Base clock time set by Open; native positions are tick offsets from it.
        /// </summary>
        public DateTime m_Begin;
      
        private Version m_OSVer;
        
        [DllImport("QMFUse.dll")]
        private static extern IntPtr CQMFPlay_Create(IntPtr hwnd);
        [DllImport("QMFUse.dll", CharSet = CharSet.Unicode)]
        private static extern bool CQMyMFPlay_Open(IntPtr obj, string fullname, long beginseek, long stoptime);
        [DllImport("QMFUse.dll")]
        private static extern bool CQMyMFPlay_Play(IntPtr obj);
        [DllImport("QMFUse.dll")]
        private static extern bool CQMyMFPlay_Pause(IntPtr obj);
        [DllImport("QMFUse.dll")]
        private static extern bool CQMyMFPlay_Stop(IntPtr obj);
        [DllImport("QMFUse.dll")]
        private static extern bool CQMyMFPlay_SetPos(IntPtr obj, long pos);
        [DllImport("QMFUse.dll")]
        private static extern bool CQMyMFPlay_GetPos(IntPtr obj, ref long pos);
        [DllImport("QMFUse.dll")]
        private static extern bool CQMyMFPlay_SetRate(IntPtr obj, int rate);
        [DllImport("QMFUse.dll")]
        private static extern void CQMyMFPlay_ResizeVideo(IntPtr obj, int w, int h);
        [DllImport("QMFUse.dll")]
        private static extern void CQMyMFPlay_RePaint(IntPtr obj);
        [DllImport("QMFUse.dll")]
        private static extern void CQMyMFPlay_GetState(IntPtr obj,ref long state);
        [DllImport("QMFUse.dll")]
        private static extern void CQMyMFPlay_Destory(IntPtr obj);

        public MyMFPlay()
        {
            InitializeComponent();
            m_ThreadRefresh = new BackgroundWorker();
            m_ThreadRefresh.DoWork += new DoWorkEventHandler(m_ThreadRefresh_DoWork);
            m_Obj = IntPtr.Zero;
            
        }

        /// <summary>
        /// Loops forever, roughly every 900 ms, reading position and state and raising
        /// OnPlayTimeChange on the worker thread, so handlers run off the UI thread. Exceptions are
        /// traced and the loop carries on; with no subscribers nothing is read.
        /// </summary>
        private void m_ThreadRefresh_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    if (OnPlayTimeChange != null)
                    {
                        long playtime = 0;
                        CQMyMFPlay_GetPos(m_Obj,ref playtime);
                        long state = 0;
                        CQMyMFPlay_GetState(m_Obj, ref state);
                        // The position is read as ticks, so 50,000,000 reported after a begin of
                        // 10:00:00 gives 10:00:05.
                        OnPlayTimeChange(state,m_Begin + new TimeSpan(playtime));
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                Thread.Sleep(900);
            }
        }

        private bool CheckOS()
        {
            bool ret = true;
            Version ver = System.Environment.OSVersion.Version;
            // Returns true only for version 6.0 or 6.1; any other major or minor number makes it
            // false.
            if(ver.Major != 6 || ver.Minor != 0)
            {
                if (ver.Major != 6 || ver.Minor != 1)
                {
                    ret = false;
                }
            }

            return ret;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The zero check stops a repeated Loaded event from creating a second native object.
            if (CheckOS() && m_Obj == IntPtr.Zero)
            {
                m_Obj = CQMFPlay_Create(winform_player.Handle);
            }
        }

        public bool Open(string fullname, DateTime begin, DateTime begin_seek, DateTime stoptime)
        {
            bool ret = true;

            // Both bounds become tick offsets from begin: a begin of 10:00:00 and a begin_seek of
            // 10:00:05 give 5 s, or 50,000,000 ticks.
            System.TimeSpan bt = begin_seek - begin;
            System.TimeSpan st = stoptime - begin;
            ret = CQMyMFPlay_Open(m_Obj, fullname, bt.Ticks, st.Ticks);
            
           
            m_Begin = begin;
            // The poller starts only once; later opens just replace m_Begin, which it reads on its
            // next pass.
            if (!m_ThreadRefresh.IsBusy)
            {
                m_ThreadRefresh.RunWorkerAsync();
            }
            return ret;
        }

        public bool Play()
        {
            return CQMyMFPlay_Play(m_Obj);
        }

        public bool Pause()
        {
            return CQMyMFPlay_Pause(m_Obj);
        }

        public bool Stop()
        {
            return CQMyMFPlay_Stop(m_Obj);
        }

        public long GetState()
        {
            long state = 0;
            CQMyMFPlay_GetState(m_Obj, ref state);
            return state;
        }

   
        public bool SetPos(DateTime time)
        {
            // Reverses the Open conversion, relative to the latest m_Begin.
            TimeSpan offset = time - m_Begin;
            return CQMyMFPlay_SetPos(m_Obj, (offset.Ticks));
        }

        public bool Rewind()
        {
            bool ret = true;
            // Returns true whatever the native call reports; the rate is -1 here and 2 in
            // Forwaord.
            CQMyMFPlay_SetRate(m_Obj, -1);
            return ret;
        }

        public bool Forwaord()
        {
            bool ret = true;
            CQMyMFPlay_SetRate(m_Obj, 2);
            return ret;
        }

        private void winform_player_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the native video size in step with the hosted control's size in pixels.
            CQMyMFPlay_ResizeVideo(m_Obj, winform_player.Width, winform_player.Height);
        }

        private void winform_player_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Repainting is handed to the native object so it redraws into the host window.
            CQMyMFPlay_RePaint(m_Obj);
        }
    }
}
