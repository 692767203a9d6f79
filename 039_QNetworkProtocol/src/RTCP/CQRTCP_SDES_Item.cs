using System;
namespace QNetwork.Protocol.RTCP
{
    public class CQRTCP_SDES_Item
    {
        /// <summary>
        /// Numbering starts at 1; zero is not a valid item type.
        /// </summary>
        public enum Types
        {
            CNAME = 1,
            NAME = 2,
            EMAIL = 3,
            PHONE = 4,
            LOC = 5,/* geographic user location */
            TOOL = 6,/* name of application or tool */
            NOTE = 7,/* notice about the source */
            PRIV = 8, /* private extensions */
        }
        public Types Type { get; set; }
        /// <summary>
        /// Length is set by the caller and is not checked against Item's actual size.
        /// </summary>
        public int Length { get; set; }
        public string Item { get; set; }
    
        public override string ToString()
        {
            return string.Format("Type:{0} len:{1} Item:{2}",Type,Length,Item);
        }
    }


}
