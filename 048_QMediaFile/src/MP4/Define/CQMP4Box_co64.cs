/*
 * Represents a chunk offset table with 64-bit offsets. Its size is 4 bytes for the entry count
 * plus 8 bytes per Table element; the Entries property plays no part in the result.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_co64 : CQMP4BoxFull
    {
        
        public UInt32 Entries { get; set; }
        
        public System.Collections.Generic.List<UInt64> Table { get; set; }


        public CQMP4Box_co64(CQMP4Box data) : base(data)
        {
            Table = new List<UInt64>();
        }

        public CQMP4Box_co64() : base("co64")
        {
            Table = new List<UInt64>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong newdata = data;
            // Count  
            newdata += sizeof(UInt32);

            // table
            UInt32 index = (UInt32)(Table.Count * sizeof(UInt64));

            // For example, 3 offsets give 4 + 24 = 28 bytes before the base class adds its own
            // share.
            newdata += index;

            base.CalculateSizeCore(newdata);
        }
    }
}
