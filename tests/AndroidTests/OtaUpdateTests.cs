using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Android.App;
using Xunit;

namespace BelleRio.Mobile.Android.Tests
{
    /// <summary>The OTA update screen that the first start runs, against the DMS stand-in.</summary>
    public class OtaUpdateTests : AppTest
    {
        public OtaUpdateTests(AppFixture device) : base(device)
        {
            // The rename is made only in the update database, so the new name on the device shows
            // that the update replaced the data. It also makes this file differ from the bundled
            // copy.
            Device.Sql("UPDATE ZPRODUCT SET ZPRODUCTNAME = 'Quayside Grand Hotel' WHERE ZKEY = 23821", Device.UpdateDb);
            // This row is on the device database. The first test checks that it is still there
            // after the update swaps the database.
            Device.Sql("INSERT INTO useritineraries (product_fkey) VALUES (24181)");
        }

        [Fact]
        public void The_update_replaces_the_data_keeps_my_itinerary_and_saves_its_hash()
        {
            Start(update: true);
            Assert.Contains("== Home ==", Screen);
            Assert.True(Device.Logged("GET https://overtheairupdates.example/update.db"));
            // The saved hash must equal the update file's SHA-1. The comparison ignores case, so
            // it matches whichever hex case is written.
            Assert.Contains("\"LastDataHash\":\"" + AppFixture.Hash(Device.UpdateDb) + "\"", File.ReadAllText(Device.Settings), StringComparison.OrdinalIgnoreCase);

            Do("item customgallery 0", "tab 1");
            Assert.Contains("marker 1: \"Quayside Grand Hotel\"", Screen);
            // The itinerary product still has its own marker after the update, which shows that
            // the inserted row was carried over.
            Assert.Contains("\"Old Town Guest House\" at 54.972,-1.615 @drawable/pin_map_location_blue", Screen);
        }

        [Fact]
        public void A_download_failing_its_MD5_check_shows_the_failure_dialog_and_keeps_the_data()
        {
            // The download comes from another server whose file is not the one the metadata describes.
            var other = Directory.CreateDirectory(Path.Combine(Device.Home, "other")).FullName;
            File.Copy(AppFixture.Bundled, Path.Combine(other, "update.db"), true);
            var server = new Stubs.DmsServer.DmsServer(0, Path.Combine(other, "update.db"), other, TextWriter.Null);
            server.Start();
            try
            {
                StartThrough(new Router(Device.Port, server.Port, null));
            }
            finally
            {
                // The server is stopped in finally, so a start that throws does not leave it
                // running.
                server.Stop();
            }
            Assert.Contains("== UpdateAvailable ==", Screen);
            Assert.Contains("ProgressBar #progressBar1 progress 100/100", Screen);
            Assert.Contains("#txtProgress \"Update Failed\"", Screen);
            Assert.Contains("dialog: title \"Update Failed\" message \"The update could not be downloaded. Please try again later.\"", Screen);

            Assert.Contains("== Home ==", Do("dialog positive"));
            // Reset deleted the settings and an update start saves none first, so no file means no
            // hash was recorded after the failure.
            Assert.False(File.Exists(Device.Settings));
            Assert.Contains("\"The Quayside Hotel\"", Do("item customgallery 0"));
        }

        [Fact]
        public void Data_that_cannot_replace_the_database_shows_the_failure_dialog_and_keeps_the_data()
        {
            File.WriteAllText(Device.UpdateDb, "not a database");
            Start(update: true);
            Assert.Contains("dialog: title \"Update Failed\"", Screen);
            Assert.Contains("\"The Quayside Hotel\"", Do("dialog positive", "item customgallery 0"));
        }

        [Fact]
        public void Cancel_during_the_download_closes_the_update_and_keeps_the_data()
        {
            // The user taps Cancel as the download starts.
            StartThrough(new Router(Device.Port, Device.Port, () =>
            {
                // Reflection reads the static Host field of Android.Runtime.Device, because this
                // callback runs inside GetProxy, not on the test's thread.
                var host = (AndroidHost.Host)typeof(Activity).Assembly.GetType("Android.Runtime.Device")
                    .GetField("Host", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                var update = host.Current;
                var tapped = new ManualResetEventSlim();
                // The click has to run on the UI thread. The proxy call waits on the event, so
                // Cancel is pressed before the download address is returned, or after ten seconds
                // at most.
                update.RunOnUiThread(() =>
                {
                    update.FindViewById(update.Resources.GetIdentifier("btnUpdateCancel", "id", null)).PerformClick();
                    tapped.Set();
                });
                tapped.Wait(10000);
            }));
            Assert.Contains("== Home ==", Screen);
            Assert.False(File.Exists(Device.Settings));
            Assert.Contains("\"The Quayside Hotel\"", Do("item customgallery 0"));
        }

        void StartThrough(IWebProxy proxy)
        {
            var usual = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = proxy;
            try
            {
                Start(update: true);
            }
            finally
            {
                WebRequest.DefaultWebProxy = usual;
            }
        }

        /// <summary>Sends the database download to one server and all else to another; tells when the download starts.</summary>
        class Router : IWebProxy
        {
            readonly Uri _usual, _download;
            /// <summary>
            /// Not readonly, because GetProxy clears it.
            /// </summary>
            Action _downloading;

            public Router(int usualPort, int downloadPort, Action downloading)
            {
                _usual = new Uri("http://127.0.0.1:" + usualPort);
                _download = new Uri("http://127.0.0.1:" + downloadPort);
                _downloading = downloading;
            }

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination)
            {
                if (!destination.AbsolutePath.EndsWith("update.db"))
                    return _usual;
                // Interlocked.Exchange takes the callback and leaves null in one atomic step. It
                // therefore runs only for the first download request, even if requests come from
                // several threads.
                Interlocked.Exchange(ref _downloading, null)?.Invoke();
                return _download;
            }

            public bool IsBypassed(Uri host)
            {
                // Nothing is bypassed, so every request goes through GetProxy and its routing.
                return false;
            }
        }
    }
}
