/*
 * Holds a byte payload to push with its content type; Type starts non-null, while Content starts
 * null.
 */
using System;

namespace QNetwork.Protocol.Http.Define
{
    public class CQHttpPushPacket
    {
        public CQContentType Type { get; set; }
        public Byte[] Content { get; set; }
        public CQHttpPushPacket()
        {
            Type = new CQContentType();
            
        }
    }
}
