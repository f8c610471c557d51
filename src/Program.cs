/*
 * Entry point that starts PerfTune.exe from the launcher's own directory and passes its
 * command-line arguments along. Main first tries to become the single Launcher instance, then runs
 * an invisible 1x1 form whose Shown event queues LaunchXtuUi on the thread pool. LaunchXtuUi ends
 * the form's message loop through Application.Exit in its finally block, which lets Main continue.
 * The first instance waits for the UI and returns its exit code; a second instance returns -2 as
 * soon as the form's loop ends, and -1 is returned when an exception reaches Main.
 */
namespace XtuUiLauncher
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    using IronCity.Common;

    internal static class Program
    {
        private static Launcher launcherInstance;
        private static Process tuningUiProcess;
        
        private static void LaunchXtuUi(string[] args)
        {
            try
            {
                string baseDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string uiPath = Path.Combine(baseDir, "PerfTune.exe");

                // Null arguments are dropped and any argument containing a space is wrapped in
                // quotes before all are joined with spaces; for example {"-a", "my file", null}
                // becomes -a "my file".
                var tuningUiSi = new ProcessStartInfo(
                    uiPath,
                    string.Join(" ", args.Where(a => a != null).Select(v => v.Contains(' ') ? string.Format("\"{0}\"", v) : v).ToArray()));

                tuningUiProcess = Process.Start(tuningUiSi);
                // Blocks this worker thread until the new process's message loop is idle, so the
                // hidden form stays up until the UI can take input.
                tuningUiProcess.WaitForInputIdle();
            }
            catch (Exception ex)
            {
                Log.LogError($@"{ex?.ToString()}Exception caught attempting to start the UI process");
            }
            finally
            {
                Log.LogInformation("Closing foreground hack form");
                // Running this in finally ends the message loop in Main whether or not the UI
                // process started.
                System.Windows.Forms.Application.Exit();
            }
        }

        [STAThread]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Handled by using statement")]
        private static int Main(string[] args)
        {
            Log.Initialize(@"XtuUiLauncher", FileSystemCommon.XtuLogDataDirectory);

            try
            {
                // Try to spawn a Launcher instance
                bool instanceCreated = Launcher.TryCreateLauncher(out launcherInstance);

                Log.LogInformation("Starting the XTU UI");

                using (var hackForm = new System.Windows.Forms.Form
                {
                    FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                    ShowInTaskbar = false,
                    Opacity = 0,
                    Size = new System.Drawing.Size(1, 1),
                })
                {
                    hackForm.Shown += (sender, e) => ThreadPool.QueueUserWorkItem(ctx => LaunchXtuUi(args));
                    System.Windows.Forms.Application.Run(hackForm);
                }

                // If the launcher instance failed to be created, we don't really care what the results of the UI process are
                // We should just exit.
                if (!instanceCreated)
                {
                    Log.LogInformation("Not current instance of the launcher, or error initializing - Exiting launcher immediately");
                    return -2;
                }

                // Only the instance that owns the launcher mutex reaches this point, so it keeps
                // the mutex and the pipe service alive until the UI exits.
                tuningUiProcess.WaitForExit();

                Log.LogInformation("Xtu UI Process Completed - Returning Exit Code {0}", tuningUiProcess.ExitCode);
                return tuningUiProcess.ExitCode;
            }
            catch (Exception ex)
            {
                Log.LogError($@"{ex?.ToString()}Unhandled exception caught");
                return -1;
            }
            finally
            {
                if (launcherInstance != null)
                {
                    launcherInstance.Dispose();
                    launcherInstance = null;
                }
            }
        }
    }
}
