// Stand-in CGIs of the cameras the event monitor (009/010) drives: Serial.cgi (PTZ commands written
// to the camera's serial port, with their checksum checked), PTZ.cgi in its location/limit/preset
// form, Preset.cgi (the preset list), Config.cgi (stream settings) and Video.cgi as an MJPEG stream
// whose frame rate is the one Config.cgi set. Answers come from the request and the State dictionary.
namespace DeviceStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public partial class CQDeviceStandIn
    {
        private const string VideoBoundary = "videoboundary";
        private static readonly string[] m_PTZLimits = { "PanLLimit", "PanRLimit", "TiltULimit", "TiltDLimit", "ZoomWLimit", "ZoomTLimit" };

        /// <summary>
        /// Serial.cgi action=write: data is the command's hex bytes. A ten-byte command carries in its
        /// eighth byte the sum of bytes two to seven (low byte); one that does not is refused. The
        /// accepted command and its instruct are kept in State (Serial.data, Serial.instruct).
        /// </summary>
        [Cgi("/cgi-bin/user/Serial.cgi")]
        private void EventMonitorSerial(CQStandInRequest request, Stream stream)
        {
            string data = request.Get("data").Trim();
            byte[] bytes;
            try
            {
                bytes = data.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(b => byte.Parse(b, NumberStyles.HexNumber)).ToArray();
            }
            catch (FormatException)
            {
                bytes = new byte[0];
            }
            if (request.Get("action") != "write" || bytes.Length == 0)
            {
                WriteText(stream, "-1\nNo command\n");
                return;
            }
            if (bytes.Length == 10 && bytes[7] != (byte)bytes.Skip(1).Take(6).Sum(b => b))
            {
                WriteText(stream, "-1\nChecksum error\n");
                return;
            }
            SetState("Serial.data", data);
            SetState("Serial.instruct", request.Get("instruct"));
            WriteText(stream, "0\nOK\n");
        }

        /// <summary>
        /// PTZ.cgi with info or preset_name: action=set moves to LocationP/T/Z, action=query
        /// answers info=ptz_limit or info=location from State (PTZ.&lt;name&gt;), action=goto turns
        /// to a preset of Preset.cgi's list (PTZ.Preset).
        /// </summary>
        [Cgi("/cgi-bin/user/PTZ.cgi", "info")]
        [Cgi("/cgi-bin/user/PTZ.cgi", "preset_name")]
        private void EventMonitorPtz(CQStandInRequest request, Stream stream)
        {
            StringBuilder reply = new StringBuilder("0\nOK\n");
            switch (request.Get("action"))
            {
                case "set":
                    foreach (string name in new[] { "LocationP", "LocationT", "LocationZ" }.Where(n => request.Params.ContainsKey(n)))
                    {
                        SetState("PTZ." + name, request.Get(name));
                    }
                    break;
                case "query":
                    string[] names = request.Get("info") == "ptz_limit" ? m_PTZLimits : new[] { "LocationP", "LocationT", "LocationZ" };
                    foreach (string name in names.Where(n => GetState("PTZ." + n, null) != null))
                    {
                        reply.Append(name + "=" + GetState("PTZ." + name, null) + "\n");
                    }
                    break;
                case "goto":
                    if (!PresetList().Contains(request.Get("preset_name")))
                    {
                        WriteText(stream, "-1\nNo such preset\n");
                        return;
                    }
                    SetState("PTZ.Preset", request.Get("preset_name"));
                    break;
                default:
                    WriteText(stream, "-1\nUnknown action\n");
                    return;
            }
            WriteText(stream, reply.ToString());
        }

        /// <summary>
        /// Preset.cgi: action=list answers "Preset=a,b,..."; join adds name, del removes number no
        /// (from 1). The list is State["Preset.List"].
        /// </summary>
        [Cgi("/cgi-bin/supervisor/Preset.cgi")]
        private void EventMonitorPreset(CQStandInRequest request, Stream stream)
        {
            List<string> presets = PresetList();
            int no;
            switch (request.Get("action"))
            {
                case "list":
                    break;
                case "join":
                    presets.Add(request.Get("name"));
                    break;
                case "del":
                    if (!int.TryParse(request.Get("no"), out no) || no < 1 || no > presets.Count)
                    {
                        WriteText(stream, "-1\nNo such preset\n");
                        return;
                    }
                    presets.RemoveAt(no - 1);
                    break;
                default:
                    WriteText(stream, "-1\nUnknown action\n");
                    return;
            }
            SetState("Preset.List", string.Join(",", presets));
            WriteText(stream, "0\nOK\nPreset=" + string.Join(",", presets) + "\n");
        }

        private List<string> PresetList()
        {
            return GetState("Preset.List", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Config.cgi action=set: every other parameter (e.g. Video.I0.Jpeg.VGA.Framerate=15) is
        /// kept in State under its own name.
        /// </summary>
        [Cgi("/cgi-bin/user/Config.cgi")]
        private void EventMonitorConfig(CQStandInRequest request, Stream stream)
        {
            if (request.Get("action") != "set")
            {
                WriteText(stream, "-1\nUnknown action\n");
                return;
            }
            foreach (KeyValuePair<string, string> item in request.Params.Where(p => p.Key != "action"))
            {
                SetState(item.Key, item.Value);
            }
            WriteText(stream, "0\nOK\n");
        }

        /// <summary>
        /// Video.cgi?media=MJPEG[&amp;resolution=WxH]: a multipart stream of JPEG pictures (the frame
        /// number and port drawn on grey, WxH or 320x240), at the rate State holds for the resolution
        /// (Video.I0.Jpeg.&lt;resolution&gt;.Framerate, else 10 a second), until the client leaves.
        /// </summary>
        [Cgi("/cgi-bin/guest/Video.cgi")]
        private void EventMonitorVideo(CQStandInRequest request, Stream stream)
        {
            if (request.Get("media") != "MJPEG")
            {
                WriteText(stream, "-1\nUnknown media\n");
                return;
            }
            string resolution = request.Get("resolution");
            string[] size = resolution.Split('x');
            int width;
            int height;
            if (size.Length != 2 || !int.TryParse(size[0], out width) || !int.TryParse(size[1], out height))
            {
                width = 320;
                height = 240;
            }
            int rate;
            if (!int.TryParse(GetState("Video.I0.Jpeg." + resolution + ".Framerate", "10"), out rate) || rate <= 0)
            {
                rate = 10;
            }
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: multipart/x-mixed-replace; boundary=" + VideoBoundary + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int frame = 1; m_Running; frame++)
                {
                    graphics.Clear(Color.Gray);
                    graphics.DrawString(Port + " #" + frame, SystemFonts.DefaultFont, Brushes.White, 4, 4);
                    using (MemoryStream jpeg = new MemoryStream())
                    {
                        bitmap.Save(jpeg, ImageFormat.Jpeg);
                        byte[] part = Encoding.ASCII.GetBytes("--" + VideoBoundary + "\r\nContent-Type: image/jpeg\r\nContent-Length: " + jpeg.Length + "\r\n\r\n");
                        stream.Write(part, 0, part.Length);
                        jpeg.WriteTo(stream);
                        stream.Write(new byte[] { 13, 10 }, 0, 2);
                        stream.Flush();
                    }
                    Thread.Sleep(1000 / rate);
                }
            }
        }
    }
}
