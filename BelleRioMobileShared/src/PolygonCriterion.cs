/*
 * Restricts products to those linked to any of the given polygon keys through a join table aliased
 * prodpoly. Keys arrive as strings, and unparseable ones are dropped at construction; for example,
 * ["4","a"] keeps [4].
 */
using System;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class PolygonCriterion : ISQLCriterion
    {
        private readonly int[] _polygonKeys;

        public PolygonCriterion(string[] Polygons)
        {
            if (Polygons == null || Polygons.Length == 0)
            {
                throw new ArgumentException("Polygons must not be null or empty");
            }
            
            // Convert from string values to int values - leaving out the invalid ones (can't be converted)
            _polygonKeys = 
                Polygons.Select(stringValue => 
                    { 
                        int convertedValue;
                        if (!Int32.TryParse(stringValue, out convertedValue))
                        {
                            return (int?) null;
                        }
                        return convertedValue;
                    })
                    .Where(value => value.HasValue)
                    .Select(value => value.Value)
                    .ToArray();

        }

        public string GetJoins()
        {
            // GetJoins and GetSQL both return nothing when no key parsed. The condition refers to
            // prodpoly, so it must only appear together with its join.
            if (!_polygonKeys.Any())
            {
                return "";
            }

            return "INNER JOIN Z_4PRODUCTS prodpoly ON prodpoly.Z_5PRODUCTS1 = p.Z_PK ";
        }

        public string GetSQL()
        {
            if (!_polygonKeys.Any())
            {
                return "";
            }
            // Keys [4, 9] give "AND prodpoly.Z_4POLYGONS IN(4,9) ".
            return string.Format("AND prodpoly.Z_4POLYGONS IN({0}) ", string.Join(",", _polygonKeys));
        }
    }
}
