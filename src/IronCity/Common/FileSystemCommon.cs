namespace IronCity.Common
{
    using System;
    using System.IO;

    public static class FileSystemCommon
    {
        /// <summary>The folder of the logs, under the machine's common application data folder.</summary>
        public static string XtuLogDataDirectory =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Xtu", "Logs");
    }
}
