using System;
using System.IO;
using PlayBack;
using Xunit;

namespace Tests.PlayBack
{
    public class LocaLizationTests
    {
        [Fact]
        public void Create_ReadsTheShippedLanguageFile()
        {
            // The program's folder ends in a separator, and Create appends "Language.inc" to it;
            // the test runner's domain leaves the separator off, so the call runs in a domain set
            // up as the program's.
            string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            AppDomain program = AppDomain.CreateDomain("Program", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                program.DoCallBack(() =>
                {
                    LocaLization read = LocaLization.Create();
                    AppDomain.CurrentDomain.SetData("texts", new[] { read.Timeline_MelvarelDownloadbackup_ListView_GridViewColumn_Time,
                        read.Timeline_MelvarelDownloadbackup_QImageButton_Close_Tooltip, read.PlayBack_Button_Rewind_Tooltip });
                });
                string[] texts = (string[])program.GetData("texts");

                // The shipped Language.inc gives the download dialog its texts, which have no default;
                // texts it leaves out keep their defaults.
                Assert.Equal(new[] { "Time", "Close", "Rewind" }, texts);
            }
            finally
            {
                AppDomain.Unload(program);
            }
        }
    }
}
