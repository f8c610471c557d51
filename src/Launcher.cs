/*
 * Allows only one launcher to run at a time by holding a named mutex. The first instance also
 * exposes a UiLauncherService over a named-pipe WCF endpoint so other processes can ask it to
 * start programs. Callers go through TryCreateLauncher, which turns any constructor failure,
 * including the already-running case, into a false result. The mutex and the service host are held
 * for the object's lifetime and closed together in Dispose.
 */
namespace XtuUiLauncher
{
    using System;
    using System.ServiceModel;

    using IronCity.Common;
    using IronCity.Core.Client.Launcher;

    public sealed class Launcher : IDisposable
    {
        private const string UiLauncherMutexName = "XtuUiLauncherMutex";
        private const string UiLauncherBindingUri = @"net.pipe://localhost/XtuUiLauncher/Launcher";

        private readonly ServiceHost launcherServiceHost;    // WCF Host for launcher service - allows remoting/service calls into the launcher init
        private readonly System.Threading.Mutex launcherMutex; // Singleton mutex for the launcher
        private readonly UiLauncherService launcherInstance = new UiLauncherService();

        private Launcher()
        {
            Log.LogInformation(@"Initializing Launcher");
            try
            {
                bool initialInstance;
                // initiallyOwned is true, so the first process both creates and owns the mutex.
                // initialInstance comes back false when another process already created a mutex
                // with this name, and that is what marks this as a second launcher.
                launcherMutex = new System.Threading.Mutex(true, UiLauncherMutexName, out initialInstance);
                if (!initialInstance)
                {
                    Log.LogWarning(@"Mutex already exists - Launcher already running, pass arguments through");
                    launcherMutex.Close();

                    throw new InvalidOperationException(@"Launcher core already running in another instance");
                }

                Log.LogInformation(@"Starting launcher remoting service");
                var binding = new NetNamedPipeBinding();

                // The host is built around the existing launcherInstance, so every pipe client
                // talks to this one object, which is why UiLauncherService declares
                // InstanceContextMode.Single.
                launcherServiceHost = new ServiceHost(launcherInstance);
                launcherServiceHost.AddServiceEndpoint(typeof(IXtuUiLauncher), binding, UiLauncherBindingUri);
                launcherServiceHost.Open();

                Log.LogInformation(@"Launcher remoting service started.");
            }
            catch (Exception ex)
            {
                Log.LogError($@"{ex?.ToString()}Exception caught attempting to set up launcher remoting service");

                // On any failure, including the already-running exception thrown above, the host
                // and mutex created so far are closed and nulled before rethrowing, so the
                // constructor does not leave an open endpoint or held mutex behind.
                if (launcherServiceHost != null)
                {
                    launcherServiceHost.Close();
                    launcherServiceHost = null;
                }

                if (launcherMutex != null)
                {
                    launcherMutex.Close();
                    launcherMutex = null;
                }

                throw;
            }
        }

        public static bool TryCreateLauncher(out Launcher instance)
        {
            instance = null;

            try
            {
                instance = new Launcher();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Dispose()
        {
            Log.LogInformation("Disposing of Launcher");
            
            if (launcherMutex != null)
            {
                launcherMutex.Close();
            }

            if (launcherServiceHost != null)
            {
                launcherServiceHost.Close();
            }

            GC.SuppressFinalize(this);
        }
    }
}
