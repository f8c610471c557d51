namespace IronCity.Core.Client.Launcher
{
    using System.ServiceModel;

    /// <summary>The launcher's service, through which the tuning UI asks it to start processes.</summary>
    [ServiceContract]
    public interface IXtuUiLauncher
    {
        /// <summary>Starts <paramref name="shellExec"/> with <paramref name="args"/> through the shell.</summary>
        /// <param name="launchTopMost">Whether the started program is placed above all other windows.</param>
        /// <param name="pid">The id of the started process, or -1.</param>
        /// <returns>Whether a process was started.</returns>
        [OperationContract]
        bool TryShellExecute(string shellExec, string args, bool launchTopMost, out int pid);

        /// <summary>Starts the program at <paramref name="path"/> with <paramref name="args"/>.</summary>
        /// <param name="suppressWindow">Whether the program is started with no window.</param>
        /// <param name="pid">The id of the started process, or -1.</param>
        /// <returns>Whether the process was started.</returns>
        [OperationContract]
        bool TryStartProcess(string path, string args, bool suppressWindow, out int pid);
    }
}
