/*
 * Follows the form through start-up and registry handling. Showing it must write the settings file
 * at the registry path, create an EU folder under the container path, put the version in the title
 * and report the start text, after which the worker must run and report a read key. Other tests
 * check how SecLevel and a missing container folder change the form, and that the self-test
 * handler runs without throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace QUAVENOR.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_WritesSettings_ShowsStartText_ThenRunsTheWorker()
        {
            string sDir = Station.SetRegistry(null, "5");
            FFenmeTix f = new FFenmeTix();
            // TBProg is rewritten many times during start-up, so every text is recorded as it
            // changes rather than read once at the end.
            List<string> lTexts = new List<string>();
            Control tb = f.Controls["TBProg"];
            tb.TextChanged += (s, e) => lTexts.Add(tb.Text);
            List<int> lStat = new List<int>();
            try
            {
                f.Show();
                Assert.True(File.Exists(Path.Combine(sDir, "Settings", "QUAVENOR_TSMidi.xml")));
                Assert.True(Directory.Exists(Path.Combine(sDir, "EU")));
                Assert.StartsWith("QUAVENOR Tachostation MIDI [" + Application.ProductVersion + "]", f.Text);
                Assert.Contains(lTexts, s => s.Contains("Initalesiere QUAVENOR Tachostation MIDI"));

                Assert.True(Station.PumpUntil(() => lTexts.Exists(s => s.Contains("Key gelesen")), 15000, () => lStat.Add(f.iColStat)));
                Assert.True(f.bisRunWork);
                // The samples taken on each pump step must show 4 and later 2. For samples 4, 4,
                // 2, IndexOf(4) is 0 and IndexOf(2, 0) is 2, so the check passes.
                int i4 = lStat.IndexOf(4);
                Assert.True(i4 >= 0 && lStat.IndexOf(2, i4) > i4, "iColStat did not go 4 then 2");
            }
            finally
            {
                Station.Close(f);
            }
        }

        [Fact]
        public void Registry_SecLevelAndContainerPath()
        {
            Station.SetRegistry(null, "10");
            FFenmeTix f = Station.Show();
            Assert.Contains("Behörde", f.Text);
            Station.Close(f);

            Station.SetRegistry(Path.Combine(Station.sRoot, "missing"), "7");
            f = Station.Show();
            Assert.DoesNotContain("Behörde", f.Text);
            // With the registry pointing at a folder that does not exist, the form is expected to
            // use this fixed path instead.
            Assert.Equal(@"C:\GARTENIA\Daten\Container", f.sContainerDir);
            Station.Close(f);
        }

        [Fact]
        public void DeviceSelfTest_RunsEveryCall()
        {
            Station.SetRegistry(null, "5");
            FFenmeTix f = Station.Show();
            try
            {
                Station.Call(f, "butTest_Click", f, System.EventArgs.Empty);
            }
            finally
            {
                Station.Close(f);
            }
        }
    }
}
