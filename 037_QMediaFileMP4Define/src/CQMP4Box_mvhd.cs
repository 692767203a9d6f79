/*
 * Describes the mvhd movie header as a full box. The default constructor stamps both times with
 * the current local time and sets Rate and Volume to 1. It also allocates zeroed reserved, matrix
 * and predefined arrays and sets NextTrackID to 2. The size adds a fixed 96 bytes, and
 * CQMP4BoxFull then adds its own 4.
 */
using System;


namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_mvhd : CQMP4BoxFull
    {
        #region Definition

        public DateTime Creationtime { get; set; }
        public DateTime Modificationtime { get; set; }
        public uint TimeScale { get; set; }
        public TimeSpan Duration { get; set; }
        public double Rate { get; set; }
        public double Volume { get; set; }
        public byte[] Reserved { get; set; }
        public byte[] Matrix { get; set; }
        public byte[] Predefined { get; set; }
        public uint NextTrackID { get; set; }

        #endregion

        /// <summary>
        /// This constructor leaves the arrays unallocated.
        /// </summary>
        public CQMP4Box_mvhd(CQMP4Box data) : base(data) { }

        public CQMP4Box_mvhd() : base("mvhd") 
        {
            Creationtime = DateTime.Now;
            Modificationtime = DateTime.Now;
            Rate = 1;
            Volume = 1;
            Reserved = new byte[10];
            Matrix = new byte[36];
            Predefined = new byte[24];
            NextTrackID = 2;
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // The 96 is fixed, so array lengths and field values never change the size.
            ulong ull_Data = data + 96;

            base.CalculateSizeCore(ull_Data);
        }

    }

}
