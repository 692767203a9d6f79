/*
 * Holds what an export window binds to: the export folder name, the destination directory, the
 * resolution and format choices, and the devices to export. Setting FolderName or SavePath raises
 * PropertyChanged through Update, so bound views refresh. Reassigning the other properties raises
 * nothing, though DeviceList itself reports items being added or removed.
 */
using MultiPlayBackCommon;
using static MultiPlayBackCommon.Define.ExportData;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MultiPlayBack.UIData
{
    public class Window_ExportUIData : INotifyPropertyChanged
    {
        private string m_FolderName;
        private string m_SavePath;
        /// <summary>Current used language class</summary>
        public Language Lang { get; set; }
        /// <summary>影片尺寸</summary>
        public ExportResolutions ExportResolution { get; set; }
        /// <summary>影像格式</summary>
        public ExportFormats ExportFormat { get; set; }
        /// <summary>設備群組</summary>
        public ObservableCollection<Define.IPDeviceItemExport> DeviceList { get; set; }
        /// <summary>預設建構子</summary>
        public Window_ExportUIData(Language lang)
        {
            this.Lang = lang;
            // The default name stamps the local time of construction as year, month, day,
            // underscore, then 24-hour hours, minutes and seconds, so windows opened in different
            // seconds get different names.
            this.m_FolderName = "Export " + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            // Defaults the save location to the current user's desktop folder.
            this.m_SavePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            this.DeviceList = new ObservableCollection<Define.IPDeviceItemExport>();
        }

        /// <summary>Export folder name</summary>
        public string FolderName
        {
            get
            {
                return this.m_FolderName;
            }
            set
            {
                this.m_FolderName = value;
                Update("FolderName");
            }
        }
        /// <summary>Export save path</summary>
        public string SavePath
        {
            get
            {
                return this.m_SavePath;
            }
            set
            {
                this.m_SavePath = value;
                Update("SavePath");
            }
        }
        /// <summary>Update INotifyPropertyChanged events</summary>
        /// <param name="name">the property name that has changed</param>
        private void Update(string name)
        {
            // With no subscribers, a setter only stores the new value.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #region INotifyPropertyChanged
        /// <summary>Handle when a property changes</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
