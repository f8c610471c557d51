// Stand-in for the tuning UI, PerfTune.exe, a program of its own that is not rebuilt here: it writes each argument
// it receives on a line of its own to standard output and exits with the number of arguments it received.
namespace PerfTune
{
    using System;

    internal static class Program
    {
        private static int Main(string[] args)
        {
            foreach (string arg in args)
            {
                Console.WriteLine(arg);
            }

            return args.Length;
        }
    }
}
