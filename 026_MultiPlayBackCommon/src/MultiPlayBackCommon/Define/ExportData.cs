/*
 * Holds the state of one video export for the export window: the output folder and path, the time
 * range, the format, the resolution, the devices to export and the progress. Most setters store
 * the value and then call Update, which raises PropertyChanged with the property name so that
 * bound controls refresh. ExportFormat, ExportResolution and DeviceList are plain auto-properties
 * and raise nothing. IPDeviceExportData pairs a device with the path its recording is downloaded
 * to, and it is the element type of DeviceList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace MultiPlayBackCommon.Define
{
    /// <summary>
    /// 用于在录像导出窗体中，保存导出过程中相关数据。
    /// </summary>
    public class ExportData : INotifyPropertyChanged
    {
        /// <summary>
        /// 录像文件导出分辨率.
        /// </summary>
        public enum ExportResolutions
        {
            HD1080P, //画面分辨率为1080P
            D1       //画面分辨率为D1
        }

        /// <summary>
        /// 录像文件导出格式.
        /// </summary>
        public enum ExportFormats
        {
            AVI, //导出格式为AVI
            AVC  //导出格式为AVC.
        }

        private string m_FolderName;
        public string FolderName
        {
            get
            {
                return this.m_FolderName;
            }
            set
            {
                this.m_FolderName = value;
                this.Update("FolderName");
            }
        }

        private string m_SavePath;
        public string SavePath
        {
            get
            {
                return this.m_SavePath;
            }
            set
            {
                this.m_SavePath = value;
                this.Update("SavePath");
            }
        }

        private DateTime m_Begin;
        public DateTime Begin
        {
            get
            {
                return this.m_Begin;
            }
            set
            {
                this.m_Begin = value;
                this.Update("Begin");
            }
        }

        private DateTime m_End;
        public DateTime End
        {
            get
            {
                return this.m_End;
            }
            set
            {
                this.m_End = value;
                this.Update("End");
            }
        }

        private DateTime m_ExportTime;

        public DateTime ExportTime
        {
            get
            {
                return this.m_ExportTime;
            }
            set
            {
                this.m_ExportTime = value;
                this.Update("ExportTime");
            }
        }
        /// <summary>
        /// 获取格式化的开始时间.
        /// </summary>
        /// <returns></returns>
        public string BeginTime()
        {
            // Formats with the invariant culture so the '/' and ':' in the pattern stay literal
            // whatever separators the current culture uses. HH gives a 24-hour clock, so a quarter
            // past three in the afternoon shows as 15:15:00.
            return Begin.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
        }
        /// <summary>
        /// 获取格式化的结束时间
        /// </summary>
        /// <returns></returns>
        public string EndTime()
        {
             // Uses the same pattern and culture as BeginTime, applied to End, so the two strings
             // line up character by character.
             return End.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// 获取或设置导出格式.
        /// </summary>
        public ExportFormats ExportFormat { get; set; }

        /// <summary>
        /// 获取或设置导出分辨率.
        /// </summary>
        public ExportResolutions ExportResolution { get; set; }

        /// <summary>
        /// 获取或设置设备列表.
        /// </summary>
        public List<IPDeviceExportData> DeviceList { get; set; }

        private double m_Progress;
        /// <summary>
        /// Progress and ProgressMax together describe a bar. With the defaults 0 and 100, setting
        /// Progress to 25 shows a quarter. No range check is made here.
        /// </summary>
        public double Progress
        {
            get
            {
                return m_Progress;
            }
            set
            {
                m_Progress = value;
                Update("Progress");
            }
        }


        private double m_ProgressMax;
        public double ProgressMax
        {
            get
            {
                return m_ProgressMax;
            }
            set
            {
                m_ProgressMax = value;
                Update("ProgressMax");
            }
        }

        private bool m_IsExported;
        public bool IsExported
        {
            get
            {
                return m_IsExported;
            }
            set
            {
                m_IsExported = value;
                Update("IsExported");
            }
        }
        public ExportData()
        {
            // ExportFormat is not set, so it keeps the enum's first member, AVI.
            ExportResolution = ExportResolutions.HD1080P;
            // Fields are written directly rather than through the setters, so no PropertyChanged
            // is raised while the object is being built.
            m_ExportTime = System.DateTime.Now;
            DeviceList = new List<IPDeviceExportData>();
            m_Progress = 0;
            m_ProgressMax = 100;
        }


        #region "NofityPropertyChange"
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers PropertyChanged is null and the call is skipped, so setting a
        /// property on an unbound instance does nothing more than store the value.
        /// </summary>
        private void Update(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }

    /// <summary>
    /// 用于保存录像导出时设备相关的信息
    /// </summary>
    public class IPDeviceExportData : IPDevice
    {
        /// <param name="data">设备数据源.</param>
        /// <param name="downloadfile">录像文件的下载路径.</param>
        public IPDeviceExportData(IPDevice data, string downloadfile)
            : base(data)
        {
            // The device fields come from the base constructor given data; only the download path
            // is stored here.
            DownloadFile = downloadfile;
        }

        /// <summary>
        /// 获取或设置录像文件的下载路径.
        /// </summary>
        public string DownloadFile { get; set; }
    }
}
