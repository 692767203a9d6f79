/*
 * Reads and writes the twelve-byte header: a four-byte name, a 32-bit size, then a four-byte type;
 * CQRiffReader compares the name with LIST to choose between this header and the shorter chunk
 * header.
 */
using System;
using System.Text;
using System.IO;

namespace QMediaFile.Riff
{
    public class CQRIFF_Header
    {
        public const int RIFF_Size = 12;

        public static CQRIFF_Header FromByte(byte[] data)
        {
            CQRIFF_Header item = null;
            // Fewer than twelve bytes gives null, which CQRiffReader's ParseList treats as a
            // failed read and stops on.
            if (data.Length >= RIFF_Size)
            {
                item = new CQRIFF_Header();
                item.Name = Encoding.UTF8.GetString(data, 0, 4);
                item.Size = BitConverter.ToInt32(data, 4);
                item.Type = Encoding.UTF8.GetString(data, 8, 4);
            }

            return item;
        }

        public string Name { get; set; }
        public int Size { get; set; }
        public string Type { get; set; }

        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(Encoding.UTF8.GetBytes(Name));
            writer.Write(Size);
            writer.Write(Encoding.UTF8.GetBytes(Type));
        }
    }
}
