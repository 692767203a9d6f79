/*
 * Sends one HTTP/1.0 GET with Basic authorization over an asynchronous TCP socket and passes the
 * reply text to listeners as it arrives. Open(url) parses the address with CQUri. Open() then
 * builds the socket and three SocketAsyncEventArgs and starts a chain: connect, then
 * ProcessConnect sends the request, then ProcessSend starts receiving, then ProcessRecv raises
 * OnOutputString for each chunk and re-arms itself until a failed or zero-byte receive. Every step
 * reports through UpdateState, which raises OnStateChanged on a change and stamps the time that
 * IsHealthy checks. Close and ProcessRecv share m_RecvArgsLock so the receive args are not torn
 * down during a completion.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace CMS.Utility
{
    public class AsyncSocket_Http
    {
        /// <summary>
        /// Held by ProcessRecv and Close. Monitor is re-entrant, so when a receive completes
        /// synchronously, the recursive ProcessRecv call re-enters the lock on the same thread.
        /// </summary>
        Object m_RecvArgsLock = new Object();
        Socket m_Socket;
        CQUri m_Uri;
        SocketAsyncEventArgs m_RecvArgs;
        SocketAsyncEventArgs m_SendArgs;
        SocketAsyncEventArgs m_ConnectArgs;
        byte[] m_RecvBuf;
        byte[] m_SendBuf;

        /// <summary>
        /// Caller-owned tag; nothing in this class reads or writes it.
        /// </summary>
        public object Param { get; set; }
     
        public delegate void OutputStringDelegate(AsyncSocket_Http sender, String data);
        public delegate void StateChangedDelegate(AsyncSocket_Http sender);

        public enum States
        {
            Close,
            Open,
            Connect,
            SendHttp,
            Recv,
            Error,
        }

        public event OutputStringDelegate OnOutputString;
        public event StateChangedDelegate OnStateChanged;

        States m_State;

        public States State { get { return m_State; } }

        /// <summary>
        /// Refreshed on every UpdateState call, even when the state is unchanged; successful
        /// receives do not refresh it.
        /// </summary>
        DateTime m_LastSocketTime;

        public bool Open(String url)
        {
            bool result = true;

            // Tears down any previous socket first; this raises OnStateChanged with Close if the
            // state was different.
            Close();
            m_Uri = new CQUri(url);
            result = Open( );

            return result;
        }

        /// <summary>
        /// Connects to the address stored by the last Open(url) call.
        /// </summary>
        public bool Open()
        {
            bool result = true;

            try
            {
                UpdateState(States.Open);
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_RecvArgs = new SocketAsyncEventArgs();
                // Each 8192-byte buffer is bound once to its args, so the request that
                // ProcessConnect builds must fit in 8192 bytes.
                m_RecvBuf = new byte[8192];
                m_RecvArgs.SetBuffer(m_RecvBuf, 0, m_RecvBuf.Length);
                m_RecvArgs.Completed += new EventHandler<SocketAsyncEventArgs>(m_RecvArgs_Completed);
                m_SendArgs = new SocketAsyncEventArgs();
                m_SendBuf = new byte[8192];
                m_SendArgs.SetBuffer(m_SendBuf, 0, m_SendBuf.Length);
                m_SendArgs.Completed += new EventHandler<SocketAsyncEventArgs>(m_SendArgs_Completed);
                m_ConnectArgs = new SocketAsyncEventArgs();

                IPAddress ipAddress;
                // A literal address is used as given; otherwise the first address from DNS is
                // taken.
                if(!IPAddress.TryParse(m_Uri.Host, out ipAddress))
                    ipAddress = Dns.GetHostEntry(m_Uri.Host).AddressList[0];
                m_ConnectArgs.RemoteEndPoint = new IPEndPoint(ipAddress, m_Uri.Port);

                Debug.WriteLine(ipAddress);

                m_ConnectArgs.Completed += new EventHandler<SocketAsyncEventArgs>(m_ConnectArgs_Completed);
                UpdateState(States.Connect);
                // ConnectAsync returns false when it finished synchronously; Completed is then not
                // raised and the result must be handled here. Send and receive use the same
                // pattern.
                if (!m_Socket.ConnectAsync(m_ConnectArgs))
                {
                    ProcessConnect();
                }
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.Message);
                Trace.WriteLine(x.StackTrace);
                result = false;
                UpdateState(States.Error);
            }
            finally
            {

            }
            return result;
        }

        /// <summary>
        /// OnStateChanged fires only on a real change and runs on the calling thread, which is
        /// often an I/O completion thread.
        /// </summary>
        void UpdateState(States state)
        {
            m_LastSocketTime = DateTime.Now;
            if (m_State != state)
            {
                m_State = state;
                if (OnStateChanged != null)
                {
                    OnStateChanged(this);
                }
            }
        }

        /// <summary>
        /// True when the last state update is younger than data. For example, with data of 10 s and
        /// the last update 12 s ago, the result is false.
        /// </summary>
        public bool IsHealthy(TimeSpan data)
        {
            bool result = false;
            if (DateTime.Now - m_LastSocketTime < data)
            {
                result = true;
            }
            return result;
        }

        void m_SendArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            ProcessSend();
        }

        void m_RecvArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            // Failures and zero-byte completions go to ProcessRecv as well, which sets Error.
            ProcessRecv();
        }

        void m_ConnectArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            ProcessConnect();
        }

        void ProcessRecv()
        {
            Monitor.Enter(m_RecvArgsLock);
            if (m_RecvArgs != null)
            {
                if (m_RecvArgs.SocketError == SocketError.Success && m_RecvArgs.BytesTransferred > 0)
                {
                    // Listeners get the raw reply, headers included, in chunks of up to 8192
                    // bytes.
                    if (OnOutputString != null)
                    {
                        OnOutputString(this, Encoding.UTF8.GetString(m_RecvBuf, 0, m_RecvArgs.BytesTransferred));
                    }
                    Array.Clear(m_RecvBuf, 0, m_RecvBuf.Length);
                    // Re-arms the receive with the same args and buffer; a synchronous completion
                    // recurses while still holding the lock.
                    bool willRaiseEvent = m_Socket.ReceiveAsync(m_RecvArgs);
                    if (!willRaiseEvent)
                    {
                        ProcessRecv();
                    }
                }
                else
                {
                    UpdateState(States.Error);
                }
            }
            Monitor.Exit(m_RecvArgsLock);
        }

        void ProcessSend()
        {
            if (m_SendArgs.SocketError == SocketError.Success)
            {
                // Once the request is out, the reply is read with m_RecvArgs, whose buffer window
                // set in Open spans all 8192 bytes.
                bool willRaiseEvent = m_Socket.ReceiveAsync(m_RecvArgs);
                if (!willRaiseEvent)
                {
                    ProcessRecv();
                }
            }
            else
            {
                UpdateState(States.Error);
            }
        }

        void ProcessConnect()
        {
            // m_ConnectArgs is null if Close ran first, and that case is handled like a failed
            // connect.
            if (m_ConnectArgs != null && m_ConnectArgs.SocketError == SocketError.Success)
            {
                UpdateState(States.SendHttp);

                StringBuilder httpSB = new StringBuilder();
                // AppendLine ends each line with Environment.NewLine. With HTTP/1.0 the server
                // closes after replying, which ends the receive loop with a zero-byte read.
                httpSB.AppendLine(String.Format("GET {0} HTTP/1.0", m_Uri.LocalPath));
                // UserInfo is the user:password text from the URL. For example, "user:pw" is sent
                // as "dXNlcjpwdw==".
                String authBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(m_Uri.UserInfo));
                httpSB.AppendLine("Authorization: Basic " + authBase64);
                httpSB.AppendLine();
                byte[] sendBytes = Encoding.UTF8.GetBytes(httpSB.ToString());
                Array.Clear(m_SendBuf, 0, m_SendBuf.Length);
                Array.Copy(sendBytes, m_SendBuf, sendBytes.Length);
                // Narrows the send window to the request length, keeping the same bound buffer.
                m_SendArgs.SetBuffer(0, sendBytes.Length);
                bool willRaiseEvent = m_Socket.SendAsync(m_SendArgs);
                if (!willRaiseEvent)
                {
                    ProcessSend();
                }
            }
            else
            {
                UpdateState(States.Error);
            }
        }

        public bool Close()
        {
            bool result = true;

            // Listeners are told about Close before the socket is shut down.
            UpdateState(States.Close);
            Monitor.Enter(m_RecvArgsLock);
            if (m_Socket != null)
            {
                try
                {
                    // Shutdown throws on a socket that never connected; the exception is logged
                    // and teardown continues.
                    m_Socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                m_Socket.Close();
                m_Socket = null;
            }

            // Disposing and nulling under the lock lets a late ProcessRecv find null and do
            // nothing.
            if (m_RecvArgs != null)
            {
                m_RecvArgs.Dispose();
                m_RecvArgs = null;
            }

            if (m_ConnectArgs != null)
            {
                m_ConnectArgs.Dispose();
                m_ConnectArgs = null;
            }

            if (m_SendArgs != null)
            {
                m_SendArgs.Dispose();
                m_SendArgs = null;
            }

            Monitor.Exit(m_RecvArgsLock);

            // Always returns true.
            return result;
        }
    }

}
