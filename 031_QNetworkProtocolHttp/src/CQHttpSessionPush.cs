/*
 * Serves one HTTP push connection on an accepted socket: a background worker checks the request's
 * credentials, answers 400 or 401 on failure or sends the main multipart header on success, then
 * posts a receive whose completion parses and checks each further request the same way. Pushed
 * packets enter through AddPacket. One shared SocketAsyncEventArgs carries every send, so
 * m_IsSendPacket, guarded by m_Lock, marks a send in flight while later packets wait in a
 * first-in-first-out list. The send completion streams any body left in m_Packet, then starts the
 * next queued packet or clears the flag.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using QNetwork.Protocol.Http.Define;
namespace QNetwork.Protocol.Http
{
    /// <summary>
    /// HTTP Push 管理类
    /// </summary>
    public class CQHttpSessionPush : IQHttpSession
    {
        #region Define
        /// <summary>
        /// 连接
        /// </summary>
        private Socket m_Socket;
        /// <summary>
        /// 接收缓冲
        /// </summary>
        private byte[] m_RecvBuf;
        /// <summary>
        /// 发送缓冲
        /// </summary>
        private byte[] m_SendBuf;
        /// <summary>
        /// 结果
        /// </summary>
        private MemoryStream m_Packet;
        /// <summary>
        /// 结束
        /// </summary>
        private bool m_IsEnd;
        /// <summary>
        /// 执行送出的执行绪
        /// </summary>
        private BackgroundWorker m_ThreadProcess;
        /// <summary>
        /// 异步发收控制
        /// </summary>
        protected SocketAsyncEventArgs m_RecvArgs;
        /// <summary>
        /// 异步送出控制
        /// </summary>
        protected SocketAsyncEventArgs m_SendArgs;
        /// <summary>
        /// 等待队列
        /// </summary>
        private List<CQHttpPushPacket> m_WaitPackets;
        /// <summary>
        /// Guards m_IsSendPacket and m_WaitPackets together, so AddPacket's choice between sending
        /// now and queuing cannot interleave with the completion handler's choice between dequeuing
        /// and clearing the flag.
        /// </summary>
        private object m_Lock;
        /// <summary>
        /// 设定发送缓冲到发送
        /// </summary>
        private bool m_IsSendPacket;
        #endregion
        #region Property
        /// <summary>
        /// 请求
        /// </summary>
        public CQHttpRequest Request { get; set; }
        /// <summary>
        /// 应答
        /// </summary>
        public CQHttpResponse Response { get; set; }
        /// <summary>
        /// When null, Process skips every credential check and treats the request as authorized.
        /// </summary>
        public IQHttpAuthorization HttpAuthorization { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="request">对应的请求</param>
        public CQHttpSessionPush(Socket socket, CQHttpRequest request)
        {
            // Open starts this worker, and it runs Process once; later requests are handled from
            // the receive completion, not by the worker.
            m_ThreadProcess = new BackgroundWorker();
            m_ThreadProcess.DoWork += new DoWorkEventHandler(m_ThreadProcess_DoWork);

            m_Packet = new MemoryStream();
            m_Socket = socket;
            m_Socket.UseOnlyOverlappedIO = true;
            Request = request;
            m_Lock = new object();
            m_WaitPackets = new List<CQHttpPushPacket>();
            Response = new CQHttpResponse();
            // Each completed receive of up to 4096 bytes is decoded and passed to Request.Parse as
            // one chunk.
            m_RecvBuf = new byte[4096];
            // 8192 bytes bounds each send: any encoded header must fit in it, and packet bodies go
            // out in slices of at most this size.
            m_SendBuf = new byte[8192];
            m_SendArgs = new SocketAsyncEventArgs();
            m_RecvArgs = new SocketAsyncEventArgs();
            // The full buffers are attached once here; later calls to SetBuffer(offset, count)
            // only move the window over the same arrays.
            m_SendArgs.SetBuffer(m_SendBuf, 0, m_SendBuf.Length);
            m_RecvArgs.SetBuffer(m_RecvBuf, 0, m_RecvBuf.Length);
            //事件设定
            m_SendArgs.Completed += new EventHandler<SocketAsyncEventArgs>(m_SendArgs_Completed);
            m_RecvArgs.Completed += new EventHandler<SocketAsyncEventArgs>(m_RecvArgs_Completed);
        }
        /// <summary>
        /// 开始处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_ThreadProcess_DoWork(object sender, DoWorkEventArgs e)
        {
            Process();
        }
        /// <summary>
        /// 处理动作
        /// </summary>
        protected virtual void Process()
        {
            bool isAuthChecked = false;
            bool checkResult = false;
            try
            {
                // SpinUntil returns after at most 1000 ms even if the earlier reply is still going
                // out, and processing then continues regardless.
                SpinWait.SpinUntil(() => !m_IsSendPacket, 1000); // 等上一个应答送完 (m_SendArgs 一次一个)
                if (HttpAuthorization == null)
                {
                    checkResult = isAuthChecked = true;
                }
                else
                {
                    CQHttpMethodData data;
                    // A null method entry means the URL is not supported, and the request is
                    // answered with 400 instead of being checked for credentials.
                    HttpAuthorization.IsSupportMethod(Request.RawUrl, out data, null); // 是否需要鉴权
                    checkResult = data != null;
                    if (!checkResult)
                    {
                        Set_400(); // 错误的格式?
                    }
                    else
                    {
                        // If the Authorization header is missing, isAuthChecked stays false, and a
                        // 401 with an empty nonce is sent.
                        if (data.Auth == AuthTypes.Basic)
                        {
                            if (Request.Headers.ContainsKey("Authorization"))
                            {
                                CQAuthChecker auth = new CQAuthChecker();
                                auth.Parse(Request.Headers["Authorization"]);

                                // Both the password and the user name must match the configured
                                // entry, for example password "x" with the right account still
                                // fails on a wrong user name.
                                isAuthChecked = (data.Password == auth.Password) && (data.Account == auth.UserName); // 密码身分比对
                            }
                            if (!isAuthChecked)
                            {
                                Set_401("Server", "", data.Auth);  // 送出验证错误讯息
                            }
                        }
                        else if (data.Auth == AuthTypes.Digest)
                        {
                            string nonce = "";
                            // The same nonce is used to check the client's reply and to issue a
                            // new 401 challenge, so a client that fails is told which nonce to
                            // answer.
                            HttpAuthorization.GetNonce(out nonce);

                            if (Request.Headers.ContainsKey("Authorization"))
                            {
                                CQAuthChecker auth = new CQAuthChecker();
                                auth.Parse(Request.Headers["Authorization"]);

                                isAuthChecked = (nonce == auth.Nonce) && (data.Account == auth.UserName);

                                // The expected response is computed only after the nonce and user
                                // name match; it uses this request's method and the stored
                                // password, then it is compared with the response the client sent.
                                if (isAuthChecked)
                                {
                                    auth.Method = Request.Method;
                                    auth.Password = data.Password;
                                    isAuthChecked = auth.BuildResponse() == auth.Response; // 密码身分比对
                                }
                            }
                            if (!isAuthChecked)
                            {
                                Set_401("Server", nonce, data.Auth);  // 送出验证错误讯息
                            }
                        }
                        else
                        {
                            // Auth types other than Basic and Digest pass without any credential
                            // check.
                            isAuthChecked = true;
                        }
                    }
                }
                // After 400 or 401 no 200 header is sent, but the receive below is still posted,
                // so the client can retry on the same connection.
                if (checkResult)
                {
                    if (isAuthChecked)
                    {
                        Set_200();
                    }
                }
                // ReceiveAsync returns false when it finished synchronously, and in that case
                // Completed is not raised, so the handler is called directly.
                if (!m_Socket.ReceiveAsync(m_RecvArgs))
                {
                    m_RecvArgs_Completed(m_Socket, m_RecvArgs); // 已同步完成
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// 成功的读取标头讯息
        /// </summary>
        public void Set_200()
        {
            // The flag is raised under the lock before the send buffer is touched, so a concurrent
            // AddPacket queues its packet instead of overwriting the buffer.
            Monitor.Enter(m_Lock);
            m_IsSendPacket = true; // 标头发送中, AddPacket 排队 (先于写入发送缓冲)
            Monitor.Exit(m_Lock);
            Response.Set_200();
            string buf;
            Response.BuildMultiHeader_Main(out buf);
            Trace.WriteLine("QLPRRecv " + buf);
            Array.Clear(m_SendBuf, 0, m_SendBuf.Length);
            int size = Encoding.UTF8.GetBytes(buf, 0, buf.Length, m_SendBuf, 0);

            // Only the first size bytes are sent. m_Packet is not reset here, so after this header
            // the completion handler goes on to queued packets.
            m_SendArgs.SetBuffer(0, size);
            if (!m_Socket.SendAsync(m_SendArgs))
            {
                m_SendArgs_Completed(m_Socket, m_SendArgs); // 已同步完成
            }
        }
        /// <summary>
        /// 错误的请求
        /// </summary>
        public void Set_400()
        {
            // Emptying m_Packet makes the completion handler find no body after the error header
            // and move straight to the queue.
            m_Packet.SetLength(0);
            Response.Code = 400;
            Response.Message = "Bad Request";
            Response.ConentLength = 0;
            SendResponse();
        }
        /// <summary>
        /// 验证失败
        /// </summary>
        public void Set_401(string realm,string nonce,AuthTypes auth)
        {
            m_Packet.SetLength(0);
            Response.Code = 401;
            Response.Message = "Unauthorized";
            Response.ConentLength = 0;
            Response.Realm = realm;
            // Only a Digest challenge carries a nonce; a Basic challenge clears any nonce left
            // from an earlier reply.
            if (auth == AuthTypes.Digest)
            {
                Response.Nonce = nonce;
            }
            else
            {
                Response.Nonce = "";
            }
            Response.Type = auth;
            SendResponse();
        }
        /// <summary>
        /// 送出应答
        /// </summary>
        private void SendResponse()
        {
            Monitor.Enter(m_Lock);
            m_IsSendPacket = true; // 应答发送中
            Monitor.Exit(m_Lock);
            string buf="";
            // With m_Packet emptied by the caller, Position 0 equals Length 0, so no body bytes
            // follow this header.
            m_Packet.Position = 0;
            Response.BuildHeader(out buf,false);
            Array.Clear(m_SendBuf, 0, m_SendBuf.Length);
            int size = Encoding.UTF8.GetBytes(buf, 0, buf.Length, m_SendBuf, 0);

            m_SendArgs.SetBuffer(0, size);
            if (!m_Socket.SendAsync(m_SendArgs))
            {
                m_SendArgs_Completed(m_Socket, m_SendArgs); // 已同步完成
            }
        }
        /// <summary>
        /// 接收的动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_RecvArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            // Zero bytes transferred means the peer closed the connection; no further receive is
            // posted, so the request loop ends here.
            if ((e.SocketError != SocketError.Success) || (e.BytesTransferred <= 0))
            {
                m_IsEnd = true;
                return;
            }
            // 在此处理: the worker that posted this receive may still count as busy
            string result = Encoding.UTF8.GetString(m_RecvBuf, 0, e.BytesTransferred);
            Request.Parse(result);
            // Process checks the newly parsed request and posts the next receive, so each
            // completion keeps the read loop going; on a synchronous completion the chain runs on
            // this same thread.
            Process();
        }
        /// <summary>
        /// 送出的动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_SendArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success)
            {
                // Remaining bytes come from a packet body longer than the space SendPacket left
                // after its header, for example a 10000-byte body after a 200-byte header sends
                // 7992 body bytes first, leaving 2008 for this step.
                if (m_Packet.Length > m_Packet.Position)
                {
                    Array.Clear(m_SendBuf, 0, m_SendBuf.Length);
                    // Reads at most 8192 bytes; the completion of this send comes back here until
                    // Position reaches Length.
                    int size = m_Packet.Read(m_SendBuf,0,m_SendBuf.Length);
                    m_SendArgs.SetBuffer(0, size);
                    if (!m_Socket.SendAsync(m_SendArgs))
                    {
                        m_SendArgs_Completed(sender, e); // 已同步完成
                    }
                }
                else
                {
                    // 结束
                    try
                    {
                        Monitor.Enter(m_Lock);
                        // Packets leave in the order AddPacket queued them. Monitor is reentrant,
                        // so SendPacket's synchronous completion can enter this lock again on the
                        // same thread.
                        if (m_WaitPackets.Count > 0)
                        {
                            // 有封包,继续送出
                            CQHttpPushPacket packet = m_WaitPackets[0];
                            m_WaitPackets.RemoveAt(0);
                            SendPacket(packet);
                        }
                        else
                        {
                            //没有额外的封包
                            m_IsSendPacket = false;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(m_Lock); // SendPacket 出错也释放
                    }
                }
            }
            else
            {
                m_IsEnd = true;
            }
        }
        /// <summary>
        /// 送出资讯
        /// </summary>
        /// <param name="data"></param>
        public void AddPacket(CQHttpPushPacket data)
        {
            try
            {
                Monitor.Enter(m_Lock);
                // m_IsSendPacket is true from any header or packet send until a completion finds
                // the queue empty; while it is true, packets wait their turn.
                if (!m_IsSendPacket)
                {
                    SendPacket(data);
                }
                else
                {
                    m_WaitPackets.Add(data);
                }
            }
            catch(Exception ex)
            {
                // Failures inside SendPacket are only traced; the caller is not told the packet
                // was not sent.
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Monitor.Exit(m_Lock);
            }
        }
        /// <summary>
        /// 送出封包动作
        /// </summary>
        /// <param name="data"></param>
        private void SendPacket(CQHttpPushPacket data)
        {
            // Both callers hold m_Lock here, so the flag is raised inside the same critical
            // section that decided to send.
            m_IsSendPacket = true; // 设定状态为发送中....
            // 暂时不考虑大档发送,只被送出单一封包
            m_Packet.SetLength(0);
            m_Packet.Write(data.Content,0,data.Content.Length);
            m_Packet.Position = 0;
            // The part header states the full body length even when only part of the body fits
            // into the first send.
            Response.ConentLength = m_Packet.Length;
            Response.ContentType.Copy(data.Type);
            string header;
            Response.BuildMultiHeader_Part(out header);

            Array.Clear(m_SendBuf, 0, m_SendBuf.Length);
            int size = Encoding.UTF8.GetBytes(header, 0, header.Length, m_SendBuf, 0);
            // remine is the space left after the header, for example 8192 − 200 = 7992 body bytes
            // in the first send.
            long remine = m_SendBuf.Length - size;
            // When the header fills the buffer exactly, the whole body follows through the
            // completion handler.
            if (remine > 0)
            {
                // 剩余
                int runsize = m_Packet.Read(m_SendBuf, size, (int)remine);
                size += runsize;
            }
            m_SendArgs.SetBuffer(0, size);
            if (!m_Socket.SendAsync(m_SendArgs))
            {
                m_SendArgs_Completed(m_Socket, m_SendArgs); // 已同步完成
            }
        }
        /// <summary>
        /// 断线
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            bool returnValue = true;
            // Each field is nulled after release, so a second Close skips what it already freed;
            // IsEnd is not changed here.
            if (m_Socket != null)
            {
                m_Socket.Close();
                m_Socket = null;
            }
            if (m_SendArgs != null)
            {
                m_SendArgs.Dispose();
                m_SendArgs = null;
            }
            if (m_RecvArgs != null)
            {
                m_RecvArgs.Dispose();
                m_RecvArgs = null;
            }
            // Queued packets are dropped, not sent.
            if (m_WaitPackets.Count > 0)
            {
                m_WaitPackets.Clear();
            }
            if (m_Packet!=null)
            {
                m_Packet.Close();
                m_Packet.Dispose();
                m_Packet = null;
            }
            return returnValue;
        }
        /// <summary>
        /// 开始传输
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            bool returnValue = true;
            // A second Open while the worker is still running does nothing; Open reports true in
            // every case.
            if (!m_ThreadProcess.IsBusy)
            {
                m_ThreadProcess.RunWorkerAsync();
            }
            return returnValue;
        }
        /// <summary>
        /// 是否结束
        /// </summary>
        /// <returns></returns>
        public bool IsEnd()
        {
            return m_IsEnd;
        }
        /// <summary>
        /// 取得远端的地址
        /// </summary>
        /// <returns></returns>
        public System.Net.IPEndPoint RemoteEnd()
        {
            System.Net.IPEndPoint remoteEnd = null;
            if (m_Socket != null)
            {
                // The as cast gives null when the endpoint is not an IPEndPoint, and the method
                // also returns null after Close has released the socket.
                remoteEnd = m_Socket.RemoteEndPoint as System.Net.IPEndPoint;
            }
            return remoteEnd;
        }
        #endregion
    }
}
