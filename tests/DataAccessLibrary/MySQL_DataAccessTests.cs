/*
 * UpdateBatchInfoData is checked to commit a list of statements all together or not at all, using
 * rows with the 'dal-' prefix in trigger_type.
 */
using System.Collections.Generic;
using DataAccessLibrary;
using Xunit;

namespace Tests.DataAccessLibrary
{
    public class MySQL_DataAccessTests
    {
        [Fact]
        public void UpdateBatch_IsAllOrNone()
        {
            MySQL_DataAccess da = new MySQL_DataAccess();
            // This clears 'dal-' rows left by an earlier run so the count of 2 holds.
            da.UpdateInfoData("DELETE FROM trigger_type WHERE trigger_name LIKE 'dal-%'");

            // The second statement fails, so the batch returns false. The check that follows shows
            // the first insert was not kept.
            Assert.False(da.UpdateBatchInfoData(new List<string> { "INSERT INTO trigger_type (trigger_name) VALUES ('dal-a')", "INSERT INTO no_such_table VALUES (1)" }));
            Assert.Empty(da.GetInfoData("SELECT * FROM trigger_type WHERE trigger_name='dal-a'").Tables[0].Rows);

            Assert.True(da.UpdateBatchInfoData(new List<string> { "INSERT INTO trigger_type (trigger_name) VALUES ('dal-a')", "INSERT INTO trigger_type (trigger_name) VALUES ('dal-b')" }));
            Assert.Equal(2, da.GetInfoData("SELECT * FROM trigger_type WHERE trigger_name LIKE 'dal-%'").Tables[0].Rows.Count);
            da.UpdateInfoData("DELETE FROM trigger_type WHERE trigger_name LIKE 'dal-%'");
        }
    }
}
