using System;
using System.Collections.Generic;
using System.Text;


namespace QMediaFile.MP4.Define
{
#if QMEDIAFILE_037_REPEATS // repeats of 048 (MP4/Define, Spec/QMediaFile.cs), which are built
    /// <summary>
    /// mdia box. The default constructor assumes a video handler.
    /// </summary>
    public class CQMP4Box_mdia : CQMP4Box
    {
        public CQMP4Box_mdhd mdhd { get; set; }
        public CQMP4Box_hdlr hdlr { get; set; }
        public CQMP4Box_minf minf { get; set; }

        public CQMP4Box_mdia(CQMP4Box data)
            : base(data)
        {
        }

        public CQMP4Box_mdia()
            : base("mdia")  //Media
        {
            mdhd = new CQMP4Box_mdhd();
            hdlr = new CQMP4Box_hdlr("vide");
            minf = new CQMP4Box_minf();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            mdhd.CalculateSize();
            hdlr.CalculateSize();
            minf.CalculateSize();

            // Children are sized just above so their RealSize values are current when they are
            // summed.
            ulong ull_Data = data + mdhd.RealSize + hdlr.RealSize + minf.RealSize;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// mdhd box. Language and PreDefined are 2 bytes each.
    /// </summary>
    public class CQMP4Box_mdhd : CQMP4BoxFull
    {
        public DateTime Creationtime { get; set; }
        public DateTime Modificationtime { get; set; }
        public uint TimeScale { get; set; }
        public TimeSpan Duration { get; set; }
        public byte[] Language { get; set; }
        public byte[] PreDefined { get; set; }

        public CQMP4Box_mdhd(CQMP4Box data)
            : base(data)
        {
        }

        public CQMP4Box_mdhd() : base("mdhd") 
        {
            Creationtime = Modificationtime = DateTime.Now;

            Language = new byte[2];
            PreDefined = new byte[2];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // 20 bytes is the version-0 payload: times 8, timescale 4, duration 4, language 2,
            // predefined 2.
            ulong ull_Data = data + 20;

            base.CalculateSizeCore(ull_Data);
        }

    }
#endif

    /// <summary>
    /// hdlr box. Only the three known handler types get a default name.
    /// </summary>
    public class CQMP4Box_hdlr : CQMP4BoxFull
    {
        /// <summary>
        /// https://developer.apple.com/library/content/documentation/QuickTime/QTFF/QTFFChap2/qtff2.html
        /// </summary>
        public const string video = "vide";
        public const string audio = "soun";
        public const string hint = "hint";

        private const string handler_video = "VideoHandler";
        private const string handler_audio = "AudioHandler";
        private const string handler_hint = "HintHandler";

        public byte[] PreDefined { get; set; }
        public string HandlerType { get; set; }
        public byte[] Reserved { get; set; }
        public string Name { get; set; }

        public CQMP4Box_hdlr(CQMP4Box data):base(data)
        {}

        public CQMP4Box_hdlr(string type) : base("hdlr") 
        {
            HandlerType = type;

            switch (HandlerType)
            {
                case video:
                    Name = handler_video;
                    break;
                case audio:
                    Name = handler_audio;
                    break;
                case hint:
                    Name = handler_hint;
                    break;
                // For any other type Name stays null, and the size calculation then needs a Name
                // to be set.
                default:
                    break;
            }

            PreDefined = new byte[4];
            Reserved = new byte[12];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // 20 bytes is predefined 4, handler type 4, and reserved 12.
            ulong ull_Data = data + 20;

            // The name is stored null-terminated. "VideoHandler" gives 12 + 1 = 13 bytes.
            ull_Data += (ulong)Encoding.UTF8.GetByteCount(Name) + 1;

            base.CalculateSizeCore(ull_Data);
        }

    }

#if QMEDIAFILE_037_REPEATS // repeats of 048 (MP4/Define, Spec/QMediaFile.cs), which are built
    /// <summary>
    /// vmhd box. Flags = 1 is set by default for video media headers.
    /// </summary>
    public class CQMP4Box_vmhd : CQMP4BoxFull
    {
        public UInt16 GraphicsMode { get; set; }
        public byte[] OPcolor { get; set; }

        public CQMP4Box_vmhd(CQMP4Box data):base(data)
        {}

        public CQMP4Box_vmhd() : base("vmhd") 
        {
            Flags = 1;
            OPcolor = new byte[6];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // 8 bytes is graphics mode 2 plus op color 6.
            ulong ull_Data = data + 8;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// smhd box. Its size adds Balance and Reserved, 2 bytes each.
    /// </summary>
    public class CQMP4Box_smhd : CQMP4BoxFull
    {
        public UInt16 Balance { get; set; }
        public byte[] Reserved { get; set; }

        public CQMP4Box_smhd(CQMP4Box data):base(data)
        {}

        public CQMP4Box_smhd() : base("smhd") 
        {
            Reserved = new byte[2];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data + 4;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// dinf box whose size is its dref child.
    /// </summary>
    public class CQMP4Box_dinf : CQMP4Box
    {
        public CQMP4Box_dref dref { get; set; }

        public CQMP4Box_dinf(CQMP4Box data):base(data)
        {}

        public CQMP4Box_dinf() : base("dinf") 
        {
            dref = new CQMP4Box_dref();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            dref.CalculateSize();

            ull_Data += dref.RealSize;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// dref box holding one url entry by default.
    /// </summary>
    public class CQMP4Box_dref : CQMP4BoxFull
    {
        public UInt32 Entries { get; set; }

        public CQMP4Box_url url { get; set; }

        public CQMP4Box_dref(CQMP4Box data):base(data)
        {}

        public CQMP4Box_dref() : base("dref") 
        {
            Entries = 1;
            url = new CQMP4Box_url();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            url.CalculateSize();

            ulong ull_Data = data;

            // 4 bytes for the entry count, plus the url child's size.
            ull_Data += 4 + url.RealSize;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// url box with Flags = 1, meaning the media is in this same file, so there is no location
    /// string.
    /// </summary>
    public class CQMP4Box_url : CQMP4BoxFull
    {
        public CQMP4Box_url(CQMP4Box data):base(data)
        {}


        public CQMP4Box_url() : base("url ") 
        {
            Flags = 1;
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// stts box. Each row is a sample count and a duration, 4 bytes each.
    /// </summary>
    public class CQMP4Box_stts : CQMP4BoxFull
    {
        public uint Entries { get; set; }
        public class TableData
        {
            public TableData(uint count, uint duration) 
            {
                Count = count;
                Duration = duration;
            }

            public uint Count { get; set; }

            public uint Duration { get; set; }

            public override string ToString()
            {
                return string.Format("count:{0}, duration:{1}", Count, Duration);
            }
        }
        public List<TableData> Table { get; set; }

        public CQMP4Box_stts(CQMP4Box data) : base(data) 
        {
            Table = new List<TableData>();
        }

        public CQMP4Box_stts() : base("stts") 
        {
            Table = new List<TableData>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Eight bytes per row, so three rows add 24. The entry count comes from the table, not
            // from Entries.
            uint uns_Temp = (uint)(Table.Count * 8);

            ulong ull_Data = data;

            ull_Data += 4;
            ull_Data += uns_Temp;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// stss box listing sync sample numbers at 4 bytes each.
    /// </summary>
    public class CQMP4Box_stss : CQMP4BoxFull
    {
        public uint Entries { get; set; }
        public List<uint> Table { get; set; }

        public CQMP4Box_stss(CQMP4Box data) : base(data) 
        {
            Table = new List<uint>();
        }

        public CQMP4Box_stss() : base("stss") 
        {
            Table = new List<uint>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            ull_Data += 4;

            uint uns_Temp = (uint)(Table.Count * 4);
            ull_Data += uns_Temp;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// stsc box. Each row is three 4-byte fields mapping chunks to samples per chunk.
    /// </summary>
    public class CQMP4Box_stsc : CQMP4BoxFull
    {
        public class TableData
        {
            public uint FirstChunk { get; set; }
            public uint SamplePerChunk { get; set; }
            public uint SampleDescriptionID { get; set; }

            public TableData() { }

            public TableData(uint firstchunk, uint sampleperchunk, uint id)
            {
                FirstChunk = firstchunk;
                SamplePerChunk = sampleperchunk;
                SampleDescriptionID = id;
            }

            public override string ToString()
            {
                return string.Format("FirstChunk:{0}, SamplePerChunk:{1} SampleDescriptionID:{2}", FirstChunk, SamplePerChunk, SampleDescriptionID);
            }
        }
        public uint Entries { get; set; }
        public List<TableData> Table { get; set; }

        public CQMP4Box_stsc(CQMP4Box data) : base(data) 
        {
            Table = new List<TableData>();
        }

        public CQMP4Box_stsc() : base("stsc") 
        {
            Table = new List<TableData>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            ull_Data += 4;

            uint uns_Temp = (uint)(Table.Count * 12);
            ull_Data += uns_Temp;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// stsz box. Each per-sample size in Table adds 4 bytes.
    /// </summary>
    public class CQMP4Box_stsz : CQMP4BoxFull
    {
        public uint SampleSize { get; set; }
        public uint Entries { get; set; }
        public List<uint> Table { get; set; }

        public CQMP4Box_stsz(CQMP4Box data)
            : base(data)
        {
            Table = new List<uint>();
        }

        public CQMP4Box_stsz() : base("stsz")
        {
            Table = new List<uint>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            //SampleSize 4

            ulong ull_Data = data;

            // 8 bytes is the default sample size plus the sample count.
            ull_Data += 8;

            uint uns_Temp = (uint)(Table.Count * 4);
            ull_Data += uns_Temp;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// stco box with 32-bit chunk offsets at 4 bytes each.
    /// </summary>
    public class CQMP4Box_stco : CQMP4BoxFull
    {
        public uint Entries { get; set; }
        public List<uint> Table { get; set; }

        public CQMP4Box_stco(CQMP4Box data) : base(data) 
        {
            Table = new List<uint>();
        }

        public CQMP4Box_stco() : base("stco") 
        {
            Table = new List<uint>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            ull_Data += 4;

            uint uns_Temp = (uint)(Table.Count * 4);
            ull_Data += uns_Temp;

            base.CalculateSizeCore(ull_Data);
        }
    }

    /// <summary>
    /// co64 box with 64-bit chunk offsets at 8 bytes each, for offsets past the 32-bit range.
    /// </summary>
    public class CQMP4Box_co64 : CQMP4BoxFull
    {
        public uint Entries { get; set; }
        public List<ulong> Table { get; set; }

        public CQMP4Box_co64(CQMP4Box data) : base(data) 
        {
            Table = new List<ulong>();
        }

        public CQMP4Box_co64() : base("co64") 
        {
            Table = new List<ulong>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            ull_Data += 4;

            // The int product overflows past about 268 million entries.
            uint uns_Temp = (uint)(Table.Count * 8);
            ull_Data += uns_Temp;

            base.CalculateSizeCore(ull_Data);
        }
    }
#endif



}
