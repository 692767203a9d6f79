using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xunit;

namespace Tests.MultiPlayBackCommon
{
    public class ThemeResourceTests
    {
        [Fact]
        public void GenericXaml_IsBuiltWhereThemeInfoLooks()
        {
            // WPF does not run here: the assemblies are loaded by name, without touching their types.
            foreach (string name in new[] { "RemoteBackupCommonUI", "MultiPlayBackCommon_Record" })
            {
                using (ResourceReader reader = new ResourceReader(Assembly.Load(name).GetManifestResourceStream(name + ".g.resources")))
                {
                    Assert.Contains("themes/generic.baml", reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
                }
            }
        }
    }
}
