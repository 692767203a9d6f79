/*
 * Checks that CQMP4GOPBuffer appends each added frame's bytes to Data in order and keeps each
 * frame's byte count in FrameSizes.
 */
using System.Linq;
using QRecordComponent;
using Xunit;

namespace Tests.QRecordComponent
{
    public class CQMP4GOPBufferTests
    {
        [Fact]
        public void FramesOfOneGop_AreAppendedAndTheirSizesKept()
        {
            var gop = new CQMP4GOPBuffer();
            byte[][] frames = { new byte[] { 0, 0, 0, 1, 0x26, 0x01, 0xAF }, new byte[] { 0, 0, 0, 1, 0x02, 0x01, 0xD0, 0x09 } };
            foreach (byte[] bytes in frames)
            {
                var frame = new CQMediaFrameData();
                frame.Write(bytes, 0, bytes.Length);
                gop.AddFrame(frame);
            }

            // 7 and 8 are the full lengths of the two frames, 4-byte start codes counted.
            Assert.Equal(new uint[] { 7, 8 }, gop.FrameSizes);
            Assert.Equal(frames.SelectMany(f => f).ToArray(), gop.Data.ToArray());
        }
    }
}
