/*
 * Time-to-sample table whose rows pair a sample count with a duration. Its size is a 4-byte count
 * plus 8 bytes per row, taken from Table.Count. TableData has only the two-argument constructor,
 * so every row is built with both values.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_stts : CQMP4BoxFull
    {
        
        public UInt32 Entries { get; set; }
        
        public System.Collections.Generic.List<TableData> Table { get; set; }

        public CQMP4Box_stts(CQMP4Box data) : base(data)
        {
            Table = new List<TableData>();
        }

        public CQMP4Box_stts() : base("stts")
        {
            Table = new List<TableData>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Two UInt32 fields per row. For example, 3 rows give 24 here and 28 in total.
            UInt32 index = (UInt32)(Table.Count * sizeof(UInt32) * 2);
            ulong newdata = data;
            // COUNT OF ARRAY ( Entries )
            newdata += sizeof(UInt32);
            // RECORD COUNT FOR ARRAY
            newdata += (UInt64)index;
            base.CalculateSizeCore(newdata);
        }

        /// <summary>
        /// One run of Count consecutive samples that share the same Duration.
        /// </summary>
        public class TableData
        {

            public TableData(UInt32 count, UInt32 duration)
            {
                Count = count;
                Duration = duration;
            }
            
            public UInt32 Count { get; set; }
            
            public UInt32 Duration { get; set; }
            
            public override string ToString()
            {
                // Formats both values on one line for inspection.
                return string.Format("count:{0}, duration:{1}", Count, Duration);
            }
        };
    }
}
