/*
 * Holds one backup entry's device name, time range, output AVI path, source folder and progress,
 * and raises PropertyChanged from each backing-field setter. SourceDir and Key raise no
 * notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QRecordUIDB.Define {
	public class BackupManagerData : INotifyPropertyChanged {
		public string SourceDir { get; set; }
		//AVI生成フォルダ
		public int Key { get; set; }
		//Dataset内key値
		public BackupManagerData() { }

		public BackupManagerData(int key, string devicename, DateTime Begin, DateTime end, string src_dir, string aviname, int progress) {
			Key = key;
			// Any progress other than 100 is stored as 0, so an entry starts either finished or at
			// zero; for example, 40 becomes 0.
			if (progress != 100) m_Progress = 0;
			else m_Progress = progress;
			this.Begin = Begin;
			m_End = end;
			// With no AVI name given, a millisecond timestamp file name on the user's desktop is
			// used.
			if (string.IsNullOrEmpty(aviname)) {
				m_FileName = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff") + ".avi";
				m_FileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + "\\" + m_FileName;
			}
			else {
				m_FileName = aviname;
			}
			SourceDir = src_dir;
			m_DeviceName = devicename;
		}

		private int m_Progress;
		private DateTime m_Begin, m_End;
		private string m_FileName, m_DeviceName;
		public string DeviceName {
			get { return m_DeviceName; }
			set { m_DeviceName = value; Update(); }
		}

		public DateTime Begin {
			get { return m_Begin; }
			set { m_Begin = value; Update(); }
		}

		public DateTime End {
			get { return m_End; }
			set { m_End = value; Update(); }
		}

		public string FileName {
			get { return m_FileName; }
			set { m_FileName = value; Update(); }
		}

		public int Progress {
			get { return m_Progress; }
			set { m_Progress = value; Update(); }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// CallerMemberName supplies the calling setter's name, so setting Progress raises
		/// PropertyChanged for "Progress", even when the value is unchanged.
		/// </summary>
		private void Update([CallerMemberName] string name = "") {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
