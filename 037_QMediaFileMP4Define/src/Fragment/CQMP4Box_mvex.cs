/*
 * Models the mvex container, its trex defaults record and the uuid-typed tfxd record as property
 * holders. Each class has a type-only constructor and a constructor that wraps an already read
 * box.
 */
using System;

namespace QMediaFile.MP4.Define.Fragment
{
    public class CQMP4Box_mvex : CQMP4Box
    {
        public CQMP4Box_mvex()
            : base("mvex")
        {
            trex = new CQMP4Box_trex();
        }
        /// <summary>
        /// Leaves trex null; only the parameterless constructor creates one.
        /// </summary>
        public CQMP4Box_mvex(CQMP4Box data)
            : base(data)
        {
        }
       public CQMP4Box_trex trex { get; set; }
    }

    public class CQMP4Box_trex : CQMP4BoxFull
    {
        public CQMP4Box_trex()
            : base("trex")
        {
        }
        public CQMP4Box_trex(CQMP4Box data)
            : base(data)
        {
        }
        public UInt32 TrackID { get; set; }
        public UInt32 SampleDescriptionIndex { get; set; }
        public UInt32 SampleDuration { get; set; }
        public UInt32 SampleSize { get; set; }
        public UInt32 SampleFlags { get; set; }
    }

    public class CQMP4Box_tfxd : CQMP4BoxFull
    {
        public CQMP4Box_tfxd()
            : base("uuid")
        {
        }
        public CQMP4Box_tfxd(CQMP4Box data)
            : base(data)
        {
        }
        /// <summary>
        /// Both values are TimeSpans rather than raw integers, unlike the UInt32 fields of the
        /// other records here.
        /// </summary>
        public TimeSpan AbsoluteTimestamp { get; set; }
        public TimeSpan Duration { get; set; }
    }
}
