/*
 * Carries playback state in a routed event: the constructor only passes the routed event to the
 * base class, and callers set the properties afterward.
 */
using System;
using System.Windows;
using EagleEyesPlayback_Interop;
using PlayStates = EagleEyesPlayback_Interop.PlayModes;

namespace QMediaElement_Interop
{
    /// <summary>
    /// this passes state info back to the playbar through bindings. 
    /// </summary>
    public class CQPlaybackChangeEventArgs : RoutedEventArgs
    {
        public CQPlaybackChangeEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
        /// <summary>
        /// PlayStates is the using alias for the interop PlayModes type.
        /// </summary>
        public PlayStates PlayMode { get; set; }
        public bool CanPlay { get; set; }
        public int Speed { get; set; }
        public Orientations Orientation { get; set; }
        public DateTime CurrentTime { get; set; }
        public DateTime DownloadTime { get; set; }
    }

}
