/*
 * Describes the ftyp box. The default constructor fills in the brands and a minor version. Its
 * size counts 8 fixed bytes plus the UTF-8 length of CompatibleBrands.
 */
using System.Text;


namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_ftyp : CQMP4Box
    {
        public string MajorBrand { get; set; }

        public uint MinorVersion { get; set; }

        public string CompatibleBrands { get; set; }

        public CQMP4Box_ftyp(CQMP4Box data) : base(data) { }

        public CQMP4Box_ftyp() : base("ftyp")
        {
            MajorBrand = "isom";
            MinorVersion = 512;
            CompatibleBrands = "isomiso2avc1mp41";
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            //MajorBrand => string = 4
            //MinorVersion => uint = 4
            ull_Data += 8;
            // The default 16-character brand string adds 16, giving 24 bytes before the base adds
            // its part.
            ull_Data += (ulong)Encoding.UTF8.GetByteCount(CompatibleBrands);

            base.CalculateSizeCore(ull_Data);
        }
    }
}
