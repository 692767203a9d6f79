namespace QMediaFile.MP4.Define
{
    /// <summary>
    /// Sample table box (stbl) of a track's minf: the time-to-sample, sync-sample, sample-to-chunk,
    /// sample-size and chunk-offset tables.
    /// </summary>
    public class CQMP4Box_stbl : CQMP4Box
    {
        public CQMP4Box_stts stts { get; set; }
        public CQMP4Box_stss stss { get; set; }
        public CQMP4Box_stsc stsc { get; set; }
        public CQMP4Box_stsz stsz { get; set; }
        public CQMP4Box_stco stco { get; set; }
        public CQMP4Box_co64 co64 { get; set; }

        public CQMP4Box_stbl(CQMP4Box data) : base(data)
        {

        }

        /// <summary>
        /// stss (video tracks only) and co64 (offsets past 4 GB, instead of stco) are left null
        /// and are set when the track needs them.
        /// </summary>
        public CQMP4Box_stbl() : base("stbl")
        {
            stts = new CQMP4Box_stts();
            stsc = new CQMP4Box_stsc();
            stsz = new CQMP4Box_stsz();
            stco = new CQMP4Box_stco();
        }

        /// <summary>
        /// Every child that is set is sized first and its size added.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            ulong newData = data;

            foreach (CQMP4Box box in new CQMP4Box[] { stts, stss, stsc, stsz, stco, co64 })
            {
                if (box != null)
                {
                    box.CalculateSize();
                    newData += box.RealSize;
                }
            }

            base.CalculateSizeCore(newData);
        }
    }
}
