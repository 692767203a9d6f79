/*
 * A plain holder pairing an IP address string with a 32-bit port number.
 */
using System;

namespace QReocrdDB.Setting
{
    public class CQServerParam
    {
        public string IP { get; set; }
        public Int32 Port { get; set; }
    }
}
