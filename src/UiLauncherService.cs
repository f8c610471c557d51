/*
 * Implements the IXtuUiLauncher service that Launcher hosts over a named pipe, letting callers
 * start programs either through the Windows shell or through an IProcessLibrary. Both methods log
 * the request and, on success, report the new process ID through pid and return true. They set pid
 * to -1 and return false when no process object comes back or an exception is thrown.
 */
namespace XtuUiLauncher
{
    using System;
    using System.Diagnostics;
    using System.ServiceModel;

    using Intel.Overclocking.SDK.ProcessLauncher;

    using IronCity.Common;
    using IronCity.Core.Client.Launcher;

    /// <summary>
    /// ServiceHost is given a ready-made instance of this class, which WCF accepts only with
    /// InstanceContextMode.Single; one object therefore serves every call.
    /// </summary>
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class UiLauncherService : IXtuUiLauncher
    {
        private IProcessLibrary processLauncher;

        public UiLauncherService() =>
            processLauncher = new ProcessLibrary();

        #region IXtuUiLauncher Members

        public bool TryShellExecute(string shellExec, string args, bool launchTopMost, out int pid)
        {
            Log.LogInformation(@"TryShellExecute Called - Exec: {0}, Args: {1}", shellExec, args);

            try
            {
                var si = new ProcessStartInfo(shellExec, args)
                {
                    UseShellExecute = true
                };

                // With UseShellExecute the shell may hand the request to an existing process, in
                // which case Process.Start returns null and no pid is available.
                var process = Process.Start(si);

                if (process == null)
                {
                    Log.LogWarning("Did not receive process info from shell execute request - not necessarily a failure, but returning one");
                    pid = -1;
                    return false;
                }

                if (launchTopMost)
                {
                    NativeMethods.SetWindowTopMost(process.MainWindowHandle);
                }

                // The ID is read before Dispose releases the Process object's resources.
                pid = process.Id;
                process.Dispose();

                Log.LogInformation(@"Process shelled - PID: {0}", pid);
                return true;
            }
            catch (Exception ex)
            {
                Log.LogError($@"{ex?.ToString()}Exception caught attempting to shell execute command");
                pid = -1;
                return false;
            }
        }

        /// <inheritdoc/>
        public bool TryStartProcess(string path, string args, bool suppressWindow, out int pid)
        {
            Log.LogInformation(@"TryStartProcess Called - Path: {0}, Args: {1}, Suppress Window: {2}", path, args, suppressWindow);

            try
            {
                // suppressWindow is mapped to 1, and otherwise to 0, as the window-behavior value
                // passed to LaunchProcess.
                var windowBehavior = suppressWindow ? 1u : 0u;

                var process = processLauncher.LaunchProcess(path, args, windowBehavior);
                
                if (process == null)
                {
                    Log.LogWarning("Unable to start specified process");
                    pid = -1;
                    return false;
                }

                pid = process.Id;
                Log.LogInformation(@"Process started - PID: {0}", pid);

                return true;
            }
            catch (Exception ex)
            {
                Log.LogError($@"{ex?.ToString()}Exception caught attempting to start process");
                pid = -1;
                return false;
            }
        }
        #endregion
    }
}
