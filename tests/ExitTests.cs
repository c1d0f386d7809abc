/*
 * Checks that each of four ways of leaving the main form (the exit button, the Beenden item in
 * each of the two menus, and a plain Close) disposes the form, stops its worker and resets
 * iColStat to 0. One registry setup serves all four runs, and each run opens a fresh form.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace QUAVENOR.Tests
{
    public class ExitTests
    {
        [Fact]
        public void EachWayOut_EndsTheWorkerAndCloses()
        {
            Action<FFenmeTix>[] aWays =
            {
                f => ((Button)f.Controls["butEXIT"]).PerformClick(),
                f => ((ToolStripMenuItem)f.MainMenuStrip.Items["menüToolStripMenuItem"]).DropDownItems["beendenToolStripMenuItem"].PerformClick(),
                f => ((ToolStripMenuItem)f.MainMenuStrip.Items["menueToolStripMenuItem"]).DropDownItems["beendenToolStripMenuItem1"].PerformClick(),
                f => f.Close(),
            };
            Station.SetRegistry(null, "5");
            for (int i = 0; i < aWays.Length; i++)
            {
                FFenmeTix f = Station.Show();
                try
                {
                    aWays[i](f);
                    Assert.True(f.IsDisposed, "way " + i + " did not close the form");
                    Assert.False(f.bisRunWork);
                    Assert.Equal(0, f.iColStat);
                }
                finally
                {
                    // When the exit worked, Station.Close does nothing, so this only cleans up
                    // after a failed assertion.
                    Station.Close(f);
                }
            }
        }
    }
}
