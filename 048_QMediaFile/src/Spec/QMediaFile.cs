/*
 * Models the fixed headers of audio (WAVEFORMATEX-style) and bitmap (BITMAPINFOHEADER-style)
 * formats, HEVC parameter-set fields, and a tree of MP4 boxes whose byte sizes are worked out
 * before writing. The two header classes read fields from a byte array at fixed offsets with
 * BitConverter, and the bitmap header can write itself back out with a BinaryWriter. For boxes,
 * CalculateSize passes a payload count up the class chain: each override adds its own field bytes
 * and any children's RealSize, CQMP4BoxFull adds 4 bytes for version and flags, and CQMP4Box adds
 * the 8-byte header and picks the 32-bit or 64-bit size form. Container boxes call CalculateSize
 * on each child before reading its RealSize, so a parent's total is correct only when called after
 * its children and flags are set. Fields such as Flags, Version and Table must therefore be filled
 * in before sizing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;


namespace QMediaFile.Spec
{
    /// <summary>
    /// Holds the seven fields FromByte reads from an 18-byte block, declared in the same order as
    /// their offsets.
    /// </summary>
    public class CQWAVEFORMATEX
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        public ushort cbSize;

        public static CQWAVEFORMATEX FromByte(byte[] data)
        {
            CQWAVEFORMATEX result = null;
            // Input shorter than 18 bytes yields null. Bytes past offset 18 are ignored, so any
            // extra data that cbSize counts is not read. A null array throws on the Length check.
            if (data.Length >= 18)
            {
                result = new CQWAVEFORMATEX();
                // BitConverter reads in the host's byte order. The offsets follow the field widths
                // 2, 2, 4, 4, 2, 2 and 2 bytes, which end exactly at byte 18.
                result.wFormatTag      = BitConverter.ToUInt16(data, 0);
                result.nChannels       = BitConverter.ToUInt16(data, 2);
                result.nSamplesPerSec  = BitConverter.ToUInt32(data, 4);
                result.nAvgBytesPerSec = BitConverter.ToUInt32(data, 8);
                result.nBlockAlign     = BitConverter.ToUInt16(data, 12);
                result.wBitsPerSample  = BitConverter.ToUInt16(data, 14);
                result.cbSize          = BitConverter.ToUInt16(data, 16);
            }
            return result;
        }
    }

    /// <summary>
    /// Bitmap header read from, and written back to, a 40-byte layout. The compression code is kept
    /// as text rather than as a number.
    /// </summary>
    public class CQBITMAPINFOHEADER
    {
        /// <summary>
        /// Minimum input length for FromByte. WriteTo also produces 40 bytes, but only when
        /// biCompression encodes to exactly 4 UTF-8 bytes.
        /// </summary>
        public const int Size = 40;

        public int    biSize;
        public uint   biWidth;
        public uint   biHeight;
        public ushort biPlanes;
        public ushort biBitCount;
        public string biCompression;
        public uint   biSizeImage;
        public int    biXPelsPerMeter;
        public int    biYPelsPerMeter;
        public uint   biClrUsed;
        public uint   biClrImportant;

        public static CQBITMAPINFOHEADER FromByte(byte[] data)
        {
            CQBITMAPINFOHEADER result = null;
            // Shorter input yields null instead of a partial header.
            if (data.Length >= Size)
            {
                result = new CQBITMAPINFOHEADER();
                result.biSize           = BitConverter.ToInt32 (data, 0);
                result.biWidth          = BitConverter.ToUInt32(data, 4);
                result.biHeight         = BitConverter.ToUInt32(data, 8);
                result.biPlanes         = BitConverter.ToUInt16(data, 12);
                result.biBitCount       = BitConverter.ToUInt16(data, 14);
                // The 4 compression bytes are decoded as UTF-8. Bytes that are not valid UTF-8
                // become replacement characters, so such a string may not encode back to the same
                // 4 bytes in WriteTo.
                result.biCompression    = Encoding.UTF8.GetString(data, 16, 4);
                result.biSizeImage      = BitConverter.ToUInt32(data, 20);
                result.biXPelsPerMeter  = BitConverter.ToInt32 (data, 24);
                result.biYPelsPerMeter  = BitConverter.ToInt32 (data, 28);
                result.biClrUsed        = BitConverter.ToUInt32(data, 32);
                result.biClrImportant   = BitConverter.ToUInt32(data, 36);
            }
            return result;
        }

        /// <summary>
        /// Writes the fields in the same order and widths that FromByte reads. BinaryWriter writes
        /// little-endian, so the round trip matches only on a little-endian host.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(biSize);
            writer.Write(biWidth);
            writer.Write(biHeight);
            writer.Write(biPlanes);
            writer.Write(biBitCount);
            // Writes the raw encoded bytes with no length prefix, so the output is 36 bytes plus
            // the UTF-8 length of biCompression. For example, "H264" gives 4 bytes and a 40-byte
            // header. A null biCompression throws here.
            writer.Write(Encoding.UTF8.GetBytes(biCompression));
            writer.Write(biSizeImage);
            writer.Write(biXPelsPerMeter);
            writer.Write(biYPelsPerMeter);
            writer.Write(biClrUsed);
            writer.Write(biClrImportant);
        }
    }
}

namespace QMediaFile.MP4.hvcC
{
    /// <summary>
    /// Only general_profile_compatibility_flag is allocated. Every sub_layer array stays null until
    /// a caller assigns one sized to the sub-layer count.
    /// </summary>
    public class ProfileTierLevel
    {
        public ProfileTierLevel()
        {
            // 32 entries, one per compatibility flag bit.
            this.general_profile_compatibility_flag = new byte[32];
        }

        public byte   general_profile_space { get; set; }
        public byte   general_tier_flag { get; set; }
        public byte   general_profile_idc { get; set; }
        public byte[] general_profile_compatibility_flag { get; set; }
        public byte   general_progressive_source_flag { get; set; }
        public byte   general_interlaced_source_flag { get; set; }
        public byte   general_non_packed_constraint_flag { get; set; }
        public byte   general_frame_only_constraint_flag { get; set; }
        public byte   general_level_idc { get; set; }

        public byte[]   sub_layer_profile_present_flag { get; set; }
        public byte[]   sub_layer_level_present_flag { get; set; }
        public byte[]   sub_layer_profile_space { get; set; }
        public byte[]   sub_layer_tier_flag { get; set; }
        public byte[]   sub_layer_profile_idc { get; set; }
        public byte[][] sub_layer_profile_compatibility_flag { get; set; }
        public byte[]   sub_layer_progressive_source_flag { get; set; }
        public byte[]   sub_layer_interlaced_source_flag { get; set; }
        public byte[]   sub_layer_non_packed_constraint_flag { get; set; }
        public byte[]   sub_layer_frame_only_constraint_flag { get; set; }
        public byte[]   sub_layer_level_idc { get; set; }
    }
}


namespace QMediaFile.MP4.Define
{
    /// <summary>
    /// Base of every box. It holds the header fields and adds the 8-byte header as the last step of
    /// size calculation.
    /// </summary>
    public class CQMP4Box
    {
        public CQMP4Box()
        {
        }

        public CQMP4Box(string type)
        {
            Type = type;
        }

        /// <summary>
        /// Copies the header fields, so a generic box read first can be turned into a typed one.
        /// UserType is not copied.
        /// </summary>
        public CQMP4Box(CQMP4Box data)
        {
            Size        = data.Size;
            Type        = data.Type;
            Largesize   = data.Largesize;
            Offset      = data.Offset;
        }

        public uint   Size      { get; set; }
        public string Type      { get; set; }
        public ulong  Largesize { get; set; }
        /// <summary>
        /// Carried along with the header but not used in any size calculation.
        /// </summary>
        public long   Offset    { get; set; }
        public byte[] UserType  { get; set; }

        /// <summary>
        /// A Size of 1 means the total is held in Largesize. For example, Size 1 with Largesize
        /// 5000000000 gives 5000000000, while Size 108 gives 108.
        /// </summary>
        public ulong RealSize
        {
            get
            {
                ulong result = Size;
                if (result == 1)
                {
                    result = Largesize;
                }
                return result;
            }
        }

        /// <summary>
        /// Entry point for sizing. It starts with a payload of 0, and each override in the chain
        /// adds its own bytes before handing on. RealSize reflects the box's current contents only
        /// after this call.
        /// </summary>
        public void CalculateSize()
        {
            CalculateSizeCore(0);
        }

        /// <summary>
        /// data is the payload byte count gathered by the overrides below. Each override must end
        /// by calling the base with its running total.
        /// </summary>
        protected virtual void CalculateSizeCore(ulong data)
        {
            // The 8 bytes are the 4-byte size field and the 4-byte type. UserType bytes are not
            // counted.
            ulong size = data + 8;
            // A total that no longer fits the 32-bit size field switches to the large form. Size
            // is set to 1 and Largesize holds the real total, which includes the 8-byte largesize
            // field added only on this path.
            if (size > UInt32.MaxValue)
            {
                // For example, a payload of UInt32.MaxValue gives 4294967303 after the header,
                // which is too large, so Largesize becomes 4294967311.
                size += sizeof(ulong);
                Size = 1;
                Largesize = size;
            }
            else
            {
                // For example, a 100-byte payload gives Size 108.
                Size = (uint)size;
            }
        }
    }
}

namespace QMediaFile.MP4.Define.Fragment
{
    /// <summary>
    /// Movie-extends container. The default constructor creates its trex child.
    /// </summary>
    public class CQMP4Box_mvex : CQMP4Box
    {
        public CQMP4Box_mvex()
            :
            base("mvex")
        {
            trex = new CQMP4Box_trex();
        }

        /// <summary>
        /// Leaves trex null until it is assigned.
        /// </summary>
        public CQMP4Box_mvex(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_trex trex { get; set; }
    }
}


namespace QMediaFile.MP4.Define
{
    /// <summary>
    /// Box with a version and flags word. Subclasses read Version and Flags to decide which
    /// optional fields to count.
    /// </summary>
    public class CQMP4BoxFull : CQMP4Box
    {
        public int Version { get; set; }
        public int Flags   { get; set; }

        public CQMP4BoxFull(CQMP4Box data)
            : 
            base(data)
        {
        }

        public CQMP4BoxFull(string type)
            :
            base(type)
        {
        }

        public CQMP4BoxFull()
        {
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // 1 byte of version and 3 bytes of flags, packed as one 32-bit word.
            ulong size = data + sizeof(uint);

            base.CalculateSizeCore(size);
        }
    }
}

namespace QMediaFile.MP4.Define.Fragment
{
    /// <summary>
    /// Per-track default values for fragment samples.
    /// </summary>
    public class CQMP4Box_trex : CQMP4BoxFull
    {
        public CQMP4Box_trex()
            :
            base("trex")
        {
        }

        public CQMP4Box_trex(CQMP4Box data)
            :
            base(data)
        {
        }

        public uint TrackID                  { get; set; }
        public uint SampleDescriptionIndex   { get; set; }
        public uint SampleDuration           { get; set; }
        public uint SampleSize               { get; set; }
        public uint SampleFlags              { get; set; }
    }

    /// <summary>
    /// Typed as a "uuid" box. Version chooses between 4-byte and 8-byte time fields.
    /// </summary>
    public class CQMP4Box_tfxd : CQMP4BoxFull
    {
        public CQMP4Box_tfxd()
            :
            base("uuid")
        {
        }
        public CQMP4Box_tfxd(CQMP4Box data)
            :
            base(data)
        {
        }

        public TimeSpan AbsoluteTimestamp { get; set; }
        public TimeSpan Duration          { get; set; }

        /// <summary>
        /// The 16-byte extended type follows the header, then the absolute time and duration:
        /// 8 bytes each in version 1, 4 bytes each in version 0.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            // For example, version 1 gives 16+16 = 32 bytes of payload, +4 = 36, +8 = 44 bytes.
            // Version 0 gives 16+8 = 24, then 36 bytes.
            ulong size = data + 16 + (Version == 1 ? 16UL : 8UL);

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Movie fragment. The default constructor creates both children. The copying constructor
    /// leaves them null, so they must be assigned before sizing.
    /// </summary>
    public class CQMP4Box_moof : CQMP4Box
    {
        public CQMP4Box_moof()
            :
            base("moof")
        {
            traf = new CQMP4Box_traf();
            mfhd = new CQMP4Box_mfhd();
        }

        public CQMP4Box_moof(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_mfhd mfhd { get; set; }
        public CQMP4Box_traf traf { get; set; }

        /// <summary>
        /// mfhd and traf are sized first and summed. Both must be set.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            mfhd.CalculateSize();
            traf.CalculateSize();

            // For example, an mfhd of 16 bytes plus a traf of 100 bytes gives 116 + 8 = 124.
            base.CalculateSizeCore(data + mfhd.RealSize + traf.RealSize);
        }
    }

    /// <summary>
    /// Always 16 bytes in total: a 4-byte sequence number, 4 bytes of version and flags, and an
    /// 8-byte header.
    /// </summary>
    public class CQMP4Box_mfhd : CQMP4BoxFull
    {
        public CQMP4Box_mfhd()
            :
            base("mfhd")
        {
        }

        public CQMP4Box_mfhd(CQMP4Box data)
            :
            base(data)
        {
        }

        public uint SequenceNumber { get; set; }

        /// <summary>
        /// The 4-byte sequence number.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            base.CalculateSizeCore(data + sizeof(uint));
        }
    }

    /// <summary>
    /// Track fragment. The default constructor creates tfhd, the sample run and a tfxd in uuid, so
    /// the tfxd is counted unless the caller sets uuid to null.
    /// </summary>
    public class CQMP4Box_traf : CQMP4Box
    {
        public CQMP4Box_traf()
            :
            base("traf")
        {
            tfhd = new CQMP4Box_tfhd();
            turn = new CQMP4Box_turn();
            uuid = new CQMP4Box_tfxd();
        }

        /// <summary>
        /// Leaves all three children null. tfhd and turn must be assigned before sizing.
        /// </summary>
        public CQMP4Box_traf(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_tfhd tfhd { get; set; }
        public CQMP4Box_turn turn { get; set; }
        public CQMP4Box_tfxd uuid { get; set; }

        /// <summary>
        /// tfhd and the sample run are always counted, the uuid (tfxd) box when it is set.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            tfhd.CalculateSize();
            turn.CalculateSize();

            ulong size = data + tfhd.RealSize + turn.RealSize;
            // uuid is optional. Leaving it null skips it instead of throwing.
            if (uuid != null)
            {
                uuid.CalculateSize();
                size += uuid.RealSize;
            }

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Track fragment header whose size depends on its Flags.
    /// </summary>
    public class CQMP4Box_tfhd : CQMP4BoxFull
    {
        public CQMP4Box_tfhd()
            :
            base("tfhd")
        {
        }

        public CQMP4Box_tfhd(CQMP4Box data)
            :
            base(data)
        {
        }

        public uint TrackID                  { get; set; }
        public uint BaseDataOffset           { get; set; }
        public uint SampleDescriptionIndex   { get; set; }
        public uint DefaultSampleDuration    { get; set; }
        public uint DefaultSampleSize        { get; set; }
        public uint DefaultSampleFlags       { get; set; }

        /// <summary>
        /// The 4-byte track ID, then only the fields whose flag is set: base data offset (0x01)
        /// 8 bytes; sample description index (0x02), default duration (0x08), size (0x10) and
        /// flags (0x20) 4 bytes each.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            ulong size = data + sizeof(uint);
            // For example, Flags 0x21 counts 4 + 8 + 4 = 16 bytes, then +4 = 20, +8 = 28. Flag
            // bits not tested here add nothing.
            if ((Flags & 0x01) != 0) size += sizeof(ulong);
            if ((Flags & 0x02) != 0) size += sizeof(uint);
            if ((Flags & 0x08) != 0) size += sizeof(uint);
            if ((Flags & 0x10) != 0) size += sizeof(uint);
            if ((Flags & 0x20) != 0) size += sizeof(uint);

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Has no children or payload fields, so sizing gives the 8-byte header.
    /// </summary>
    public class CQMP4Box_mfra : CQMP4Box
    {
        public CQMP4Box_mfra() 
            : 
            base("mfra") 
        {
        }

        public CQMP4Box_mfra(CQMP4Box data)
            :
            base(data)
        {
        }
    }

    /// <summary>
    /// Sample run, typed "trun". Each Table row is one sample.
    /// </summary>
    public class CQMP4Box_turn : CQMP4BoxFull
    {
        /// <summary>
        /// A row's size comes from the box Flags, not from which properties hold values.
        /// </summary>
        public class TableData
        {
            public TimeSpan Duration                 { get; set; }
            public uint     Size                     { get; set; }
            public uint     Flag                     { get; set; }
            public uint     CompositionTimeOffset    { get; set; }
        }

        public CQMP4Box_turn()
            :
            base("trun")
        {
            Table = new List<TableData>();
        }

        public CQMP4Box_turn(CQMP4Box data)
            :
            base(data)
        {
            // The list is created here too, so sizing a copied box does not fail on Table.
            Table = new List<TableData>();
        }

        /// <summary>
        /// Sizing counts Table.Count rows, not SampleCount, so the two must agree for the size to
        /// match the written sample count.
        /// </summary>
        public uint SampleCount     { get; set; }
        public uint DataOffset      { get; set; }
        public uint FirstSampleFlags{ get; set; }
        public List<TableData> Table { get; set; }

        /// <summary>
        /// The 4-byte sample count, the data offset (flag 0x01) and first sample flags (0x04) when
        /// set, then per Table row 4 bytes for each of duration (0x100), size (0x200), flags
        /// (0x400) and composition time offset (0x800) that is flagged.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            ulong size = data + sizeof(uint);
            if ((Flags & 0x01) != 0) size += sizeof(uint);
            if ((Flags & 0x04) != 0) size += sizeof(uint);

            ulong row = 0;
            // flag takes the values 0x100, 0x200, 0x400 and 0x800, the four per-sample fields.
            for (int flag = 0x100; flag <= 0x800; flag <<= 1)
            {
                if ((Flags & flag) != 0) row += sizeof(uint);
            }
            // For example, Flags 0x301 gives 4 + 4 for the data offset, a row of 8, and 10 rows
            // make 80, for 88. Adding 4 and 8 gives 100.
            size += row * (ulong)Table.Count;

            base.CalculateSizeCore(size);
        }
    }
}

namespace QMediaFile.MP4.hvcC
{
    /// <summary>
    /// Video parameter set fields. The constructor allocates only hrd_parameters.
    /// profile_tier_level and the arrays stay null until assigned.
    /// </summary>
    public class CQMP4Box_hvcC_VPS
    {
        public CQMP4Box_hvcC_VPS()
        {
            hrd_parameters = new List<HrdParameters>();
        }

        public byte vps_video_parameter_set_id { get; set; }
        public byte vps_max_layers_minus1 { get; set; }
        public byte vps_max_sub_layers_minus1 { get; set; }
        public byte vps_temporal_id_nesting_flag { get; set; }

        public ProfileTierLevel profile_tier_level { get; set; }

        public byte vps_sub_layer_ordering_info_present_flag { get; set; }

        public uint[] vps_max_dec_pic_buffering_minus1 { get; set; }
        public uint[] vps_max_num_reorder_pics { get; set; }
        public uint[] vps_max_latency_increase_plus1 { get; set; }

        public byte vps_max_layer_id { get; set; }
        public uint vps_num_layer_sets_minus1 { get; set; }
        public byte[][] layer_id_included_flag { get; set; }

        public byte vps_timing_info_present_flag { get; set; }
        public uint vps_num_units_in_tick { get; set; }
        public uint vps_time_scale { get; set; }
        public byte vps_poc_proportional_to_timing_flag { get; set; }
        public uint vps_num_ticks_poc_diff_one_minus1 { get; set; }
        public uint vps_num_hrd_parameters { get; set; }
        public uint[] hrd_layer_set_idx { get; set; }
        public byte[] cprms_present_flag { get; set; }
        public List<HrdParameters> hrd_parameters { get; set; }
        public byte vps_extension_flag { get; set; }        
    }
}


namespace QMediaFile.MP4.Define
{
    /// <summary>
    /// File type box. The default constructor fills in the brand defaults. The copying constructor
    /// leaves them null, and sizing with a null CompatibleBrands throws in GetByteCount.
    /// </summary>
    public class CQMP4Box_ftyp : CQMP4Box
    {
        public string MajorBrand        { get; set; }
        public uint   MinorVersion      { get; set; }
        public string CompatibleBrands  { get; set; }

        public CQMP4Box_ftyp(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_ftyp()
            :
            base("ftyp")
        {
            MajorBrand          = "isom";
            MinorVersion        = 512;
            CompatibleBrands    = "isomiso2avc1mp41";
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong size = data;
            
            // The major brand is counted as a fixed 4 bytes whatever MajorBrand's length, followed
            // by the 4-byte minor version. The compatible brands count by their UTF-8 length. The
            // defaults give 4 + 4 + 16 = 24, so 32 in total.
            size += sizeof(uint);
            size += sizeof(uint);
            size += (ulong)Encoding.UTF8.GetByteCount(CompatibleBrands);

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Padding box of FreeSize bytes after its header.
    /// </summary>
    public class CQMP4Box_free : CQMP4Box
    {
        public int FreeSize { get; set; }

        public CQMP4Box_free()
            :
            base("free")
        {

        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong size = data;
            // FreeSize must be zero or more. Cast to ulong, a value of -1 becomes
            // 18446744073709551615, and the header addition then wraps the total to 7.
            size += (ulong)FreeSize;

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Media data box. It has no payload fields of its own.
    /// </summary>
    public class CQMP4Box_mdat : CQMP4Box
    {
        public CQMP4Box_mdat()
            :
            base("mdat")
        {
        }
    }

    /// <summary>
    /// Movie box. Its size counts mvhd and every trak in the list.
    /// </summary>
    public class CQMP4Box_moov : CQMP4Box
    {
        public CQMP4Box_mvhd              mvhd    { get; set; }
        public List<CQMP4Box_trak>        traks   { get; set; }
        public Fragment.CQMP4Box_mvex     mvex    { get; set; }

        /// <summary>
        /// Creates the trak list but leaves mvhd null. mvhd must be assigned before sizing.
        /// </summary>
        public CQMP4Box_moov(CQMP4Box data)
            :
            base(data)
        {
            traks               = new List<CQMP4Box_trak>();
        }

        public CQMP4Box_moov()
            : 
            base("moov") 
        {
            mvhd                = new CQMP4Box_mvhd();
            traks               = new List<CQMP4Box_trak>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            mvhd.CalculateSize();

            ulong size = data;
            size += mvhd.RealSize;
            // Each track is sized in list order. An empty list adds nothing.
            foreach (CQMP4Box_trak it in traks)
            {
                it.CalculateSize();
                size += it.RealSize;
            }


            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Movie header with a fixed-size body.
    /// </summary>
    public class CQMP4Box_mvhd : CQMP4BoxFull
    {
        public DateTime     Creationtime    { get; set; }
        public DateTime     Modificationtime{ get; set; }
        public uint         TimeScale       { get; set; }
        public TimeSpan     Duration        { get; set; }
        public double       Rate            { get; set; }
        public double       Volume          { get; set; }
        public byte[]       Reserved        { get; set; }
        public byte[]       Matrix          { get; set; }
        public byte[]       Predefined      { get; set; }
        public uint         NextTrackID     { get; set; }

        public CQMP4Box_mvhd(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_mvhd()
            :
            base("mvhd")
        {
            // Both times default to the local time at construction.
            Creationtime        = DateTime.Now;
            Modificationtime    = DateTime.Now;
            Rate                = 1;
            Volume              = 1;
            Reserved            = new byte[10];
            Matrix              = new byte[36];
            Predefined          = new byte[24];
            NextTrackID         = 2;
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // The 96-byte body is fixed whatever Version, field values or array lengths, so the
            // total is always 96 + 4 + 8 = 108.
            ulong size = data + 96;

            base.CalculateSizeCore(size);
        }
    }

    public class CQMP4Box_trak : CQMP4Box
    {
        public CQMP4Box_tkhd     tkhd { get; set; }
        public CQMP4Box_edts     edts { get; set; }
        public CQMP4Box_mdia     mdia { get; set; }

        public CQMP4Box_trak(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_trak()
            :
            base("trak")
        {
            // All three children are created, so edts is counted unless the caller sets it to
            // null.
            tkhd = new CQMP4Box_tkhd();
            edts = new CQMP4Box_edts();
            mdia = new CQMP4Box_mdia();
        }

        /// <summary>
        /// tkhd and mdia must be set before sizing. The copying constructor leaves both null. edts,
        /// which a track may leave out, is counted when it is set.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            tkhd.CalculateSize();
            mdia.CalculateSize();

            ulong size = data;
            size += tkhd.RealSize;
            size += mdia.RealSize;
            if (edts != null)
            {
                edts.CalculateSize();
                size += edts.RealSize;
            }

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Track header with a fixed-size body.
    /// </summary>
    public class CQMP4Box_tkhd : CQMP4BoxFull
    {
        public DateTime   Creationtime      { get; set; }
        public DateTime   Modificationtime  { get; set; }
        public uint       TrackID           { get; set; }
        public byte[]     Reserved0         { get; set; }
        public TimeSpan   Duration          { get; set; }
        public byte[]     Reserved1         { get; set; }
        public ushort     Layer             { get; set; }
        public ushort     AlternateGroup    { get; set; }
        public double     Volume            { get; set; }
        public byte[]     Reserved2         { get; set; }
        public byte[]     Matrix            { get; set; }
        public double     Width             { get; set; }
        public double     Height            { get; set; }

        public CQMP4Box_tkhd(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_tkhd()
            :
            base("tkhd")
        {
            // Sets bit 0 of the flags word for a newly built track header.
            Flags = 1;

            Creationtime        = Modificationtime = DateTime.Now;
            Reserved0           = new byte[4];
            Reserved1           = new byte[8];
            Reserved2           = new byte[2];
            Matrix              = new byte[36];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Always 80 + 4 + 8 = 92 bytes, whatever Version or field values.
            ulong size = data + 80;

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Edit container holding one edit list. elst must be set before sizing, and the copying
    /// constructor leaves it null.
    /// </summary>
    public class CQMP4Box_edts : CQMP4Box
    {
        public CQMP4Box_elst     elst { get; set; }

        public CQMP4Box_edts(CQMP4Box data)
            :
            base(data)
        {
        }

        public CQMP4Box_edts()
            :
            base("edts")
        {
            elst = new CQMP4Box_elst();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong size = data;

            // The child is sized first so that its RealSize is current.
            elst.CalculateSize();
            size += elst.RealSize;

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Edit list. It is sized from Table, and EntryCount plays no part.
    /// </summary>
    public class CQMP4Box_elst : CQMP4BoxFull
    {
        public class TableData
        {
            public TableData()
            {
            }

            /// <summary>
            /// Copies the three values of one row.
            /// </summary>
            public TableData(TableData data)
            {
                SegmentDuration = data.SegmentDuration;
                MediaRate = data.MediaRate;
                MediaTime = data.MediaTime;
            }

            public uint SegmentDuration { get; set; }
            public uint MediaTime       { get; set; }
            public uint MediaRate       { get; set; }
        }

        public uint EntryCount { get; set; }
        public List<TableData> Table { get; set; }

        public CQMP4Box_elst(CQMP4Box data) : base(data) 
        {
            Table = new List<TableData>();
        }

        public CQMP4Box_elst() : base("elst") 
        {
            Table = new List<TableData>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong size = data;
            size += sizeof(uint);

            // 12 bytes per row, one 4-byte value for each of the three fields. For example, 2 rows
            // give 4 + 24 = 28, +4 = 32, +8 = 40.
            size += (uint)(Table.Count * 12);
            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Media container. The default constructor builds a handler for "vide". All three children
    /// must be set before sizing, and the copying constructor leaves them null.
    /// </summary>
    public class CQMP4Box_mdia : CQMP4Box
    {
        public CQMP4Box_mdhd          mdhd { get; set; }
        public CQMP4Box_hdlr          hdlr { get; set; }
        public CQMP4Box_minf          minf { get; set; }

        public CQMP4Box_mdia(CQMP4Box data) 
            :
            base(data)
        {
        }

        public CQMP4Box_mdia()
            :
            base("mdia")
        {
            mdhd = new CQMP4Box_mdhd();
            hdlr = new CQMP4Box_hdlr("vide");
            minf = new CQMP4Box_minf();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Children are sized in the order mdhd, hdlr, minf before their sizes are summed.
            mdhd.CalculateSize();
            hdlr.CalculateSize();
            minf.CalculateSize();

            ulong size = data;
            size += mdhd.RealSize;
            size += hdlr.RealSize;
            size += minf.RealSize;

            base.CalculateSizeCore(size);
        }
    }

    /// <summary>
    /// Media header with a fixed-size body.
    /// </summary>
    public class CQMP4Box_mdhd : CQMP4BoxFull
    {
        public DateTime     Creationtime        { get; set; }
        public DateTime     Modificationtime    { get; set; }
        public uint         TimeScale           { get; set; }
        public TimeSpan     Duration            { get; set; }
        public byte[]       Language            { get; set; }
        public byte[]       PreDefined          { get; set; }

        public CQMP4Box_mdhd(CQMP4Box data) : base(data)
        {
        }

        public CQMP4Box_mdhd() : base("mdhd")
        {
            Creationtime        = Modificationtime = DateTime.Now;
            // Two bytes each for the language code and the predefined field.
            Language            = new byte[2];
            PreDefined          = new byte[2];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Always 20 + 4 + 8 = 32 bytes, whatever Version or field values.
            ulong size = data + 20;

            base.CalculateSizeCore(size);
        }
    }
}
