/*
 * Event arguments that carry a downloading flag plus a width and height, which the constructor
 * always sets to 248 by 54.
 */
using PlayBack.Define;
using System;

namespace PlayBack
{
    public class QEventArgs: EventArgs
    {
        public bool IsDownloading { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public QEventArgs(bool isdownloading)
        {
            Width = 248;
            Height = 54;
            IsDownloading = isdownloading;
            
        }
    }
}
