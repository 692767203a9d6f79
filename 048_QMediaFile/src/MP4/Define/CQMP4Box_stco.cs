/*
 * Chunk offset table with 32-bit offsets. Its size is a 4-byte count plus 4 bytes per Table
 * element, taken from Table.Count rather than Entries.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_stco : CQMP4BoxFull
    {
        
        public UInt32 Entries { get; set; }
        
        public System.Collections.Generic.List<UInt32> Table { get; set; }


        public CQMP4Box_stco(CQMP4Box data) : base(data)
        {
            Table = new List<UInt32>();
        }
        public CQMP4Box_stco() : base("stco")
        {
            Table = new List<UInt32>();
        }
        
        protected override void CalculateSizeCore(ulong data)
        {
            ulong newdata = data;
            // Count  
            newdata += sizeof(UInt32);

            // table
            UInt32 index = (UInt32)(Table.Count * sizeof(UInt32));

            // For example, 10 offsets give 4 + 40 = 44 bytes.
            newdata += index;

            base.CalculateSizeCore(newdata);
        }
    }
}
