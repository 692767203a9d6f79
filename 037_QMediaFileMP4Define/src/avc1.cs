using System;
using System.Collections.Generic;
using System.Linq;


namespace QMediaFile.MP4.Define
{
#if QMEDIAFILE_037_REPEATS // repeats of 048 (MP4/Define, Spec/QMediaFile.cs), which are built
    /// <summary>
    /// avc1 sample entry. Its size is a fixed 78-byte visual header plus the avcC child.
    /// </summary>
    public class CQMP4Box_avc1 : CQMP4Box
    {
        public byte[] Reserved { get; set; }
        public UInt16 DataRefrenceIndex { get; set; }
        public byte[] PreDefined { get; set; }
        public byte[] Reserved1 { get; set; }
        public byte[] PreDefined1 { get; set; }
        public UInt16 Width { get; set; }
        public UInt16 Height { get; set; }
        public uint HorizontalResolution { get; set; }
        public uint VerticalResolution { get; set; }
        public byte[] Reserved2 { get; set; }
        public UInt16 FramesCount { get; set; }
        public string CompressorName { get; set; }
        public byte Depth { get; set; }
        public byte[] PreDefined2 { get; set; }
        public CQMP4Box_avcC avcC { get; set; }

        public CQMP4Box_avc1(CQMP4Box data)
            : base(data)
        {
        }

        public CQMP4Box_avc1()
            : base("avc1")
        {
            DataRefrenceIndex = 1;
            avcC = new CQMP4Box_avcC();
            Reserved = new byte[6];
            PreDefined = new byte[2];
            Reserved1 = new byte[2];
            PreDefined1 = new byte[12];
            Reserved2 = new byte[4];
            PreDefined2 = new byte[2];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            // 78 bytes is reserved 6, reference index 2, predefined 2+2+12, width 2, height 2,
            // resolutions 8, reserved 4, frame count 2, compressor name 32, depth and predefined
            // 2. CompressorName itself is not measured.
            ull_Data += 78;

            avcC.CalculateSize();
            ull_Data += avcC.RealSize;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// H.265 sample entry. Its box type is "hev1", not the class's name.
    /// </summary>
    public class CQMP4Box_hvc1 : CQMP4Box
    {
        public byte[] Reserved { get; set; }
        public UInt16 DataRefrenceIndex { get; set; }
        public byte[] PreDefined { get; set; }
        public byte[] Reserved1 { get; set; }
        public byte[] PreDefined1 { get; set; }
        public UInt16 Width { get; set; }
        public UInt16 Height { get; set; }
        public uint HorizontalResolution { get; set; }
        public uint VerticalResolution { get; set; }
        public byte[] Reserved2 { get; set; }
        public UInt16 FramesCount { get; set; }
        public string CompressorName { get; set; }
        public byte Depth { get; set; }
        public byte[] PreDefined2 { get; set; }
        public CQMP4Box_hvcC hvcC { get; set; }

        public CQMP4Box_hvc1(CQMP4Box data)
            : base(data)
        {
        }

        public CQMP4Box_hvc1()
            : base("hev1")
        {
            DataRefrenceIndex = 1;
            hvcC = new CQMP4Box_hvcC();
            Reserved = new byte[6];
            PreDefined = new byte[2];
            Reserved1 = new byte[2];
            PreDefined1 = new byte[12];
            Reserved2 = new byte[4];
            PreDefined2 = new byte[2];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            // Same 78-byte fixed visual layout as avc1, plus the hvcC child.
            ull_Data += 78;

            hvcC.CalculateSize();
            ull_Data += hvcC.RealSize;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// //ISO/IEC 14496-15
    /// </summary>
    public class CQMP4Box_hvcC : CQMP4Box
    {
        /// <summary>
        /// One NAL array in hvcC, such as VPS, SPS or PPS units of a single type.
        /// </summary>
        public class CQNalInfo
        {
            public CQNalInfo()
            {
                array_completeness = true;
                reserved = false;
                nalUnits = new List<byte[]>();
            }

            public bool array_completeness { get; set; }
            public bool reserved { get; set; }

            public int nal_unit_type { get; set; }

            public List<byte[]> nalUnits { get; set; }
        }

        public byte configurationVersion { get; set; }

        //=============General profile&tier information
        public int general_profile_space { get; set; }

        public bool general_tier_flag { get; set; }

        public int general_profile_idc { get; set; }

        public uint general_profile_compatibility_flags { get; set; }

        public long general_constraint_indicator_flags { get; set; }
        public bool frame_only_constraint_flag { get; set; }
        public bool non_packed_constraint_flag { get; set; }
        public bool interlaced_source_flag { get; set; }
        public bool progressive_source_flag { get; set; }

        public byte general_level_idc { get; set; }

        public int reserved1 = 0xF;
        public int min_spatial_segmentation_idc { get; set; }

        public int reserved2 = 0x3F;
        public int parallelismType { get; set; }

        public int reserved3 = 0x3F;
        public int chromaFormat { get; set; }

        public int reserved4 = 0x1F;
        public int bitDepthLumaMinus8 { get; set; }

        public int reserved5 = 0x1F;
        public int bitDepthChromaMinus8 { get; set; }

        public ushort avgFrameRate { get; set; }
        public int constantFrameRate { get; set; }
        public int numTemporalLayers { get; set; }
        public bool temporalIdNested { get; set; }
        public int lengthSizeMinusOne { get; set; }

        public List<CQNalInfo> NalInfos { get; set; }

        public CQMP4Box_hvcC(CQMP4Box data)
            : base(data)
        {
            NalInfos = new List<CQNalInfo>();
        }

        public CQMP4Box_hvcC()
            : base("hvcC")
        {
            NalInfos = new List<CQNalInfo>();

            // A value of 3 means NAL units carry 4-byte length prefixes.
            lengthSizeMinusOne = 3;
        }

        /// <summary>
        /// 23 bytes is the fixed decoder configuration header including the array count.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            ull_Data += 23;

            foreach (CQNalInfo info in NalInfos)
            {
                // Each array adds 3 bytes: type byte and 2-byte unit count.
                ull_Data += 3;

                foreach (byte[] nalUnit in info.nalUnits)
                {
                    // Each NAL unit gets a 2-byte length prefix. A 30-byte SPS adds 32.
                    ull_Data += 2;
                    ull_Data += (ulong)nalUnit.Length;
                }
            }

            base.CalculateSizeCore(ull_Data);
        }
    }
#endif



    /// <summary>
    /// https://developer.apple.com/library/content/documentation/QuickTime/QTFF/QTFFChap2/qtff2.html#//apple_ref/doc/uid/TP40000939-CH204-26997
    /// </summary>
    public class CQMP4Box_avcC : CQMP4Box
    {
        public byte ConfigurationVersion { get; set; }
        public byte AVCProfileIndication { get; set; }
        public byte AVCProfileCompatibility { get; set; }
        public byte AVCLevelIndication { get; set; }
        public byte LengthSizeMinusOne { get; set; }
        public byte NumberOfSequenceParameterSet { get; set; }

        public List<byte[]> SPSs { get; set; }

        public byte NumberOfPictureParameterSets { get; set; }

        public List<byte[]> PPSs { get; set; }

        public CQMP4Box_avcC(CQMP4Box data)
            : base(data)
        {
            SPSs = new List<byte[]>();
            PPSs = new List<byte[]>();
        }

        public CQMP4Box_avcC()
            : base("avcC") 
        {
            // Sample NAL units are prefixed with 4-byte lengths by default.
            LengthSizeMinusOne = 3;
            SPSs = new List<byte[]>();
            PPSs = new List<byte[]>();
        }

        /// <summary>
        /// Copies only the list contents; the byte arrays themselves are shared with the source.
        /// The counts are taken from the lists, and a count above 255 wraps in the byte cast.
        /// </summary>
        public void Copy(CQMP4Box_avcC data)
        {
            ConfigurationVersion = data.ConfigurationVersion;
            AVCProfileIndication = data.AVCProfileIndication;
            AVCProfileCompatibility = data.AVCProfileCompatibility;
            AVCLevelIndication = data.AVCLevelIndication;
            LengthSizeMinusOne = data.LengthSizeMinusOne;

            SPSs.Clear();
            PPSs.Clear();

            SPSs.AddRange(data.SPSs);
            PPSs.AddRange(data.PPSs);

            NumberOfSequenceParameterSet = (byte)SPSs.Count;
            NumberOfPictureParameterSets = (byte)PPSs.Count;
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            // 7 bytes covers version, profile, compatibility, level, length size, SPS count and
            // PPS count.
            ull_Data += 7;

            // Each parameter set gets a 2-byte length prefix.
            ull_Data = ull_Data + (ulong)SPSs.Count * 2 + (ulong)PPSs.Count * 2;

            ull_Data = ull_Data + (ulong)SPSs.Sum(x => x.Length) + (ulong)PPSs.Sum(x => x.Length);

            base.CalculateSizeCore(ull_Data);
        }
    }

}
