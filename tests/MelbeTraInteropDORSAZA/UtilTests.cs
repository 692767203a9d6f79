/*
 * Round-trips a [Serializable] object holding a string and an int array through
 * Util.SerializeBase64 and DeserializeBase64, expecting the fields, array contents included, to
 * come back equal.
 */
using System;
using MelbeTra.Interop.DORSAZA;
using Xunit;

namespace Tests.MelbeTraInteropDORSAZA
{
    public class UtilTests
    {
        [Serializable]
        public class Sample
        {
            public string Name;
            public int[] Ports;
        }

        [Fact]
        public void SerializeBase64_RoundTrips()
        {
            string text = Util.SerializeBase64(new Sample { Name = "nvr", Ports = new[] { 80, 554 } });
            Sample back = (Sample)Util.DeserializeBase64(text);
            Assert.Equal("nvr", back.Name);
            Assert.Equal(new[] { 80, 554 }, back.Ports);
        }
    }
}
