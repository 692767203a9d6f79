/*
 * Holds one discovered device's network settings as strings plus a port, and derives a numeric
 * sort key from the IP. Parse fills it from a reply, SetIP reads it back to build a configuration
 * packet, and ToString renders it for logging.
 */
namespace GarviZoDeviceSearch.Define
{
    using System;
    using System.ComponentModel;
    using System.Net;
    using System.Text;

    public class CQIPScanResultData : INotifyPropertyChanged
    {
        private string m_IP;

        public CQIPScanResultData()
        {
        }

        /// <summary>
        /// Copies the seven settings. IP_Sort is recomputed through the IP setter rather than
        /// copied.
        /// </summary>
        public CQIPScanResultData(CQIPScanResultData data)
        {
            this.DNS = data.DNS;
            this.Gateway = data.Gateway;
            this.IP = data.IP;
            this.MAC = data.MAC;
            this.Netmask = data.Netmask;
            this.Port = data.Port;
            this.Type = data.Type;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when a handler is attached.
        /// </summary>
        protected void Update(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("IP:" + this.IP);
            builder.Append(" Port:" + this.Port);
            builder.Append(" MAC:" + this.MAC);
            builder.Append(" Type:" + this.Type);
            builder.Append(" DNS:" + this.DNS);
            builder.Append(" Gateway:" + this.Gateway);
            builder.Append(" Netmask:" + this.Netmask);
            return builder.ToString();
        }

        public string DNS { get; set; }

        public string Gateway { get; set; }

        public uint IP_Sort { get; set; }

        public string IP
        {
            get
            {
                return this.m_IP;
            }
            // m_IP is stored before parsing. A null or invalid string therefore throws after the
            // field has changed, leaving IP_Sort at its previous value.
            set
            {
                this.m_IP = value;
                byte[] addressBytes = IPAddress.Parse(this.m_IP).GetAddressBytes();
                uint num = (uint) addressBytes[0] << 0x18;
                num += (uint) addressBytes[1] << 0x10;
                num += (uint) (addressBytes[2] << 8);
                num += addressBytes[3];
                this.IP_Sort = num;
            }
        }

        public string MAC { get; set; }

        public string Netmask { get; set; }

        public int Port { get; set; }

        public string Type { get; set; }
    }
}
