/*
 * Exercises OCXPlayer through the AxAMCCtrl it hosts, reading the control's State dictionary after
 * raising live-info events and clicking the player's buttons. The first test also checks that
 * closing the player writes 0 into a selections row the test inserts. The second checks that an
 * eighth constructor argument of true disables btnPTZ and starts DPTZ instead of hot point.
 */
using System.Linq;
using System.Windows.Forms;
using AxValteNex;
using DataAccessLibrary;
using MeldaVio;
using Xunit;

namespace Tests.MeldaVio
{
    /// <summary>
    /// OCXPlayer's job on the AMCCtrl stand-in (needs a DISPLAY, e.g. Xvfb, and MariaDB).
    /// </summary>
    public class OCXPlayerTests
    {
        /// <summary>
        /// Depth-first search of the control tree. It returns the first control of type T, also
        /// matching the name when one is given, and checks each child before descending into it. It
        /// returns null when nothing matches.
        /// </summary>
        private static T Find<T>(Control parent, string name = null) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T && (name == null || child.Name == name))
                {
                    return (T)child;
                }
                T found = Find<T>(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [Fact]
        public void LiveViewStartsHotPointOnSixthInfoAndClosingResetsSelections()
        {
            MySQL_DataAccess da = new MySQL_DataAccess();
            int rowid = da.AddInfoData("INSERT INTO selections (ptz) VALUES ('1')");
            try
            {
                // The nine arguments end with 2, which the asserts below expect to see in
                // SingleChannel[0]; with 0, as in the second test, that key is not set at all.
                using (OCXPlayer player = new OCXPlayer(new[] { "127.0.0.1", "8080", "admin", "pass", "Gate", "640x480", "MJPEG", "false", "2" }))
                {
                    AxAMCCtrl ocx = Find<AxAMCCtrl>(player);
                    Button btnPTZ = Find<Button>(player, "btnPTZ");
                    Button btnDPTZ = Find<Button>(player, "btnDPTZ");
                    Assert.Equal("Channel Controller", player.Text);
                    Assert.Equal("admin@127.0.0.1:8080", ocx.State["Live[0]"]);
                    Assert.Equal("Gate", ocx.State["ChannelTitle[0]"]);
                    Assert.Equal("2", ocx.State["SingleChannel[0]"]);
                    player.Show();

                    // An empty info string is not counted: after it and five successes PTZ is
                    // still off, and only the sixth success turns it on.
                    ocx.RaiseOnLiveInfo(0, "");
                    for (int i = 0; i < 5; i++)
                    {
                        ocx.RaiseOnLiveInfo(0, "Connect success");
                    }
                    Assert.Equal("Off", ocx.State["PTZ[0]"]);
                    ocx.RaiseOnLiveInfo(0, "Connect success");
                    Assert.Equal("On", ocx.State["PTZ[0]"]);
                    Assert.Equal("Stop Hot Point", btnPTZ.Text);

                    // A seventh success leaves PTZ on rather than toggling it.
                    ocx.RaiseOnLiveInfo(0, "Connect success");
                    Assert.Equal("On", ocx.State["PTZ[0]"]);

                    // DPTZ and hot point exclude each other: starting one turns the other off, in
                    // both directions.
                    btnDPTZ.PerformClick();
                    Assert.Equal("On ROI_QVGA", ocx.State["DPTZ[0]"]);
                    Assert.Equal("Off", ocx.State["PTZ[0]"]);
                    Assert.Equal("Stop DPTZ", btnDPTZ.Text);
                    btnPTZ.PerformClick();
                    Assert.Equal("Off", ocx.State["DPTZ[0]"]);
                    Assert.Equal("On", ocx.State["PTZ[0]"]);

                    player.Close();
                    Assert.False(ocx.State.ContainsKey("Live[0]"));
                }
                // The selections row inserted with ptz 1 reads 0 once the player has been closed
                // and disposed.
                Assert.Equal("0", da.GetInfoData("SELECT ptz FROM selections WHERE rowid=" + rowid).Tables[0].Rows[0][0]);
            }
            finally
            {
                // The row is removed even when an assert fails, so later runs do not find it.
                da.UpdateInfoData("DELETE FROM selections WHERE rowid=" + rowid);
            }
        }

        [Fact]
        public void DptzRequestStartsDptzOnSixthInfo()
        {
            using (OCXPlayer player = new OCXPlayer(new[] { "127.0.0.1", "8080", "admin", "pass", "Gate", "640x480", "MJPEG", "true", "0" }))
            {
                AxAMCCtrl ocx = Find<AxAMCCtrl>(player);
                Assert.False(Find<Button>(player, "btnPTZ").Enabled);
                Assert.False(ocx.State.ContainsKey("SingleChannel[0]"));
                for (int i = 0; i < 6; i++)
                {
                    ocx.RaiseOnLiveInfo(0, "Connect success");
                }
                Assert.Equal("On ROI_QVGA", ocx.State["DPTZ[0]"]);
                Assert.Equal("Off", ocx.State["PTZ[0]"]);
            }
        }
    }
}
