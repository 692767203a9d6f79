/*
 * Holds one SDP rtpmap entry: payload type, encoding name, clock rate and channels.
 */
namespace QNetwork.Protocol.SDP
{
    public struct rtpmap_data
    {
        public int payload;
        public string encode;
        public int clock_rate;
        public int channel;
    }
}
