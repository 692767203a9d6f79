using System;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_smhd : CQMP4BoxFull
    {
        
        public UInt16 Balance { get; set; }
        
        public byte[] Reserved { get; set; }

        public CQMP4Box_smhd(CQMP4Box data) : base(data)
        {

        }

        /// <summary>
        /// The size adds the 2-byte Balance and the 2-byte Reserved field.
        /// </summary>
        public CQMP4Box_smhd() : base("smhd")
        {

            Reserved = new byte[2];
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong newData = data + sizeof(UInt16) * 2;
            base.CalculateSizeCore(newData);
        }
    }
}
