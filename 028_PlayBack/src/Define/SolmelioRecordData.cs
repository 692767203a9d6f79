/*
 * Wraps one recording entry as three display strings (time, file name and size) for data binding.
 * The constructor fills the backing fields directly, so creating an entry raises no notification.
 * After that, each property setter stores the value and calls Update with that property's name,
 * which raises PropertyChanged.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace PlayBack.Define
{
    public class SolmelioRecordData: INotifyPropertyChanged
    {
        /// <summary>
        /// The values are stored exactly as given, with no parsing, trimming or null checks.
        /// </summary>
        public SolmelioRecordData(string filename, string time, string size)
        {
            m_FileName = filename;
            m_Time = time;
            m_Size = size;
           
        }

        private string m_FileName;
        public string FileName
        {
            get
            {
                return m_FileName;
            }

            set
            {
                m_FileName = value;
                this.Update("FileName");
                
            }
        }
        private string m_Size;
        public string Size
        {
            get
            {
                return m_Size;
            }

            set
            {
                m_Size = value;
                this.Update("Size");
            }
        }
        private string m_Time;
        public string Time
        {
            get
            {
                return m_Time;
            }

            set
            {
                m_Time = value;
                this.Update("Time");
            }
        }
        /// <summary>
        /// Starting the event with an empty delegate lets Update call it even when nothing is
        /// subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// It is protected so that derived classes can raise notifications for their own
        /// properties.
        /// </summary>
        protected void Update(string name)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("Time:" + this.Time);
            s.Append(" FileName:" + this.FileName);
            s.Append(" Size:" + this.Size);
            return s.ToString();
        }
    }
}
