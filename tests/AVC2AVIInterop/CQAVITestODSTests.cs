using System.IO;
using System.Xml.Serialization;
using AVC2AVI_Interop;
using Xunit;

namespace Tests.AVC2AVIInterop
{
    public class CQAVITestODSTests
    {
        [Fact]
        public void Job_RoundTripsThroughXml()
        {
            CQAVITestODS job = new CQAVITestODS { Col = 2, Row = 1, OutputAVI = "out.avi", TempAVI = "tmp.avi" };
            job.AVCs.Add("a.avc");
            job.OSDs.Add(new OSDData { OSDType = OSDData.OSDTypes.AutoTime, Pos = 3, OSD = "cam 1" });

            XmlSerializer serializer = new XmlSerializer(typeof(CQAVITestODS));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, job);
            CQAVITestODS back = (CQAVITestODS)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(2, back.Col);
            Assert.Equal(1, back.Row);
            Assert.Equal("out.avi", back.OutputAVI);
            Assert.Equal(new[] { "a.avc" }, back.AVCs);
            Assert.Equal(OSDData.OSDTypes.AutoTime, back.OSDs[0].OSDType);
            Assert.Equal("cam 1", back.OSDs[0].OSD);
        }
    }
}
