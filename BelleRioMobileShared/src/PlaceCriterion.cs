/*
 * Restricts products to the given place names, emitted as a quoted IN list on p.ZPLACENAME.
 */
using System;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class PlaceCriterion : ISQLCriterion
    {
        string[] _placeNames;

        public PlaceCriterion(string placeName)
        {
            if (string.IsNullOrEmpty(placeName))
            {
                throw new ArgumentException("placeName must not be null or empty");
            }

            _placeNames = new string[] { placeName };
        }

        public PlaceCriterion(string[] placeNames)
        {
            if (placeNames == null || placeNames.Length == 0)
            {
                throw new ArgumentException("placeNames must not be null or empty");
            }

            _placeNames = placeNames;
        }

        public string GetJoins()
        {
            return "";
        }

        public string GetSQL()
        {
            // When every name is null, empty or whitespace, no condition is emitted. Otherwise
            // null entries become empty strings and the rest are kept as given.
            if (_placeNames.All(string.IsNullOrWhiteSpace))
            {
                return "";
            }
            // Quotes are doubled, so ["St. John's"] gives "AND p.ZPLACENAME IN ('St. John''s') ".
            return string.Format("AND p.ZPLACENAME IN (\'{0}\') ",
                string.Join("\',\'", _placeNames.Select(name => (name ?? string.Empty).Replace("'", "''"))));
        }

    }
}
