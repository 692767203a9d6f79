/*
 * Writes multi-byte integers with their bytes reversed from BitConverter's host order, so a
 * little-endian host writes big-endian network order. Only the six integer overloads are
 * overridden, and other Write calls keep BinaryWriter's default encoding.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace QNetwork.Tool
{
    public class CQBinaryWriter : BinaryWriter
    {
        public CQBinaryWriter(Stream stream) : base(stream)
        {

        }
        public override void Write(short value)
        {
            // For example, a little-endian host turns the short 0x0102 into the bytes 02 01, and
            // the reverse writes them as 01 02.
            Byte[] temp = BitConverter.GetBytes(value);
            Array.Reverse(temp);
            base.Write(temp);
        }
        public override void Write(ushort value)
        {
            Byte[] temp = BitConverter.GetBytes(value);
            Array.Reverse(temp);
            base.Write(temp);
        }
        public override void Write(int value)
        {
            Byte[] temp = BitConverter.GetBytes(value);
            Array.Reverse(temp);
            base.Write(temp);
        }
        public override void Write(uint value)
        {
            Byte[] temp = BitConverter.GetBytes(value);
            Array.Reverse(temp);
            base.Write(temp);
        }
        public override void Write(long value)
        {
            Byte[] temp = BitConverter.GetBytes(value);
            Array.Reverse(temp);
            base.Write(temp);
        }
        public override void Write(ulong value)
        {
            Byte[] temp = BitConverter.GetBytes(value);
            Array.Reverse(temp);
            base.Write(temp);
        }
    }
}
