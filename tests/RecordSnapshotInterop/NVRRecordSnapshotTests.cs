/*
 * Checks that a snapshot request fails with false when the native snapshot library cannot be used,
 * and that `Error` then still reads 0.
 */
using System;
using RecordSnapshot_Interop;
using Xunit;

namespace Tests.RecordSnapshotInterop
{
    public class NVRRecordSnapshotTests
    {
        [Fact]
        public void Snapshot_WithoutTheNativeLibrary_ReportsFailure()
        {
            var snapshot = new NVRRecordSnapshot { IP = "127.0.0.1", Port = 80, Account = "admin", Password = "pw", Channel = 1 };
            Assert.False(snapshot.Snapshot(new DateTime(2024, 1, 2, 3, 4, 5), "snapshot.jpg"));
            Assert.Equal(0, snapshot.Error);
        }
    }
}
