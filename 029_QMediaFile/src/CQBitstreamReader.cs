/*
 * Reads a byte array as a most-significant-bit-first bitstream and decodes fixed-width fields and
 * unsigned and signed Exp-Golomb codes from it. getBits and both Golomb decoders are built on
 * getBit, which alone moves the shared byte index and bit position, so each read continues where
 * the previous one stopped.
 */
namespace QMediaFile
{
  public class CQBitstreamReader
  {
    private const int CHAR_BIT = 8;
    private byte[] m_ptr;
    private int m_size;
    private int m_posBase;
    /// <summary>
    /// Bit position inside the current byte, counting down from 7 (most significant) to 0.
    /// </summary>
    private int m_posInBase;
    public CQBitstreamReader(byte[] data)
    {
      m_ptr = data;
      this.m_size = data.Length;

      m_posBase = 0;
      m_posInBase = 7;
    }
    public bool getBit()
    {
      bool rtnBit = (m_ptr[m_posBase] & (1 << m_posInBase)) > 0;
      m_posInBase--;

      if (m_posInBase < 0)
      {
        m_posInBase = 7;
        m_posBase++;
        //Implement emulation prevention 3 byte detection
        if (m_posBase >= 2 && m_posBase < m_size)
        {
          // When a byte boundary is crossed after the bytes 00 00, a following 0x03 is skipped as
          // an emulation-prevention byte, so 00 00 03 01 reads as 00 00 01.
          if (m_ptr[m_posBase - 2] == 0x00 && m_ptr[m_posBase - 1] == 0x00 && m_ptr[m_posBase] == 0x03)
          {

            m_posBase++;
          }
        }
      }
      return rtnBit;
    }
    public uint getBits(int num)
    {
      int rtnBits = 0;
      for (int i = 0; i < num; i++)
      {
        if (getBit())
        {
          rtnBits |= (1 << (num - i - 1));
        }
      }
      return (uint)rtnBits;
    }
    private void skipBits(int num)
    {
      m_posBase += num / CHAR_BIT;
      if (m_posInBase > (num % CHAR_BIT))
      {

        m_posInBase -= (num % CHAR_BIT);
      }
      else
      {
        m_posBase++;
        m_posInBase = m_posInBase - (num % CHAR_BIT) + CHAR_BIT;
      }
    }
    public uint getGolombU()
    {
      int leadingZeroBits = -1;
      for (bool b = false; !b; leadingZeroBits++)
      {
        b = getBit();
      }
      if (leadingZeroBits >= 32) {
        return 0;
      }
      // Example: the bits 0 0 1 1 0 give two leading zeros, then getBits(2) = 2, so the result is
      // (1<<2) - 1 + 2 = 5.
      return (uint)((1 << leadingZeroBits) - 1 + (int)getBits(leadingZeroBits));
    }
    public int getGolombS()
    {
      int rtnVal = (int)getGolombU();
      // Odd codes map to positive values and even codes to negative ones: 1, 2, 3, 4 become 1, -1,
      // 2, -2, and 0 stays 0.
      if ((rtnVal & 1) == 1) {
        rtnVal = (rtnVal + 1) >> 1;
      }
      else {
        rtnVal = -(rtnVal >> 1);
      }
      return rtnVal;
    }
  }
}
