using System;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Object containing all of the information needed to build a list row.
    /// </summary>
    public class ProductListRowDisplay
    {
        private Product _product;
        private readonly AppSettings _appSettings;

        /// <summary>
        /// Gets content for use in the primary line of a row.
        /// </summary>
        public string Row1 { get { return _product.Name; } }

        /// <summary>
        /// Gets content for use in the secondary line of a row.
        /// </summary>
        public string Row2
        {
            get
            {
                string result = string.Empty;
                string secondaryPart = string.Empty;

                if (_appSettings.ShowAddressAsEventVenue && _product.ProductType == 2)
                    secondaryPart = _product.Address1;
                else if (!_appSettings.HideLocations)
                {
                    if (_appSettings.TownAsLocation)
                        secondaryPart = _product.Address4;
                    else
                        secondaryPart = _product.PlaceName;
                }

                if (!string.IsNullOrWhiteSpace(_product.Category) && !string.IsNullOrWhiteSpace(secondaryPart))
                    result = string.Format("{0}, {1}", _product.Category, secondaryPart);
                else if (!string.IsNullOrWhiteSpace(_product.Category))
                    result = _product.Category;
                else
                    result = secondaryPart;

                return result;
            }
        }


        /// <summary>
        /// Gets content for use in the tertiary line of a row.
        /// </summary>
        public string Row3
        {
            get
            {
                string result = string.Empty;

                if (_product.ProductType == 2)
                {
                    if (_product.Openings.Count > 0)
                        result = string.Format("{0} - {1}", _product.Openings[0].GetFromDate().ToString("d MMM yyyy"), _product.Openings[0].GetToDate().ToString("d MMM yyyy"));
                }
                else if (_product.StarRating > 0)
                    result = "{stars}";
                else
                    result = _product.SecondaryCategories;

                return result;
            }
        }

        /// <summary>
        /// Gets the number of stars (0..5) that a product is listed as having.
        /// </summary>
        public int Stars { get { return _product.StarRating; } }


        /// <summary>
        /// Gets an optional product listing level with the following mapping:
        /// <br />- 0: Standard
        /// <br />- 1: Premium +
        /// <br />- 2: Premium
        /// </summary>
        public int ListingLevel { get { return _product.ListingLevel; } }


        /// <summary>
        /// Gets whether product differentiation based upon listing level has been enabled.
        /// </summary>
        public bool EnableListingLevelDifferentiation { get { return _appSettings.EnableListingLevelDifferentiation; } }


        /// <summary>
        /// Initialises a new instance of <see cref="BelleRio.Mobile.Shared.ProductListRowDisplay" />.
        /// </summary>
        public ProductListRowDisplay(Product product, AppSettings appSettings)
        {
            if (product == null)
                throw new ArgumentNullException("product");
            if (appSettings == null)
                throw new ArgumentNullException("appConfig");

            _product = product;
            _appSettings = appSettings;
        }
    }
}
