/*
 * Sample size table. It always counts 4 bytes for SampleSize and 4 for the entry count, then 4
 * bytes per Table element, whatever value SampleSize holds.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_stsz : CQMP4BoxFull
    {
        
        public UInt32 SampleSize { get; set; }
        
        public UInt32 Entries { get; set; }
        
        public System.Collections.Generic.List<UInt32> Table { get; set; }


        public CQMP4Box_stsz(CQMP4Box data) : base(data)
        {
            Table = new List<UInt32>();
        }
        public CQMP4Box_stsz() : base("stsz")
        {
            Table = new List<UInt32>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong newdata = data;
            // SampleSize
            newdata += sizeof(UInt32);
            // Count  
            newdata += sizeof(UInt32);

            // table
            UInt32 index = (UInt32)(Table.Count * sizeof(UInt32));

            // With an empty Table the result is 8 bytes; 100 per-sample sizes give 8 + 400 = 408.
            newdata += index;

            base.CalculateSizeCore(newdata);
        }
    }
}
