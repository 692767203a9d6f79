/*
 * Media information container. It sums the optional video or sound header, then the required data
 * information and sample table children, and passes the total to the base class. The parameterless
 * constructor creates only dinf and stbl; the header matching the track type must be assigned by
 * the caller.
 */
namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_minf : CQMP4Box
    {
        public CQMP4Box_vmhd vmhd { get; set; }
        public CQMP4Box_smhd smhd { get; set; }
        public CQMP4Box_dinf dinf { get; set; }
        public CQMP4Box_stbl stbl { get; set; }

        /// <summary>
        /// No children are created here, so dinf and stbl must be assigned before sizing.
        /// </summary>
        public CQMP4Box_minf(CQMP4Box data) : base(data)
        {

        }

        public CQMP4Box_minf() : base("minf")
        {
            dinf = new CQMP4Box_dinf();
            stbl = new CQMP4Box_stbl();
        }

        /// <summary>
        /// vmhd (video) or smhd (sound) is added when it is present.
        /// </summary>
        protected override void CalculateSizeCore(ulong data)
        {
            ulong newData = data;
            
            if(vmhd != null)
            {
                vmhd.CalculateSize();
                newData += vmhd.RealSize;
            }

            if (smhd != null)
            {
                smhd.CalculateSize();
                newData += smhd.RealSize;
            }

            // dinf and stbl are added without null checks, so they are required.
            dinf.CalculateSize();
            newData += dinf.RealSize;

            stbl.CalculateSize();
            newData += stbl.RealSize;

            base.CalculateSizeCore(newData);

        }
    }
}
