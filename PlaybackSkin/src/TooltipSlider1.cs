using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PlaybackSkin
{
    /// <summary>
    /// The playback seek slider. Value is the play position in percent (0 to 100); the tooltip shows
    /// the time that position stands for between StartTime and EndTime. OnDragBegin and OnDragEnd
    /// tell the screen when the user takes and lets go of the thumb, so it can hold back position
    /// reports while dragging and seek once at the end.
    /// </summary>
    public class TooltipSlider1 : Slider
    {
        /// <summary>Raised when the user starts dragging the thumb.</summary>
        public event RoutedEventHandler OnDragBegin;

        /// <summary>Raised when the user lets go of the thumb; Value then holds the new position.</summary>
        public event RoutedEventHandler OnDragEnd;

        public TooltipSlider1()
        {
            Minimum = 0;
            Maximum = 100;
        }

        /// <summary>The time at position 0.</summary>
        public DateTime StartTime { get; set; }

        /// <summary>The time at position 100.</summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// The time that a position stands for: 25 between 10:00:00 and 10:10:00 gives 10:02:30.
        /// </summary>
        public DateTime GetTime(double value)
        {
            double range = Maximum - Minimum;
            double part = range > 0 ? (value - Minimum) / range : 0;
            return StartTime.AddTicks((long)((EndTime - StartTime).Ticks * part));
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            ToolTip = GetTime(newValue).ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
        }

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            base.OnThumbDragStarted(e);
            if (OnDragBegin != null)
            {
                OnDragBegin(this, e);
            }
        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            base.OnThumbDragCompleted(e);
            if (OnDragEnd != null)
            {
                OnDragEnd(this, e);
            }
        }
    }
}
