/*
 * Maps the 40-byte BITMAPINFOHEADER layout to fields and back: FromByte reads each field at its
 * fixed offset, and WriteTo writes them in the same order. A read followed by a write reproduces
 * the 40 bytes as long as biCompression encodes to exactly four bytes.
 */
using System;
using System.Text;
using System.IO;

namespace QMediaFile.Spec
{
    public class CQBITMAPINFOHEADER
    {
        public const int Size = 40;
        public int biSize;//長度
        public UInt32 biWidth;
        public UInt32 biHeight;
        public UInt16 biPlanes;
        public UInt16 biBitCount;
        public String biCompression;//char[4] 
        public UInt32 biSizeImage;
        public Int32 biXPelsPerMeter;
        public Int32 biYPelsPerMeter;
        public UInt32 biClrUsed;
        public UInt32 biClrImportant;

        public static CQBITMAPINFOHEADER FromByte(byte[] data)
        {
            CQBITMAPINFOHEADER bmih = null;
            // Shorter input returns null; only the first 40 bytes are read, whatever value biSize
            // holds.
            if (data.Length >= Size)
            {
                bmih = new CQBITMAPINFOHEADER();
                // Integers pass through BitConverter in host byte order, which matches the
                // little-endian file layout only on little-endian machines.
                bmih.biSize = BitConverter.ToInt32(data, 0);
                bmih.biWidth = BitConverter.ToUInt32(data, 4);
                bmih.biHeight = BitConverter.ToUInt32(data, 8);

                bmih.biPlanes = BitConverter.ToUInt16(data, 12);
                bmih.biBitCount = BitConverter.ToUInt16(data, 14);

                bmih.biCompression = Encoding.UTF8.GetString(data, 16, 4);
                bmih.biSizeImage = BitConverter.ToUInt32(data, 20);

                bmih.biXPelsPerMeter = BitConverter.ToInt32(data, 24);
                bmih.biYPelsPerMeter = BitConverter.ToInt32(data, 28);

                bmih.biClrUsed = BitConverter.ToUInt32(data, 32);
                bmih.biClrImportant = BitConverter.ToUInt32(data, 36);
            }

            return bmih;
        }

        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(this.biSize);
            writer.Write(this.biWidth);
            writer.Write(this.biHeight);

            writer.Write(this.biPlanes);
            writer.Write(this.biBitCount);


            // The code is written back as its UTF-8 bytes, so a string that does not encode to
            // exactly four bytes shifts every later field.
            writer.Write(Encoding.UTF8.GetBytes(this.biCompression));
            writer.Write(this.biSizeImage);

            writer.Write(this.biXPelsPerMeter);
            writer.Write(this.biYPelsPerMeter);

            writer.Write(this.biClrUsed);
            writer.Write(this.biClrImportant);

        }
    }





}
