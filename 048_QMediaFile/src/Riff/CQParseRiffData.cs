/*
 * Records where a tagged span lies in a RIFF stream: its tag, start position and size, printable
 * through ToString.
 */
namespace QMediaFile.Riff
{
    public class CQParseRiffData
    {
        /// <summary>
        /// Values are stored as given and are not checked.
        /// </summary>
        public CQParseRiffData(string tag, long pos, long size)
        {
            Tag = tag;
            Pos = pos;
            Size = size;
        }

        public long Pos { get; set; }
        public long Size { get; set; }
        public string Tag { get; set; }

        public override string ToString()
        {
            return string.Format("Tag:{0}, Pos={1}, Size={2}", Tag, Pos, Size);
        }
    }
}
