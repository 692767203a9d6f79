/*
 * Reads H.265 NAL payloads bit by bit and extracts the coded picture width and height from a
 * sequence parameter set. NALBitstream drops emulation-prevention bytes as it fetches each byte.
 * Its fixed-width and Exp-Golomb readers feed ParseSPS, which walks the SPS fields in stream order
 * and skips the ones it does not keep. CQNalData pairs a NAL unit type with a list of raw units
 * and two flags.
 */
using System;
using System.Collections.Generic;

namespace QMediaFile.Tool.H265
{
  public struct vc_params_t
  {
    public int width;
    public int height;
    public int profile;
    public int level;
    public int nal_length_size;

    private void clear()
    {

    }
  }

  public class NALBitstream
  {
    private byte[] m_data;
    private int m_len;
    /// <summary>
    /// Index of the next byte to fetch. m_bits counts the bits left in m_byte, and m_zeros counts
    /// the consecutive zero bytes just read.
    /// </summary>
    private int m_idx;
    private int m_bits;
    private byte m_byte;
    private int m_zeros;

    public NALBitstream()
    { }
    public NALBitstream(byte[] data, int len)
    {
      Init(data, len);
    }

    void Init(byte[] data, int len)
    {
      m_data = data;
      m_len = len;

      m_idx = 0;
      m_bits = 0;
      m_byte = 0;
      m_zeros = 0;
    }

    public byte GetBYTE()
    {
      // Past the end of the data, zero is returned instead of throwing, so any further reads yield
      // zero bits.
      if (m_idx >= m_len) return 0;
      byte b = m_data[m_idx++];
      if (b == 0)
      {
        m_zeros++;
        if (m_idx < m_len && m_zeros == 2 && m_data[m_idx] == 0x03)
        {
          m_idx++;
          m_zeros = 0;
        }
      }
      else m_zeros = 0;
      return b;
    }
    public UInt32 GetBit()
    {
      if (m_bits == 0)
      {
        m_byte = GetBYTE();
        m_bits = 8;
      }
      m_bits--;
      return (UInt32)((m_byte >> m_bits) & 1);
    }
    public UInt32 GetWord(int bits)
    {
      UInt32 u = 0;
      while (bits > 0)
      {
        u <<= 1;
        u |= GetBit();
        bits--;
      }
      return u;
    }
    public UInt32 GetUE()
    {
      int zeros = 0;
      while (m_idx < m_len && GetBit() == 0) zeros++;
      return ((1u << zeros) - 1) + GetWord(zeros);
    }
    public int GetSE()
    {
      UInt32 ue = GetUE();
      bool pos = (ue & 1) == 1;
      // Odd codes become positive: 1 gives 1, 2 gives -1, 3 gives 2.
      int se = ((int)ue + 1) >> 1;
      if (!pos) se = -se;
      return se;
    }
  }
  public class CQNalData
  {
    public CQNalData()
    {
      array_completeness = true;
      reserved = false;
      nalUnits = new List<byte[]>();
    }
    public bool array_completeness { get; set; }

    public bool reserved { get; set; }

    public int nal_unit_type { get; set; }
    public List<byte[]> nalUnits { get; set; }
  }
  public class CQH265Tool
  {

    /// <summary>
    /// Parses an H.265 SPS payload, the bytes after its 2-byte NAL header. Returns false on
    /// invalid fields, but width and height keep their 720x480 defaults or any values already
    /// parsed.
    /// </summary>
    public bool ParseSPS(byte[] data, out int width, out int height)
    {

      width = 720;
      height = 480;

      vc_params_t vc_params;
      int i;
      vc_params = new vc_params_t();

      if (data.Length < 20)
      {
        return false;
      }

      NALBitstream bs = new NALBitstream(data, data.Length);
      // Skips the 4-bit sps_video_parameter_set_id.
      uint temp = bs.GetWord(4);

      int max_sub_layers_minus1 = (int)bs.GetWord(3);
      // Values above 6 are rejected, which also keeps the six-entry flag arrays below within
      // bounds.
      if (max_sub_layers_minus1 > 6)
      {
        return false;
      }
      // Skips sps_temporal_id_nesting_flag, then general_profile_space and general_tier_flag,
      // before reading the 5-bit profile idc.
      temp = bs.GetWord(1);
      temp = bs.GetWord(2);
      temp = bs.GetWord(1);
      vc_params.profile = (int)bs.GetWord(5);
      // Skips the 32 compatibility flags, four one-bit source flags and 44 reserved bits.
      // GetWord(44) overflows its 32-bit result, but only the bits it consumes matter here.
      temp = bs.GetWord(32);
      temp = bs.GetWord(1);
      temp = bs.GetWord(1);
      temp = bs.GetWord(1);
      temp = bs.GetWord(1);
      temp = bs.GetWord(44);
      vc_params.level = (int)bs.GetWord(8);



      byte[] sub_layer_profile_present_flag = new byte[6];
      byte[] sub_layer_level_present_flag = new byte[6];
      for (i = 0; i < max_sub_layers_minus1; i++)
      {
        sub_layer_profile_present_flag[i] = (byte)bs.GetWord(1);
        sub_layer_level_present_flag[i] = (byte)bs.GetWord(1);
      }

      if (max_sub_layers_minus1 > 0)
      {
        // When sub-layers exist, 2-bit reserved fields pad the per-sub-layer flag pairs out to
        // eight entries.
        for (i = max_sub_layers_minus1; i < 8; i++)
        {
          byte reserved_zero_2bits = (byte)bs.GetWord(2);
        }
      }

      for (i = 0; i < max_sub_layers_minus1; i++)
      {
        // Each sub-layer profile that is present takes 88 bits and each sub-layer level takes 8
        // bits, and all of them are skipped.
        if (sub_layer_profile_present_flag[i] == 1)
        {
          temp = bs.GetWord(2);
          temp = bs.GetWord(1);
          temp = bs.GetWord(5);
          temp = bs.GetWord(32);
          temp = bs.GetWord(1);
          temp = bs.GetWord(1);
          temp = bs.GetWord(1);
          temp = bs.GetWord(1);
          temp = bs.GetWord(44);
        }

        if (sub_layer_level_present_flag[i] == 1)
        {
          temp = bs.GetWord(8);
        }
      }
      temp = bs.GetUE();
      uint sps_seq_parameter_set_id = temp;
      if (sps_seq_parameter_set_id > 15)
      {
        return false;
      }
      UInt32 chroma_format_idc = bs.GetUE();
      if (chroma_format_idc > 3)
      {
        return false;
      }

      // separate_colour_plane_flag is present only for 4:4:4 chroma (idc 3).
      if (chroma_format_idc == 3)
      {
        temp = bs.GetWord(1);
      }
      temp = bs.GetUE();
      int val = (int)temp;
      vc_params.width = val;
      width = val;
      temp = bs.GetUE();
      val = (int)temp;
      vc_params.height = val;
      height = val;
      // The conformance window offsets are read and discarded, so the width and height returned
      // are the coded sizes with no cropping applied.
      if (bs.GetWord(1) == 1)
      {
        temp = bs.GetUE();
        temp = bs.GetUE();
        temp = bs.GetUE();
        temp = bs.GetUE();
      }
      UInt32 bit_depth_luma_minus8 = bs.GetUE();
      UInt32 bit_depth_chroma_minus8 = bs.GetUE();
      if (bit_depth_luma_minus8 != bit_depth_chroma_minus8)
      {
        return false;
      }

      return true;
    }
  }
}
