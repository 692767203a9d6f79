/*
 * Video media header with a graphics mode and a three-component opcolor. It adds 8 bytes to the
 * base size.
 */
using System;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_vmhd : CQMP4BoxFull
    {
        
        public UInt16 GraphicsMode { get; set; }
        
        public byte[] OPcolor { get; set; }

        public CQMP4Box_vmhd(CQMP4Box data) : base(data)
        {

        }

        public CQMP4Box_vmhd() : base("vmhd")
        {
            // Flag 1 is set by default for new headers.
            Flags = 1;
            OPcolor = new byte[6];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // 2 bytes for GraphicsMode and 6 for the three 16-bit opcolor values, which match
            // OPcolor's 6 bytes.
            ulong newData = data + sizeof(UInt16) + sizeof(UInt16) * 3;

            base.CalculateSizeCore(newData);
        }
    }
}
