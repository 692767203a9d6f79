/*
 * Declares the argument types that carry playback state and errors through WPF routed events, plus
 * structs laid out for marshalling to native playback code. The raw image properties struct embeds
 * the low-level properties struct by value. That struct in turn embeds three SYSTEMTIME values and
 * the playback status struct. Field order, fixed array sizes and string lengths together form the
 * native layout. SYSTEMTIME converts between that layout and DateTime.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;


namespace EagleEyesPlayback_Interop
{
    /// <summary>
    /// Playback direction, carried in CQPlaybackChangeEventArgs.Orientation.
    /// </summary>
    public enum Orientations
    {
        Forward,
        Rewind
    }

    public enum PlayModes
    {
        Play,
        Pause,
        Stop

    }

    /// <summary>
    /// Carries playback state with a routed event. The constructor only forwards the routed event
    /// to the base, so whoever raises the event fills every property afterwards.
    /// </summary>
    public class CQPlaybackChangeEventArgs : RoutedEventArgs
    {
        public CQPlaybackChangeEventArgs(RoutedEvent routedEvent)
            :base(routedEvent)
        {

        }

        public PlayModes PlayMode {get; set;}

        public bool CanPlay { get; set; }

        public int Speed { get; set; }

        public Orientations Orientation { get; set; }

        public DateTime CurrentTime { get; set; }

        /// <summary>
        /// Both percentages are plain bytes, so nothing in this type keeps them within 0 to 100.
        /// </summary>
        public byte PlayPercent { get; set; }

        public byte DownloadPercent { get; set; }
    }

    public class CQPlaybackErrorArgs : RoutedEventArgs
    {
        public CQPlaybackErrorArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {

        }

        /// <summary>
        /// Param is untyped, so a handler must cast it to whatever type the raiser stored.
        /// </summary>
        public SDK.ErrorCodes ErrorCode { get; set; }

        public object Param { get; set; }

    }

    namespace SDK
    {
        /// <summary>
        /// No StructLayout attribute is given, so C# applies sequential layout with ANSI strings.
        /// Each ByValTStr field marshals as 256 inline bytes, and a longer string is cut to fit
        /// with its terminator.
        /// </summary>
        public struct OpenData_Snapshot
        {
            /// <summary>
            /// I1 makes this bool a single byte rather than the default four-byte Win32 BOOL.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool enable;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string file_prefix;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string savefolder;


            [MarshalAs(UnmanagedType.I4)]
            public int width;

            [MarshalAs(UnmanagedType.I4)]
            public int height;


            [MarshalAs(UnmanagedType.I1)]
            public bool keepratio;

            [MarshalAs(UnmanagedType.I4)]
            public int interval;


            /// <summary>
            /// Lists every field except keepratio.
            /// </summary>
            public override string ToString()
            {
                return String.Format("enable:{0} file_prefix:{1} width:{2} height:{3} interval:{4} savefolder:{5}",
                    this.enable, this.file_prefix, this.width, this.height, this.interval, this.savefolder);
            }

        }
    }

    namespace SDK
    {
        /// <summary>
        /// These values are compared with raw native return codes, so each number must match the
        /// native side. An integer without a named member still casts to this enum without error.
        /// </summary>
        public enum ErrorCodes
        {
            Fail = 0,
            Success = 1,
            HDBusy = -15,
            NoRecord = -16, //设备无可回放录像文件
            NoRecord1 = -17,  //录像文件下完
            ConnectErr = 18,   //下载超时之类的原因
            SystemBusy = -33,   //设备忙
            LoginFail = -2  //登录失败  
        }

        //等于AVCPB_RAWIMAGE_LL_PROPERTIES
        [StructLayout(LayoutKind.Sequential,
             CharSet = CharSet.Ansi)]
        public struct _tagAVCPB_RAWIMAGE_LL_PROPERTIES
        {
            /// <summary>
            /// Private fields still occupy their place in the marshalled layout. Removing or
            /// reordering any field shifts every field after it.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            //Current DVR load progress, percent, 0 ~ 100
            public byte bDVRLoadPercent;
            [MarshalAs(UnmanagedType.U1)]
            //Current play progress, percent, 0 ~ 100
            public byte bPlayPercent;
            [MarshalAs(UnmanagedType.U1)]
            //Server time stamp flag
            //TRUE: Server time stamp
            //FALSE: Local time stamp
            private byte bServerTimeFlag;
            [MarshalAs(UnmanagedType.U1)]
            //Client time stamp flag
            //TRUE: Client time stamp
            //FALSE: Device time stamp
            private byte bClientTimeFlag;
            [MarshalAs(UnmanagedType.U1)]
            //Video mode
            //0: NTSC
            //1: PAL
            private byte bVideoMode;
            [MarshalAs(UnmanagedType.U1)]
            //Video resolution
            //0: QCIF
            //1: CIF
            //2: HD1
            //3: D1
            //4: VGA  
            private byte bVideoRes;
            [MarshalAs(UnmanagedType.U1)]
            //channel
            private byte bSubChannel;
            [MarshalAs(UnmanagedType.U1)]
            //0-un de-interlace;1-de-interlace;2-the first de-interlace mode;3-the second de-interlace mode 
            private byte bDeinterlaceStatus;
            /// <summary>
            /// The eight single bytes before this field fill offsets 0 to 7, so this UInt32 starts
            /// at offset 8 without padding. The three SYSTEMTIME values then fill offsets 12 to 59.
            /// Because the struct uses CharSet.Ansi, each char array element marshals as one byte,
            /// so the two arrays take 260 and 768 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            //Image index from start of the file
            private UInt32 dwFrameIndex;
            //Server time
            public SYSTEMTIME stServerTime;
            //Client time
            public SYSTEMTIME stClientTime;
            //Estimated Total size
            public SYSTEMTIME stTotalTime;
            //Current playback file name         
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
            private char[] chPlayFile;
            //Option, channel title
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 768)]
            private char[] chChannelTitle;
            private byte bTriggerBits;

            /// <summary>
            /// bTriggerBits sits at offset 1088. The playback status struct holds a uint, so with
            /// default packing it aligns to 4 and starts at 1092, after three padding bytes.
            /// </summary>
            public _tagPLAYBACK_STATUS stPlaybackStatus;
            private byte bFrameCutBitOn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            private byte[] abFrameCutBit;
            private ushort wFileHeaderMiscInfo;
        };

        /// <summary>
        /// Eight 16-bit fields totalling 16 bytes, in the Win32 SYSTEMTIME order. The fields are
        /// declared short but marshalled as U2, which carries the same bits.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            [MarshalAs(UnmanagedType.U2)]
            public short Year;

            [MarshalAs(UnmanagedType.U2)]
            public short Month;

            [MarshalAs(UnmanagedType.U2)]
            public short DayOfWeek;

            [MarshalAs(UnmanagedType.U2)]
            public short Day;

            [MarshalAs(UnmanagedType.U2)]
            public short Hour;

            [MarshalAs(UnmanagedType.U2)]
            public short Minute;

            [MarshalAs(UnmanagedType.U2)]
            public short Second;

            [MarshalAs(UnmanagedType.U2)]
            public short Milliseconds;

            /// <summary>
            /// Seconds are kept only when include_sec is true, and milliseconds are always zero.
            /// With the default, 10:15:42 becomes 10:15:00. DayOfWeek takes the enum's numeric
            /// value, with Sunday as 0.
            /// </summary>
            public SYSTEMTIME(DateTime dt, bool include_sec=false)
            {
                Year = (short) dt.Year;
                Month = (short) dt.Month;
                DayOfWeek = (short) dt.DayOfWeek;
                Day = (short) dt.Day;
                Hour = (short)dt.Hour;
                Minute = (short)dt.Minute;
                Second = include_sec?(short)dt.Second:(short)0;
                Milliseconds = 0;
            }

            /// <summary>
            /// Numbers are not zero-padded, so 7:09 with zero seconds and milliseconds prints as
            /// 7:9:0.0.
            /// </summary>
            public override string ToString()
            {
                return String.Format("{0}/{1}/{2} {3}:{4}:{5}.{6}", 
                    Year,
                    Month,
                    Day,
                    Hour,
                    Minute,
                    Second,
                    Milliseconds);
            }

            /// <summary>
            /// Same format as ToString without the milliseconds.
            /// </summary>
            public string ToString1()
            {
                return string.Format("{0}/{1}/{2} {3}:{4}:{5}",      
                    Year,
                    Month,
                    Day,
                    Hour,
                    Minute,
                    Second);
            }

            /// <summary>
            /// Milliseconds and DayOfWeek are ignored. Out-of-range fields, such as the zero Year
            /// of a default struct, make the DateTime constructor throw
            /// ArgumentOutOfRangeException.
            /// </summary>
            public DateTime ToDateTime()
            {
                return new DateTime(Year, Month, Day, Hour, Minute, Second);
            }
        }

        //Backup and Playback mode                                                                                                            
        [StructLayout(LayoutKind.Sequential,
         CharSet = CharSet.Ansi)]
        public struct _tagAVCPB_RAWIMAGE_PROPERTIES
        {
            //_tagAV_RAWIMAGE ## this is the pointer to raw image ##
            public IntPtr pbRawImageBuff;

            /// <summary>
            /// The preceding IntPtr is 4 or 8 bytes depending on process bitness, which moves every
            /// later field. Marshalling copies only the pointer, never the image data it points to.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            //Image width
            public int nImageWidth;
            [MarshalAs(UnmanagedType.I4)]
            //Image height
            public int nImageHeight;

            /// <summary>
            /// Embedded by value, so the whole low-level struct sits inline after the image
            /// dimensions.
            /// </summary>
            public _tagAVCPB_RAWIMAGE_LL_PROPERTIES Avcpbrawillprops;
        }

        [StructLayout(LayoutKind.Sequential,
     CharSet = CharSet.Ansi)]
        public struct _tagPLAYBACK_STATUS
        {
            /// <summary>
            /// Four single bytes, a 16-byte display array, a uint at offset 20 and a SYSTEMTIME
            /// together make 40 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            //Flag
            private byte bFlag;
            [MarshalAs(UnmanagedType.U1)]
            //Play mode
            public byte bPlayMode;
            [MarshalAs(UnmanagedType.U1)]
            //Function mask
            private byte bFuncMask;
            [MarshalAs(UnmanagedType.U1)]
            //Reserve
            private byte bReserve;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            //Channel Number to display, can be multiple channel
            private byte[] bDisplayCH;//DISPLAY_MAX_SPLIT_MODE
            [MarshalAs(UnmanagedType.U4)]
            //Size of this structure
            private uint dwSize;
            //Current system time
            public SYSTEMTIME time;
        }


    }
}
