/*
 * Builds SQL text for product list and map screens. The public entry points first collect
 * criteria: the product type keys, any category groups, and the filter options that FilterHelper
 * currently holds for the section. They then pick the columns and turn sorter IDs into sorter
 * objects. buildSqlQuery joins these into SELECT, FROM, joins, WHERE, GROUP BY and ORDER BY.
 * Because the filter state lives in FilterHelper's static dictionaries, the same arguments can
 * give different SQL once filters are added or removed.
 */
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class DataHelper
    {
        /// <summary>
        /// Throws on null type keys before any work is done. Null or empty category groups simply
        /// add no criterion.
        /// </summary>
        public static string GetProductListQuery(int[] productTypeKeys, int[] categoryGroupsIfAny, int productSectionKey, string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts)
        {
            if (productTypeKeys == null)
            {
                throw new ArgumentNullException("productTypeKeys");
            }
            var criteria = GetProductCriteria(productTypeKeys, categoryGroupsIfAny, productSectionKey);
            return GetProductListQuery(criteria, sorterIDs, selectedItineraryProductKeysIfAny, fullProducts);
        }

        /// <summary>
        /// A count of zero or less adds no LIMIT. A count of 5 appends " LIMIT 5" after the ORDER
        /// BY clause.
        /// </summary>
        public static string GetProductListQuery(ISQLCriterion[] criteria, string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts, int count = 0)
        {
            var fields = GetDBFields(fullProducts);
            var sorters = GetProductSorters(sorterIDs, selectedItineraryProductKeysIfAny);

            var sql = buildSqlQuery(fields, criteria, sorters);
            if (count > 0)
            {
                sql += string.Format(" LIMIT {0}", count);
            }
            return sql;
        }

        /// <summary>
        /// Uses the small mapping column set and passes no sorters, so the map query never has an
        /// ORDER BY.
        /// </summary>
        public static string GetProductListMapQuery(int[] productTypeKeys, int[] categoryGroupsIfAny, int productSectionKey)
        {
            if (productTypeKeys == null)
            {
                throw new ArgumentNullException("productTypeKeys");
            }
            var fields = GetMappingDBFields();
            var criteria = GetProductCriteria(productTypeKeys, categoryGroupsIfAny, productSectionKey);
            return buildSqlQuery(fields, criteria);
        }

        static string buildSqlQuery(IEnumerable<DBField> fields, IEnumerable<ISQLCriterion> criteria, IEnumerable<ISorter> sorters = null)
        {
            var sql = new StringBuilder();
            sql.AppendLine("SELECT");
            // Each column is written as "expression alias". Every column except the last is
            // followed by a comma; the last gets a space before FROM. Three columns give "a A, b
            // B, c C ".
            for (var i = 0; i < fields.Count(); i++)
            {
                sql.AppendFormat("{0} {1}", fields.ElementAt(i).GetStringValue(), fields.ElementAt(i).GetAlias());
                sql.Append(i < fields.Count()-1 ? ", " : " ");
            }
            sql.AppendLine("FROM ZPRODUCT p");
            // The openings join is added only when OpenFrom is selected, and it is left out
            // whenever an OpeningsCriterion is among the criteria.
            if (fields.Contains(DBField.OpenFrom))
            {
                if (!criteria.Any(c => c is OpeningsCriterion))
                {
                    sql.AppendFormat("LEFT JOIN ZOPENING po ON po.ZPRODUCT = {0}", DBField.LocalProductKey.GetStringValue())
                        .AppendLine();
                }
            }
            // The itinerary join is added to every query, whatever the column set.
            sql.AppendFormat("LEFT JOIN useritineraries ui ON ui.product_fkey = {0}", DBField.DMSProductKey.GetStringValue()).AppendLine();

            //get joins
            var joins = criteria.Select(c => c.GetJoins()).Distinct();
            foreach (var join in joins)
            {
                sql.AppendLine(join);
            }
 
            //write WHERE 1=1 - it doesn't matter if there aren't any criteria
            sql.AppendLine("WHERE 1=1");

            //write additional WHERE clauses
            for (var i = 0; i < criteria.Count(); i++)
            {
                // Each criterion's fragment goes on its own line after "WHERE 1=1", in the order
                // the criteria were given.
                sql.AppendLine(criteria.ElementAt(i).GetSQL());
            }

            //group by
            sql.AppendFormat("GROUP BY {0}", DBField.LocalProductKey.GetStringValue()).AppendLine();
 
            //write order by
            if (sorters != null)
            {
                // ORDER BY is written only when there is at least one sorter. Sorters are applied
                // in the order their IDs were listed.
                for (var i = 0; i < sorters.Count(); i++)
                {
                    if (i == 0)
                    {
                        sql.Append("ORDER BY ");
                    }
                    sql.Append(sorters.ElementAt(i).GetSQL());
                    sql.Append(i != sorters.Count() -1 ? ", " : " ");
                }
            }
            return sql.ToString();
        }

        /// <summary>
        /// The list set has 17 columns, and fullProducts adds 10 detail columns, 27 in all.
        /// OpenFrom is always included, so list queries get the openings join unless an
        /// OpeningsCriterion is present.
        /// </summary>
        static DBField[] GetDBFields(bool fullProducts)
        {
            var fields = new List<DBField>
                {
                    DBField.LocalProductKey,
                    DBField.DMSProductKey, 
                    DBField.ProductType, 
                    DBField.ProductName,
                    DBField.Address1,
                    DBField.PlaceName,
                    DBField.PrimaryCategory,
                    DBField.SecondaryCategories,
                    DBField.StarRating,
                    DBField.Latitude,
                    DBField.Longitude,
                    DBField.InUserItinerary,
                    DBField.ListingLevel,
                    DBField.ProductOpeningOpen,
                    DBField.OpenFrom,
                    DBField.OpenTo,
                    DBField.OpeningKey
                };
            if (fullProducts)
            {
                fields.AddRange(new List<DBField>
                    {
                        DBField.Description,
                        DBField.Images,
                        DBField.Address2,
                        DBField.Address3,
                        DBField.Address4,
                        DBField.Address5,
                        DBField.Postcode,
                        DBField.Telephone,
                        DBField.Email,
                        DBField.Website
                    });
            }
            return fields.ToArray();
        }

        /// <summary>
        /// These six columns leave out OpenFrom, so map queries never get the openings join.
        /// </summary>
        static DBField[] GetMappingDBFields()
        {
            return new[]
                {
                    DBField.DMSProductKey, 
                    DBField.ProductName,
                    DBField.PrimaryCategory,
                    DBField.Latitude,
                    DBField.Longitude,
                    DBField.InUserItinerary
                };
        }

        /// <summary>
        /// A null ID array gives no sorters. IDs must match exactly, including case, and any
        /// unknown ID throws.
        /// </summary>
        static ISorter[] GetProductSorters(string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny)
        {
            var sorters = new List<ISorter>();

            if (sorterIDs == null)
            {
                return sorters.ToArray();
            }

            foreach (var id in sorterIDs)
            {
                switch (id)
                {
                    case "ALPHAASC":
                        sorters.Add(new AlphabeticalSorter(new []{DBField.ProductName}, SortDirection.Ascending));
                        break;
                    case "OPENINGASC":
                        sorters.Add(new OpeningSorter(SortDirection.Ascending));
                        break;
                    case "OPENINGDESC":
                        sorters.Add(new OpeningSorter(SortDirection.Descending));
                        break;
                    case "LISTINGLEVELDESC":
                        sorters.Add(new ListingLevelSorter(SortDirection.Descending));
                        break;
                    case "GRADINGASC":
                        sorters.Add(new GradingSorter(SortDirection.Ascending));
                        break;
                    case "GRADINGDESC":
                        sorters.Add(new GradingSorter(SortDirection.Descending));
                        break;
                    case "ITINERARY":
                        // If no itinerary keys are supplied, an empty array is used instead of
                        // null.
                        sorters.Add(new ParticularProductProritisingSorter(selectedItineraryProductKeysIfAny ?? new int[] { }, SortDirection.Ascending));
                        break;
                    default:
                        throw new Exception("Sorter specified is not supported (" + id + ")");
                }
            }
            return sorters.ToArray();
        }

        /// <summary>
        /// The product type criterion always comes first. A category group criterion follows only
        /// when groups are given, and after that come the criteria built from the section's applied
        /// filter options.
        /// </summary>
        public static ISQLCriterion[] GetProductCriteria(int[] ProductTypeKeys, int[] categoryGroupsIfAny, int productSectionKey)
        {
            var criteria = new List<ISQLCriterion>
            {
                new ProductTypeCriterion(ProductTypeKeys)
            };

            if (categoryGroupsIfAny != null && categoryGroupsIfAny.Any())
            {
                criteria.Add(new CategoryGroupCriterion(categoryGroupsIfAny));
            }

            var filterOptions = FilterHelper.GetAppliedFilterOptions(productSectionKey);
            var sectionCriteria = GetProductCriteriaFromFilterOptions(filterOptions);
            
            return criteria.Concat(sectionCriteria).ToArray();
        }

        /// <summary>
        /// Keys are filter type IDs. A filter with no selected options is skipped, and an unknown
        /// key throws NotImplementedException.
        /// </summary>
        static ISQLCriterion[] GetProductCriteriaFromFilterOptions(Dictionary<string, List<Option>> filterOptions)
        {
            var criteria = new List<ISQLCriterion>();

            foreach (var keyValuePair in filterOptions)
            {
                var filterValues = keyValuePair.Value.Select(x => x.Value).ToArray();
                if (filterValues.Length <= 0)
                {
                    continue;
                }

                switch (keyValuePair.Key)
                {
                    case "FACILITY-OR":
                        criteria.Add(new FacilityAnyOfCriterion(filterValues));
                        break;
                    case "GRADING":
                        criteria.Add(new GradingCriterion(filterValues));
                        break;
                    case "PLACE":
                        criteria.Add(new PlaceCriterion(filterValues));
                        break;
                    case "POLYGON":
                        criteria.Add(new PolygonCriterion(filterValues));
                        break;
                    case "CATGROUP":
                        // Values that are not integers are dropped, so ["3","x","7"] becomes
                        // [3,7]. If none parse, the continue inside the switch moves on to the
                        // next filter without adding a criterion.
                        var catgroups =
                            filterValues.Select(value => int.TryParse(value, out var x) ? x : default(int?))
                                .Where(value => value.HasValue)
                                .Select(value => value.Value);
                        if (!catgroups.Any())
                        {
                            continue;
                        }
                        criteria.Add(new CategoryGroupCriterion(catgroups.ToArray()));
                        break;
                    case "OPENINGS":
                        // Unlike the other cases, this passes the Option objects themselves rather
                        // than just their values.
                        criteria.Add(new OpeningsCriterion(keyValuePair.Value.ToArray()));
                        break;
                    case "ITIN":
                        // "Something" is a bit odd to say the least but is only used as a placeholder
                        //  it may in future be replaced with something else. For now the client needs to
                        //  always look for it and convert it to an appropriate criterion
                        if (filterValues.Contains("Something"))
                        {
                            criteria.Add(new ItineraryCriterion());
                            break;
                        }
                        // Only the first value is used. It is split on commas and each part goes
                        // through Convert.ToInt32, which throws on text that is not a number. For
                        // example, "12,40" gives [12,40].
                        var keystring = filterValues[0].Split(',');
                        var keys = keystring.Select(x => Convert.ToInt32(x)).ToArray();
                        criteria.Add(new ProductDMSKeyCriterion(keys));
                        break;
                    default:
                        throw new NotImplementedException("Specified filter ID not implemented - " + keyValuePair.Key);
                }
            }

            return criteria.ToArray();
        }

        /// <summary>
        /// The seconds are added to the 2001 base instant, and then a fixed hour is added. An input
        /// of 86400 gives one day and one hour after the base.
        /// </summary>
        public static DateTime GetOpeningDateFromMilliseconds(int seconds)
        {
            //dates stored in mita are in Unix epoch time, but from 2001, not 1970
            return new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).AddHours(1);
        }
    }
}
