using System;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// The OtaMetaData class represents the payload from the remote update server, to inform the client of the availability of a new version
    /// </summary>
    public class OtaMetaData
    {
        public string DbFileHash { get; set; }
        public string SqlDbLocation { get; set; }
        public int DbFileSize { get; set; }
        public string DataHash { get; set; }
        public OtaVersion Version { get; set; }

        /// <summary>
        /// Feeble constructor sets fromMetadata as a line-separated array, in the following order:
        /// DataHash, SqlDbLocation, DbFileSize, DbFileHash, Version
        /// </summary>
        public OtaMetaData(string fromMetadata)
        {
            if (string.IsNullOrWhiteSpace(fromMetadata))
            {
                return;
            }

            var allLines = fromMetadata.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var splitMetaData = allLines.Select(s => s.TrimEnd('\r')).ToArray();

            if (splitMetaData.Length < 5)
            {
                return;
            }

            DataHash = splitMetaData[0];
            SqlDbLocation = splitMetaData[1];
            int dbFileSize;
            DbFileSize = int.TryParse(splitMetaData[2], out dbFileSize) ? dbFileSize : -1;
            DbFileHash = splitMetaData[3];
            Version = new OtaVersion(splitMetaData[4]);
        }
    }
}
