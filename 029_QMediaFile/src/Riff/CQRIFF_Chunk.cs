/*
 * Reads and writes an eight-byte chunk header: four name bytes at offset 0, then a 32-bit size at
 * offset 4.
 */
using System;
using System.Text;
using System.IO;

namespace QMediaFile.Riff
{
    public class CQRIFF_Chunk
    {
        public const int RIFF_Size = 8;

        public static CQRIFF_Chunk FromByte(byte[] data)
        {
            CQRIFF_Chunk item = null;
            // Input shorter than eight bytes yields null rather than an exception, and any extra
            // bytes are ignored.
            if (data.Length >= RIFF_Size)
            {
                item = new CQRIFF_Chunk();
                item.Name = Encoding.UTF8.GetString(data, 0, 4);
                item.Size = BitConverter.ToInt32(data, 4);
            }

            return item;
        }

        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(Encoding.UTF8.GetBytes(Name));
            writer.Write(Size);
        }

        public String Name { get; set; }
        public int Size { get; set; }
    }
}
