/*
 * Joins products to their openings and keeps the rows matching any chosen filter option. The whole
 * condition goes into the join's ON clause, so GetSQL adds nothing.
 */
using System;
using System.Text;

namespace BelleRio.Mobile.Shared
{
    public class OpeningsCriterion : ISQLCriterion
    {
        private readonly Option[] _filterOptions;

        public OpeningsCriterion(Option[] filterOptions)
        {
            if (filterOptions == null)
            {
                throw new ArgumentNullException("filterOptions");
            }
            if (filterOptions.Length == 0)
            {
                throw new ArgumentException("filterOptions contains no items");
            }

            _filterOptions = filterOptions;
        }

        public string GetJoins()
        {
            var filter = new StringBuilder();
            filter.AppendLine("INNER JOIN ZOPENING po ON po.ZPRODUCT = p.Z_PK");
            // Starting with the always-false 1 = 0 lets every option be appended as an OR term;
            // the constructor guarantees at least one option.
            filter.AppendLine("AND (1 = 0");
            foreach (var filteroption in _filterOptions)
            {
                switch (filteroption.ID)
                {
                    case "ALL":
                        filter.AppendLine("OR 1 = 1");
                        break;
                    case "ALLFUTURE":
                        // Today's local midnight as seconds after 2001-01-01 UTC, for example
                        // 86400 on 2 January 2001, keeps openings ending today or later.
                        var referenceDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        filter.AppendFormat("OR po.ZTODATE >= {0}", (DateTime.Now.Date - referenceDate).TotalSeconds);
                        filter.AppendLine();
                        break;
                    default:
                        // Any other ID treats Value as seconds: the opening must start at or
                        // before it and end no earlier than one day before it. For example, Value
                        // 172800 keeps rows with ZFROMDATE <= 172800 and ZTODATE >= 86400.
                        filter.AppendFormat("OR (po.ZFROMDATE <= {0} AND po.ZTODATE >= {1})",
                                    Convert.ToDouble(filteroption.Value), Convert.ToDouble(filteroption.Value) - 60*60*24);
                        filter.AppendLine();
                        break;
                }
            }

            filter.AppendLine(")");
            return filter.ToString();
        }

        public string GetSQL()
        {
            return "";
        }

    }
}
