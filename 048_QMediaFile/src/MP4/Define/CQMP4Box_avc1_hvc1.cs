/*
 * Models the visual sample entries that carry H.264 and HEVC streams, plus the HEVC decoder
 * configuration record held inside one. Each class has a constructor that wraps an already-parsed
 * CQMP4Box and a parameterless one that sets the box type and fills defaults for writing, such as
 * zeroed reserved arrays. Sizing works bottom-up: each CalculateSizeCore adds its own payload
 * bytes, has its child compute its size, adds the child's RealSize, and passes the total on to the
 * base class.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_avc1 : CQMP4Box
    {


        public byte[] Reserved { get; set; }
        
        public UInt16 DataRefrenceIndex { get; set; }
        
        public byte[] PreDefined { get; set; }

        public byte[] Reserved1 { get; set; }
        
        public byte[] PreDefined1 { get; set; }

        public UInt16 Width { get; set; }

        public UInt16 Height { get; set; }

        public UInt32 HorizontalResolution { get; set; }

        public UInt32 VerticalResolution { get; set; }

        public byte[] Reserved2 { get; set; }

        public UInt16 FramesCount { get; set; }
        
        public string CompressorName { get; set; }
        
        public byte Depth { get; set; }
        
        public byte[] PreDefined2 { get; set; }

        /// <summary>
        /// Sizing calls into this child without a null check, and only the parameterless
        /// constructor creates it.
        /// </summary>
        public CQMP4Box_avcC avcC { get; set; }



        /// <summary>
        /// Leaves avcC and the byte arrays unset, so avcC must be assigned before CalculateSizeCore
        /// runs.
        /// </summary>
        public CQMP4Box_avc1(CQMP4Box data) : base(data)
        {

        }
        public CQMP4Box_avc1() : base("avc1")
        {
            DataRefrenceIndex = 1;
            avcC = new CQMP4Box_avcC();

            // The array lengths are the byte widths of the reserved and pre-defined gaps, all
            // zero-filled.
            Reserved = new byte[6];
            PreDefined = new byte[2];
            Reserved1 = new byte[2];
            PreDefined1 = new byte[12];
            Reserved2 = new byte[4];
            PreDefined2 = new byte[2];
        }
        protected override void CalculateSizeCore(ulong data)
        {
            ulong newData = data;
            // The fixed fields count as a constant 78 bytes, so the length of CompressorName never
            // changes the result.
            newData += 78;

            // The child computes its size before its RealSize is read and added.
            avcC.CalculateSize();
            newData += avcC.RealSize;

            base.CalculateSizeCore(newData);
        }
    }


    public class CQMP4Box_hvc1 : CQMP4Box
    {


        public byte[] Reserved { get; set; }
        
        public UInt16 DataRefrenceIndex { get; set; }
        
        public byte[] PreDefined { get; set; }

        public byte[] Reserved1 { get; set; }
        
        public byte[] PreDefined1 { get; set; }

        public UInt16 Width { get; set; }

        public UInt16 Height { get; set; }

        public UInt32 HorizontalResolution { get; set; }

        public UInt32 VerticalResolution { get; set; }

        public byte[] Reserved2 { get; set; }

        public UInt16 FramesCount { get; set; }
        
        public string CompressorName { get; set; }
        
        public byte Depth { get; set; }
        
        public byte[] PreDefined2 { get; set; }

        public CQMP4Box_hvcC hvcC { get; set; }



        /// <summary>
        /// Leaves hvcC unset, so it must be assigned before sizing.
        /// </summary>
        public CQMP4Box_hvc1(CQMP4Box data) : base(data)
        {

        }
        /// <summary>
        /// The type code is "hev1", while the configuration child is an hvcC box.
        /// </summary>
        public CQMP4Box_hvc1() : base("hev1")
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
            ulong newData = data;
            // Same constant 78-byte fixed part as the H.264 entry; only the child record differs.
            newData += 78;

            hvcC.CalculateSize();
            newData += hvcC.RealSize;

            base.CalculateSizeCore(newData);
        }
    }


    public class CQMP4Box_hvcC : CQMP4Box
    {
        public byte configurationVersion { get; set; }

        public int general_profile_space { get; set; }

        public bool general_tier_flag { get; set; }

        public int general_profile_idc { get; set; }

        public UInt32 general_profile_compatibility_flags { get; set; }

        public long general_constraint_indicator_flags { get; set; }

        public byte general_level_idc { get; set; }

        public int min_spatial_segmentation_idc { get; set; }

        public int parallelismType { get; set; }

        public int chromaFormat { get; set; }

        public int bitDepthLumaMinus8 { get; set; }

        public int bitDepthChromaMinus8 { get; set; }

        public UInt16 avgFrameRate { get; set; }

        public int constantFrameRate { get; set; }

        public int numTemporalLayers { get; set; }

        public bool temporalIdNested { get; set; }

        public int lengthSizeMinusOne { get; set; }

        public System.Collections.Generic.List<CQNalInfo> NalInfos { get; set; }

        public bool frame_only_constraint_flag { get; set; }

        public bool non_packed_constraint_flag { get; set; }

        public bool interlaced_source_flag { get; set; }

        public bool progressive_source_flag { get; set; }

        /// <summary>
        /// Each default is an all-ones bit pattern: 15 fills 4 bits, 63 fills 6 and 31 fills 5.
        /// </summary>
        public int reserved1 = 15;
        public int reserved2 = 63;
        public int reserved3 = 63;
        public int reserved4 = 31;
        public int reserved5 = 31;


        /// <summary>
        /// The NAL array list is still created here, so CalculateSizeCore can iterate it for a
        /// parsed box.
        /// </summary>
        public CQMP4Box_hvcC(CQMP4Box data) : base(data)
        {
            NalInfos = new List<CQNalInfo>();
        }

        public CQMP4Box_hvcC() : base("hvcC")
        {
            NalInfos = new List<CQNalInfo>();
            // A value of 3 means NAL units are prefixed with 4-byte lengths.
            lengthSizeMinusOne = 3;
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong newData = data;
            // 23 bytes cover the fixed header of the configuration record, including the one-byte
            // array count.
            newData += 23;

            foreach (CQNalInfo info in NalInfos)
            {
                // Each array adds 3 header bytes: the completeness/type byte and a 2-byte unit
                // count.
                newData += 3;

                foreach (byte[] nalUnit in info.nalUnits)
                {
                    // Each unit adds a 2-byte length plus its data. For example, one array holding
                    // units of 24 and 8 bytes gives 23 + 3 + 26 + 10 = 62.
                    newData += 2;
                    newData += (ulong)nalUnit.Length;
                }
            }

            base.CalculateSizeCore(newData);
        }

        /// <summary>
        /// One array of parameter-set NAL units sharing a single nal_unit_type.
        /// </summary>
        public class CQNalInfo
        {
            public CQNalInfo()
            {
                // Defaults mark the array as complete with the reserved bit clear and start with
                // no units.
                array_completeness = true;
                reserved = false;
                nalUnits = new List<byte[]>();
            }

            public bool array_completeness { get; set; }

            public bool reserved { get; set; }

            public int nal_unit_type { get; set; }

            public System.Collections.Generic.List<byte[]> nalUnits { get; set; }
        }
    }
}
