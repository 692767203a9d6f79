/*
 * Holds the values of one SDP media description in a mutable struct, plus a class that wraps only
 * an RTP map and creates it on construction.
 */
namespace QNetwork.Protocol.SDP
{
    public struct media_data
    {
        public enum types
        {
            none,
            video,
            audio
        };
        
        /// <summary>
        /// Defaults to none, the first enum member, so a freshly made struct's typestr is empty.
        /// </summary>
        public types type;
        

        /// <summary>
        /// Returns "video" or "audio"; for none or any value outside the enum it returns an empty
        /// string, never null.
        /// </summary>
        public string typestr
        {
            get
            {
                string ret ="";
                switch (type)
                {
                    case types.video:
                        {
                            ret = "video";
                            break;
                        }
                    case types.audio:
                        {
                            ret = "audio";
                            break;
                        }
                }

                return ret;
            }
        }
        public int port;
        public double duration;
        public string protocol;
        public int payload;
        public fmtp_data ftmp;
        public rtpmap_data rtpmap;
        public string track;
    }

    public class CQMediaData
    {
        public rtpmap_data RTPmap { get; set; }

        public CQMediaData()
        {
            this.RTPmap = new rtpmap_data();
        }
    }
}
