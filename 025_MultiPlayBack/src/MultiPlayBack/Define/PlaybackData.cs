using MultiPlayBack.UIData;
using MultiPlayBackCommon.Define;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MultiPlayBack.Define
{
    /// <summary>pyalback data container to bind listview item</summary>
    public class PlaybackData : IPDevice
    {
        /// <summary>Record List.</summary>
        public QMediaElement_Interop.CQPlayFileList RecordList { get; set; }

        /// <summary>PlaybackData constructor</summary>
        public PlaybackData(IPDeviceItem data) : base(data)
        {
            // Every playback entry starts with an empty record list and no searched days. Type,
            // CGIState and Error start at their first members, CGI, Closed and NoRecordData. That
            // means a new entry already reports NoRecordData before any search has run.
            this.RecordList = new QMediaElement_Interop.CQPlayFileList();
            this.SearchedList = new List<DateTime>();
            // Item keeps the same IPDeviceItem that was passed in, so later changes to its
            // IsSelect or SelectType show through here. The base constructor only received the
            // device data.
            this.Item = data;
            // DateTime cannot be null, so MinValue stands for "no time assigned" and checks have
            // to compare against it. IsNVRLastTime is separate and stays false until it is set.
            this.NVRLastTime = DateTime.MinValue;
        }

        /// <summary>Add Searched Date to List.</summary>
        /// <param name="datetime">add datetime</param>
        public void AddSearchDate(DateTime datetime)
        {
            // The time of day is dropped, so 14:35 and 09:10 on the same day both store that day's
            // midnight. Duplicates are not filtered, so adding the same day twice keeps two
            // entries.
            this.SearchedList.Add(datetime.Date);
        }

        /// <summary>timeline </summary>
        public TimelineControl Timeline { get; set; }
        /// <summary>The IPDevice Item</summary>
        public Define.IPDeviceItem Item { get; set; }
        /// <summary>Type</summary>
        public Types Type { get; set; }
        /// <summary>Begin</summary>
        public DateTime Begin { get; set; }
        /// <summary>End</summary>
        public DateTime End { get; set; }
        /// <summary>CGI States</summary>
        public Statess CGIState { get; set; }
        /// <summary>OCX Playback States</summary>
        public OCX_PlaySates OCX_PlaySate { get; set; }
        /// <summary>Download Folder Path</summary>
        public string DownloadFolder { get; set; }
        /// <summary>The QMediaElement unique id</summary>
        public Int32 uID { get; set; }
        /// <summary>Hour + Date List</summary>
        public List<DateTime> SearchedList { get; set; }
        /// <summary>Is the NVRLastTime</summary>
        public Boolean IsNVRLastTime { get; set; }
        /// <summary>Record file list error</summary>
        public Errors Error { get; set; }
        /// <summary>playback direction</summary>
        public PlayDirections PlayDirection { get; set; }
        /// <summary>NVR Last Record Time</summary>
        public DateTime NVRLastTime { get; set; }
        /// <summary>播放器可使用的操作方式</summary>
        public UIData.MultiPlayBackUIData.SelectModes PlaybackMode { get; set; }

        /// <summary>To string.</summary>
        /// <returns>Converts the numeric value of the current PlaybackData object to its equivalent string representation.
        /// </returns>
        public override string ToString()
        {
            StringBuilder stringbuilder = new StringBuilder();
            // Invariant formatting keeps "/" and ":" as separators whatever the user's locale is,
            // and .fff adds milliseconds. End uses the same pattern so the two values line up in
            // logs.
            stringbuilder.Append("BeginTime:" + this.Begin.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo));
            stringbuilder.Append(" EndTime:" + this.End.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo));
            stringbuilder.Append(" CGIState:" + this.CGIState);
            // Prints the enum member name. None and END share the value 0, so either name may
            // appear for that value. FF_2 and the REW_1/REW_2 values come after REW_32, so the
            // numeric order does not rank speeds.
            stringbuilder.Append(" OCX_PlaySate:" + this.OCX_PlaySate);
            // The base here is IPDevice, not IPDeviceItem, so the IPDeviceItem override with its
            // IsSelect text is not used.
            stringbuilder.Append(" " + base.ToString());
            return stringbuilder.ToString();
        }

        /// <summary>Playback types.</summary>
        public enum Types
        {
            /// <summary>CGI Stared Playback.</summary>
            CGI,
            /// <summary>Download Playback.</summary>
            Download,
        }
        /// <summary>CGI States.</summary>
        public enum Statess
        {
            /// <summary>Closed.</summary>
            Closed,
            /// <summary>First Playback Video.</summary>
            Opening,
            /// <summary>Playing.</summary>
            Play,
            /// <summary>Pause.</summary>
            Pause,
            /// <summary>Error Occurred.</summary>
            Error,
        }

        /// <summary>Play Directions .</summary>
        public enum PlayDirections
        {
            /// <summary>Forward</summary>
            Forward,
            /// <summary>rewird</summary>
            Rewind,
            /// <summary>slow</summary>
            Slow,
        }
        /// <summary>OCX Playback State </summary>
        public enum OCX_PlaySates
        {
            /// <summary>none</summary>
            None = 0,
            /// <summary>end</summary>
            END = 0,
            /// <summary>play</summary>
            PLAY = 0x1,
            /// <summary>pause</summary>
            PAUSE = 0x2,
            /// <summary>step</summary>
            STEP_FF = 0x3,
            /// <summary>steps reward</summary>
            PBSTATUS_STEP_REW = 0x4,
            /// <summary>events</summary>
            PBSTATUS_EVENT = 0x5,

            /// <summary>forward 4x</summary>
            PBSTATUS_FF_4 = 0x6,
            /// <summary>forward 8x</summary>
            PBSTATUS_FF_8 = 0x7,
            /// <summary>forward 16x</summary>
            PBSTATUS_FF_16 = 0x8,
            /// <summary>forward 32x</summary>
            PBSTATUS_FF_32 = 0x9,

            /// <summary>slow 4x</summary>
            PBSTATUS_SLOW_4 = 0xA,
            /// <summary>slow 8x</summary>
            PBSTATUS_SLOW_8 = 0xB,

            /// <summary>rewind 4x</summary>
            PBSTATUS_REW_4 = 0xC,
            /// <summary>rewind 8x</summary>
            PBSTATUS_REW_8 = 0xD,
            /// <summary>rewind 16x</summary>
            PBSTATUS_REW_16 = 0xE,
            /// <summary>rewind 32x</summary>
            PBSTATUS_REW_32 = 0xF,

            /// <summary>forward 2x</summary>
            PBSTATUS_FF_2 = 0x10,
            /// <summary>rewind 1x</summary>
            PBSTATUS_REW_1 = 0x11,
            /// <summary>rewind 2x</summary>
            PBSTATUS_REW_2 = 0x12,
            /// <summary>start</summary>
            PBSTATUS_START = 0x13,
            /// <summary>stop</summary>
            PBSTATUS_STOP = 0x14
        }

        /// <summary>Record file list errors</summary>
        public enum Errors
        {
            /// <summary>not to recordfile data</summary>
            NoRecordData,
            /// <summary>playback fail</summary>
            PlaybackFail
        }
    }
}
