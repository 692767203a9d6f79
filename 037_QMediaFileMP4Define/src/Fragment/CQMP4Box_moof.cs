/*
 * Models the boxes of a movie fragment as property holders. moof holds mfhd and traf, traf holds
 * tfhd, a trun record and a uuid record, and mfra holds nothing of its own. Each class has a
 * parameterless constructor that passes its four-character type to the base and, for containers,
 * builds fresh children. Each also has a constructor that wraps an already read box. Field values
 * are set by whoever builds or parses the boxes.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define.Fragment
{
    public class CQMP4Box_moof : CQMP4Box
    {
        public CQMP4Box_moof()
            : base("moof")
        {
            traf = new CQMP4Box_traf();
            mfhd = new CQMP4Box_mfhd();
        }
        /// <summary>
        /// Unlike the type-only constructor, this one leaves mfhd and traf null, so a parser must
        /// assign them before anything dereferences them.
        /// </summary>
        public CQMP4Box_moof(CQMP4Box data)
            : base(data)
        {
        }
        public CQMP4Box_mfhd mfhd { get; set; }
        public CQMP4Box_traf traf { get; set; }
    }

    public class CQMP4Box_mfhd : CQMP4BoxFull
    {
          public CQMP4Box_mfhd()
            : base("mfhd")
        {
        }
        public CQMP4Box_mfhd(CQMP4Box data)
            : base(data)
        {
        }  
        public UInt32 SequenceNumber { get; set; }
    }

    public class CQMP4Box_traf : CQMP4Box
    {
        public CQMP4Box_traf()
            : base("traf")
        {
            tfhd = new CQMP4Box_tfhd();
            turn = new CQMP4Box_turn();
            // The tfxd record is stored under the property name uuid and is built with box type
            // "uuid", not "tfxd".
            uuid = new CQMP4Box_tfxd();
        }
        public CQMP4Box_traf(CQMP4Box data)
            : base(data)
        {
        }
        public CQMP4Box_tfhd tfhd { get; set; }
        public CQMP4Box_turn turn { get; set; }
        public CQMP4Box_tfxd uuid { get; set; }
    }

    public class CQMP4Box_tfhd : CQMP4BoxFull
    {
        public CQMP4Box_tfhd()
            : base("tfhd")
        {
        }
        public CQMP4Box_tfhd(CQMP4Box data)
            : base(data)
        {
        }
        public UInt32 TrackID { get; set; }
        public UInt32 BaseDataOffset { get; set; }
        public UInt32 SampleDescriptionIndex { get; set; }
        public UInt32 DefaultSampleDuration { get; set; }
        public UInt32 DefaultSampleSize { get; set; }
        public UInt32 DefaultSampleFlags { get; set; }
    }
    public class CQMP4Box_mfra : CQMP4Box
    {
        public CQMP4Box_mfra()
            : base("mfra")
        {
        }
        public CQMP4Box_mfra(CQMP4Box data)
            : base(data)
        {
        }
    }

    /// <summary>
    /// Built with the box type "trun", the track fragment run.
    /// </summary>
    public class CQMP4Box_turn : CQMP4BoxFull
    {
        public CQMP4Box_turn()
            : base("trun")
        {
            Table = new List<TableData>();
        }
        public CQMP4Box_turn(CQMP4Box data)
            : base(data)
        {
            // Table is created here too, so both constructors leave it an empty list rather than
            // null.
            Table = new List<TableData>();
        }
        public UInt32 SampleCount { get; set; }
        public UInt32 DataOffset { get; set; }
        public UInt32 FirstSampleFlags { get; set; }
        public List<TableData> Table { get; set; }

        public class TableData
        {
            /// <summary>
            /// Each sample's duration is kept as a TimeSpan, while the other columns stay raw
            /// 32-bit values.
            /// </summary>
            public TimeSpan Duration { get; set; }
            public UInt32 Size { get; set; }
            public UInt32 Flag { get; set; }
            public UInt32 CompositionTimeOffset { get; set; }
            public TableData()
            {
            }
        }
    }
}
