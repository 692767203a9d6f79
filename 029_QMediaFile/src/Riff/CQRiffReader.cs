using System;
using System.Collections.Generic;
using System.IO;
using QMediaFile.Spec;

namespace QMediaFile.Riff
{
    /// <summary>
    /// Reads a RIFF file sequentially and maps each top-level LIST and chunk by tag, data position
    /// and size.
    /// </summary>
    public class CQRiffReader
    {
        public virtual bool Open(string name)
        {
            bool bret = true;
            m_Reader = new System.IO.BinaryReader(File.OpenRead(name));
            return bret;
        }

        public virtual bool Close()
        {
            bool bret = true;
            if (m_Reader != null)
            {
                m_Reader.Close();
                m_Reader = null;
            }
            return bret;
        }

        /// <summary>
        /// Walks entries until fewer than four bytes remain before max; returns false on a short
        /// read or a bad size, keeping entries already mapped.
        /// </summary>
        protected bool ParseList(long max, out List<CQParseRiffData> map)
        {
            bool bret = true;
            map = new List<CQParseRiffData>();
            while (m_Reader.BaseStream.Position < max - sizeof(UInt32))
            {
                CQRIFF_Header rh = CQRIFF_Header.FromByte(m_Reader.ReadBytes(CQRIFF_Header.RIFF_Size));
                if (rh == null)
                {
                    bret = false;
                    break;
                }
                if (rh.Name == "LIST")
                {
                    // A LIST size counts its four-byte type, so anything smaller cannot hold one.
                    if (rh.Size < sizeof(UInt32))
                    {
                        bret = false;
                        break;
                    }
                    // Pos is just after the type, so Size here still includes the four type bytes
                    // already consumed.
                    map.Add(new CQParseRiffData(rh.Type, m_Reader.BaseStream.Position, rh.Size));
                    // Skips the list body: size minus the type already read, e.g. size 100 skips
                    // 96 bytes.
                    m_Reader.BaseStream.Position += rh.Size - sizeof(UInt32);
                }
                else
                {
                    // Not a LIST, so back up over the twelve bytes and reread as an eight-byte
                    // chunk header.
                    m_Reader.BaseStream.Seek(-CQRIFF_Header.RIFF_Size, SeekOrigin.Current);
                    CQRIFF_Chunk hdr = CQRIFF_Chunk.FromByte(m_Reader.ReadBytes(CQRIFF_Chunk.RIFF_Size));
                    if (hdr == null || hdr.Size < 0)
                    {
                        bret = false;
                        break;
                    }

                    // An odd-sized chunk is followed by a pad byte before the next header.
                    map.Add(new CQParseRiffData(hdr.Name, m_Reader.BaseStream.Position, hdr.Size));
                    m_Reader.BaseStream.Position += hdr.Size + (hdr.Size & 1);
                }
            }
            return bret;
        }

        protected BinaryReader m_Reader;
        protected List<CQParseRiffData> m_TotalMap;
    }

#if QMEDIAFILE_029_REPEATS // repeat of 048's Riff/CQParseRiffData.cs, which is built
    public class CQParseRiffData
    {
        public CQParseRiffData(string tag, long pos, long size)
        {
            this.Tag = tag;
            this.Pos = pos;
            this.Size = size;
        }

        public long Pos { get; set; }
        public long Size { get; set; }
        public string Tag { get; set; }
        public override string ToString()
        {
            return String.Format("Tag:{0}, Pos={1}, Size={2}", Tag, Pos, Size);
        }

    }
#endif
}
