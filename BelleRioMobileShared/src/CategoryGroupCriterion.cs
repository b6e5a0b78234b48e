/*
 * Restricts a product query to products in the given category groups, through a join table aliased
 * prodcg that links to the products alias p. The join from GetJoins must be present for the
 * condition from GetSQL to resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class CategoryGroupCriterion : ISQLCriterion
    {
        List<int> _catgroups;

        public CategoryGroupCriterion(int categoryGroup)
        {
            _catgroups = new List<int> 
            { 
                categoryGroup 
            };
        }

        public CategoryGroupCriterion(int[] categoryGroups)
        {
            if (categoryGroups == null)
            {
                throw new ArgumentNullException("categoryGroups");
            }
            if (categoryGroups.Length == 0)
            {
                throw new ArgumentException("categoryGroups collection must not be empty");
            }
            _catgroups = categoryGroups.ToList();
        }

        public string GetJoins()
        {
            return "INNER JOIN Z_1PRODUCTS prodcg ON prodcg.Z_5PRODUCTS = p.Z_PK ";
        }

        public string GetSQL()
        {
            // Group ids are joined without quotes, so [3, 7] gives "AND prodcg.Z_1CATGROUPS
            // IN(3,7) ".
            return string.Format("AND prodcg.Z_1CATGROUPS IN({0}) ", string.Join(",", _catgroups));
        }

    }
}
