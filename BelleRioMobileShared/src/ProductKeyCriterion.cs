/*
 * Restricts products by the row column p.Z_PK, as opposed to the ZKEY column.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class ProductKeyCriterion : ISQLCriterion
    {
        int[] _productKeys;

        public ProductKeyCriterion(int ProductKey) 
        {
            _productKeys = new int[] { ProductKey };
        }

        public ProductKeyCriterion(int[] ProductKeys)
        {
            // Null or empty arrays are rejected so the IN list is never empty.
            if (ProductKeys == null || ProductKeys.Length == 0)
            {
                throw new ArgumentException("ProductKeys must not be null or empty");
            }

            _productKeys = ProductKeys;
        }

        public string GetJoins()
        {
            return "";
        }

        public string GetSQL()
        {
            // Keys [10, 11] give "AND p.Z_PK IN (10,11) ".
            return string.Format("AND p.Z_PK IN ({0}) ", string.Join(",", _productKeys));
        }

    }
}
