// Stand-in CGIs of the playback part (028): a camera's storage (record list, download, delete,
// format, recording schedule) and an NVR's record queries, event lists and failover backup log.
// The camera's stored files are held in State ("storage/<file>" = "<time>\t\t<size>"), the
// recorded spans in State["record"] ("yyyy/MM/dd HH:mm:ss-yyyy/MM/dd HH:mm:ss;..."). Events come
// every 10 minutes and failover log entries every 2 hours from 2000/01/01 00:00:00; an event's
// or entry's id is its number in that series, so the lists follow from the request alone.
namespace DeviceStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    public partial class CQDeviceStandIn
    {
        private static readonly DateTime m_PlayBackSeriesStart = new DateTime(2000, 1, 1);
        private static readonly string[] m_PlayBackEventTypes = { "Motion", "Alarm", "Manual", "PIR" };

        #region Camera storage

        /// <summary>
        /// storagemanagement.cgi: action=list gives one "file\t\ttime\t\tsize" line per stored file
        /// (or "0\nOK" when none), download the file's bytes, remove and format delete.
        /// </summary>
        [Cgi("/cgi-bin/admin/storagemanagement.cgi")]
        private void PlayBackStorage(CQStandInRequest request, Stream stream)
        {
            string file = "storage/" + request.Get("filename");
            switch (request.Get("action"))
            {
                case "list":
                    StringBuilder list = new StringBuilder();
                    lock (State)
                    {
                        foreach (KeyValuePair<string, string> item in State.Where(s => s.Key.StartsWith("storage/")))
                        {
                            list.Append(item.Key.Substring(8) + "\t\t" + item.Value + "\n");
                        }
                    }
                    WriteText(stream, list.Length > 0 ? list.ToString() : "0\nOK\n");
                    break;
                case "download":
                    string entry;
                    lock (State)
                    {
                        State.TryGetValue(file, out entry);
                    }
                    if (entry == null)
                    {
                        WriteResponse(stream, "404 Not Found", "text/plain", "Not Found");
                        return;
                    }
                    byte[] body = new byte[long.Parse(entry.Split('\t').Last())];
                    for (int i = 0; i < body.Length; i++)
                    {
                        body[i] = (byte)(i % 251);
                    }
                    WriteResponse(stream, "200 OK", "application/octet-stream", body);
                    break;
                case "remove":
                    lock (State)
                    {
                        WriteText(stream, State.Remove(file) ? "0\nOK\n" : "-1\nNo such file\n");
                    }
                    break;
                case "format":
                    lock (State)
                    {
                        foreach (string key in State.Keys.Where(k => k.StartsWith("storage/")).ToList())
                        {
                            State.Remove(key);
                        }
                    }
                    WriteText(stream, "0\nOK\n");
                    break;
                default:
                    WriteText(stream, "-1\nUnknown action\n");
                    break;
            }
        }

        /// <summary>param.cgi?action=update&amp;Name=value...: keeps each value in State.</summary>
        [Cgi("/cgi-bin/admin/param.cgi")]
        private void PlayBackParam(CQStandInRequest request, Stream stream)
        {
            if (request.Get("action") != "update")
            {
                WriteText(stream, "-1\nUnknown action\n");
                return;
            }
            lock (State)
            {
                foreach (KeyValuePair<string, string> param in request.Params.Where(p => p.Key != "action"))
                {
                    State[param.Key] = param.Value;
                }
            }
            WriteText(stream, "0\nOK\n");
        }

        #endregion

        #region NVR record queries

        /// <summary>Login.cgi: the device's parameters kept in State, one "Name=value" line each.</summary>
        [Cgi("/cgi-bin/guest/Login.cgi")]
        private void PlayBackLogin(CQStandInRequest request, Stream stream)
        {
            StringBuilder reply = new StringBuilder("0\nOK\n");
            lock (State)
            {
                foreach (KeyValuePair<string, string> item in State.Where(s => !s.Key.Contains("/")))
                {
                    reply.Append(item.Key + "=" + item.Value + "\n");
                }
            }
            WriteText(stream, reply.ToString());
        }

        /// <summary>
        /// NetworkBk.cgi?action=query: type record_month/day/min/sec answers "RECORD=" and one digit
        /// (1 = recorded) per month of the year, day of the month, minute of the hour or second of
        /// the minute of start_time; type search_list answers the event list.
        /// </summary>
        [Cgi("/cgi-bin/supervisor/NetworkBk.cgi")]
        [Cgi("/cgi-bin/power/NetworkBk.cgi")]
        private void PlayBackNetworkBk(CQStandInRequest request, Stream stream)
        {
            if (request.Get("type") == "search_list")
            {
                PlayBackSearchList(request, stream);
                return;
            }
            int[] t = request.Get("start_time").Split(' ').Select(int.Parse).ToArray();
            List<DateTime> units = new List<DateTime>();
            switch (request.Get("type"))
            {
                case "record_month":
                    units.AddRange(Enumerable.Range(1, 12).Select(m => new DateTime(t[0], m, 1)));
                    units.Add(units[11].AddMonths(1));
                    break;
                case "record_day":
                    DateTime month = new DateTime(t[0], t[1], 1);
                    units.AddRange(Enumerable.Range(0, DateTime.DaysInMonth(t[0], t[1]) + 1).Select(d => month.AddDays(d)));
                    break;
                case "record_min":
                    DateTime hour = new DateTime(t[0], t[1], t[2], t[3], 0, 0);
                    units.AddRange(Enumerable.Range(0, 61).Select(m => hour.AddMinutes(m)));
                    break;
                case "record_sec":
                    DateTime minute = new DateTime(t[0], t[1], t[2], t[3], t[4], 0);
                    units.AddRange(Enumerable.Range(0, 61).Select(s => minute.AddSeconds(s)));
                    break;
                default:
                    WriteText(stream, "-1\nUnknown type\n");
                    return;
            }
            List<DateTime[]> spans = new List<DateTime[]>();
            string record;
            lock (State)
            {
                State.TryGetValue("record", out record);
            }
            foreach (string span in (record ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                spans.Add(span.Split('-').Select(s => DateTime.Parse(s, DateTimeFormatInfo.InvariantInfo)).ToArray());
            }
            StringBuilder digits = new StringBuilder();
            for (int i = 0; i + 1 < units.Count; i++)
            {
                digits.Append(spans.Any(s => s[0] < units[i + 1] && s[1] > units[i]) ? '1' : '0');
            }
            WriteText(stream, "0\nOK\nRECORD=" + digits + "\n");
        }

        /// <summary>
        /// Event list, list_num events of the list_type kinds: command=latest from start_time back,
        /// backward from before id, forward from after id. Each line is "id type yyyy/MM/dd HH:mm:ss
        /// channel"; a start_time query also gives EVENT_ID=(id of its last line) first.
        /// </summary>
        private void PlayBackSearchList(CQStandInRequest request, Stream stream)
        {
            string command = request.Get("command");
            long id;
            if (command == "latest")
            {
                DateTime start = DateTime.ParseExact(request.Get("start_time"), "yyyy MM dd HH mm ss", DateTimeFormatInfo.InvariantInfo);
                id = (start - m_PlayBackSeriesStart).Ticks / TimeSpan.FromMinutes(10).Ticks + 1;
            }
            else
            {
                id = long.Parse(request.Get("id"));
            }
            int step = command == "forward" ? 1 : -1;
            string[] types = request.Get("list_type").Split(',');
            List<string> lines = new List<string>();
            for (long n = id + step; n >= 0 && lines.Count < int.Parse(request.Get("list_num", "20")); n += step)
            {
                if (types.Contains(m_PlayBackEventTypes[n % 4]))
                {
                    DateTime time = m_PlayBackSeriesStart.AddMinutes(10 * n);
                    lines.Add(n + " " + m_PlayBackEventTypes[n % 4] + " " + time.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + " " + request.Get("channel", "1"));
                }
            }
            PlayBackWriteList(stream, command == "latest", lines);
        }

        /// <summary>
        /// Log.cgi?action=query&amp;type=failover_log: log_num entries of two lines each ("id
        /// yyyy/MM/dd HH:mm:ss", "Failover backup CHn"), forward from start_time or from after id,
        /// backward from before id; a start_time query also gives EVENT_ID first.
        /// </summary>
        [Cgi("/cgi-bin/supervisor/Log.cgi")]
        private void PlayBackLog(CQStandInRequest request, Stream stream)
        {
            if (request.Get("type") != "failover_log")
            {
                WriteText(stream, "-1\nUnknown type\n");
                return;
            }
            bool bystart = request.Params.ContainsKey("start_time");
            long id;
            if (bystart)
            {
                DateTime start = DateTime.ParseExact(request.Get("start_time"), "yyyy MM dd HH mm ss", DateTimeFormatInfo.InvariantInfo);
                id = (start - m_PlayBackSeriesStart).Ticks / TimeSpan.FromHours(2).Ticks - ((start - m_PlayBackSeriesStart).Ticks % TimeSpan.FromHours(2).Ticks == 0 ? 1 : 0);
            }
            else
            {
                id = long.Parse(request.Get("id"));
            }
            int step = request.Get("command") == "backward" ? -1 : 1;
            List<string> lines = new List<string>();
            for (long n = id + step; n >= 0 && lines.Count < 2 * int.Parse(request.Get("log_num", "5")); n += step)
            {
                lines.Add(n + " " + m_PlayBackSeriesStart.AddHours(2 * n).ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
                lines.Add("Failover backup CH" + (n % 4 + 1));
            }
            PlayBackWriteList(stream, bystart, lines);
        }

        /// <summary>"0\nOK\n", EVENT_ID=(first field of the last entry) when asked for, then the lines.</summary>
        private static void PlayBackWriteList(Stream stream, bool withid, List<string> lines)
        {
            StringBuilder reply = new StringBuilder("0\nOK\n");
            if (withid)
            {
                string last = lines.LastOrDefault(l => char.IsDigit(l[0]));
                reply.Append("EVENT_ID=" + (last == null ? "" : last.Split(' ')[0]) + "\n");
            }
            foreach (string line in lines)
            {
                reply.Append(line + "\n");
            }
            WriteText(stream, reply.ToString());
        }

        #endregion
    }
}
