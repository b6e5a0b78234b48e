/*
 * Validates a four-part dotted version string and keeps it both as the raw text and as a parsed
 * System.Version.
 */
using System;
using System.Text.RegularExpressions;

namespace BelleRio.Mobile.Shared
{
    public class OtaVersion
    {
        private static Regex VersionNumberValidator = new Regex(@"^\d+(\.\d+){3}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        public string Raw { get; set; }
        public Version Version { get; set; }

        public OtaVersion(string fromVersionNumber)
        {
            // A null string makes IsMatch throw ArgumentNullException before this check.
            if (!VersionNumberValidator.IsMatch(fromVersionNumber))
            {
                throw new ArgumentException(string.Format("The version {0} is not in the expected format. The version should contain four significant digits separated by a dot (i.e. '4.2.1.3')", fromVersionNumber), "fromVersionNumber");
            }

            Raw = fromVersionNumber;
            // A group larger than int.MaxValue passes the regex but makes Version.Parse throw
            // OverflowException.
            Version = Version.Parse(fromVersionNumber);
        }
    }
}
