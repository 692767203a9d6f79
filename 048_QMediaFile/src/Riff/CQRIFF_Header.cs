/*
 * Maps the 12-byte RIFF file header (a 4-character name, a 32-bit size and a 4-character form
 * type) between a byte array and a BinaryWriter.
 */
using System;
using System.IO;
using System.Text;

namespace QMediaFile.Riff
{
    public class CQRIFF_Header
    {
        public static CQRIFF_Header FromByte(byte[] data)
        {
            CQRIFF_Header header = null;
            // Input under 12 bytes yields null instead of a partial header.
            if (data.Length >= RIFF_Size)
            {
                header = new CQRIFF_Header();
                header.Name = Encoding.UTF8.GetString(data, 0, 4);
                header.Size = BitConverter.ToInt32(data, 4);
                header.Type = Encoding.UTF8.GetString(data, 8, 4);
            }

            return header;
        }

        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(Encoding.UTF8.GetBytes(Name));
            writer.Write(Size);
            // Name and Type must each encode to 4 UTF-8 bytes for the written header to be 12
            // bytes long.
            writer.Write(Encoding.UTF8.GetBytes(Type));
        }

        public string Name { get; set; }

        public int Size { get; set; }

        public string Type { get; set; }

        public const int RIFF_Size = 12;
    }
}
