/*
 * Pairs one received HTTP request with the client socket it arrived on, plus an optional raw byte
 * buffer.
 */
using System.Net.Sockets;

namespace QNetwork.Protocol.Http.Define
{
   public class CQHttpListenData
    {
        public CQHttpListenData(){}
        public CQHttpListenData(CQHttpRequest request, Socket socket)
        {
            Request = request;
            ClientSocket = socket;
        }
        public CQHttpRequest Request { get; set; }
        public Socket ClientSocket { get; set; }
        public byte[] Raw { get; set; }
    }
}
