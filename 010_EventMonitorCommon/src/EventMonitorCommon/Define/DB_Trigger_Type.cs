/*
 * Holds one trigger type: its row id, display name and WPF bitmap image.
 */
using System.Windows.Media.Imaging;

namespace EventMonitorCommon.Define
{
    public class DB_Trigger_Type
    {
        public int Rowid { set; get; }
        public string Name { set; get; }
        public BitmapImage Image { set; get; }
    }
}
