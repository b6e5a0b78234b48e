using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace BelleRio.Mobile.Shared.OtaTests
{
    /// <summary>The DMS stand-in on a free loopback port, reached as the app reaches it: through the proxy setting.</summary>
    public class DmsServerFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "otatests-" + Guid.NewGuid().ToString("N"));
        public readonly StringWriter Log = new StringWriter();
        public readonly string UpdateDb;
        private readonly Stubs.DmsServer.DmsServer _server;

        public DmsServerFixture()
        {
            Directory.CreateDirectory(Folder);
            // this machine trusts the stand-in's certificate for the OTA update root (HOME: OtaTests.runsettings)
            var trust = new ProcessStartInfo("cert-sync", "--quiet --user " + Stubs.DmsServer.DmsServer.CertificatePem) { UseShellExecute = false };
            Process.Start(trust).WaitForExit();
            UpdateDb = Path.Combine(Folder, "update.db");
            CreateDatabase(UpdateDb, "randomblob(60000)");
            _server = new Stubs.DmsServer.DmsServer(0, UpdateDb, Folder, Log);
            _server.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _server.Port);
        }

        /// <summary>A database with a useritineraries table holding the given products, and one row of data.</summary>
        public static void CreateDatabase(string path, string data, params int[] itinerary)
        {
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "CREATE TABLE useritineraries (key INTEGER PRIMARY KEY, product_fkey INTEGER); " +
                                      "CREATE TABLE data (value); INSERT INTO data VALUES (" + data + ");" +
                                      string.Concat(itinerary.Select(id => "INSERT INTO useritineraries (product_fkey) VALUES (" + id + ");"));
                command.ExecuteNonQuery();
            }
        }

        public int Count(string logged)
        {
            return Log.ToString().Split('\n').Count(line => line.Contains(logged));
        }

        /// <summary>Waits up to five seconds for the server to log the line.</summary>
        public bool Logged(string logged)
        {
            for (int i = 0; i < 50 && Count(logged) == 0; i++) Thread.Sleep(100);
            return Count(logged) > 0;
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("DmsServer")]
    public class DmsServerCollection : ICollectionFixture<DmsServerFixture> { }
}
