/*
 * Sample-to-chunk table. Each TableData row has three UInt32 values, so the size is a 4-byte count
 * plus 12 bytes per row. Both constructors start an empty list, and the size follows Table.Count,
 * not Entries.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_stsc : CQMP4BoxFull
    {
        
        public UInt32 Entries { get; set; }
        
        public System.Collections.Generic.List<TableData> Table { get; set; }


        public CQMP4Box_stsc(CQMP4Box data) : base(data)
        {
            Table = new List<TableData>();
        }
        public CQMP4Box_stsc() : base("stsc")
        {
            Table = new List<TableData>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong newdata = data;
            // Count  
            newdata += sizeof(UInt32);

            // table
            UInt32 index = (UInt32)(Table.Count * sizeof(UInt32) * 3);

            newdata += index;

            base.CalculateSizeCore(newdata);
        }

        /// <summary>
        /// One run of chunks, starting at FirstChunk, that share the same samples-per-chunk count
        /// and sample description.
        /// </summary>
        public class TableData
        {
            
            public UInt32 FirstChunk { get; set; }
            
            public UInt32 SamplePerChunk { get; set; }
            
            public UInt32 SampleDescriptionID { get; set; }

            /// <summary>
            /// Parameterless form leaves all three fields at 0.
            /// </summary>
            public TableData() { }
            public TableData(UInt32 firstchunk, UInt32 sampleperchunk, UInt32 id)
            {
                FirstChunk = firstchunk;
                SamplePerChunk = sampleperchunk;
                SampleDescriptionID = id;
            }

            /// <summary>
            /// Prints all three fields on one line for inspection.
            /// </summary>
            public override string ToString()
            {
                return string.Format("FirstChunk:{0}, SamplePerChunk:{1} SampleDescriptionID:{2}",
                    FirstChunk, SamplePerChunk, SampleDescriptionID);
            }
        };
    }
}
