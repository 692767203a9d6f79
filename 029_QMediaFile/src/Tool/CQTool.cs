/*
 * Converts unsigned integers and 64-bit signed integers to byte arrays in big-endian order.
 */
using System;
using System.Text;


namespace QMediaFile.Tool
{
  public class CQTool
  {


    /// <summary>
    /// BitConverter returns bytes in host order, so reversing them on a little-endian host gives
    /// big-endian; for example, 258u becomes 00 00 01 02.
    /// </summary>
    public static byte[] ToBytes(UInt32 data)
    {
      byte[] bytes = BitConverter.GetBytes(data);
      Array.Reverse(bytes);
      return bytes;
    }
    public static byte[] ToBytes(UInt16 data)
    {
      byte[] bytes = BitConverter.GetBytes(data);
      Array.Reverse(bytes);
      return bytes;
    }
    public static byte[] ToBytes(UInt64 data)
    {
      byte[] bytes = BitConverter.GetBytes(data);
      Array.Reverse(bytes);
      return bytes;
    }
    public static byte[] ToBytes(Int64 data)
    {
      byte[] bytes = BitConverter.GetBytes(data);
      Array.Reverse(bytes);
      return bytes;
    }

  }
}
