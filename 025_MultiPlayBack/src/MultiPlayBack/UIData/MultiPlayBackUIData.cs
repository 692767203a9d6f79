namespace MultiPlayBack.UIData
{
    /// <summary>
    /// Data of the multi-playback screen.
    /// </summary>
    public class MultiPlayBackUIData
    {
        /// <summary>
        /// The ways a device's recordings can be played back (PlaybackMode of a device item): from
        /// the device over CGI, or from a downloaded file.
        /// </summary>
        public enum SelectModes
        {
            CGI,
            Download
        }
    }
}
