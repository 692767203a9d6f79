/*
 * Runs CGIFunction's playback queries against a CQDeviceStandIn on a local port, whose State
 * entries set the recordings and channel count it reports. Recording presence comes back as
 * RECORD= strings with one digit per month, day, minute or second. Event and failover logs come
 * back as text lines, paged by event id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DeviceStandIn;
using PlayBack.CGI;
using Xunit;

namespace Tests.PlayBack
{
    public class CGIFunctionTests
    {
        private static readonly DateTime Day = new DateTime(2024, 3, 5);

        /// <summary>
        /// Every query uses user admin and channel 2; passing another password makes the device
        /// refuse.
        /// </summary>
        private static CGIFunction Nvr(CQDeviceStandIn device, string password = "admin")
        {
            return new CGIFunction { IP = "127.0.0.1:" + device.Port, Username = "admin", Password = password, Channel = "2" };
        }

        /// <summary>
        /// Event lines carry the date and time as their third and fourth space-separated fields.
        /// </summary>
        private static DateTime TimeOf(string line)
        {
            string[] fields = line.Split(' ');
            return DateTime.Parse(fields[2] + " " + fields[3], DateTimeFormatInfo.InvariantInfo);
        }

        [Fact]
        public void Recordings_ByMonthDayMinuteAndSecond()
        {
            using (var device = new CQDeviceStandIn())
            {
                device.Start();
                // One 40-second recording that starts at second 30 of minute 20 of hour 10 and
                // crosses into minute 21.
                device.State["record"] = "2024/03/05 10:20:30-2024/03/05 10:21:10";
                CGIFunction nvr = Nvr(device);
                DateTime at = new DateTime(2024, 3, 5, 10, 20, 0);
                string data;

                Assert.Equal(CGIFunction.Enum_QueryResult.OK, nvr.IsDataForMonth(at, "2", out data));
                // Twelve digits, one per month; only the third is set, the month of the recording.
                Assert.Contains("RECORD=001000000000\n", data);
                nvr.IsDataForDay(at, "2", out data);
                // Thirty-one digits, one per day; only the fifth is set.
                Assert.Contains("RECORD=0000100000000000000000000000000\n", data);
                nvr.IsDataForMin(at, out data);
                // Sixty digits, one per minute of the hour; positions 20 and 21 are set because
                // the recording crosses from minute 20 into 21.
                Assert.Contains("RECORD=" + new string('0', 20) + "11" + new string('0', 38) + "\n", data);
                nvr.IsDataForSec(at, out data);
                // For minute 20 only seconds 30 to 59 are set, since the recording starts at
                // second 30.
                Assert.Contains("RECORD=" + new string('0', 30) + new string('1', 30) + "\n", data);
            }
        }

        [Fact]
        public void EventList_PagesBackwardThroughTheDayAndForward()
        {
            using (var device = new CQDeviceStandIn())
            {
                device.Start();
                CGIFunction nvr = Nvr(device);

                // Events come every 10 minutes: 07:00 back to 00:00 is 43 events on three pages.
                List<string> list;
                // The call ends with NOdata once paging reaches the start of the day, yet the list
                // still holds every event it found.
                Assert.Equal(CGIFunction.Enum_QueryResult.NOdata, nvr.GetEventDataOneDay(Day.AddHours(7), out list));
                Assert.Equal(43, list.Count);
                Assert.Equal(Day.AddHours(7), TimeOf(list.First()));
                Assert.Equal(Day, TimeOf(list.Last()));
                // Each line ends with the queried channel.
                Assert.True(list.All(l => l.EndsWith(" 2")));

                // With a handler each page goes to it instead.
                CGIFunction paged = Nvr(device);
                List<int> pages = new List<int>();
                paged.OnRefreshNewEvent += (page, date) => pages.Add(page.Count);
                paged.GetEventDataOneDay(Day.AddHours(7), out list);
                Assert.Equal(new[] { 20, 20, 3 }, pages);
                // When pages go to the handler, the out list is left empty.
                Assert.Empty(list);

                // Forward from the newest event, page after page.
                CGIFunction forward = Nvr(device);
                List<string> first = new List<string>();
                string eventid = "";
                // Forward queries start just after the event whose id they are given, and the id
                // is the first field of a line. From the 07:00 line in first[0], the first forward
                // result is 07:10.
                forward.QueryList_First(ref first, ref eventid, Day.AddHours(7), true);
                List<string> later = new List<string>();
                Assert.Equal(CGIFunction.Enum_QueryResult.OK, forward.QueryList_Forward(ref later, first[0].Split(' ')[0], Day));
                // later is passed by ref and grows with each call. The second call continues from
                // the id of its last line, and together the two calls add 40 lines, from 07:10 to
                // 13:40.
                Assert.Equal(CGIFunction.Enum_QueryResult.OK, forward.QueryList_Forward(ref later, later.Last().Split(' ')[0], Day));
                Assert.Equal(40, later.Count);
                Assert.Equal(Day.AddHours(7).AddMinutes(10), TimeOf(later.First()));
                Assert.Equal(Day.AddHours(13).AddMinutes(40), TimeOf(later.Last()));
            }
        }

        [Fact]
        public void FailoverLog_FirstPageThenNext()
        {
            using (var device = new CQDeviceStandIn())
            {
                device.Start();
                CGIFunction nvr = Nvr(device);

                List<string> data;
                string eventid;
                Assert.Equal(CGIFunction.Enum_QueryResult.OK, nvr.GetNVRBackup_First(Day, out data, out eventid));
                // The first failover page holds ten lines.
                Assert.Equal(10, data.Count);
                Assert.EndsWith(" 2024/03/05 00:00:00", data[0]);
                Assert.StartsWith("Failover backup CH", data[1]);

                List<string> next;
                // The backward call takes the event id that the first call put out and returns the
                // next ten lines.
                Assert.Equal(CGIFunction.Enum_QueryResult.OK, nvr.GetNVRBackup_Backward(out next, eventid));
                Assert.Equal(10, next.Count);
                Assert.EndsWith(" 2024/03/05 10:00:00", next[0]);
            }
        }

        [Fact]
        public void ChannelCount_AndRefusedOrUnreachableDevice()
        {
            using (var device = new CQDeviceStandIn())
            {
                device.Start();
                // The device reports 16 sources, which GetModel returns as the channel count.
                device.State["Video-NbrOfSources"] = "16";
                CGIFunction nvr = Nvr(device);
                int channels;
                Assert.Equal(CGIFunction.Enum_QueryResult.OK, nvr.GetModel("127.0.0.1", device.Port.ToString(), "admin", "admin", out channels));
                Assert.Equal(16, channels);

                Assert.Equal(CGIFunction.Enum_QueryResult.Error, nvr.GetModel("127.0.0.1", device.Port.ToString(), "admin", "wrong", out channels));
                // On a refused login GetModel returns Error, and the count comes back as 6.
                Assert.Equal(6, channels);

                CGIFunction refused = Nvr(device, "wrong");
                List<string> list;
                Assert.Equal(CGIFunction.Enum_QueryResult.Error, refused.GetEventDataOneDay(Day, out list));
                // A refused query reports Error and leaves the cause in CGIError.
                Assert.NotNull(refused.CGIError);
            }
        }
    }
}
