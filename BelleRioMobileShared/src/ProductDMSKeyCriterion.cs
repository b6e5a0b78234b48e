/*
 * Restricts products by their p.ZKEY values.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class ProductDMSKeyCriterion : ISQLCriterion
    {
        int[] _productKeys;

        public ProductDMSKeyCriterion(int ProductKey) 
        {
            // The single-key form takes any int without checks. The array form rejects null or
            // empty input, which would otherwise produce an empty IN list.
            _productKeys = new int[] { ProductKey };
        }

        public ProductDMSKeyCriterion(int[] ProductKeys)
        {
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
            // Keys [10, 11] give "AND p.ZKEY IN (10,11) ".
            return string.Format("AND p.ZKEY IN ({0}) ", string.Join(",", _productKeys));
        }

    }
}
