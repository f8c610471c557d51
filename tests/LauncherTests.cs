/*
 * Tests the launcher: one test checks that TryCreateLauncher refuses a second launcher while the
 * first is held, and the other runs XtuUiLauncher.exe under mono and expects PerfTune's echoed
 * arguments and exit code back.
 */
namespace XtuUiLauncher.Tests
{
    using System;
    using System.Diagnostics;
    using Xunit;

    public class LauncherTests
    {
        [Fact]
        public void OnlyOneLauncherAtATime()
        {
            Assert.True(Launcher.TryCreateLauncher(out Launcher first));
            using (first)
            {
                // The refusal is also expected to leave the out value null.
                Assert.False(Launcher.TryCreateLauncher(out Launcher second));
                Assert.Null(second);
            }
        }

        [Fact]
        public void StartsTheUiWithItsArgumentsAndReturnsItsExitCode()
        {
            // The quoted "second arg" should arrive as one argument, so the expected exit code is
            // 2 and not 3.
            var startInfo = new ProcessStartInfo("mono", "XtuUiLauncher.exe first \"second arg\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };

            using (var launcher = Process.Start(startInfo))
            {
                Assert.True(launcher.WaitForExit(30000));
                // Splitting on '\n' leaves an empty last entry, so the checks use Contains instead
                // of comparing the whole array.
                string[] lines = launcher.StandardOutput.ReadToEnd().Split('\n');

                Assert.Equal(2, launcher.ExitCode);
                Assert.Contains("first", lines);
                Assert.Contains("second arg", lines);
            }
        }
    }
}
