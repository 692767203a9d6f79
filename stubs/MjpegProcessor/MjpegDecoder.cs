// Stand-in for the third-party MjpegProcessor library (MjpegProcessor.dll, class MjpegDecoder), which
// no package source serves. It has the members the event monitor (009 EventLiveMJPEG) uses: it reads
// a multipart MJPEG stream over HTTP (Basic or Digest login through NetworkCredential) on its own
// thread and raises MyFrameReady with the bytes of each JPEG (SOI FF D8 to EOI FF D9) it finds. Like the
// library, it raises its events on the thread that created it, through that thread's SynchronizationContext
// (on the reader thread where that thread has none).
namespace MjpegProcessor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Threading;

    /// <summary>One JPEG frame of the stream at URL (the URL as it was given to ParseStream).</summary>
    public class MyFrameReadyEventArgs : EventArgs
    {
        public string URL { get; set; }
        public byte[] FrameBuffer { get; set; }
    }

    /// <summary>A failure of the stream: its message and the HTTP status code (-1 without one).</summary>
    public class ErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// Reads one MJPEG stream at a time; ParseStream stops the one before.
    /// </summary>
    public class MjpegDecoder
    {
        #region Variable Definitions

        private readonly object m_Lock = new object();
        private HttpWebRequest m_Request;
        private int m_Session;
        private readonly SynchronizationContext m_Context;

        #endregion

        public event EventHandler<MyFrameReadyEventArgs> MyFrameReady;
        public event EventHandler<ErrorEventArgs> Error;

        public MjpegDecoder()
        {
            m_Context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Starts reading the stream at uri with the account and password.
        /// </summary>
        public void ParseStream(Uri uri, string username, string password)
        {
            StopStream();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Credentials = new NetworkCredential(username, password);
            int session;
            lock (m_Lock)
            {
                m_Request = request;
                session = m_Session;
            }
            new Thread(() => Read(request, uri.OriginalString, session)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops the stream being read; frames of it are no longer raised.
        /// </summary>
        public void StopStream()
        {
            lock (m_Lock)
            {
                m_Session++;
                if (m_Request != null)
                {
                    m_Request.Abort();
                    m_Request = null;
                }
            }
        }

        private bool IsCurrent(int session)
        {
            lock (m_Lock)
            {
                return session == m_Session;
            }
        }

        private void Read(HttpWebRequest request, string url, int session)
        {
            try
            {
                using (WebResponse response = request.GetResponse())
                using (Stream stream = new BufferedStream(response.GetResponseStream()))
                {
                    List<byte> frame = null;
                    int previous = -1;
                    int b;
                    while (IsCurrent(session) && (b = stream.ReadByte()) >= 0)
                    {
                        if (frame == null && previous == 0xFF && b == 0xD8)
                        {
                            frame = new List<byte> { 0xFF };
                        }
                        if (frame != null)
                        {
                            frame.Add((byte)b);
                            if (previous == 0xFF && b == 0xD9 && frame.Count > 2)
                            {
                                MyFrameReadyEventArgs args = new MyFrameReadyEventArgs { URL = url, FrameBuffer = frame.ToArray() };
                                Raise(session, () => MyFrameReady?.Invoke(this, args));
                                frame = null;
                                b = -1;
                            }
                        }
                        previous = b;
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsCurrent(session))
                {
                    HttpWebResponse failed = ex is WebException ? ((WebException)ex).Response as HttpWebResponse : null;
                    ErrorEventArgs args = new ErrorEventArgs { Message = ex.Message, ErrorCode = failed != null ? (int)failed.StatusCode : -1 };
                    Raise(session, () => Error?.Invoke(this, args));
                }
            }
        }

        /// <summary>
        /// Posts raise to the creating thread's context, where it runs only if the stream is still
        /// current; without a context it runs here.
        /// </summary>
        private void Raise(int session, Action raise)
        {
            if (m_Context == null)
            {
                raise();
            }
            else
            {
                m_Context.Post(state => { if (IsCurrent(session)) raise(); }, null);
            }
        }
    }
}
