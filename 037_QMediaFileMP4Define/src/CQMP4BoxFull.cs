/*
 * Describes a full box, which adds Version and Flags to a plain box and counts 4 extra bytes for
 * them before the base class finishes the size.
 */
using System;


namespace QMediaFile.MP4.Define
{
    public class CQMP4BoxFull : CQMP4Box
    {
        #region Definition

        /// <summary>
        /// Version
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Flags
        /// </summary>
        public int Flags { get; set; }

        #endregion

        public CQMP4BoxFull(CQMP4Box data) : base(data) { }
        public CQMP4BoxFull(string type) : base(type) { }

        public CQMP4BoxFull() : base() { }

        protected override void CalculateSizeCore(ulong data)
        {
            // The 4 bytes hold Version and Flags together, so a 20-byte payload passes 24 up to
            // the base.
            ulong ull_Data = data + 4;

            base.CalculateSizeCore(ull_Data);
        }

    }
}
