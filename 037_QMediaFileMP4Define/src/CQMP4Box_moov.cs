/*
 * Describes a moov box that holds an mvhd, a list of traks and an mvex. Sizing first sizes mvhd
 * and each trak, then adds their RealSize values to the payload. The mvex is not counted.
 */
using System.Collections.Generic;

using QMediaFile.MP4.Define.Fragment;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_moov : CQMP4Box
    {
        public CQMP4Box_mvhd mvhd { get; set; }

        public List<CQMP4Box_trak> traks { get; set; }

        public CQMP4Box_mvex mvex { get; set; }

        /// <summary>
        /// This constructor leaves mvhd null, so mvhd must be assigned before sizing.
        /// </summary>
        public CQMP4Box_moov(CQMP4Box data) : base(data) 
        {
            traks = new List<CQMP4Box_trak>();
        }

        public CQMP4Box_moov() : base("moov") 
        {
            mvhd = new CQMP4Box_mvhd();
            traks = new List<CQMP4Box_trak>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Each child is sized first so that its RealSize is current when it is summed.
            mvhd.CalculateSize();

            ulong ull_Data = data + mvhd.RealSize;

            foreach (CQMP4Box_trak box in traks)
            {
                box.CalculateSize();

                ull_Data += box.RealSize;
            }

            base.CalculateSizeCore(ull_Data);
        }
    }

}
