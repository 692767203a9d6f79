/*
 * Hosts an event monitor that polls a database for new events, keeps the newest of them in a bound
 * list, and opens a live view for the latest one. After Loaded creates the UI data, loads the
 * first events, clears the snapshot folder and starts the background worker, the worker loops
 * forever as a small state machine driven by m_Pool. Its states refresh the list once a second,
 * flash the head item, open live views and run event playback. The UI thread can also write
 * m_Pool: a click on a list item asks for playback. Work that touches the bound collections or
 * controls is marshalled through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;
using System.Net;
using EventMonitorCommon.DB;
using EventMonitorCommon.CGI;

namespace EventMonitor
{
    public partial class UserControl1 : UserControl
    {
        /// <summary>
        /// Chooses how a live view is shown: one MJPEG viewer (ui_eventlive), or a grid of decoder
        /// slots (itemscontrol_vd) filled from MultiList. It must be set before Loaded, which
        /// builds the layout from it.
        /// </summary>
        public enum EventLiveTypes
        {
            MJPEG,VideoDecoder
        }
        public EventLiveTypes EventLiveType { get; set; }
        /// <summary>
        /// Runs m_Worker_DoWork, which never returns, so the control has a single polling thread
        /// for its lifetime.
        /// </summary>
        BackgroundWorker m_Worker = null;
        DataBase m_DB;
        public UIData.EventMonitorUI EventMonitorui { get; set; }
        /// <summary>
        /// Row id of the last web selection taken by DetetedWebPlayBack, so the same selection does
        /// not start playback twice.
        /// </summary>
        long m_LastWebSelectID = -1;
        /// <summary>
        /// Event handed from the click handler or the web selection to the EventPlayback state.
        /// </summary>
        EventMonitorCommon.Define.EventData m_TemplateEventPlayback = null;
        public string MySQLIP { get; set; }
        TimeSpan m_MaxShowEventDuration = TimeSpan.FromMinutes(10);
        /// <summary>
        /// Row id of the current head of the event list; the refresh asks the database only for
        /// events after this row.
        /// </summary>
        long m_LastRwoid = 0;
        PTZControl m_PTZ;

        public bool CanPlayback { get; set; }

        public string VideoDecoderOpenType { get; set; }

        int m_LiveIndex = 0;

        public int EventLiveCol { get; set; }

        public int EventLiveRow { get; set; }

        /// <summary>
        /// States of the worker loop; each pass acts on the current state only and may move to
        /// another one.
        /// </summary>
        enum Pools
        {
            HTTPWebRequestSetup,
            AutoRefreshEvent,
            EventLive,
            EventPlayback,
            WaitEventPlayback
        }

        Pools m_Pool = Pools.HTTPWebRequestSetup;

        /// <summary>
        /// Traces every unhandled exception in the AppDomain; the handler is attached once per
        /// constructed control.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("EventMonitor " + e.ExceptionObject.ToString());
            Exception e1 = (Exception)e.ExceptionObject;
            System.Diagnostics.Trace.WriteLine("EventMonitor " + e1.StackTrace.ToString());
        }

        /// <summary>
        /// Sets defaults that a host may overwrite before Loaded (MySQLIP, EventLiveType, grid
        /// size, FPS), because Loaded reads them.
        /// </summary>
        public UserControl1()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
           
            InitializeComponent();
            
            EventLiveType = EventLiveTypes.MJPEG;
            m_TemplateEventPlayback = null;
            m_Pool = Pools.HTTPWebRequestSetup;
            m_DB = new DataBase();
            MySQLIP = "127.0.0.1";
            // The default 2 x 2 grid gives four decoder slots in VideoDecoder mode.
            this.EventLiveCol = this.EventLiveRow = 2;
            m_Worker = new BackgroundWorker();
            m_Worker.DoWork += new DoWorkEventHandler(m_Worker_DoWork);
            m_LastWebSelectID = -1;
            m_PTZ = new PTZControl();
            m_MaxShowEventDuration = TimeSpan.FromMinutes(10);
            m_IsEventLimit = true;
            m_Alarmcount = 5;
            m_MaxFPS = 15;
            m_MinFPS = 12;
            this.CanPlayback = false;
        }

        /// <summary>
        /// Worker loop: one state step every 200 ms. An exception is traced and the loop goes on,
        /// so a failed pass is simply retried on the next tick.
        /// </summary>
        void m_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime refevent_time = DateTime.Now;
            DateTime traceevent_time = DateTime.Now;
            int workingtime = 500;
            EventMonitorCommon.Define.EventData openlive = null;
            while (true)
            {
                workingtime = 200;
                try
                {
                    switch (m_Pool)
                    {
                        // Clears the default proxy once, so later web requests go straight to the
                        // cameras, then starts normal refreshing.
                        case Pools.HTTPWebRequestSetup:
                            WebRequest.DefaultWebProxy = null;
                            m_Pool = Pools.AutoRefreshEvent;
                            break;
                        // Waits until the playback control reports OCXUseState None, hides the
                        // decoder grid, shows the playback pane in column 0, and starts playback
                        // from the worker thread with the configured seconds before and after.
                        case Pools.EventPlayback:
                            if (this.ui_playback.OCXUseState == OCXPlayback.OCXUseStates.None)
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    switch (EventLiveType)
                                    {

                                        case EventLiveTypes.VideoDecoder:
                                            itemscontrol_vd.Visibility = System.Windows.Visibility.Hidden;
                                            break;
                                    }
                                    Grid.SetColumn(ui_playback, 0);
                                    ui_playback.Visibility = System.Windows.Visibility.Visible;
                                }));
                                ui_playback.PlaybackBegin(m_TemplateEventPlayback, EventMonitorui.PlaybackPrev, EventMonitorui.PlaybackNext, false);
                                m_Pool = Pools.WaitEventPlayback;
                            }
                            break;
                        // Leaves playback once the control reports None again. The end time is
                        // recorded so that the next refresh can tell whether its events arrived
                        // during playback.
                        case Pools.WaitEventPlayback:
                            if (this.ui_playback.OCXUseState == OCXPlayback.OCXUseStates.None)
                            {
                                switch (EventLiveType)
                                {
                                    case EventLiveTypes.VideoDecoder:
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            itemscontrol_vd.Visibility = System.Windows.Visibility.Visible;
                                        }));
                                        break;

                                }
                                m_EventPlaybackEndTime = DateTime.Now;
                                m_Pool = Pools.AutoRefreshEvent;
                            }
                            break;
                        // Opens whatever live view is held in openlive, then goes back to
                        // refreshing.
                        case Pools.EventLive:
                            OpenLive(openlive);
                            openlive = null;
                            m_Pool = Pools.AutoRefreshEvent;
                            break;
                        case Pools.AutoRefreshEvent:
                            // The database is read at most once per second, although the loop
                            // ticks every 200 ms.
                            if ((DateTime.Now - refevent_time).TotalSeconds > 1)
                            {
                                List<EventMonitorCommon.Define.EventData> newevents;
                                refevent_time = DateTime.Now;
                                Action insertone = null;
                                newevents = new List<EventMonitorCommon.Define.EventData>();
                                int limitcount;
                                limitcount = 0;
                                // limitcount below 4 switches on the time limit: events older than
                                // m_MaxShowEventDuration are pruned. Otherwise the list only holds
                                // the newest 20.
                                m_DB.GetMaxShowEventDuration(out m_MaxShowEventDuration, out limitcount);
                                bool checkinput = limitcount < 4;
                                bool need_reubuild=false;
                                bool firstevent_after_playback_nolive=false;
                            
                                // With the limit on, old items are pruned first and only rows
                                // after m_LastRwoid are fetched. When the limit is switched off,
                                // the newest 20 are reloaded and the whole list is rebuilt
                                // (need_reubuild). If it was already off, only new rows are
                                // fetched.
                                if (checkinput && m_IsEventLimit)
                                {
                                    UpdateShow(m_MaxShowEventDuration, checkinput);
                                    m_DB.GetNewEvent(ref newevents, m_LastRwoid, 20);
                                }
                                else if (checkinput && m_IsEventLimit == false)
                                {
                                    UpdateShow(m_MaxShowEventDuration, checkinput);
                                    m_DB.GetNewEvent(ref newevents, m_LastRwoid, 20);
                                }
                                else if (checkinput == false && m_IsEventLimit)
                                {
                                    need_reubuild = true;
                                    m_DB.GetNewEvent(ref newevents,20);
                                }
                                else
                                    if (checkinput == false && m_IsEventLimit == false)
                                    {
                                        m_DB.GetNewEvent(ref newevents, m_LastRwoid, 20);
                                    }
                                // Remembered so that the next tick can tell whether the limit mode
                                // has just changed.
                                m_IsEventLimit = checkinput;

                                // MinValue means no playback has ended since the last refresh; the
                                // mark is consumed here on either branch.
                                if (m_EventPlaybackEndTime != DateTime.MinValue)
                                {
                                    // If the first fetched event is older than the end of
                                    // playback, it was raised while playback was on screen; its
                                    // live view is not opened and the list does not flash.
                                    if (newevents.Count > 0 && m_EventPlaybackEndTime > newevents.First().DBTime)
                                    {
                                        System.Diagnostics.Trace.WriteLine("EventMonitor Event Monitor firstevent_after_playback_nolive=true");
                                        firstevent_after_playback_nolive = true;
                                    }
                                    m_EventPlaybackEndTime = DateTime.MinValue;
                                }
                              
                               
                                if (newevents.Count > 0)
                                {
                                    // Keeps at most 20 new events by dropping them from the end of
                                    // the fetched list.
                                    while (newevents.Count > 20)
                                    {
                                        System.Diagnostics.Trace.WriteLine("EventMonitor " + newevents.Last().DBTime);
                                        newevents.Remove(newevents.Last());
                                    }
                                    // GetLiveData must run before GotoPreset, which reads the
                                    // camera address and credentials from data.Live.
                                    foreach (var oo in newevents)
                                    {
                                        m_DB.GetGoogleMapData(oo);
                                        m_DB.GetLiveData(oo);
                                        System.Diagnostics.Trace.WriteLine("EventMonitor oo.Live " + oo.Live);
                                        GotoPreset(oo);
                                        // Event types with no entry in the trigger table keep
                                        // their existing image.
                                        if (m_DBTriggerType.ContainsKey(oo.EventTypeID))
                                        {
                                            oo.EventTypeImage = m_DBTriggerType[oo.EventTypeID].Image as ImageSource;
                                        }
                                        oo.Language = EventMonitorui.Language;

                                    }
                                    // A rebuild replaces the whole list on the UI thread. It does
                                    // not start a live view or flash, because openlive is not set
                                    // below and m_Alarmcount becomes 5.
                                    if (need_reubuild)
                                    {
                                        if (insertone == null)
                                            insertone = () =>
                                            {
                                                EventMonitorui.EventList.Clear();
                                                foreach (var oo in newevents)
                                                {
                                                    BuildPrevireLiveData(oo);
                                                    EventMonitorui.EventList.Add(oo);
                                                }
                                            };
                                        Dispatcher.Invoke(insertone);
                                    


                                    }
                                    else
                                    {
                                       
                                        // The lambda is created once but reads jj when it runs.
                                        // Dispatcher.Invoke is synchronous, so each call sees the
                                        // current index. Inserting at 0 in order leaves the last
                                        // fetched event at the head.
                                        Action insertone2 = null;
                                        for (int jj = 0; jj < newevents.Count; jj++)
                                        {
                                            if (insertone2 == null)
                                                insertone2 = () =>
                                                {
                                                    BuildPrevireLiveData(newevents[jj]);
                                                    EventMonitorui.EventList.Insert(0, newevents[jj]);
                                                    System.Diagnostics.Trace.WriteLine("EventMonitor "+newevents[jj]);
                                                    // Without the time limit, the list is capped at 20:
                                                    // the oldest item at the tail is dropped and its
                                                    // snapshot file is deleted.
                                                    if (m_IsEventLimit == false && EventMonitorui.EventList.Count > 20)
                                                    {
                                                        RemoveEvent(EventMonitorui.EventList.Last());
                                                        EventMonitorui.EventList.Remove(EventMonitorui.EventList.Last());
                                                    }
                                                };

                                            Dispatcher.Invoke(insertone2);
                                        }
                                    }
                                    // Marks only the head item orange; every other item is made
                                    // transparent.
                                    for (int inx = 0; inx < EventMonitorui.EventList.Count; inx++)
                                    {
                                        EventMonitorui.EventList[inx].AlarmColor = inx == 0 ? Brushes.Orange : Brushes.Transparent;
                                    }
                                    // The list cannot be empty here, because at least one new
                                    // event was just added.
                                    m_LastRwoid = EventMonitorui.EventList.First().Rowid;
                                    // 0 starts the five-step flash of the head item in the block
                                    // below, and 5 suppresses it. It is suppressed after a rebuild
                                    // or when the event came in during playback.
                                    m_Alarmcount = firstevent_after_playback_nolive || need_reubuild ? 5 : 0;
                                    if (firstevent_after_playback_nolive)
                                    {
                                        openlive = null;
                                    }
                                    else
                                        if (EventMonitorui.EventList.Count > 0 && need_reubuild == false) openlive = EventMonitorui.EventList.First();
                                   
                                }

                                // Opening the live view resets the flash timer, so the first
                                // toggle comes at least 800 ms after the view opens.
                                if (openlive != null)
                                {
                                    OpenLive(openlive);
                                    openlive = null;
                                    traceevent_time = DateTime.Now;
                                }
                            }
                            // Runs every 800 ms and touches only index 0. While m_Alarmcount is
                            // below 5, the head switches between orange and transparent, giving
                            // five toggles (about 4 s). After that it stays transparent.
                            if ((DateTime.Now - traceevent_time).TotalMilliseconds >= 800)
                            {
                                traceevent_time = DateTime.Now;
                                for (int i = 0; i < EventMonitorui.EventList.Count; i++)
                                {
                                    if (i != 0) break;
                                    if (m_Alarmcount < 5)
                                    {
                                        if (EventMonitorui.EventList[i].AlarmColor == Brushes.Transparent)
                                            EventMonitorui.EventList[i].AlarmColor = Brushes.Orange;
                                        else EventMonitorui.EventList[i].AlarmColor = Brushes.Transparent;
                                        m_Alarmcount++;
                                    }
                                    else EventMonitorui.EventList[i].AlarmColor = Brushes.Transparent;
                                }
                            }
                            break;
                    }
                }
                catch (Exception ef)
                {
                 System.Diagnostics.Trace.WriteLine("EventMonitor "+   ef.Message);
                 System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.StackTrace.ToString());
                }
                Thread.Sleep(workingtime);
            }
        }

        /// <summary>
        /// Sets the snapshot path to &lt;snapshot folder&gt;\&lt;DeviceID&gt;\&lt;DBTime as
        /// yyyy-MM-dd HH-mm-ss&gt;.jpg. The invariant culture keeps the file name the same under
        /// any locale, and RemoveEvent later deletes this same path.
        /// </summary>
        private void BuildPrevireLiveData(EventMonitorCommon.Define.EventData data)
        {
            data.PreviewLive.CanOpen = true;
            string snapshot_filename = "";
            snapshot_filename = data.DBTime.ToString("yyyy-MM-dd HH-mm-ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ".jpg";
            data.PreviewLive.SnapshotFolder = m_SnapShotFolder + "\\" + data.DeviceID + "\\";
            data.PreviewLive.SnapshotFullname = data.PreviewLive.SnapshotFolder + snapshot_filename;
        }

        /// <summary>
        /// Deletes the event's snapshot file if it exists; a failure is only traced, so removing
        /// the item from the list still goes ahead.
        /// </summary>
        private void RemoveEvent(EventMonitorCommon.Define.EventData data)
        {
            try
            {


                if (File.Exists(data.PreviewLive.SnapshotFullname))
                {
                    File.Delete(data.PreviewLive.SnapshotFullname);

                }
            }
            catch (Exception ef)
            {
                System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.Message);
                System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Called from the worker. It collects items whose DBTime is strictly older than now minus
        /// time, then removes each one and its snapshot on the UI thread. With 10 minutes, an item
        /// from 10 min 1 s ago goes and one from 9 min 59 s ago stays. Nothing happens when islimit
        /// is false.
        /// </summary>
        void UpdateShow(TimeSpan time,bool islimit)
        {
            if (EventMonitorui.EventList.Count > 0)
            {
                if (islimit)
                {
                    List<EventMonitorCommon.Define.EventData> tempall = new List<EventMonitorCommon.Define.EventData>(
                        from oo in EventMonitorui.EventList
                        where oo.DBTime < DateTime.Now.AddMinutes(-time.TotalMinutes)
                        select oo);

                    while (tempall.Count > 0)
                    {
                        
                        this.Dispatcher.Invoke(
                            new Action(() =>
                        {
                            RemoveEvent(tempall.First());

                            EventMonitorui.EventList.Remove(tempall.First());
                        }));
                        tempall.RemoveAt(0);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the current web selection. When it is non-zero and not yet handled, it loads map
        /// and live data, queues it for playback and returns false; otherwise it returns true.
        /// </summary>
        bool DetetedWebPlayBack()
        {
            bool istimeout = true;
            int evnt = 0;
            EventMonitorCommon.Define.EventData v = new EventMonitorCommon.Define.EventData();

            if (m_DB.GetSelection(out evnt, v))
            {
                if (evnt != 0 && m_LastWebSelectID != v.Rowid)
                {
                    m_DB.GetGoogleMapData(v);
                    m_DB.GetLiveData(v);
                    m_LastWebSelectID = v.Rowid;
                    m_TemplateEventPlayback = v;
                    m_Pool = Pools.EventPlayback;
                    istimeout = false;
                }
            }
            return istimeout;
        }
        /// <summary>
        /// Shows a live view only if the device allows it and the day's schedule slot is "1". The
        /// schedule is a comma list of 15-minute slots for today's weekday. Any exception gives
        /// false.
        /// </summary>
        bool IsShowEventLive(int deviceid,DateTime time)
        {
            if (deviceid == 62)
            {
                System.Diagnostics.Trace.WriteLine("EventMonitor 62");
            }
            bool result = true;
            try
            {
                m_DB.CheckOCXLiveIsShow(deviceid, out result);
                if (result)
                {
                    string shedlue = "";
                    m_DB.GetEventLiveShedlue(deviceid, (int)DateTime.Now.DayOfWeek, ref shedlue);
                    string[] settings = shedlue.Split(new string[] { "," }, StringSplitOptions.None);
                    // Slot index from the event's time of day, where a started quarter counts as
                    // the next slot. At 10:07, 607 / 15 = 40 with remainder 7, so index 41 reads
                    // settings[40]. At exactly 10:00, index 40 reads settings[39]. Midnight reads
                    // settings[0].
                    TimeSpan t = time - time.Date;
                    int index = (int)t.TotalMinutes / 15 + ((t.TotalMinutes % 15) > 0 ? 1 : 0);
                    // When the schedule has fewer entries than index, the device's show flag
                    // decides alone.
                    if (settings.Length >= index)
                    {
                        result = settings[index==0?0:index-1] == "1";
                    }
                }
            }
            catch (Exception ef)
            {
              System.Diagnostics.Trace.WriteLine("EventMonitor "+  ef.Message);
              System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.StackTrace.ToString());
              result = false;
            }
            return result;
        }
    
        /// <summary>
        /// Opens the event's camera either in the MJPEG viewer or in the next decoder slot, after
        /// the device and schedule check. Errors are traced and the event is skipped.
        /// </summary>
        void OpenLive(EventMonitorCommon.Define.EventData data)
        {
            try
            {
                if (IsShowEventLive(data.DeviceID, data.DBTime))
                {
                    switch (EventLiveType)
                    {
                        case EventLiveTypes.MJPEG:
                            
                            // The HTTP port is the camera port plus the channel: port 80 with
                            // channel 2 gives 82.
                            string url = "http://" + data.Live.IP + ":" + (data.Live.Port + data.Live.Channel).ToString() +
                                                 "/cgi-bin/guest/Video.cgi?media=MJPEG";
                            
                            ui_eventlive.Open(url,data);
                            System.Diagnostics.Trace.WriteLine("EventMonitor Event Monitor " + url);
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                ui_eventlive.Visibility = Visibility.Visible;
                            }));
                            
                           break;
                        case EventLiveTypes.VideoDecoder:
                            data.VideoDecoderOpenType = VideoDecoderOpenType;
                            System.Diagnostics.Trace.WriteLine("EventMonitor Open Index:" + m_LiveIndex);

                            // Decoder slots are filled round-robin. With four slots, successive
                            // events go to 0, 1, 2, 3 and then 0 again, each time replacing the
                            // slot's previous event.
                            EventMonitorui.MultiList[m_LiveIndex].Data = data;
                            m_LiveIndex++;
                            if (m_LiveIndex >= EventMonitorui.MultiList.Count) m_LiveIndex = 0;
                           
                            break;

                    }
                }
            }
            catch (Exception ef)
            {
                System.Diagnostics.Trace.WriteLine("EventMonitor "+ef.Message);
                System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Whether the time limit was in force on the last refresh; see the branch logic in the
        /// worker.
        /// </summary>
        bool m_IsEventLimit = true;
        /// <summary>
        /// Count of flash toggles done on the head item; 5 or more means no flashing.
        /// </summary>
        int m_Alarmcount = 5;
        int m_MaxFPS = 15;
        int m_MinFPS = 12;
        /// <summary>
        /// Time the last playback ended; it is read and reset by the next refresh.
        /// </summary>
        DateTime m_EventPlaybackEndTime = DateTime.MinValue;
        /// <summary>
        /// Root folder for event snapshots; it is set in Loaded and always ends in "EventMonitor".
        /// </summary>
        string 
            m_SnapShotFolder = null;
        /// <summary>
        /// Trigger type id to its image, loaded once in Loaded and used to decorate each event.
        /// </summary>
        Dictionary<int, EventMonitorCommon.Define.DB_Trigger_Type> m_DBTriggerType;
        /// <summary>
        /// Builds the UI data and the layout, connects the database, loads up to 20 initial events,
        /// prepares the snapshot folder and starts the worker. DataContext is assigned last, after
        /// the list is filled.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EventMonitorui = new UIData.EventMonitorUI();
            switch (EventLiveType)
            {
                case EventLiveTypes.MJPEG:
                    itemscontrol_vd.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case EventLiveTypes.VideoDecoder:
                    int pp = 0;

                    // One MultiEventData per grid cell, labelled from "1"; a 2 x 2 grid gives
                    // slots "1" to "4".
                    for (pp = 0; pp < EventLiveCol * EventLiveRow; pp++)
                    {
                        EventMonitorCommon.Define.MultiEventData d = new EventMonitorCommon.Define.MultiEventData();
                        d.Label = (pp + 1).ToString();
                        EventMonitorui.MultiList.Add(d);
                    }
                    ui_eventlive.Visibility = Visibility.Collapsed;
                    break;
            }
            
            ui_eventlive.MaxFPS = m_MaxFPS;
            ui_eventlive.MinFPS = m_MinFPS;
          
            // Needs MySQLIP to be set before the control loads; the default is the local host.
            m_DB.Init(MySQLIP, "127.0.0.1");
            m_DB.GetTriggerImage(out m_DBTriggerType);
            List<EventMonitorCommon.Define.EventData> all = new List<EventMonitorCommon.Define.EventData>();
            m_DB.GetNewEvent(ref all, 20);
            if (all.Count > 0)
            {
                int limitcount = 0;
                m_DB.GetMaxShowEventDuration(out m_MaxShowEventDuration, out limitcount);
                m_IsEventLimit = limitcount < 4;
                m_LastRwoid = all.First().Rowid;
                // The initial load drops events at or before the cutoff; later refreshes prune
                // only events strictly before it.
                if (m_IsEventLimit)
                {
                    List<EventMonitorCommon.Define.EventData> tempall = new List<EventMonitorCommon.Define.EventData>(
                        from oo in all
                        where oo.DBTime <= DateTime.Now.AddMinutes(-m_MaxShowEventDuration.TotalMinutes)
                        select oo);
                    while (tempall.Count > 0)
                    {
                        all.Remove(tempall.First());
                        tempall.RemoveAt(0);
                    }
                }
                foreach (var l in all)
                {

                    m_DB.GetGoogleMapData(l);
                    m_DB.GetLiveData(l);
                    GotoPreset(l);
                    if (m_DBTriggerType.ContainsKey(l.EventTypeID))
                    {
                        l.EventTypeImage = m_DBTriggerType[l.EventTypeID].Image as ImageSource;
                    }
                    l.Language = EventMonitorui.Language;
                    EventMonitorui.EventList.Add(l);
                }
            }
            // Without a configured folder, the application base directory is used. A configured
            // folder gets a backslash before "EventMonitor" is appended.
            m_DB.GetSnapShotFolder(out m_SnapShotFolder);
            if (String.IsNullOrEmpty(m_SnapShotFolder))
            {
                m_SnapShotFolder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            }
            else
            {
                m_SnapShotFolder += "\\";
            }
            m_SnapShotFolder += "EventMonitor";
            try
            {
                // Any snapshots from an earlier run are deleted with the whole folder; a failure
                // here is traced and startup goes on.
                if (System.IO.Directory.Exists(m_SnapShotFolder))
                {
                    Directory.Delete(m_SnapShotFolder, true);
                }
            }
            catch (Exception ef)
            {
                System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.Message);
                System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.StackTrace.ToString());
            }
            // The IsBusy check keeps a second Loaded from starting another worker on the same
            // BackgroundWorker.
            if (m_Worker.IsBusy == false)
            {
                m_Worker.RunWorkerAsync();
            }
            ui_playback.Visibility = Visibility.Hidden;
            DataContext = EventMonitorui;
        }

        /// <summary>
        /// Walks up the visual tree from sender and returns the event at the first ListBoxItem (its
        /// Content) or the first Grid (its DataContext), whichever comes first. It returns null if
        /// neither is found or the object is not EventData.
        /// </summary>
        EventMonitorCommon.Define.EventData GetEventData(object sender)
        {
            for (DependencyObject obj = sender as DependencyObject; obj != null; obj = VisualTreeHelper.GetParent(obj))
            {
                if (obj is ListBoxItem)
                {
                   
                    return (obj as ListBoxItem).Content as EventMonitorCommon.Define.EventData;
                }
                if (obj is Grid)
                {
                    
                    return (obj as Grid).DataContext as EventMonitorCommon.Define.EventData;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false and changes nothing before Loaded has created EventMonitorui.
        /// </summary>
        public bool SetLiveAndPlaybackTime(int livekeep, int playbackprev, int playbacknext)
        {
            bool result = false;
            if (EventMonitorui != null)
            {
                EventMonitorui.LiveKeep = livekeep;
                EventMonitorui.PlaybackPrev = playbackprev;
                EventMonitorui.PlaybackNext = playbacknext;
                result = true;
            }
            return result;
        }
        /// <summary>
        /// The stored values are also applied in Loaded, so calling this before loading still takes
        /// effect.
        /// </summary>
        public void SetFPS(int max, int min)
        {
            m_MinFPS = min;
            m_MaxFPS = max;
            if (ui_eventlive != null)
            {
                ui_eventlive.MaxFPS = max;
                ui_eventlive.MinFPS = min;
            }
        }
        /// <summary>
        /// Moves the event's PTZ camera to the preset mapped for its device. Mappings of 0 or less
        /// send nothing, and values above 16 match no case.
        /// </summary>
        void GotoPreset(EventMonitorCommon.Define.EventData data)
        {
            int dioindex = 0;
            m_DB.GetIOMapping(data.DeviceID, out dioindex);
            if (dioindex <= 0) return;
            if (dioindex > 0)
            {
                m_PTZ.IP = data.Live.IP;
                m_PTZ.Port = data.Live.Port;
                m_PTZ.Account = data.Live.Account;
                m_PTZ.Password = data.Live.Password;
                System.Diagnostics.Trace.WriteLine("EventMonitor Event Monitor GotoPreset=" + dioindex);
                switch (dioindex)
                {

                    case 1: m_PTZ.Control(PTZControl.PTZControls.GotoPreset1); break;
                    case 2: m_PTZ.Control(PTZControl.PTZControls.GotoPreset2); break;
                    case 3: m_PTZ.Control(PTZControl.PTZControls.GotoPreset3); break;
                    case 4: m_PTZ.Control(PTZControl.PTZControls.GotoPreset4); break;
                    case 5: m_PTZ.Control(PTZControl.PTZControls.GotoPreset5); break;
                    case 6: m_PTZ.Control(PTZControl.PTZControls.GotoPreset6); break;
                    case 7: m_PTZ.Control(PTZControl.PTZControls.GotoPreset7); break;
                    case 8: m_PTZ.Control(PTZControl.PTZControls.GotoPreset8); break;
                    case 9: m_PTZ.Control(PTZControl.PTZControls.GotoPreset9); break;
                    case 10: m_PTZ.Control(PTZControl.PTZControls.GotoPreset10); break;
                    case 11: m_PTZ.Control(PTZControl.PTZControls.GotoPreset11); break;
                    case 12: m_PTZ.Control(PTZControl.PTZControls.GotoPreset12); break;
                    case 13: m_PTZ.Control(PTZControl.PTZControls.GotoPreset13); break;
                    case 14: m_PTZ.Control(PTZControl.PTZControls.GotoPreset14); break;
                    case 15: m_PTZ.Control(PTZControl.PTZControls.GotoPreset15); break;
                    case 16: m_PTZ.Control(PTZControl.PTZControls.GotoPreset16); break;
                }
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the event list at a quarter of the control's width.
            grid_eventlist.Width = e.NewSize.Width / 4;
        }

        /// <summary>
        /// Single clicks only, and only while the worker is idle in AutoRefreshEvent, so clicks
        /// during playback or a pending playback are ignored.
        /// </summary>
        private void grid_template_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.CanPlayback && e.ClickCount == 1)
            {
                EventMonitorCommon.Define.EventData data = GetEventData(sender);
                if (data != null && m_Pool == Pools.AutoRefreshEvent)
                {
                    m_TemplateEventPlayback = data;
                    m_Pool = Pools.EventPlayback;
                }
            }
        }

        /// <summary>
        /// When a decoder preview has saved its snapshot, copies the path into the event on the UI
        /// thread so bindings show the file.
        /// </summary>
        private void EventLivePreviewVD_OnSnapshotOK(EventMonitorCommon.UI.EventLivePreviewVD sender)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                var o= GetEventData(sender);
                if (o != null)
                {
                    if (o.PreviewLive != null)
                    {
                        o.SnapshotPath = o.PreviewLive.SnapshotFullname;
                    }
                    
                }
            }));
        }

        /// <summary>
        /// Traces the process memory figures, then forces a full collection and waits for
        /// finalizers.
        /// </summary>
        private void button_flush_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.Trace.WriteLine("EventMonitor PrivateMemorySize64="+p.PrivateMemorySize64);
            System.Diagnostics.Trace.WriteLine("EventMonitor PeakWorkingSet64=" + p.PeakWorkingSet64);
            System.Diagnostics.Trace.WriteLine("EventMonitor NonpagedSystemMemorySize64=" + p.NonpagedSystemMemorySize64);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            }
            catch(Exception ef)
            {
                System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.Message);
                System.Diagnostics.Trace.WriteLine("EventMonitor " + ef.StackTrace.ToString());
            }
        }
    }
}
