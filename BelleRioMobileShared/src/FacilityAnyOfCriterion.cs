/*
 * Filters products to those linked to any of the given facility keys through a subquery on the
 * product-facility table, so no join is needed. Keys arrive as strings and are parsed once at
 * construction.
 */
using System;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class FacilityAnyOfCriterion : ISQLCriterion
    {
        private int[] _facilityKeys;

        public FacilityAnyOfCriterion(string[] facilityKeys)
        {
            if (facilityKeys == null)
            {
                throw new ArgumentNullException("facilityKeys");
            }
            // An array with no items throws, but an array whose items all fail to parse is
            // accepted and later yields no condition.
            if (!facilityKeys.Any())
            {
                throw new ArgumentException("facilityKeys must not be or empty");
            }

            // Convert from string values to int values - leaving out the invalid ones (can't be converted)
            _facilityKeys = 
                facilityKeys.Select(stringValue => 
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
            return "";
        }

        public string GetSQL()
        {
            // With no usable keys the criterion adds nothing instead of an empty IN list. For
            // example, ["3","x","5"] gives "FacilityKey IN (3,5)", while ["x"] gives "".
            if (!_facilityKeys.Any())
            {
                return "";
            }
            return string.Format("AND zKey IN (SELECT ProductKey FROM zProdFacility WHERE FacilityKey IN ({0})) ",
                string.Join(",",_facilityKeys));
        }
    }
}
