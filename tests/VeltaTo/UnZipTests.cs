/*
 * Checks `UnZip.ExtractToHere` with a password-protected archive built on the fly: the right
 * password extracts the entry, while a wrong one returns an empty string and sets the static
 * `ErrorMessage`.
 */
using System.IO;
using Ionic.Zip;
using VeltaTo;
using Xunit;

namespace Tests.VeltaTo
{
    public class UnZipTests
    {
        [Fact]
        public void ExtractToHere_UsesThePassword_AndReportsAWrongOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string zipPath = Path.Combine(dir, "backup.zip");
            using (ZipFile zip = new ZipFile())
            {
                zip.Password = "pw";
                zip.AddEntry("config.txt", "hello");
                zip.Save(zipPath);
            }

            // The entry lands in a folder named after the archive (`backup`) inside the given
            // directory.
            string target = UnZip.ExtractToHere(dir, zipPath, "pw");
            Assert.Equal("hello", File.ReadAllText(Path.Combine(dir, "backup", "config.txt")));
            Assert.NotEqual(string.Empty, target);

            // `ErrorMessage` is static, so it is cleared first to make the assertion below reflect
            // only this call.
            UnZip.ErrorMessage = null;
            // With the wrong password the call returns `string.Empty`.
            Assert.Equal(string.Empty, UnZip.ExtractToHere(Path.Combine(dir, "other"), zipPath, "wrong"));
            Assert.NotNull(UnZip.ErrorMessage);
        }
    }
}
