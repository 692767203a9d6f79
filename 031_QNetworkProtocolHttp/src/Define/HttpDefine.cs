/*
 * Two plain data holders: CQHttpListenData pairs a CQHttpRequest with a client Socket, and
 * CQHttpPushPacket pairs a CQContentType with a body held as a byte array.
 */
using System;
using System.Net.Sockets;
namespace QNetwork.Protocol.Http.Define
{
    /// <summary>
    /// 监听资料类
    /// </summary>
    public class CQHttpListenData
    {
        #region Property
        /// <summary>
        /// 請求
        /// </summary>
        public CQHttpRequest Request { get; set; }
        /// <summary>
        /// 連接
        /// </summary>
        public Socket ClientSocket { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// Leaves Request and ClientSocket null until assigned.
        /// </summary>
        public CQHttpListenData()
        {
        }
        public CQHttpListenData(CQHttpRequest request,Socket socket)
        {
            Request = request;
            ClientSocket = socket;
        }
        #endregion
    }
    /// <summary>
    /// Push封包
    /// </summary>
    public class CQHttpPushPacket
    {
        #region Property
        /// <summary>
        /// 类型
        /// </summary>
        public CQContentType Type { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public byte[] Content { get; set; }
        #endregion
        #region Method
        public CQHttpPushPacket()
        {
            // Type starts as a new CQContentType, so it reads text/html until changed, while
            // Content stays null until assigned.
            Type = new CQContentType();            
        }
        #endregion
    }
}
