/*
 * Checks first that the worker leaves dtProg alone while another thread holds its lock. Then it
 * stops the worker and drives the colour timer by hand, checking the progress bar value and the
 * logo colour for each status.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace QUAVENOR.Tests
{
    public class StatusTests
    {
        [Fact]
        public void TimColorTick_ShowsEachState()
        {
            Station.SetRegistry(null, "5");
            FFenmeTix f = Station.Show();
            try
            {
                // While the UI thread holds the message table, the worker leaves it as it is.
                Func<string> rows = () => string.Join("|", f.dtProg.Rows.Cast<DataRow>().Select(r => r["Meld"]));
                // Holding the lock for 2.5 s while the worker runs shows that it does not change
                // the message rows meanwhile.
                lock (f.dtProg)
                {
                    string sRows = rows();
                    Thread.Sleep(2500);
                    Assert.Equal(sRows, rows());
                }

                // Stopping the worker keeps it from setting iColStat between the manual ticks
                // below.
                f.bRunWork = false;
                Assert.True(Station.PumpUntil(() => !f.bisRunWork, 10000));
                ProgressBar pb = (ProgressBar)f.Controls["PBWork"];
                Control logo = f.Controls["LORASI"];
                Action<int> tick = iStat => { f.iColStat = iStat; Station.Call(f, "timColor_Tick", f, EventArgs.Empty); };

                // Status 3 followed by three ticks of 4 must step the bar by at least 3 and turn
                // the logo yellow. Status 2 then fills the bar with a green logo, and 3 empties it
                // with a blue logo.
                tick(3);
                tick(4);
                tick(4);
                tick(4);
                Assert.True(pb.Value >= 3, "bar did not step: " + pb.Value);
                Assert.Equal(Color.FromArgb(240, 240, 40).ToArgb(), logo.ForeColor.ToArgb());

                tick(2);
                Assert.Equal(pb.Maximum, pb.Value);
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), logo.ForeColor.ToArgb());

                tick(3);
                Assert.Equal(0, pb.Value);
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), logo.ForeColor.ToArgb());

                // A row is added so that status 0 is seen to clear dtProg as well as empty the bar
                // and turn the logo grey.
                f.dtProg.Rows.Add("Meldung");
                tick(0);
                Assert.Equal(0, pb.Value);
                Assert.Equal(Color.FromArgb(190, 190, 190).ToArgb(), logo.ForeColor.ToArgb());
                Assert.Empty(f.dtProg.Rows);
            }
            finally
            {
                Station.Close(f);
            }
        }
    }
}
