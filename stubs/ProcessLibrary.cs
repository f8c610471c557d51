// Stand-in for the outside SDK's process launcher, which can't be had here: a small working replacement built into the launcher.
namespace Intel.Overclocking.SDK.ProcessLauncher
{
    using System.Diagnostics;

    public interface IProcessLibrary
    {
        Process LaunchProcess(string path, string args, uint windowBehavior);
    }

    public class ProcessLibrary : IProcessLibrary
    {
        /// <summary>Starts <paramref name="path"/> with <paramref name="args"/>: with no window when
        /// <paramref name="windowBehavior"/> is 1, a normal one when 0. Throws as Process.Start does.</summary>
        public Process LaunchProcess(string path, string args, uint windowBehavior) =>
            Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = false, CreateNoWindow = windowBehavior == 1 });
    }
}
