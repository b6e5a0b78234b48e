/*
 * A named price unit for a product. The name is required, and the price is shown as UK currency.
 */
using System;
using System.Globalization;

namespace BelleRio.Mobile.Shared
{
    public class ProductUnit
    {
        public string Name { get; private set; }

        public decimal Price { get; private set; }

        public ProductUnit(string name, decimal price)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name must not be null or empty");
            }

            Name = name;
            Price = price;
        }

        public string FormattedPriceString()
        {
            // The en-GB culture fixes the pound sign and two decimals regardless of the device
            // culture, so 12.5 gives "£12.50".
            return Price.ToString("c", new CultureInfo("en-GB"));
        }
    }
}
