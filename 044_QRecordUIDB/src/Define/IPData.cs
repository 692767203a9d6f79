using System.ComponentModel;

namespace QRecordUIDB.Define
{
    /// <summary>
    /// Address and login of one device as the record screens show it; Update tells bound views
    /// that a property changed.
    /// </summary>
    public class IPData : INotifyPropertyChanged
    {
        public string IP { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string MAC { get; set; }
        /// <summary>The device's model text (device_group_info).</summary>
        public string Type { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        public void Update(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
