/*
 * Checks that CQRiffReader walks a RIFF tree built in memory, odd-sized chunks and their pad bytes
 * included, and that the stream formats read from it decode. Walker reaches the reader's protected
 * ParseList and m_Reader: it sets the stream position and lets ParseList list the entries up to a
 * limit, and it reads an entry's bytes from its Pos and Size. The tests write a temporary file and
 * walk its top level from just past the RIFF form type, then step into the lists that walk
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using QMediaFile.Riff;
using QMediaFile.Spec;
using Xunit;

namespace Tests.QMediaFile
{
    public class RiffTests
    {
        /// <summary>
        /// CQRiffReader's own walk (ParseList) from a position, and the bytes of an entry.
        /// </summary>
        private class Walker : CQRiffReader
        {
            public bool Walk(long from, long max, out List<CQParseRiffData> map)
            {
                // ParseList starts at the current stream position, so it is set first; max is the
                // position where the walk stops.
                m_Reader.BaseStream.Position = from;
                return ParseList(max, out map);
            }

            public bool Walk(CQParseRiffData list, out List<CQParseRiffData> map)
            {
                // The end is Pos + Size - 4: for a list whose Size counts its 4-byte type and
                // whose Pos is just past that type, this is where its data ends.
                return Walk(list.Pos, list.Pos + list.Size - 4, out map);
            }

            public byte[] Read(CQParseRiffData item)
            {
                m_Reader.BaseStream.Position = item.Pos;
                // Reads Size bytes from Pos; for the strf chunks used here that is the format
                // structure itself.
                return m_Reader.ReadBytes((int)item.Size);
            }
        }

        private static byte[] Cat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>
        /// A RIFF chunk: id, little-endian size, data and a pad byte after odd-sized data.
        /// </summary>
        private static byte[] Chunk(string id, byte[] data)
        {
            // The size field counts only the data; data.Length % 2 adds one zero byte after odd
            // data, so the 3-byte JUNK chunk takes 8 + 3 + 1 = 12 bytes.
            return Cat(Encoding.ASCII.GetBytes(id), BitConverter.GetBytes(data.Length), data, new byte[data.Length % 2]);
        }

        private static byte[] List(string id, string type, params byte[][] items)
        {
            // A list is a chunk whose data starts with the 4-byte list type, so its size counts
            // the type plus all items.
            return Chunk(id, Cat(Encoding.ASCII.GetBytes(type), Cat(items)));
        }

        private static byte[] Avi()
        {
            var bih = new MemoryStream();
            var w = new BinaryWriter(bih);
            // 40-byte BITMAPINFOHEADER: size, 352x288, one plane, 24 bits, the compression tag,
            // image size 352 * 288 * 3 = 304128, then 16 zero bytes for the remaining four fields.
            w.Write(40); w.Write(352); w.Write(288); w.Write((short)1); w.Write((short)24);
            w.Write(Encoding.ASCII.GetBytes("H264")); w.Write(352 * 288 * 3); w.Write(new byte[16]);
            var wfx = new MemoryStream();
            w = new BinaryWriter(wfx);
            // 18-byte WAVEFORMATEX: format tag 1 (PCM), mono, 8000 samples and 16000 bytes per
            // second, 2-byte blocks, 16 bits, no extra bytes.
            w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16); w.Write((short)0);

            // JUNK (3 bytes) and 00dc (5 bytes) are the odd-sized chunks, so each is followed by a
            // pad byte before the next header.
            return List("RIFF", "AVI ",
                List("LIST", "hdrl", Chunk("avih", new byte[56]),
                    List("LIST", "strl", Chunk("strh", new byte[56]), Chunk("strf", bih.ToArray())),
                    List("LIST", "strl", Chunk("strh", new byte[56]), Chunk("strf", wfx.ToArray()))),
                Chunk("JUNK", new byte[3]),
                List("LIST", "movi", Chunk("00dc", new byte[5]), Chunk("01wb", new byte[4])),
                Chunk("idx1", new byte[32]));
        }

        private static string Tags(List<CQParseRiffData> map)
        {
            return string.Join(",", map.Select(m => m.Tag));
        }

        [Fact]
        public void WalksAnAviFile_WithOddSizedChunks_AndReadsItsStreamFormats()
        {
            string name = Path.GetTempFileName();
            byte[] avi = Avi();
            File.WriteAllBytes(name, avi);
            var reader = new Walker();
            reader.Open(name);
            try
            {
                // 12 skips RIFF, its size and the AVI form type; lists appear in the map under
                // their list type (hdrl, movi), not LIST.
                Assert.True(reader.Walk(12, avi.Length, out var top));
                Assert.Equal("hdrl,JUNK,movi,idx1", Tags(top));
                Assert.True(reader.Walk(top[2], out var movi));
                Assert.Equal("00dc,01wb", Tags(movi));
                Assert.True(reader.Walk(top[0], out var hdrl));
                Assert.Equal("avih,strl,strl", Tags(hdrl));

                // hdrl[1] and hdrl[2] are the two strl lists, video then audio, and index 1 inside
                // each is its strf chunk.
                reader.Walk(hdrl[1], out var video);
                CQBITMAPINFOHEADER bih = CQBITMAPINFOHEADER.FromByte(reader.Read(video[1]));
                Assert.Equal((352u, 288u, (ushort)24, "H264"), (bih.biWidth, bih.biHeight, bih.biBitCount, bih.biCompression));
                reader.Walk(hdrl[2], out var audio);
                CQWAVEFORMATEX wfx = CQWAVEFORMATEX.FromByte(reader.Read(audio[1]));
                Assert.Equal((1, 1, 8000u, 16000u, 2, 16), (wfx.wFormatTag, wfx.nChannels, wfx.nSamplesPerSec, wfx.nAvgBytesPerSec, wfx.nBlockAlign, wfx.wBitsPerSample));
            }
            finally
            {
                reader.Close();
                File.Delete(name);
            }
        }

        [Fact]
        public void AFileThatEndsInsideAChunk_ReturnsFalse()
        {
            string name = Path.GetTempFileName();
            byte[] avi = Avi();
            // ASCII decoding gives one char per byte, so the string index of movi is its byte
            // offset.
            int movi = Encoding.ASCII.GetString(avi).IndexOf("movi");
            // Cuts the file 10 bytes after the start of the movi type: past the 00dc id and two
            // bytes into its size field.
            File.WriteAllBytes(name, avi.Take(movi + 10).ToArray());
            var reader = new Walker();
            reader.Open(name);
            try
            {
                // The limit is still the full length, so the walk reaches the end of the file
                // first; it returns false but keeps the entries it listed, movi included.
                Assert.False(reader.Walk(12, avi.Length, out var top));
                Assert.Equal("hdrl,JUNK,movi", Tags(top));
            }
            finally
            {
                reader.Close();
                File.Delete(name);
            }
        }
    }
}
