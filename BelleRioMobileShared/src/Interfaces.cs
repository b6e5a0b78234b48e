using System;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Interface for global logging.
    /// </summary>
    public interface ILog
    {
        void Debug (string message, params object[] arg);

        void Info (string message, params object[] arg);

        void Warn (string message, params object[] arg);

        void Error (string message, params object[] arg);

    }

    public interface IOtaUpdater
    {
        /// <summary>
        /// Return the latest update info, that has a version greater than the app version.
        /// </summary>
        /// <param name="appVersion"></param>
        /// <returns>Returns latest ota info that is appropriate for the app version.</returns>
        OtaMetaData GetLatestMetadata (String metadataPath, Version appVersion, string dataHash);

        /// <summary>
        /// Retrieves the OTA data from the location specified in the <see cref="OtaMetaData"/>.
        /// </summary>
        /// <param name="metaData"></param>
        /// <returns>The raw data that represents the database. </returns>
        System.Threading.Tasks.Task<DownloadDatabaseAsyncResponse> DownloadOtaUpdateAsync (
            OtaMetaData metaData,
            IProgress<DownloadDataProgress> progessReporter,
            System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Replaces the database at the specified location, with the new database. This destroys any data within the
        /// database and provides an entirely fresh database - as such this operation should probably only be performed
        /// on a per launch basis.
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="newDb"></param>
        void ReplaceDatabase (String dbPath, byte[] newDb);

    }


}
