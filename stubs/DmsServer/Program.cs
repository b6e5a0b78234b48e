// Stands in for the DMS web services host: starts DmsServer (OTA updates, provider statistics,
// image resizer) on 127.0.0.1.
// Usage: mono DmsServer.exe PORT UPDATE_DATABASE_FILE IMAGES_FOLDER
using System;
using System.Threading;

namespace BelleRio.Stubs.DmsServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: mono DmsServer.exe PORT UPDATE_DATABASE_FILE IMAGES_FOLDER");
                return 2;
            }

            var server = new DmsServer(int.Parse(args[0]), args[1], args[2], Console.Out);
            server.Start();
            Console.WriteLine("DmsServer listening on http://127.0.0.1:{0}/", server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
