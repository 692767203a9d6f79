/*
 * Holds one media sample as its frame bytes in a MemoryStream plus a CQMediaSampleIndex describing
 * it. AddStartCode rewrites a buffer of 4-byte big-endian length-prefixed units, in place, into
 * start-code form. Dispose releases the frame stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace QMediaFile
{
  public class CQMediaSample : IDisposable
  {
    public CQMediaSample()
    {
      Frame = new MemoryStream();
      Index = new CQMediaSampleIndex();
    }
    public MemoryStream Frame { set; get; }
    public CQMediaSampleIndex Index { set; get; }


    public void Dispose()
    {
      // The null check lets Dispose run more than once without error.
      if (Frame != null)
      {
        Frame.Close();
        Frame.Dispose();
        Frame = null;
      }
    }

    public bool IsAddStartCode { set; get; }

    public void AddStartCode(MemoryStream data)
    {
      data.Position = 0;
      try
      {
        List<Int64> datas = new List<Int64>();
        byte[] tempData = new byte[4];

        // The first pass records the offset of each prefix and jumps ahead by its length; for
        // example, 00 00 00 05 followed by five bytes puts the next prefix at offset 9.
        while (data.Length > data.Position)
        {
          datas.Add(data.Position);
          data.Read(tempData, 0, tempData.Length);
          Array.Reverse(tempData);
          int len = BitConverter.ToInt32(tempData, 0);
          try
          {
            if (len < 0)
            {
              Trace.WriteLine("??");
            }
            data.Position = data.Position + len;
          }
          catch (Exception ex)
          {
            Trace.WriteLine(ex.Message);
            Trace.WriteLine(ex.StackTrace);
          }

        }
        byte[] startCode = new byte[4];
        startCode[0] = 0;
        startCode[1] = 0;
        startCode[2] = 0;
        startCode[3] = 1;

        // The second pass overwrites each recorded prefix with 00 00 00 01. Both are four bytes,
        // so the stream length and the unit offsets stay the same.
        foreach (Int64 item in datas)
        {
          data.Position = item;
          data.Write(startCode, 0, startCode.Length);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(ex.StackTrace);
      }

      data.Position = 0;
    }
  }
}
