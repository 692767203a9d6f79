/*
 * Holds a MySQL server address setting, defaulting to the loopback address 127.0.0.1.
 */
using System.Windows;
using System.Windows.Controls;

namespace TemperatureCamera_WPF
{
    public class CQSetting
    {
        public string MySQLIP { get; set; }
        public CQSetting()
        {
            MySQLIP = "127.0.0.1";
        }
    }
}
