/*
 * Holds an unchangeable snapshot of a download's byte counts, with a percentage and a completion
 * flag derived from them.
 */
namespace BelleRio.Mobile.Shared
{
    public class DownloadDataProgress
    {
        public DownloadDataProgress(int bytesReceived, int totalBytes)
        {
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public int TotalBytes { get; private set; }
        public int BytesReceived { get; private set; }
        public float PercentComplete
        {
            // This is float division: 1024 of 4096 gives 25.0. A zero TotalBytes yields infinity
            // or NaN rather than throwing.
            get { return ((float)BytesReceived)/TotalBytes * 100; }
        }
        public bool IsFinished
        {
            // Only exact equality counts as finished.
            get { return BytesReceived == TotalBytes; }
        }
    }
}
