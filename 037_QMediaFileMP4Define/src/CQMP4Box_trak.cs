

/*
 * Groups a track's header, edit and media boxes. The default constructor creates all three
 * children. Sizing sizes each child before adding its RealSize to the payload.
 */
namespace QMediaFile.MP4.Define
{
    /// <summary>
    /// trak box. Its size counts tkhd and mdia, and edts when it is set.
    /// </summary>
    public class CQMP4Box_trak : CQMP4Box
    {
        public CQMP4Box_tkhd tkhd { get; set; }
        public CQMP4Box_edts edts { get; set; }
        public CQMP4Box_mdia mdia { get; set; }

        /// <summary>
        /// This constructor leaves all three children null, so tkhd and mdia must be assigned
        /// before sizing.
        /// </summary>
        public CQMP4Box_trak(CQMP4Box data)
            : base(data)
        {
        }

        public CQMP4Box_trak()
            : base("trak")
        {
            tkhd = new CQMP4Box_tkhd();
            edts = new CQMP4Box_edts();
            mdia = new CQMP4Box_mdia();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Children are sized here so that their RealSize values are current when added below.
            tkhd.CalculateSize();
            mdia.CalculateSize();

            ulong ull_Data = data + tkhd.RealSize + mdia.RealSize;
            if (edts != null)
            {
                edts.CalculateSize();
                ull_Data += edts.RealSize;
            }

            base.CalculateSizeCore(ull_Data);
        }

    }

}
