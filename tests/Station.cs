/*
 * Sets up a shared harness for the tests. Its static constructor creates a temporary root, sets
 * MONO_REGISTRY_PATH to a folder under it and makes it the working folder. Tests call SetRegistry
 * before Show, use PumpUntil to let the form's messages run, and call Close in a finally block.
 * Call reaches handlers that are not public. Parallel runs are turned off because every test
 * shares the same registry keys and current directory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QUAVENOR.Tests
{
    /// <summary>
    /// Points the registry and the working folder at a temporary folder, then shows the form the
    /// way Program does and pumps its messages.
    /// </summary>
    public static class Station
    {
        public const string sGartenia = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\GARTENIA\Tachograph";
        public const string sQuavenor = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\QUAVENOR\TachoStationMidi";
        public static readonly string sRoot = Path.Combine(Path.GetTempPath(), "tsmidi-tests-" + Guid.NewGuid().ToString("N"));

        static Station()
        {
            Directory.CreateDirectory(sRoot);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(sRoot, "registry"));
            Directory.SetCurrentDirectory(sRoot);
        }

        /// <summary>Sets the three registry values and returns a new folder for the test.</summary>
        public static string SetRegistry(string sContainerPath, string sSecLevel)
        {
            string sDir = Path.Combine(sRoot, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            // A null container path falls back to the test's own folder, so the form's EU folder
            // is created there.
            Microsoft.Win32.Registry.SetValue(sGartenia, "ContainerPath", sContainerPath ?? sDir);
            Microsoft.Win32.Registry.SetValue(sQuavenor, "Settings", Path.Combine(sDir, "Settings", "QUAVENOR_TSMidi.xml"));
            Microsoft.Win32.Registry.SetValue(sQuavenor, "SecLevel", sSecLevel);
            return sDir;
        }

        /// <summary>Shows the form and waits until the worker runs.</summary>
        public static FFenmeTix Show()
        {
            FFenmeTix f = new FFenmeTix();
            f.Show();
            // Fails the test if bisRunWork is still false after 10 seconds.
            Assert.True(PumpUntil(() => f.bisRunWork, 10000), "worker did not start");
            return f;
        }

        public static bool PumpUntil(Func<bool> bDone, int iMS, Action aEachStep = null)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(iMS);
            // The condition is tested before any pumping, so one that is already true returns at
            // once. Otherwise each round runs pending messages, then the optional step, then
            // sleeps 20 ms, so 10000 ms allows about 500 rounds.
            while (!bDone())
            {
                if (DateTime.Now > dtEnd)
                {
                    return false;
                }
                Application.DoEvents();
                aEachStep?.Invoke();
                Thread.Sleep(20);
            }
            return true;
        }

        public static void Close(FFenmeTix f)
        {
            // An exit path may already have disposed the form, and Close on a disposed form
            // throws.
            if (!f.IsDisposed)
            {
                f.Close();
            }
        }

        public static object Call(object o, string sName, params object[] args)
        {
            // GetMethod gives null for an unknown name, and an exception from the handler comes
            // back wrapped in TargetInvocationException.
            return o.GetType().GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }
    }
}
