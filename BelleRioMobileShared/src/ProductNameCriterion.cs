/*
 * Keeps products whose name contains the given text anywhere, using LIKE with surrounding %
 * wildcards.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class ProductNameCriterion : ISQLCriterion
    {
        string _productName;

        public ProductNameCriterion(string productName)
        {
            if (string.IsNullOrEmpty(productName))
            {
                throw new ArgumentException("productName must not be null or empty");
            }

            _productName = productName;
        }

        public string GetJoins()
        {
            return "";
        }

        public string GetSQL()
        {
            // Quotes are doubled, so it's gives LIKE '%it''s%'. Any % or _ in the text still acts
            // as a LIKE wildcard.
            return string.Format("AND p.ZPRODUCTNAME LIKE '%{0}%' ", _productName.Replace("'", "''"));
        }

    }
}
