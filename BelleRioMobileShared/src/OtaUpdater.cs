/*
 * Fetches update metadata from a server, downloads a replacement SQLite database with retries and
 * MD5 verification, and swaps the file on disk. Data flows from GetLatestMetadata, through
 * DownloadOtaUpdateAsync, to ReplaceDatabase, which takes the downloaded bytes. Replacement saves
 * the user's itinerary ids, moves the current file aside as a backup and writes the new bytes. It
 * then re-adds the saved ids. On any failure it moves the backup back before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Mono.Data.Sqlite;

namespace BelleRio.Mobile.Shared
{
    public class OtaUpdater : IOtaUpdater
    {
        /// <summary>
        /// Only verification failures and web failures use up attempts. Cancellation and any other
        /// exception stop the loop at once.
        /// </summary>
        public const int MaxDownloadAttempts = 2;
        private readonly ILog _log = new ConsoleLog();

        public OtaMetaData GetLatestMetadata(string metadataPath, Version appVersion, string dataHash)
        {
            var latest = GetMetadata(metadataPath, appVersion, dataHash);

            // A failed or empty fetch yields null instead of a metadata object.
            return string.IsNullOrEmpty(latest) ? null : new OtaMetaData(latest);
        }

        public async Task<DownloadDatabaseAsyncResponse> DownloadOtaUpdateAsync(OtaMetaData metaData, IProgress<DownloadDataProgress> progessReporter,
            CancellationToken cancellationToken)
        {
            // If the token is already cancelled, Cancelled starts true and the loop body never
            // runs.
            var response = new DownloadDatabaseAsyncResponse { Cancelled = cancellationToken.IsCancellationRequested };
            int currentAttemptNumber = 0;
            // With two attempts, a hash mismatch followed by a WebException ends the loop after
            // the second try, with no database.
            while (!response.Success && (currentAttemptNumber < MaxDownloadAttempts && !cancellationToken.IsCancellationRequested))
            {
                try
                {
                    var downloadedData = await PerformDatabaseDownload(metaData, progessReporter, cancellationToken);

                    response.Database = downloadedData;
                    response.Success = true;
                    _log.Debug("Download completed");
                }
                catch (Exception ex)
                {
                    response.Database = null;
                    response.Success = false;
                    // Cancellation is not retried. It marks the response Cancelled and leaves the
                    // loop.
                    if (ex is OperationCanceledException)
                    {
                        _log.Info("Download cancelled");
                        response.Cancelled = true;
                        break;
                    }

                    if (ex is DownloadFailedVerificationException ||
                        ex is WebException)
                    {
                        currentAttemptNumber++;
                        _log.Warn("Error occurred whilst retrieving data: {0}", ex);
                        continue;
                    }

                    // Any other exception ends the retries, and it is logged, not rethrown. The
                    // caller only sees Success false.
                    _log.Error("Unexpected exception whilst attempting download, aborting ({0})", ex);
                    break;
                }
            }

            return response;
        }

        public void ReplaceDatabase(string dbPath, byte[] newDb)
        {
            var dbHelper = new SQLiteHelper(dbPath);
            // The backup gets a random name in the same directory as the database.
            string dbBackupPath = Path.Combine(Path.GetDirectoryName(dbPath), Path.GetRandomFileName());

            try
            {
                var savedItineraryIds = new List<int>();
                // Move the current database out of the way
                if (File.Exists(dbPath))
                {
                    try
                    {
                        // The ids are read from the old file before it is moved, so they can be
                        // re-added to the new one after the write.
                        savedItineraryIds = dbHelper.GetUserItineraryIds().ToList();
                        _log.Info("Saving {0} itinerary entries after the update", savedItineraryIds.Count);
                    }
                    catch (SqliteException ex)
                    {
                        // Only a missing useritineraries table is tolerated, which leaves the list
                        // empty. Any other SQLite error reaches the outer catch.
                        if (!ex.Message.Contains("no such table: useritineraries")) throw;

                        _log.Info("Failed whilst attempting to save itineraries - itinerary table does not exist on clients DB version");
                    }

                    // If the random name is already taken, up to three GUID names are tried. If
                    // the name is still taken afterwards, the method throws below.
                    for (int backupAttempt = 0; File.Exists(dbBackupPath) && backupAttempt < 3; backupAttempt++)
                    {
                        dbBackupPath = Path.Combine(Path.GetDirectoryName(dbPath), Guid.NewGuid().ToString("D"));
                    }

                    if (File.Exists(dbBackupPath))
                    {
                        throw new IOException("Cannot create temporary file to backup DB");
                    }

                    _log.Debug("Moving old DB from {0} to {1}", dbPath, dbBackupPath);
                    File.Move(dbPath, dbBackupPath);
                    _log.Debug("Done");
                }

                _log.Debug("Moving new database into place");
                File.WriteAllBytes(dbPath, newDb);
                _log.Debug("Done");

                _log.Debug("Creating Itinerary Tables & Restoring Custom Itineraries");
                foreach (var saveItineraryId in savedItineraryIds)
                {
                    // The itinerary entries are re-added through the helper opened on dbPath,
                    // which now holds the new bytes.
                    dbHelper.AddProductToItinerary(saveItineraryId);
                }
                _log.Debug("Done");

                // It's all good - kill the files temp file we created
                if (File.Exists(dbBackupPath))
                {
                    File.Delete(dbBackupPath);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error occurred whilst attempting to replace the database - {0}", ex);
                // The restore runs before the rethrow, so the caller gets the exception with the
                // old file already moved back where possible.
                RestoreOldDatabase(dbPath, dbBackupPath);
                throw;
            }
        }

        /// <summary>
        /// Streams the response into memory in 4096-byte chunks and reports the running total
        /// against the metadata's expected size. It then hashes the whole buffer and compares the
        /// hash with the expected one.
        /// </summary>
        private async Task<byte[]> PerformDatabaseDownload(OtaMetaData metaData, IProgress<DownloadDataProgress> progessReporter, CancellationToken cancellationToken)
        {
            byte[] sqlLiteDb = null;

            using (var bufferedMemoryStream = new MemoryStream())
            {
                using (var webClient = new WebClient())
                {
                    var dataStream = await webClient.OpenReadTaskAsync(metaData.SqlDbLocation);
                    int bytesRead;
                    int downloadedSoFar = 0;
                    using (dataStream)
                    {
                        byte[] buffer = new byte[4096];
                        do
                        {
                            // Passing the token lets the read throw OperationCanceledException,
                            // which the retry loop treats as cancellation.
                            bytesRead = await dataStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);

                            //punt on the currently running task if we've cancelled
                            if (bytesRead == 0 || cancellationToken.IsCancellationRequested)
                            {
                                await Task.Yield();
                                continue;
                            }

                            downloadedSoFar += bytesRead;

                            if (progessReporter != null)
                            {
                                // DbFileSize is -1 when the metadata's size line didn't parse,
                                // which makes PercentComplete negative.
                                var progressResponse = new DownloadDataProgress(downloadedSoFar, metaData.DbFileSize);

                                progessReporter.Report(progressResponse);
                            }

                            await bufferedMemoryStream.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                        }
                        while (!cancellationToken.IsCancellationRequested && bytesRead != 0);

                        // The array holds whatever arrived, including a partial download if the
                        // read was cancelled.
                        sqlLiteDb = bufferedMemoryStream.ToArray();
                    }
                }
            }

            // Check that our hash and the server's MD5 hash tally
            var hashCheckResult = await Task.Factory.StartNew(() =>
            {
                // The MD5 digest is formatted as uppercase hex with the dashes stripped, so bytes
                // 0A 1B become "0A1B". The comparison below ignores case.
                var md5HashAlgorithm = MD5.Create();
                var hash = md5HashAlgorithm.ComputeHash(sqlLiteDb);

                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }, cancellationToken);

            // On cancellation the method returns null before the hash is compared.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            if (!string.Equals(metaData.DbFileHash, hashCheckResult, StringComparison.OrdinalIgnoreCase))
            {
                // This exception counts as one failed attempt in DownloadOtaUpdateAsync.
                throw new DownloadFailedVerificationException(metaData.DbFileHash, hashCheckResult);
            }

            return sqlLiteDb;
        }

        private void RestoreOldDatabase(string dbPath, string oldDbBackupPath)
        {
            try
            {
                // When no backup exists, nothing is moved, and the same info message is still
                // logged.
                if (oldDbBackupPath != null && File.Exists(oldDbBackupPath))
                {
                    if (File.Exists(dbPath))
                    {
                        File.Delete(dbPath);
                    }

                    // Any new file at dbPath is deleted first, because File.Move throws if the
                    // target exists.
                    File.Move(oldDbBackupPath, dbPath);
                }

                _log.Info("The previous database has been restored");
            }
            catch (IOException ex)
            {
                // IOExceptions are only logged, so the caller's original exception is the one that
                // propagates.
                _log.Error("Failed to restore the previous database, everything may well now be boned - {0}", ex);
            }
        }

        private string GetMetadata(string metadataPath, Version appVersion, string dataHash)
        {
            if (string.IsNullOrEmpty(metadataPath))
            {
                throw new ArgumentNullException("metadataPath");
            }

            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadString(string.Format("{0}?version={1}&lastHash={2}", metadataPath, appVersion, dataHash));
                }
            }
            catch (WebException)
            {
                // Network failures become null, which GetLatestMetadata turns into a null result.
                return null;
            }
        }
    }
}
