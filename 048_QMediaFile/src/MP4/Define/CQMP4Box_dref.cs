/*
 * Data reference box holding a single url entry. Its size is a 4-byte entry count plus that one
 * child's size.
 */
using System;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_dref : CQMP4BoxFull
    {
        public UInt32 Entries { get; set; }
        public CQMP4Box_url url { get; set; }

        public CQMP4Box_dref(CQMP4Box data) : base(data)
        {

        }

        public CQMP4Box_dref() : base("dref")
        {
            // Defaults to one entry, matching the single url child.
            Entries = 1;

            url = new CQMP4Box_url();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            url.CalculateSize();
            ulong newData = data;
            // Only the one url child is counted, whatever Entries holds.
            newData += sizeof(UInt32) + url.RealSize;
            base.CalculateSizeCore(newData);
        }
    }
}
