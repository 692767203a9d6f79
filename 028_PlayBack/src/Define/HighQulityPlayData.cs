/*
 * Holds the playback state and the download, play and transform progress of one item in the 1.2.2
 * OCX format, and raises PropertyChanged each time one of these values is set so that bound views
 * can update. SetOCXFile derives the three related file names from one base name.
 */
namespace PlayBack.Define
{
    /// <summary>
    /// 版本 1.2.2 的 OCX 檔的資料結構
    /// </summary>
    public class HighQulityPlayData : System.ComponentModel.INotifyPropertyChanged
    {
        HighQulityPlayData.States m_State;
        int m_OCXPlayProgress;
        int m_OCXDownloadPrgress;
        double m_TransformProgress;
       
        public string OCXFile_avc { get; set; }
        public string OCXFile_grp { get; set; }
        public string OCXFile_idx { get; set; }

        public HighQulityPlayData()
        {
            // States.None is also the enum's default value; this line states it explicitly.
            m_State = HighQulityPlayData.States.None;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public enum States
        {
            None,
            OCX_Download,
            Transform,
            LocalPlay,
        }

        /// <summary>
        /// 設置檔名
        /// </summary>
        /// <param name="name"></param>
        public void SetOCXFile(string name)
        {
            // Example: SetOCXFile("clip") gives clip.avc, clip.grp and clip.idx; the name is used
            // exactly as given, path included.
            OCXFile_avc = name +".avc";
            OCXFile_grp = name + ".grp";
            OCXFile_idx = name + ".idx";
        }

        /// <summary>
        /// 狀態
        /// </summary>
        public States State
        {
            get
            {
                return m_State;
            }
            set
            {
                // Every assignment raises PropertyChanged, even when the new value equals the old
                // one.
                m_State = value;
                Update("State");
            }
        }
        /// <summary>
        /// OCX 播放進度
        /// </summary>
        public int OCXPlayProgress
        {
            get
            {
                return m_OCXPlayProgress;
            }
            set
            {
                m_OCXPlayProgress = value;
                Update("OCXPlayProgress");
            }
        }
        /// <summary>
        /// OCX 下載進度
        /// </summary>
        public int OCXDownloadPrgress
        {
            get
            {
                return m_OCXDownloadPrgress;
            }
            set
            {
                m_OCXDownloadPrgress = value;
                Update("OCXDownloadPrgress");
            }
        }
        /// <summary>
        /// 轉檔進度
        /// </summary>
        public double TransformProgress
        {
            get
            {
                return m_TransformProgress;
            }
            set
            {
                // A double, unlike the two int progress values; no range is enforced.
                m_TransformProgress = value;
                
                Update("TransformProgress");
            }
        }

        void Update(string name)
        {
            // The name passed must match the property name exactly for bindings to react, and
            // nothing happens when there are no subscribers.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
