/*
 * Restricts products to the given product type numbers.
 */
namespace BelleRio.Mobile.Shared
{
    public class ProductTypeCriterion : ISQLCriterion
    {
        int[] _productTypes;

        public ProductTypeCriterion(int ProductType)
        {
            _productTypes = new int[] {ProductType};
        }

        public ProductTypeCriterion(int[] ProductTypes)
        {
            _productTypes = ProductTypes;
        }

        public string GetJoins()
        {
            return "";
        }

        public string GetSQL()
        {
            // Types are joined unquoted, so [1, 2] gives "AND p.ZPRODUCTTYPE IN(1,2) ".
            return string.Format("AND p.ZPRODUCTTYPE IN({0}) ", string.Join(",", _productTypes));
        }

    }
}
