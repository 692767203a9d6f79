/*
 * Checks how `Rule` derives its display values from its constructor strings: the action name, the
 * source id's sign and the OV rule name.
 */
using TriggerRules;
using Xunit;

namespace Tests.TriggerRules
{
    public class RuleTests
    {
        /// <summary>
        /// All constructor arguments are fixed except the IO-source flag, the action id and the OV
        /// rule.
        /// </summary>
        private static Rule Make(string isSourceIo, string actionId, OVRule ov)
        {
            return new Rule("1", "3", "src", isSourceIo, "4", "dst", "", "", "1", "", "", "", "", "rule", "2", "Alarm",
                actionId, "Preset", "10", "Live", "msg", ov, "Intrusion", false);
        }

        [Fact]
        public void Rule_ShowsDurationAndNegatesIoSource()
        {
            Rule io = Make("1", "2", null);
            // Action id "2" appends the "10" argument as a duration, giving "Preset (10 sec.)". An
            // IO source ("1") turns source id 3 into -3, and a null OV rule shows "-".
            Assert.Equal("Preset (10 sec.)", io.ActionName);
            Assert.Equal(-3, io.SourceUniqueID);
            Assert.Equal("-", io.OVRuleName);

            Rule camera = Make("0", "7", new OVRule(1, "ch1", "r1", "Fence", "Intrusion"));
            // Action id "7" joins the two action names ("Preset", "Live") with a hyphen. A camera
            // source keeps +3, and the OV rule's name ("Fence") is shown.
            Assert.Equal("Preset-Live", camera.ActionName);
            Assert.Equal(3, camera.SourceUniqueID);
            Assert.Equal("Fence", camera.OVRuleName);
        }
    }
}
