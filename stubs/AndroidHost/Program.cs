// Stand-in of the Android device's host part for running the app here: reads one command a line from
// standard input and prints the screen after each. The app's own console output (Android's log) goes to
// standard error.
using System;
using System.IO;

namespace AndroidHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            Host host;
            try
            {
                host = Host.Start(args.Length > 0 ? args[0] : null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
            screen.Write(host.Print());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                screen.WriteLine("> " + line.Trim());
                screen.Write(host.Run(line));
                screen.Flush();
            }
            return 0;
        }
    }
}
