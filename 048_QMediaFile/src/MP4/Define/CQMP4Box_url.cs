/*
 * Data entry box with no payload of its own.
 */
using System;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_url : CQMP4BoxFull
    {
        public CQMP4Box_url(CQMP4Box data) : base(data)
        {

        }
        
        public CQMP4Box_url() : base("url ")
        {
            // Flag 1 marks the media data as stored in the same file, so no location string
            // follows.
            Flags = 1;
        }

        protected override void CalculateSizeCore(ulong data)
        {
            // Adds nothing, since the box has no fields beyond those of the base class.
            base.CalculateSizeCore(data);
        }
    }
}
