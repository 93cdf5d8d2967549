// A stand-in for the scheduler server, for running the plug-in without the real one.
using System;
using System.Globalization;
using System.Threading;

namespace SkybotServer
{
    /// <summary>
    /// Runs the stand-in scheduler server: <c>[seed file] [port]</c>.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string seedFile = args.Length > 0 ? args[0] : "stubs/SkybotServer/skybot.json";
            int port = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 8085;
            using (SchedulerServer server = new SchedulerServer(seedFile))
            {
                port = server.Start(port);
                Console.WriteLine($"serving http://127.0.0.1:{port}/api");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
