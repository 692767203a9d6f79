/*
 * Holds the fields of an mp4a audio sample entry and its esds child. It has only the constructor
 * that takes an existing CQMP4Box. It has no size override, so its size comes from the base class.
 */
using System;


namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_mp4a : CQMP4Box
    {
        #region Definition

        public byte[] Reserved1 { get; set; }
        public UInt16 DataReferenceIndex { get; set; }
        public byte[] Reserved2 { get; set; }
        public UInt16 NumberOfchannel { get; set; }
        public UInt16 SampleSize { get; set; }
        public byte[] PreDefined { get; set; }
        public byte[] Reserved3 { get; set; }
        public uint SampleRate { get; set; }
        public CQMP4Box_esds esds { get; set; }
        #endregion

        public CQMP4Box_mp4a(CQMP4Box data) : base(data) { }
    }
}
