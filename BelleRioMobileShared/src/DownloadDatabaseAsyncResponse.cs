/*
 * Carries a database download result: success and cancellation flags plus the downloaded bytes.
 */
namespace BelleRio.Mobile.Shared
{
    public class DownloadDatabaseAsyncResponse
    {
        public bool Success { get; set; }
        public bool Cancelled { get; set; }
        public byte[] Database { get; set; }
    }
}
