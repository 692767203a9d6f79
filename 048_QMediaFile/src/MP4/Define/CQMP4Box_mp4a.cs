/*
 * Holds the parsed fields of an audio sample entry and its esds child. It has only a constructor
 * that wraps parsed data and defines no size calculation of its own.
 */
using System;


namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_mp4a : CQMP4Box
    {
        public byte[] Reserved1 { get; set; }
        
        public UInt16 DataReferenceIndex { get; set; }
        
        public byte[] Reserved2 { get; set; }

        public UInt16 NumberOfchannel { get; set; }
        
        public UInt16 SampleSize { get; set; }
        
        public byte[] PreDefined { get; set; }
        
        public byte[] Reserved3 { get; set; }
        
        public UInt32 SampleRate { get; set; }
        
        /// <summary>
        /// Left null by the constructor; it is set only by code that assigns it.
        /// </summary>
        public CQMP4Box_esds esds { get; set; }

        public CQMP4Box_mp4a(CQMP4Box data) : base(data)
        {

        }
    }
}
