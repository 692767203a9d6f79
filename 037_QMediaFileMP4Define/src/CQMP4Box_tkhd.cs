/*
 * Describes the tkhd track header as a full box. The default constructor sets Flags to 1, stamps
 * both times and allocates zeroed reserved and matrix arrays. TrackID, duration and the dimensions
 * are left to the caller. The size adds a fixed 80 bytes, and CQMP4BoxFull then adds 4, giving 84
 * before the base class finishes.
 */
using System;


namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_tkhd : CQMP4BoxFull
    {
        #region Definition

        public DateTime Creationtime { get; set; }
        public DateTime Modificationtime { get; set; }
        public uint TrackID { get; set; }
        public byte[] Reserved0 { get; set; }
        public TimeSpan Duration { get; set; }
        public byte[] Reserved1 { get; set; }
        public UInt16 Layer { get; set; }
        public UInt16 AlternateGroup { get; set; }
        public double Volume { get; set; }
        public byte[] Reserved2 { get; set; }
        public byte[] Matrix { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        #endregion
        public CQMP4Box_tkhd(CQMP4Box data) : base(data) 
        { }

        public CQMP4Box_tkhd() : base("tkhd") 
        {
            Flags = 1;
            // The chained assignment gives both times the same DateTime.Now instant.
            Creationtime = Modificationtime = DateTime.Now;
            Reserved0 = new byte[4];
            Reserved1 = new byte[8];
            Reserved2 = new byte[2];
            Matrix = new byte[36];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // The 80 bytes stay fixed, whatever the field values or array lengths.
            ulong ull_Data = data + 80;

            base.CalculateSizeCore(ull_Data);
        }

    }

}
