/*
 * Restricts products to the given star-rating values, emitted as a quoted SQL list; no join is
 * needed.
 */
using System;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class GradingCriterion : ISQLCriterion
    {
        string[] _gradings;

        public GradingCriterion(string Grading)
        {
            if (string.IsNullOrEmpty(Grading))
            {
                throw new ArgumentException("Grading must not be null or empty");
            }

            _gradings = new string[] { Grading };
        }

        public GradingCriterion(string[] Gradings)
        {
            if (Gradings == null || Gradings.Length == 0)
            {
                throw new ArgumentException("Gradings must not be null or empty");
            }

            _gradings = Gradings;
        }

        public string GetJoins()
        {
            return "";
        }

        public string GetSQL()
        {
            // Quotes inside values are doubled and null entries become empty strings, so ["3","4"]
            // gives "AND ZSTARRATING IN('3','4') ".
            return string.Format("AND ZSTARRATING IN('{0}') ",
                string.Join("','", _gradings.Select(grading => (grading ?? string.Empty).Replace("'", "''"))));
        }

    }
}
