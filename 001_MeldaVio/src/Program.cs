using System;
using System.Windows.Forms;

namespace MeldaVio
{
    /// <summary>
    /// Starts the live-view window of one channel on the nine values OCXPlayer reads: address, port,
    /// user, pattern, title, resolution, stream format, DPTZ flag and monitor channel.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.Run(new OCXPlayer(args));
        }
    }
}
