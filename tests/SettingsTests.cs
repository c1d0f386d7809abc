/*
 * Tests how the form saves and loads its four settings through an XML file. A write followed by a
 * read must give back the same values. ReadSettings must reset missing nodes to defaults, leave
 * fields untouched when the file cannot be parsed, and map NODelete onto iDelKey.
 */
using System;
using System.IO;
using Xunit;

namespace QUAVENOR.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Builds a path inside a new GUID-named folder so no test sees another's file. With null
        /// XML neither folder nor file is created, so the round trip also needs WriteSettings to
        /// cope with a folder that does not exist yet.
        /// </summary>
        private static string NewFile(string sXml)
        {
            string sFile = Path.Combine(Station.sRoot, Guid.NewGuid().ToString("N"), "QUAVENOR_TSMidi.xml");
            if (sXml != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(sFile));
                File.WriteAllText(sFile, sXml);
            }
            return sFile;
        }

        /// <summary>
        /// Runs once for each of the two values that iDelKey takes after reading.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void WriteSettings_ReadSettings_RoundTrip(int iDelKey)
        {
            using (FFenmeTix f = new FFenmeTix())
            {
                string sFile = NewFile(null);
                f.iDelKey = iDelKey;
                f.iDDDSave = 0;
                f.iWaitByFile = 123;
                f.iWaitByThread = 4567;
                f.WriteSettings(sFile);

                // Setting all four fields to 9 first means the assertion can only pass if each
                // value really came back from the file.
                f.iDelKey = 9; f.iDDDSave = 9; f.iWaitByFile = 9; f.iWaitByThread = 9;
                f.ReadSettings(sFile);
                Assert.Equal(new[] { iDelKey, 0, 123, 4567 }, new[] { f.iDelKey, f.iDDDSave, f.iWaitByFile, f.iWaitByThread });
            }
        }

        [Fact]
        public void ReadSettings_Rules()
        {
            using (FFenmeTix f = new FFenmeTix())
            {
                // A missing node resets its field to the default.
                f.iDelKey = 0; f.iDDDSave = 9; f.iWaitByFile = 9; f.iWaitByThread = 9;
                // The file holds only MakeEU, so all four tested nodes are missing and the
                // expected defaults are 1, 0, 500 and 1500.
                f.ReadSettings(NewFile("<ORASITSMidi><MakeEU>0</MakeEU></ORASITSMidi>"));
                Assert.Equal(new[] { 1, 0, 500, 1500 }, new[] { f.iDelKey, f.iDDDSave, f.iWaitByFile, f.iWaitByThread });

                // A file that cannot be parsed leaves every field as it was.
                f.iDelKey = 0; f.iDDDSave = 9; f.iWaitByFile = 9; f.iWaitByThread = 9;
                f.ReadSettings(NewFile("<ORASITSMidi><NODelete>"));
                Assert.Equal(new[] { 0, 9, 9, 9 }, new[] { f.iDelKey, f.iDDDSave, f.iWaitByFile, f.iWaitByThread });

                // NODelete 0 or text means delete, another number keeps the key's file.
                f.ReadSettings(NewFile("<ORASITSMidi><NODelete>0</NODelete></ORASITSMidi>"));
                Assert.Equal(1, f.iDelKey);
                f.ReadSettings(NewFile("<ORASITSMidi><NODelete>nein</NODelete></ORASITSMidi>"));
                Assert.Equal(1, f.iDelKey);
                f.ReadSettings(NewFile("<ORASITSMidi><NODelete>2</NODelete></ORASITSMidi>"));
                Assert.Equal(0, f.iDelKey);
            }
        }
    }
}
