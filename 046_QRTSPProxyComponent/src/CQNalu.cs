/*
 * Plain data holder for one video NAL unit: the codec, three header fields named after the H.264
 * NAL header, the raw bytes and two long positions. Nothing here parses or checks these values.
 */
using QNetwork;

namespace QRTSPProxyComponent
{
    public class CQNalu
    {
        public Codecs Codec
        {
            get;
            set;
        }
        public int Forbidden_bit
        {
            get;
            set;
        }
        public int Nal_reference_idc
        {
            get;
            set;
        }
        public int Nal_unit_type
        {
            get;
            set;
        }
        public byte[] Raw
        {
            get;
            set;
        }
        public long Begin
        {
            get;
            set;
        }
        public long End
        {
            get;
            set;
        }
    }
}
