/*
 * Tests UiLauncherService's two start methods on a Unix shell: each runs /bin/sh with a command
 * that writes a word into a trace file in a fresh temp folder, waits for that file, then checks
 * that a missing program gives false and pid -1.
 */
namespace XtuUiLauncher.Tests
{
    using System;
    using System.IO;
    using System.Threading;

    using IronCity.Common;
    using Xunit;

    public class UiLauncherServiceTests
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own GUID folder for traces and
        /// logs.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly UiLauncherService service = new UiLauncherService();

        public UiLauncherServiceTests() => Directory.CreateDirectory(folder);

        [Fact]
        public void StartProcessRunsTheCommandOrFails()
        {
            string trace = Path.Combine(folder, "started");

            Assert.True(service.TryStartProcess("/bin/sh", $"-c \"echo started > '{trace}'\"", true, out int pid));
            Assert.True(pid > 0);
            Assert.Equal("started", WaitForTrace(trace));

            Assert.False(service.TryStartProcess(Path.Combine(folder, "missing"), "", false, out pid));
            Assert.Equal(-1, pid);
        }

        [Fact]
        public void ShellExecuteRunsTheCommandAndLogsItOrFails()
        {
            // Must run before the call below; Log writes nothing until initialised, and the log
            // check would then fail.
            Log.Initialize("shell", folder);
            string trace = Path.Combine(folder, "shelled");
            string args = $"-c \"echo shelled > '{trace}'\"";

            Assert.True(service.TryShellExecute("/bin/sh", args, true, out int pid));
            Assert.True(pid > 0);
            Assert.Equal("shelled", WaitForTrace(trace));
            Assert.Contains($"Exec: /bin/sh, Args: {args}", File.ReadAllText(Path.Combine(folder, "shell.log")));

            Assert.False(service.TryShellExecute(Path.Combine(folder, "missing"), "", false, out pid));
            Assert.Equal(-1, pid);
        }

        private static string WaitForTrace(string path)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, then reads anyway, which throws
            // if the file never appeared.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
            {
                Thread.Sleep(100);
            }

            // The redirect creates the file before echo writes to it, so a short pause lets the
            // text land.
            Thread.Sleep(100);
            return File.ReadAllText(path).Trim();
        }
    }
}
