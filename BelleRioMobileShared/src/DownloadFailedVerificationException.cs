/*
 * Exception for a downloaded SQLite database whose fingerprint does not match the expected one.
 * Both fingerprints go into the message and stay available as properties for the handler.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class DownloadFailedVerificationException : ApplicationException
    {
        public string ExpectedHash { get; protected set; }
        public string ActualHash { get; protected set; }
        public DownloadFailedVerificationException(string expectedHash, string actualHash)
            : base(string.Format(
                "Failed to verify downloaded SQLite Database. Expected fingerprint {0}, Got {1}",
                expectedHash, actualHash))
        {
            ExpectedHash = expectedHash;
            ActualHash = actualHash;
        }
    }
}
