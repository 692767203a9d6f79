/*
 * Defines the edts box, whose size is just its elst child, and the elst full box that holds a list
 * of edit rows. The default edts constructor creates an empty elst. Sizing elst uses Table.Count
 * rather than EntryCount, so EntryCount plays no part in the size.
 */
using System.Collections.Generic;


namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_edts : CQMP4Box
    {
        public CQMP4Box_elst elst { get; set; }

        /// <summary>
        /// This constructor leaves elst null, so it must be assigned before sizing.
        /// </summary>
        public CQMP4Box_edts(CQMP4Box data) : base(data) { }
        public CQMP4Box_edts() : base("edts") 
        {
            elst = new CQMP4Box_elst();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            elst.CalculateSize();
            ull_Data += elst.RealSize;

            base.CalculateSizeCore(ull_Data);
        }
    }

    public class CQMP4Box_elst : CQMP4BoxFull
    {
        public uint EntryCount { get; set; }

        public class TableData
        {
            public TableData() { }
            
            /// <summary>
            /// Copies the three values from another row. Passing a null row throws.
            /// </summary>
            public TableData(TableData data)
            {
                SegmentDuration = data.SegmentDuration;
                MediaRate = data.MediaRate;
                MediaTime = data.MediaTime;
            }

            public uint SegmentDuration { get; set; }
            public uint MediaTime { get; set; }
            public uint MediaRate { get; set; }
        }
        public List<TableData> Table { get; set; }

        public CQMP4Box_elst(CQMP4Box data) : base(data) 
        { 
            Table = new List<TableData>();
        }

        public CQMP4Box_elst() : base("elst") 
        {
            Table = new List<TableData>();
        }

        protected override void CalculateSizeCore(ulong data)
        {
            ulong ull_Data = data;

            // Adds 4 for the entry count plus 12 per row, so two rows give 4 + 24 = 28, and then
            // CQMP4BoxFull adds 4.
            ull_Data += 4;
            ull_Data += (uint)(Table.Count * 12);

            base.CalculateSizeCore(ull_Data);
        }
    }
}
