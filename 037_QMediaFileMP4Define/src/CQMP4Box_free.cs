

/*
 * Describes a free box whose size is the payload passed in plus FreeSize bytes.
 */
namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_free : CQMP4Box
    {
        public int FreeSize { get; set; }

        public CQMP4Box_free() : base("free")
        {
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            // A FreeSize of 8 adds 8 bytes to whatever the caller passed.
            ull_Data += (ulong)FreeSize;

            base.CalculateSizeCore(ull_Data);
        }
    }
}
