using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using AndroidHost;
using BelleRio.Mobile.Shared;
using Mono.Data.Sqlite;
using Xunit;

namespace BelleRio.Mobile.Android.Tests
{
    /// <summary>
    /// The device for the whole run: one scratch $HOME (Mono reads it once a process), the DMS web-services
    /// stand-in reached through the proxy setting, and the app started afresh for each test.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public static readonly string AppFolder = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public readonly string Images, UpdateDb;
        public readonly StringWriter Log = new StringWriter();
        readonly Stubs.DmsServer.DmsServer _server;

        public AppFixture()
        {
            if (!Home.Contains("androidtests"))
                throw new InvalidOperationException("$HOME is not the scratch folder of AndroidTests.runsettings");
            Directory.CreateDirectory(Home);
            // the device trusts the stand-in's certificate for the OTA update root
            var trust = new ProcessStartInfo("cert-sync", "--quiet --user " + Stubs.DmsServer.DmsServer.CertificatePem) { UseShellExecute = false };
            trust.EnvironmentVariables["HOME"] = Home;
            Process.Start(trust).WaitForExit();
            Images = Directory.CreateDirectory(Path.Combine(Home, "dms-images")).FullName;
            UpdateDb = Path.Combine(Directory.CreateDirectory(Path.Combine(Home, "dms")).FullName, "update.db");
            File.Copy(Bundled, UpdateDb, true);
            _server = new Stubs.DmsServer.DmsServer(0, UpdateDb, Images, Log);
            _server.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _server.Port);
        }

        public int Port { get { return _server.Port; } }

        public static string Bundled { get { return Path.Combine(AppFolder, "Resources", "raw", "productdata"); } }
        public string Database { get { return Path.Combine(Home, "productdata.sqlite"); } }
        public string Settings { get { return Path.Combine(Home, "settings.json"); } }

        /// <summary>A fresh install: no database or preferences yet, no filters applied.</summary>
        public void Reset()
        {
            File.Delete(Database);
            File.Delete(Settings);
            File.Copy(Bundled, UpdateDb, true);
            foreach (var image in Directory.GetFiles(Images))
                File.Delete(image);
            foreach (var field in typeof(FilterHelper).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                var value = field.GetValue(null);
                (value as System.Collections.IDictionary)?.Clear();
                (value as System.Collections.IList)?.Clear();
            }
        }

        /// <summary>Starts the app; unless an update is wanted, its preferences say it has the DMS's data already.</summary>
        public Host Start(bool update = false)
        {
            if (!update)
                new UserPreferencesLoader().Save(new UserPreferences { LastDataHash = Hash(UpdateDb) });
            return Host.Start(AppFolder);
        }

        public static string Hash(string file)
        {
            return BitConverter.ToString(SHA1.Create().ComputeHash(File.ReadAllBytes(file))).Replace("-", "");
        }

        /// <summary>Runs SQL on the device's database, installing the bundled one first if there is none.</summary>
        public void Sql(string sql, string database = null)
        {
            database = database ?? Database;
            if (!File.Exists(database))
                File.Copy(Bundled, database);
            using (var connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Waits up to five seconds for the DMS stand-in to log the line.</summary>
        public bool Logged(string line)
        {
            for (int i = 0; i < 50 && !Log.ToString().Contains(line); i++) Thread.Sleep(100);
            return Log.ToString().Contains(line);
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(Home, true);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }

    /// <summary>Each test starts from a fresh install and drives the app as the user does, reading the screen.</summary>
    [Collection("App")]
    public abstract class AppTest
    {
        protected readonly AppFixture Device;
        protected Host Host;
        protected string Screen;

        protected AppTest(AppFixture device)
        {
            Device = device;
            device.Reset();
        }

        protected string Start(bool update = false)
        {
            Host = Device.Start(update);
            return Screen = Host.Print();
        }

        protected string Do(params string[] commands)
        {
            foreach (var command in commands)
                Screen = Host.Run(command);
            return Screen;
        }

        /// <summary>Taps the view whose line on the screen shows the text.</summary>
        protected string Tap(string shown)
        {
            var line = Screen.Split('\n').First(l => l.Contains(shown) && l.TrimStart().StartsWith("["));
            return Do("tap " + Regex.Match(line, @"\[(\d+)\]").Groups[1].Value);
        }
    }
}
