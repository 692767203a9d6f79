/*
 * Holds the parsed fields of an esds box as three nested descriptor records. Each record is a
 * plain property bag with a tag byte, a byte array, a size byte and its own fields. The box only
 * keeps them, so whoever reads or writes the bytes must fill every property. Nothing here checks
 * TagSize against the fields that follow it.
 */
using System;

namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_esds : CQMP4BoxFull
    {
        public CQDetailedInformation DetailedInformation { get; set; }
        public CQDecoderConfigDescriptor DecoderConfigDescriptor { get; set; }
        public CQAudioDecoderSpecificInfo AudioDecoderSpecificInfo { get; set; }

        /// <summary>
        /// Passes an already read box to the base. The three descriptor properties stay null until
        /// a parser assigns them.
        /// </summary>
        public CQMP4Box_esds(CQMP4Box data)
            : base(data)
        {
        }

        public class CQDetailedInformation
        {
            public byte Tag { get; set; }
            public byte[] Unknow { get; set; }
            public byte TagSize { get; set; }
            public UInt16 ES_ID { get; set; }

            public CQDetailedInformation()
            {
                // Presets the tag byte to 0x03; the other properties start at zero or null.
                Tag = 0x03;
            }
        }

        public class CQDecoderConfigDescriptor
        {
            public byte Tag { get; set; }
            public byte[] Unknow { get; set; }
            public byte TagSize { get; set; }
            public byte ObjectType { get; set; }
            public byte StreamType { get; set; }
            public byte UpStream { get; set; }
            public byte Reserved { get; set; }
            public byte[] BufferSizeDB { get; set; }
            public UInt32 MaxBitrate { get; set; }
            public UInt32 AvgBitrate { get; set; }

            public CQDecoderConfigDescriptor()
            {
                Tag = 0x04;
            }
        }

        public class CQAudioDecoderSpecificInfo
        {
            public byte Tag { get; set; }
            public byte[] Unknow { get; set; }
            public byte TagSize { get; set; }

            public byte AudioObjectType { get; set; }
            public byte SamplingFrequencyIndex { get; set; }
            public byte ChannelConfiguration { get; set; }
            public byte CPConfig { get; set; }
            public byte DirectMapping { get; set; }

            public CQAudioDecoderSpecificInfo()
            {
                Tag = 0x05;
            }
        }
    }
}
