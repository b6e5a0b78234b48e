/*
 * Runs the OTA updater against the shared DMS server fixture, which serves a database holding one
 * row of 60000 random bytes. Each test works on its own database file under the fixture folder,
 * named by a fresh GUID. Latest fetches the metadata, DownloadOtaUpdateAsync downloads and
 * verifies the file with progress and cancellation, and ReplaceDatabase swaps the file and carries
 * over the useritineraries rows. Download counts are taken as the difference from a count made
 * before the call, because the server log is shared by the whole collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace BelleRio.Mobile.Shared.OtaTests
{
    [Collection("DmsServer")]
    public class OtaUpdaterTests
    {
        /// <summary>
        /// The server's log line for one database download; tests count it before and after a call.
        /// </summary>
        private const string Download = "GET https://overtheairupdates.example/update.db";
        private readonly DmsServerFixture _dms;
        private readonly OtaUpdater _updater = new OtaUpdater();
        private readonly string _dbPath;

        public OtaUpdaterTests(DmsServerFixture dms)
        {
            _dms = dms;
            _dbPath = Path.Combine(dms.Folder, Guid.NewGuid().ToString("N") + ".db");
        }

        private OtaMetaData Latest(string lastHash = null)
        {
            var settings = new AppSettings { OtaUpdatePath = "belle/metadata" };
            return _updater.GetLatestMetadata(settings.OtaUpdatePath, new Version(1, 0, 0, 0), lastHash);
        }

        /// <summary>
        /// Stores each report synchronously, unlike Progress&lt;T&gt;, which posts to a captured
        /// context; so the list is complete when the await returns, and OnReport runs inside the
        /// download.
        /// </summary>
        private class SyncProgress : IProgress<DownloadDataProgress>
        {
            public readonly List<DownloadDataProgress> Reports = new List<DownloadDataProgress>();
            public Action OnReport = () => { };
            public void Report(DownloadDataProgress value) { Reports.Add(value); OnReport(); }
        }

        private int[] Itinerary()
        {
            // The ids are sorted so that row order in the table doesn't matter.
            return new SQLiteHelper(_dbPath).GetUserItineraryIds().OrderBy(id => id).ToArray();
        }

        [Fact]
        public async Task Update_downloads_with_progress_and_replaces_the_database_keeping_the_itinerary()
        {
            // The old database holds products 7 and 3 in that order; after the swap they read back
            // sorted as 3, 7.
            DmsServerFixture.CreateDatabase(_dbPath, "'old'", 7, 3);
            var progress = new SyncProgress();

            var metadata = Latest();
            var response = await _updater.DownloadOtaUpdateAsync(metadata, progress, CancellationToken.None);
            _updater.ReplaceDatabase(_dbPath, response.Database);

            Assert.True(response.Success);
            // The metadata's size equals the byte length of the file served.
            Assert.Equal(File.ReadAllBytes(_dms.UpdateDb).Length, metadata.DbFileSize);
            Assert.True(progress.Reports.Last().IsFinished);
            Assert.Equal(100f, progress.Reports.Last().PercentComplete);
            // More than one report shows that progress came in steps before the final 100%.
            Assert.True(progress.Reports.Count > 1);
            Assert.Equal(new[] { 3, 7 }, Itinerary());
            // A value length of 60000 shows the served blob replaced the old 'old' row.
            Assert.Equal(60000L, new SQLiteHelper(_dbPath).ExecuteScalar("SELECT length(value) FROM data"));
        }

        [Fact]
        public void No_metadata_when_the_data_is_already_the_latest()
        {
            // Asking again with the hash just received yields null: nothing newer exists.
            Assert.Null(Latest(Latest().DataHash));
        }

        [Fact]
        public async Task Download_failing_verification_is_retried_then_fails()
        {
            var metadata = Latest();
            // With the expected hash overwritten, the downloaded file fails verification on every
            // attempt.
            metadata.DbFileHash = "00000000000000000000000000000000";
            int before = _dms.Count(Download);

            var response = await _updater.DownloadOtaUpdateAsync(metadata, null, CancellationToken.None);

            // Neither success nor cancelled: a plain failure.
            Assert.False(response.Success || response.Cancelled);
            Assert.Null(response.Database);
            // The server logged exactly MaxDownloadAttempts downloads for this call.
            Assert.Equal(OtaUpdater.MaxDownloadAttempts, _dms.Count(Download) - before);
        }

        [Fact]
        public async Task Cancelling_stops_the_download_as_cancelled()
        {
            var cancellation = new CancellationTokenSource();
            // Cancel runs on the first progress report, so the token is cancelled during the
            // download.
            var progress = new SyncProgress { OnReport = cancellation.Cancel };
            int before = _dms.Count(Download);

            var response = await _updater.DownloadOtaUpdateAsync(Latest(), progress, cancellation.Token);

            Assert.True(response.Cancelled);
            Assert.False(response.Success);
            Assert.Null(response.Database);
            // Only one report and one download: a cancelled download isn't retried.
            Assert.Single(progress.Reports);
            Assert.Equal(1, _dms.Count(Download) - before);

            // cancelled before the download starts (while the metadata was fetched)
            response = await _updater.DownloadOtaUpdateAsync(Latest(), null, cancellation.Token);
            // The token is already cancelled, so this call ends without another download.
            Assert.True(response.Cancelled);
            Assert.Equal(1, _dms.Count(Download) - before);
        }

        [Fact]
        public void Replacing_a_database_without_an_itinerary_table()
        {
            // An empty old file has no itinerary table to carry over.
            File.WriteAllBytes(_dbPath, new byte[0]);

            _updater.ReplaceDatabase(_dbPath, File.ReadAllBytes(_dms.UpdateDb));

            // The served database's own useritineraries table has no rows.
            Assert.Empty(Itinerary());
        }

        [Fact]
        public void A_failed_replacement_keeps_the_old_database()
        {
            // the new data cannot take the saved itinerary: the old database is put back
            DmsServerFixture.CreateDatabase(_dbPath, "'old'", 5);
            // Three bytes aren't a database, so the replacement throws, and the old file with
            // product 5 is back in place.
            Assert.ThrowsAny<Exception>(() => _updater.ReplaceDatabase(_dbPath, new byte[] { 1, 2, 3 }));
            Assert.Equal(new[] { 5 }, Itinerary());

            // the old database cannot be read: it is left as it was
            var unreadable = Enumerable.Repeat((byte)'x', 4096).ToArray();
            // 4096 bytes of x can't be read as a database, and the file must be unchanged byte for
            // byte after the throw.
            File.WriteAllBytes(_dbPath, unreadable);
            Assert.ThrowsAny<Exception>(() => _updater.ReplaceDatabase(_dbPath, File.ReadAllBytes(_dms.UpdateDb)));
            Assert.Equal(unreadable, File.ReadAllBytes(_dbPath));
        }
    }
}
