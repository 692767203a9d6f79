/*
 * Sync sample table listing sample numbers as 32-bit values. Its size is a 4-byte count plus 4
 * bytes per Table entry.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_stss : CQMP4BoxFull
    {
        
        public UInt32 Entries { get; set; }
        
        public List<UInt32> Table { get; set; }

        public CQMP4Box_stss(CQMP4Box data) : base(data)
        {
            Table = new List<UInt32>();
        }

        public CQMP4Box_stss() : base("stss")
        {
            Table = new List<UInt32>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong newData = data;
            // Count of table record
            newData += sizeof(UInt32);

            UInt32 index = (UInt32)(Table.Count * sizeof(UInt32));

            // For example, 5 sync samples give 4 + 20 = 24 bytes; an empty table gives 4.
            newData += index;

            base.CalculateSizeCore(newData);
        }
    }
}
