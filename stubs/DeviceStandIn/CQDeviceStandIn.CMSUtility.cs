// Stand-in CGIs of the cameras, NVRs and IO boxes that 014_CMSUtility talks to: the HTTP
// push-message stream and its triggers, IO and home-automation outputs, the AVX951 IO controller
// (EventMonitor.cgi stream, avx951n.cgi outputs), PTZ commands, snapshots and the System.cgi
// configuration download. Answers come from the request and the State dictionary. Login.cgi is in
// CQDeviceStandIn.PlayBack.cs: State entries HTTP-PUSH=YES and Properties-Option=HttpPushVideo
// give the capabilities the health check and the 90x receiver look for.
namespace DeviceStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public partial class CQDeviceStandIn
    {
        private const string PushBoundary = "pushboundary";
        private readonly List<KeyValuePair<string, Stream>> m_PushStreams = new List<KeyValuePair<string, Stream>>();
        private int m_RegisterId;

        /// <summary>
        /// PushMessageOn / PushVideoOn hold the connection as a multipart stream of text parts (an
        /// "HttpPushVideo=Alive" part every PushAliveSeconds); PushTrigger sends one event block to
        /// the streams of its TokenID (all streams when it has none).
        /// </summary>
        [Cgi("/cgi-bin/user/HttpPushVideo.cgi")]
        private void HttpPushVideo(CQStandInRequest request, Stream stream)
        {
            if (request.Get("action") != "PushTrigger")
            {
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: multipart/x-mixed-replace;boundary=" + PushBoundary + "\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Flush();
                Thread.Sleep(50);
                Hold("HttpPushVideo:" + request.Get("TokenID"), stream, "HttpPushVideo=Alive\r\n");
                return;
            }
            string message = Convert.ToBase64String(Encoding.UTF8.GetBytes(request.Get("Message")));
            long time;
            string fireTime = long.TryParse(request.Get("Time"), out time) ? request.Get("Time")
                : ((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            string block = "HttpPushVideo=Start\r\ndata.title=" + message.Replace('=', '_') + "\r\ndata.msg_body=" + message.Replace('=', '_')
                + "\r\ndata.channel=" + request.Get("Channel", "1") + "\r\ndata.fire_time=" + fireTime
                + "\r\ndata.trigger_type=" + request.Get("Mode", "DI") + "\r\ndata.registerid=" + Interlocked.Increment(ref m_RegisterId) + "\r\n";
            int sent = Push(key => key.StartsWith("HttpPushVideo:") && (request.Get("TokenID") == "" || key == "HttpPushVideo:" + request.Get("TokenID")), block);
            WriteText(stream, "OK\r\nSent=" + sent + "\r\n");
        }

        /// <summary>The AVX951 event stream: login line, the port states, then changes and keep-alives.</summary>
        [Cgi("/cgi-bin/supervisor/EventMonitor.cgi")]
        private void EventMonitor(CQStandInRequest request, Stream stream)
        {
            StringBuilder text = new StringBuilder("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\n\r\nEventMonitor=Login Success\r\n");
            for (int port = 1; port <= 4; port++)
            {
                text.Append("Input.Port" + port + "=" + GetState("Input.Port" + port, "1") + "\r\n");
            }
            text.Append(PortLines("Output.Port"));
            byte[] bytes = Encoding.ASCII.GetBytes(text.ToString());
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
            Hold("EventMonitor", stream, null);
        }

        /// <summary>Sets the AVX951's digital outputs (port1..port4 = on/off) and reports them on the event stream.</summary>
        [Cgi("/avx951n.cgi")]
        private void Avx951n(CQStandInRequest request, Stream stream)
        {
            for (int port = 1; port <= 4; port++)
            {
                if (request.Params.ContainsKey("port" + port))
                {
                    SetState("Output.Port" + port, request.Get("port" + port) == "on" ? "1" : "0");
                }
            }
            Push(key => key == "EventMonitor", PortLines("Output.Port"));
            WriteText(stream, "OK\r\n");
        }

        /// <summary>Alarm outputs of cameras and recorders: IO.Output&lt;ch or number&gt; = value.</summary>
        [Cgi("/cgi-bin/user/IO.cgi")]
        private void IO(CQStandInRequest request, Stream stream)
        {
            SetState("IO.Output" + request.Get("ch", request.Get("number")), request.Get("value"));
            WriteText(stream, "OK\r\n");
        }

        /// <summary>90x home automation: MobileClick 2n-1 turns port n on, 2n turns it off.</summary>
        [Cgi("/cgi-bin/supervisor/HomeAutomatic.cgi")]
        private void HomeAutomatic(CQStandInRequest request, Stream stream)
        {
            int click = int.Parse(request.Get("command").Replace("MobileClick=", ""));
            SetState("HomeAutomatic.Port" + ((click + 1) / 2), click % 2 == 1 ? "on" : "off");
            WriteText(stream, "OK\r\n");
        }

        /// <summary>PTZ command codes: 34 stops, a smaller number goes to that preset.</summary>
        [Cgi("/cgi-bin/user/PTZ.cgi")]
        private void Ptz(CQStandInRequest request, Stream stream)
        {
            string command = request.Get("command");
            SetState(command == "34" ? "PTZ.Stop" : "PTZ.Preset", command);
            WriteText(stream, "OK\r\n");
        }

        /// <summary>One JPEG picture of the stand-in's "camera" (its port and the time drawn on grey).</summary>
        [Cgi("/cgi-bin/user/Snapshot.cgi")]
        private void Snapshot(CQStandInRequest request, Stream stream)
        {
            using (Bitmap bitmap = new Bitmap(160, 120))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (MemoryStream jpeg = new MemoryStream())
            {
                graphics.Clear(Color.Gray);
                graphics.DrawString(Port + " " + DateTime.Now.ToString("HH:mm:ss"), SystemFonts.DefaultFont, Brushes.White, 4, 4);
                bitmap.Save(jpeg, ImageFormat.Jpeg);
                WriteResponse(stream, "200 OK", "image/jpeg", jpeg.ToArray());
            }
        }

        /// <summary>action=download: the configuration file, one "name=value" line per State entry.</summary>
        [Cgi("/cgi-bin/supervisor/System.cgi")]
        private void SystemCgi(CQStandInRequest request, Stream stream)
        {
            StringBuilder config = new StringBuilder("[System]\r\nAccount=" + Account + "\r\nPort=" + Port + "\r\n");
            lock (State)
            {
                foreach (KeyValuePair<string, string> entry in State)
                {
                    config.Append(entry.Key + "=" + entry.Value + "\r\n");
                }
            }
            byte[] body = Encoding.ASCII.GetBytes(config.ToString());
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nExpires: 0\r\nPragma: no-cache\r\nCache-Control: no-cache\r\n"
                + "Content-Type: application/octet-stream\r\nContent-Disposition: attachment; filename=" + request.Get("filename") + "\r\nContent-Length: " + body.Length + "\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        /// <summary>A physical input of the IO box changes: the event stream reports "Input.Port&lt;n&gt;=value".</summary>
        public void SetInput(int port, int value)
        {
            SetState("Input.Port" + port, value.ToString());
            Push(key => key == "EventMonitor", "Input.Port" + port + "=" + value + "\r\n");
        }

        private string PortLines(string prefix)
        {
            return string.Concat(Enumerable.Range(1, 4).Select(port => prefix + port + "=" + GetState(prefix + port, "0") + "\r\n"));
        }

        /// <summary>Keeps a stream open until the stand-in stops or the client goes, with keep-alives.</summary>
        private void Hold(string key, Stream stream, string alive)
        {
            KeyValuePair<string, Stream> entry = new KeyValuePair<string, Stream>(key, stream);
            lock (m_PushStreams)
            {
                m_PushStreams.Add(entry);
            }
            try
            {
                int seconds = int.Parse(GetState("PushAliveSeconds", "5"));
                for (DateTime next = DateTime.Now.AddSeconds(seconds); m_Running; Thread.Sleep(50))
                {
                    if (DateTime.Now >= next)
                    {
                        Send(key, stream, alive ?? "EventMonitor=Alive\r\n");
                        next = DateTime.Now.AddSeconds(seconds);
                    }
                }
            }
            finally
            {
                lock (m_PushStreams)
                {
                    m_PushStreams.Remove(entry);
                }
            }
        }

        /// <summary>Sends text to the held streams whose key matches; returns how many got it.</summary>
        private int Push(Func<string, bool> match, string text)
        {
            List<KeyValuePair<string, Stream>> targets;
            lock (m_PushStreams)
            {
                targets = m_PushStreams.Where(entry => match(entry.Key)).ToList();
            }
            int sent = 0;
            foreach (KeyValuePair<string, Stream> entry in targets)
            {
                try
                {
                    Send(entry.Key, entry.Value, text);
                    sent++;
                }
                catch (IOException)
                {
                    // That client has gone; its Hold loop ends on its next keep-alive.
                }
            }
            return sent;
        }

        /// <summary>
        /// Push messages go as one multipart part: the part header and the body are flushed apart,
        /// as the devices do, so a reader can take each in its own receive.
        /// </summary>
        private static void Send(string key, Stream stream, string text)
        {
            lock (stream)
            {
                byte[] body = Encoding.ASCII.GetBytes(text);
                if (key.StartsWith("HttpPushVideo:"))
                {
                    byte[] head = Encoding.ASCII.GetBytes("--" + PushBoundary + "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Flush();
                    Thread.Sleep(30);
                }
                stream.Write(body, 0, body.Length);
                stream.Flush();
                Thread.Sleep(30);
            }
        }
    }
}
