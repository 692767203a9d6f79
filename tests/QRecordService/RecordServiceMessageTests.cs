/*
 * Round-trips record service messages through XmlSerializer and checks their XML shape, and checks
 * the text of merge and backup ranges under a non-English culture. RoundTrip returns both the
 * parsed XML and the deserialized copy, so a test can check element and attribute names as well as
 * values. Values read back are compared through text built with the round-trip 'O' date format.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using QRecordComponent.DB.Define;
using QRecordService.Define;
using QRecordService.Merge;
using QRecordUIDB.Define;
using Xunit;

namespace Tests.QRecordService
{
    public class RecordServiceMessageTests
    {
        /// <summary>
        /// The 6 milliseconds check that sub-second parts survive the round trip and show in the
        /// merge text.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2020, 1, 2, 3, 4, 5, 6);

        /// <summary>
        /// Writes the message with XmlSerializer, as the service sends it, and reads it back.
        /// </summary>
        private static T RoundTrip<T>(T data, out XDocument xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, data);
            xml = XDocument.Parse(writer.ToString());
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        private static RecordData Record(int subKey, int minutes, string file)
        {
            // Each record lasts 5 minutes, starting its given number of minutes after Day.
            return new RecordData { SubKey = subKey, Begin = Day.AddMinutes(minutes), End = Day.AddMinutes(minutes + 5), File = file };
        }

        [Fact]
        public void SearchResults_OfRecordsAndEvents_RoundTripThroughXml()
        {
            var records = new CQSearchRecordResult();
            records.Datas.Add(new CQSearchRecordGroup { ID = 7 });
            records.Datas[0].Records.Add(Record(0, 0, @"D:\rec\7_0.mp4"));
            records.Datas[0].Records.Add(Record(1, 5, @"D:\rec\7_1.mp4"));
            records.Datas.Add(new CQSearchRecordGroup { ID = 9 });
            records.Datas[1].Records.Add(Record(0, 10, @"D:\rec\9_0.mp4"));

            CQSearchRecordResult read = RoundTrip(records, out XDocument xml);
            Assert.Equal("SearchRecordResult", xml.Root.Name.LocalName);
            // Counts Record elements that carry a File attribute: three records across the two
            // groups.
            Assert.Equal(3, xml.Descendants("Record").Count(r => r.Attribute("File") != null));
            Assert.Equal(new[] { 7, 9 }, read.Datas.Select(d => d.ID));
            // 'O' prints all seven fraction digits, so any precision lost in the XML shows up as a
            // mismatch.
            Func<RecordData, string> text = r => $"{r.SubKey} {r.Begin:O} {r.End:O} {r.File}";
            Assert.Equal(records.Datas.SelectMany(d => d.Records).Select(text), read.Datas.SelectMany(d => d.Records).Select(text));

            var events = new CQSearchEventResult();
            foreach (int id in new[] { 7, 9 })
            {
                // Date is Day's midnight, and each event's time is id seconds after Day.
                var group = new CQSearchEventGroup { ID = id, Date = Day.Date };
                group.Events.Add(new EventData { Name = "Motion " + id, Time = Day.AddSeconds(id), SnapshotID = id * 10 });
                events.Datas.Add(group);
            }

            CQSearchEventResult readEvents = RoundTrip(events, out xml);
            Assert.Equal("SearchEventResult", xml.Root.Name.LocalName);
            Func<CQSearchEventGroup, string> eventText = g => $"{g.ID} {g.Date:O} " + string.Join(";", g.Events.Select(e => $"{e.Name} {e.Time:O} {e.SnapshotID}"));
            Assert.Equal(events.Datas.Select(eventText), readEvents.Datas.Select(eventText));
        }

        [Fact]
        public void StatusPushes_RoundTripWithTheirStatusAttributes()
        {
            var push = new CQCameraRecordStatus_Push { ID = 7 };
            push.Streams.Add(new CQStreamRecordStatus_Push { ID = 0, Status = RecordStatuss.Record });
            push.Streams.Add(new CQStreamRecordStatus_Push { ID = 1, Status = RecordStatuss.EventRecord });

            CQCameraRecordStatus_Push read = RoundTrip(push, out XDocument xml);
            // Status is written as an attribute holding the enum name.
            Assert.Equal(new[] { "Record", "EventRecord" }, xml.Descendants("Stream").Select(s => s.Attribute("Status").Value));
            Assert.Equal(7, read.ID);
            Assert.Equal(new[] { RecordStatuss.Record, RecordStatuss.EventRecord }, read.Streams.Select(s => s.Status).ToArray());

            var hdd = new CQHDDStatusChange_Push();
            hdd.HDDs.Add(new CQHDDStatusChange_PushData { Name = "D:", Total = 953869, Free = 0, HDDState = CQHDDStatusChange_PushData.HDDStates.Full });
            hdd.HDDs.Add(new CQHDDStatusChange_PushData { Name = "E:", Total = 1907729, Free = 512, HDDState = CQHDDStatusChange_PushData.HDDStates.Overwrite });

            CQHDDStatusChange_Push readHdd = RoundTrip(hdd, out xml);
            // HDDInfo elements sit directly under the root, each with its state in a State
            // attribute.
            Assert.Equal(new[] { "Full", "Overwrite" }, xml.Root.Elements("HDDInfo").Select(h => h.Attribute("State").Value));
            Func<CQHDDStatusChange_PushData, string> text = h => $"{h.Name} {h.Total} {h.Free} {h.HDDState}";
            Assert.Equal(hdd.HDDs.Select(text), readHdd.HDDs.Select(text));
        }

        [Fact]
        public void MergeAndBackupRanges_KeepTheirTimesAndPrintThemInvariantly()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes dates with '.' separators, so the expected '/' text shows these
            // ToString calls do not follow the current culture; the thread's culture is restored
            // in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var file = new CQPlayFileMangerData { Begin = Day, End = Day.AddMinutes(5) };
                var whole = new CQMergePlayFileData(file);
                // Without a range, the merge range is the file's whole Begin to End.
                Assert.Equal((Day, Day.AddMinutes(5)), (whole.Begin_Merge, whole.End_Merge));

                var part = new CQMergePlayFileData(file, Day.AddMinutes(1), Day.AddMinutes(2));
                // A sub-range leaves Begin and End on the file's own times and puts 1 to 2 minutes
                // after Day in the merge fields.
                Assert.Equal((Day, Day.AddMinutes(5)), (part.Begin, part.End));
                // Merge text shows milliseconds (.006).
                Assert.Equal("Begin:2020/01/02 03:04:05.006 End:2020/01/02 03:09:05.006 Begin_Merge:2020/01/02 03:05:05.006 End_Merge:2020/01/02 03:06:05.006", part.ToString());

                var backup = new CQBackupData { File = "7_0.mp4", BeginIndex = 3, EndIndex = 40, Begin = Day, End = Day.AddHours(1) };
                // Backup text stops at seconds.
                Assert.Equal("BeginIndex:3 EndIndex:40 Begin:2020/01/02 03:04:05 End:2020/01/02 04:04:05 File:7_0.mp4", backup.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
