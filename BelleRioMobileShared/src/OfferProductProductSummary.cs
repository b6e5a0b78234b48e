/*
 * OfferProductProductSummary is an immutable product summary that is checked at construction. It
 * requires a positive key, a name that is not blank, an image that is not blank, and a star rating
 * from 0 to 5 inclusive. Product type and listing level are stored without checks.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class OfferProductProductSummary
    {
        public OfferProductProductSummary(int dmsProductKey, int productType, string productName, string primaryCategoryIfAny,  string productImage, int listingLevel, int starRating)
        {
            if (dmsProductKey < 1)
            {
                throw new ArgumentOutOfRangeException("dmsProductKey", "dmsProductKey must be greater than zero");
            }
            if (string.IsNullOrWhiteSpace(productName))
            {
                throw new ArgumentException("productName must not be null, empty, or whitespace");
            }
            if (string.IsNullOrWhiteSpace(productImage))
            {
                throw new ArgumentException("productImage must not be null, empty, or whitespace");
            }
            // Both ends are allowed: 0 and 5 pass, while -1 and 6 throw.
            if (starRating < 0 || starRating > 5)
            {
                throw new ArgumentOutOfRangeException("starRating", "starRating must be between 0 and 5");
            }

            DMSProductKey = dmsProductKey;
            ProductType = productType;
            Name = productName;
            // The category is trimmed, and a blank category becomes null.
            PrimaryCategoryIfAny = string.IsNullOrWhiteSpace(primaryCategoryIfAny) ? null : primaryCategoryIfAny.Trim();
            Image = productImage;
            ListingLevel = listingLevel;
            StarRating = starRating;
        }

        public int DMSProductKey { get; private set; }
        public int ProductType { get; private set; }
        public string Name { get; private set; }
        public string PrimaryCategoryIfAny { get; private set; }
        public string Image { get; private set; }
        public int ListingLevel { get; private set; }
        public int StarRating { get; private set; }
    }
}
