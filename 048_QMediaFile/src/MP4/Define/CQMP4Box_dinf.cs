/*
 * Container holding only a data reference child; its payload size is exactly that child's size.
 */
namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_dinf : CQMP4Box
    {
        public CQMP4Box_dref dref { get; set; }


        /// <summary>
        /// dref stays null here and must be set before sizing, because CalculateSizeCore
        /// dereferences it.
        /// </summary>
        public CQMP4Box_dinf(CQMP4Box data) : base(data)
        {

        }

        public CQMP4Box_dinf() : base("dinf")
        {
            dref = new CQMP4Box_dref();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong newData = data;
            dref.CalculateSize();
            newData += dref.RealSize;
            base.CalculateSizeCore(newData);
        }
    }
}
