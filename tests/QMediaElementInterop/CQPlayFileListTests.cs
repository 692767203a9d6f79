using System;
using QMediaElement_Interop;
using Xunit;

namespace Tests.QMediaElementInterop
{
    public class CQPlayFileListTests
    {
        [Fact]
        public void NewList_SeeksCurrentClip_KeepsFilesAsGiven()
        {
            CQPlayFileList list = new CQPlayFileList();
            Assert.Equal(CQPlayFileList.SeekTypes.Current, list.SeekType);
            Assert.Equal(new[] { CQPlayFileList.SeekTypes.Current, CQPlayFileList.SeekTypes.Next, CQPlayFileList.SeekTypes.Prev },
                (CQPlayFileList.SeekTypes[])Enum.GetValues(typeof(CQPlayFileList.SeekTypes)));

            // An end before its begin is taken unchecked.
            DateTime begin = new DateTime(2026, 3, 1, 10, 0, 0);
            list.PlayFiles.Add(new CQPlayFileData("7", begin, begin.AddMinutes(-1), null));
            Assert.Equal(begin.AddMinutes(-1), Assert.Single(list.PlayFiles).End);
            Assert.Null(list.PlayFiles[0].File);
        }
    }
}
