/*
 * Orders a chosen set of products first, in the order given, by mapping each key to its list
 * position with a SQL CASE. The key list is copied into a read-only list at construction, so later
 * changes to the caller's sequence do not affect it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelleRio.Mobile.Shared
{
    public class ParticularProductProritisingSorter : ISorter
    {
        public ParticularProductProritisingSorter(IEnumerable<int> productKeys, SortDirection direction)
        {
            if (productKeys == null)
            {
                throw new ArgumentNullException("productKeys");
            }
            if (direction != SortDirection.Ascending && direction != SortDirection.Descending)
            {
                throw new ArgumentOutOfRangeException("direction");
            }
            this.ProductKeys = productKeys.ToList().AsReadOnly();
            this.Direction = direction;
        }

        public IEnumerable<int> ProductKeys { get; private set; }
        public SortDirection Direction { get; private set; }

        public string GetSQL()
        {
            if (!ProductKeys.Any())
            {
                return "(1=1)"; // should have no effect on the ordering
            }
            var orderBy = new StringBuilder();
            orderBy.Append("CASE zKey");
            foreach (var item in ProductKeys.Select((k, i) => new { ProductKey = k, Index = i }))
            {
                // Keys [42, 7] give "CASE zKey WHEN 42 THEN 0 WHEN 7 THEN 1 ELSE 2 END", so
                // unlisted products sort after all listed ones. Descending appends Desc, which
                // reverses that order.
                orderBy.AppendFormat(" WHEN {0} THEN {1}", item.ProductKey, item.Index);
            }
            orderBy.AppendFormat(" ELSE {0} END", ProductKeys.Count());
            if (Direction == SortDirection.Descending)
            {
                orderBy.Append(" Desc");
            }
            return orderBy.ToString();
        }
    }
}
