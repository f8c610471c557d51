namespace IronCity.Common
{
    using System;
    using System.IO;

    /// <summary>
    /// Appends time-stamped lines with their level to the log file of one program, from any thread.
    /// Nothing is written before <see cref="Initialize"/>.
    /// </summary>
    public static class Log
    {
        private static readonly object SyncRoot = new object();
        private static string logFilePath;

        public static void Initialize(string name, string directory)
        {
            Directory.CreateDirectory(directory);
            logFilePath = Path.Combine(directory, name + ".log");
        }

        public static void LogInformation(string message, params object[] args) => Write("INFO", message, args);

        public static void LogWarning(string message, params object[] args) => Write("WARNING", message, args);

        public static void LogError(string message, params object[] args) => Write("ERROR", message, args);

        private static void Write(string level, string message, object[] args)
        {
            // Callers often pass interpolated exception text, which may hold braces: format only when values are given
            string text = args.Length > 0 ? string.Format(message, args) : message;

            lock (SyncRoot)
            {
                if (logFilePath != null)
                {
                    File.AppendAllText(logFilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {text}{Environment.NewLine}");
                }
            }
        }
    }
}
