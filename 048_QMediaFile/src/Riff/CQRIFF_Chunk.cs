/*
 * Maps the 8-byte RIFF chunk header, a 4-character name followed by a 32-bit size, between a byte
 * array and a BinaryWriter.
 */
using System;
using System.IO;
using System.Text;

namespace QMediaFile.Riff
{
    public class CQRIFF_Chunk
    {
        public static CQRIFF_Chunk FromByte(byte[] data)
        {
            CQRIFF_Chunk chunk = null;
            // Input under 8 bytes yields null, and any bytes past the eighth are ignored.
            if (data.Length >= RIFF_Size)
            {
                chunk = new CQRIFF_Chunk();
                chunk.Name = Encoding.UTF8.GetString(data, 0, 4);
                chunk.Size = BitConverter.ToInt32(data, 4);
            }

            return chunk;
        }

        public void WriteTo(BinaryWriter writer)
        {
            // Only a name that encodes to 4 UTF-8 bytes keeps the 8-byte layout.
            writer.Write(Encoding.UTF8.GetBytes(Name));
            writer.Write(Size);
        }

        public string Name { get; set; }

        public int Size { get; set; }

        public const int RIFF_Size = 8;
   }
}
