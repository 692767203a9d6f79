/*
 * A WPF control that asks one camera for its recordings, lists them with a local backup path for
 * each, downloads a chosen recording with a progress window, and plays local files in an embedded
 * player with a seek slider. A search BackgroundWorker fills m_TemplateRecordList, and its
 * completion handler on the UI thread turns that list into bound rows. A second worker downloads
 * one row and then hands the file to the player. Open must run first, because both workers read
 * connection details from Device. All UI state goes through one MelvarelDownloadbackupUIData
 * instance that is also the DataContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using System.Windows.Data;
using System.Windows.Documents;
using PlayBack.UIData;
using ZoomPlayer;
using PlayBack.CGI;
using PlayBack.Define;
namespace PlayBack
{
    /// <summary>
    /// Event data carrying a single download percentage given to the constructor.
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        public double Percent { set; get; }
        public DownloadEventArgs(double downloadpercent)
        {
            Percent = downloadpercent;
        }
    }
    public partial class MelvarelDownloadbackup : UserControl
    {
        private BackgroundWorker m_ThreadSearch;
        private BackgroundWorker m_ThreadDownload;
        /// <summary>
        /// Written by the search worker thread and read in its completion handler; it stays null
        /// when the channel number cannot be parsed.
        /// </summary>
        private List<SolmelioRecordData> m_TemplateRecordList;
        private MelvarelDownloadbackupUIData m_MelvarelDownloadbackupUIData;
        public string BackupPath { set; get; }
        /// <summary>
        /// True while the seek slider is being dragged, so player position reports do not move the
        /// thumb under the user.
        /// </summary>
        private bool m_IsDrag;
        public DB.CameraData Device { set; get; }
        public MelvarelDownloadbackup()
        {
            InitializeComponent();
            // One instance serves as both field and DataContext, so setting its properties in code
            // notifies the XAML bindings.
            DataContext = m_MelvarelDownloadbackupUIData = new MelvarelDownloadbackupUIData();
            m_ThreadSearch = new BackgroundWorker();
            m_ThreadSearch.DoWork += new DoWorkEventHandler(m_ThreadSearch_DoWork);
            m_ThreadSearch.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_ThreadSearch_RunWorkerCompleted);

            m_ThreadDownload = new BackgroundWorker();
            m_ThreadDownload.DoWork += new DoWorkEventHandler(m_ThreadDownload_DoWork);
            m_ThreadDownload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_ThreadDownload_RunWorkerCompleted);
        }

        void m_ThreadDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A download that threw has no Result: the progress ends and the error window reports it.
            var downloadfile = e.Error == null ? e.Result as SolmelioRecordData1 : null;
            // Checking Error first matters: a BackgroundWorker throws when Result is read after
            // DoWork failed. Result is also null when DoWork returned early, for example on an
            // unparsable channel.
            if (downloadfile != null)
            {
                ui_zoomplayer.SetFile(downloadfile.DownloadFile, 0, true);
            }
            childwindow_download.Close();
            if (e.Error != null)
            {
                Trace.WriteLine("Playback download " + e.Error.Message);
                childwindow_error.Show();
            }
        }

        void m_ThreadDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            // The click handler passes the row's DataContext; only SolmelioRecordData1 rows are
            // downloaded, anything else leaves Result null.
            var record = e.Argument as SolmelioRecordData1;
            if (record != null)
            {
                Record_Solmelio rec = new Record_Solmelio();
                rec.Account = Device.UserName;
                rec.Password = Device.Password;
                rec.IP = Device.IP;
                var tmp = Device.Channel;
                // The first three characters of Channel are dropped and the rest is read as a
                // number added to Device.Port, e.g. "abc3" with Port 8000 gives 8003. A Channel
                // shorter than three characters throws, which reaches the completion handler as
                // e.Error.
                tmp = tmp.Remove(0, 3);
                int ch;
                if (int.TryParse(tmp, out ch))
                {
                    rec.Port = Device.Port + ch;
                    rec.OnDownloadProcess += new Record_Solmelio.DownloadProcessDelegate(rec_OnDownloadProcess);
                    FileInfo fileinfo = new System.IO.FileInfo(record.DownloadFile);
                    // The target folder may not exist yet, and writing the file into it would
                    // fail.
                    if (!Directory.Exists(fileinfo.DirectoryName))
                    {
                        Directory.CreateDirectory(fileinfo.DirectoryName);
                    }
                    rec.DownloadDelegate(record.FileName, record.DownloadFile);
                    // Each assignment raises a DownloadFile change, so bindings such as
                    // File2Visibility run File.Exists again now that the file is on disk.
                    var f = record.DownloadFile;
                    record.DownloadFile = "";
                    record.DownloadFile = f;
                    e.Result = record;
                }
            }
        }

        /// <summary>
        /// Progress is bound to the progress bar, whose Maximum was set from the record's Size, so
        /// value is measured in the same unit; size is not read.
        /// </summary>
        private bool rec_OnDownloadProcess(long value, long size)
        {
            m_MelvarelDownloadbackupUIData.Progress = value;
            return true;
        }

        void m_ThreadSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_MelvarelDownloadbackupUIData.IsBusy = false;
            // Short-circuiting keeps Result unread when the worker threw, and a false Result means
            // all five search attempts failed.
            var value = e.Error == null && (bool)e.Result;
            if (value)
            {
                m_MelvarelDownloadbackupUIData.RecordList.Clear();
                if (m_TemplateRecordList != null)
                {
                    foreach (var item in m_TemplateRecordList)
                    {
                        Trace.WriteLine("Playback " + item.ToString());
                        // Builds BackupPath\DeviceName\FileName, e.g. "D:\bk", "Cam1" and "a.avi"
                        // give "D:\bk\Cam1\a.avi"; the device folder is created on the first item
                        // if missing.
                        string file = BackupPath + "\\";
                        file = file + Device.DeviceName + "\\";
                        if (!Directory.Exists(file))
                        {
                            Directory.CreateDirectory(file);
                        }
                        file = file + item.FileName;
                        m_MelvarelDownloadbackupUIData.RecordList.Add(new SolmelioRecordData1(item, file));
                    }
                    // An empty but successful search shows the no-records window instead of an
                    // empty list.
                    if (m_TemplateRecordList.Count == 0)
                    {
                        childwindow_norecorddata.Show();
                        return;
                    }
                }
                else
                {
                    // A success with a null list shows the error window in red; a failed search
                    // below shows it in black.
                    childwindow_error.Foreground = Brushes.Red;
                    childwindow_error.Show();
                    return;
                }
            }
            else
            {
                childwindow_error.Foreground = Brushes.Black;
                childwindow_error.Show();
            }
        }

        void m_ThreadSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            // Defaults to failure, so a bad channel or five failed attempts both end as false.
            e.Result = false;
            // Clears the process-wide default proxy, so later WebRequests connect directly.
            WebRequest.DefaultWebProxy = null;
            Record_Solmelio rec = new Record_Solmelio();
            rec.Account = Device.UserName;
            rec.Password = Device.Password;
            rec.IP = Device.IP;
            var tmp = Device.Channel;
            tmp = tmp.Remove(0, 3);
            int ch;
            if (int.TryParse(tmp, out ch))
            {
                rec.Port = Device.Port + ch;
                rec.Channel = Device.Channel_int;
                // Up to five attempts with 2 s between them. A non-empty list succeeds, and so
                // does an empty list with rec.Error still null; only an empty list with an error
                // retries.
                for (int i = 0; i < 5; i++)
                {
                    // Reset so an error from the previous attempt does not mark this attempt as
                    // failed.
                    rec.Error = null;
                    rec.GetReocrdList(out m_TemplateRecordList);
                    if (m_TemplateRecordList.Count > 0)
                    {
                        e.Result = true;
                        return;
                    }
                    else
                    {
                        if (rec.Error == null)
                        {
                            e.Result = true;
                            return;
                        }
                    }
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// 打開
        /// </summary>
        public void Open(DB.CameraData data)
        {
            // If a search is already running, no new one starts; the control is still shown, and
            // the running search's result fills the list.
            Device = data;
            if (!m_ThreadSearch.IsBusy)
            {
                m_ThreadSearch.RunWorkerAsync();
            }
            Visibility = System.Windows.Visibility.Visible;
            // Cleared by the search completion handler, which runs on the UI thread and so cannot
            // run before this line.
            m_MelvarelDownloadbackupUIData.IsBusy = true;
        }

        private void imagebutton_close_Click(object sender, RoutedEventArgs e)
        {
            // Playback stops and the list, position and player flag are cleared, so the next Open
            // starts from a fresh search.
            ui_zoomplayer.Stop();
            Visibility = System.Windows.Visibility.Hidden;
            m_MelvarelDownloadbackupUIData.RecordList.Clear();
            m_MelvarelDownloadbackupUIData.Playpos = 0;
            m_MelvarelDownloadbackupUIData.IsOpenPlayer = false;
        }

        private void button_download_Click(object sender, RoutedEventArgs e)
        {
            ui_zoomplayer.Stop();
            m_MelvarelDownloadbackupUIData.Playpos = 0;
            m_MelvarelDownloadbackupUIData.IsOpenPlayer = false;
            m_MelvarelDownloadbackupUIData.Progress = 0;
            var button = sender as Button;
            if (button != null)
            {
                // Rows hold SolmelioRecordData1, which passes this base-type check and is the type
                // the download worker expects.
                SolmelioRecordData data = button.DataContext as SolmelioRecordData;
                if (data != null)
                {
                    // Clicks are ignored while a download is already running.
                    if (!m_ThreadDownload.IsBusy)
                    {
                        double tmp;
                        // If Size is not numeric, the progress bar keeps its previous Maximum.
                        if (double.TryParse(data.Size, out tmp))
                        {
                            progressbar_download.Maximum = tmp;
                        }
                        progressbar_download.Value = 0;
                        childwindow_download.Show();
                        m_ThreadDownload.RunWorkerAsync(data);
                    }
                }
            }
        }

        private void imagetogglebutton_play_Click(object sender, RoutedEventArgs e)
        {
            if (imagetogglebutton_play.IsChecked == true)
            {
                ui_zoomplayer.Play();
            }
            else
            {
                ui_zoomplayer.Pause();
            }
        }

        private void ui_zoomplayer_OnOpenFileResult(object sender, OpenFileResultEventArgs e)
        {
            // Tells the bindings whether the player managed to open the file it was given.
            m_MelvarelDownloadbackupUIData.IsOpenPlayer = e.Result;
        }

        private void ui_zoomplayer_OnPlaypos(double percent)
        {
            if (!m_IsDrag)
            {
                m_MelvarelDownloadbackupUIData.Playpos = percent;
            }
        }

        private void button_open_Click(object sender, RoutedEventArgs e)
        {

            var button = sender as Button;
            if (button != null)
            {
                SolmelioRecordData1 data = button.DataContext as SolmelioRecordData1;
                if (data != null)
                {
                    // Cleared before stopping, and set again only when OnOpenFileResult reports
                    // the new file.
                    m_MelvarelDownloadbackupUIData.IsOpenPlayer = false;
                    ui_zoomplayer.Stop();
                    ui_zoomplayer.SetFile(data.DownloadFile, 0, true);
                }
            }
        }

        private void slider_avi_seek_OnDragBegin(object sender, RoutedEventArgs e)
        {
            m_IsDrag = true;
        }

        private void slider_avi_seek_OnDragEnd(object sender, RoutedEventArgs e)
        {
            // Seeks to the slider's last Playpos, then lets player position reports update Playpos
            // again.
            ui_zoomplayer.SetPos(m_MelvarelDownloadbackupUIData.Playpos);
            m_IsDrag = false;
        }
    }

    namespace ValueConvert
    {
        using System;
        using System.Collections.Generic;
        using System.Windows;
        using System.Windows.Data;

        /// <summary>
        /// Shows an element only when the bound string names an existing file; True and False can
        /// be set to other Visibility values, e.g. to invert.
        /// </summary>
        public class File2Visibility : IValueConverter
        {
            public Visibility True { set; get; }
            public Visibility False { set; get; }
            public File2Visibility()
            {
                True = Visibility.Visible;
                False = Visibility.Collapsed;
            }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A null value gives File.Exists false and so the False value; a non-string value
                // throws InvalidCastException.
                string v = (string)value;
                return System.IO.File.Exists(v) ? True : False;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // One-way only; a path cannot be rebuilt from a Visibility.
                throw new NotSupportedException();
            }
        }

    }
    namespace Define
    {
        /// <summary>
        /// A device record together with the local path where its download is, or will be, stored.
        /// </summary>
        public class SolmelioRecordData1 : SolmelioRecordData
        {
            private string m_DownloadFile;
            /// <summary>
            /// Copies FileName, Time and Size from the device record and keeps the local path.
            /// </summary>
            public SolmelioRecordData1(SolmelioRecordData data, string downloadfile)
                : base(data.FileName, data.Time, data.Size)
            {
                m_DownloadFile = downloadfile;
            }
            public string DownloadFile
            {
                set
                {
                    m_DownloadFile = value;
                    // Notifies on every set, even when the value is unchanged, which the download
                    // worker relies on to refresh bindings.
                    Update("DownloadFile");
                }
                get
                {
                    return m_DownloadFile;
                }
            }
        }

    }
    namespace UIData
    {
        using System.Collections.Generic;
        using System;
        using ZoomPlayer;
        using System.ComponentModel;
        using System.Collections.ObjectModel;

        /// <summary>
        /// Bindable state for the control: search busy flag, player-open flag, play position,
        /// download progress and the record rows.
        /// </summary>
        public class MelvarelDownloadbackupUIData : INotifyPropertyChanged
        {
            public LocaLization Language { set; get; }
            private double m_Playpos;
            private double m_Progress;
            private bool m_IsOpenPlayer;
            private bool m_IsBusy;
            /// <summary>
            /// Setting this property raises no notification; the code only clears and adds, and the
            /// collection raises its own change events.
            /// </summary>
            public ObservableCollection<SolmelioRecordData1> RecordList { set; get; }
            public MelvarelDownloadbackupUIData()
            {
                Language = LocaLization.Create();
                m_IsOpenPlayer = false;
                RecordList = new ObservableCollection<SolmelioRecordData1>();
            }
            public bool IsBusy
            {
                set
                {
                    // Like the other setters here, it notifies even when the value is unchanged.
                    m_IsBusy = value;
                    Update("IsBusy");
                }
                get
                {
                    return m_IsBusy;
                }
            }
            public bool IsOpenPlayer
            {
                set
                {
                    m_IsOpenPlayer = value;
                    Update("IsOpenPlayer");
                }
                get
                {
                    return m_IsOpenPlayer;
                }
            }
            public double Playpos
            {
                set
                {
                    m_Playpos = value;
                    Update("Playpos");
                }
                get
                {
                    return m_Playpos;
                }
            }
            public double Progress
            {
                set
                {
                    m_Progress = value;
                    Update("Progress");
                }
                get
                {
                    return m_Progress;
                }
            }
            #region INotifyPropertyChanged
            public event PropertyChangedEventHandler PropertyChanged;
            private void Update(string name)
            {
                // No handlers are attached until a binding subscribes, so the event is
                // null-checked before raising.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
            #endregion
        }
    }
}
