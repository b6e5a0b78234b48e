/*
 * Holds an unchangeable record of a product offered under an offer, with all validation done in
 * the constructor. The key must be positive and the offer and product must be non-null. Validity
 * dates are cut to midnight and checked for order. A null image list becomes empty, and a blank
 * description becomes null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class OfferProduct
    {
        public OfferProduct(
            int offerProductKey,
            Offer offer,
            OfferProductProductSummary product,
            IEnumerable<string> productOfferImages,
            string productOfferDescription,
            DateTime? validFrom,
            DateTime? validTo)
        {
            // Zero and negative keys are rejected.
            if (offerProductKey < 1)
            {
                throw new ArgumentOutOfRangeException("offerProductKey", "offerProductKey must be greater than zero");
            }

            if (offer == null)
            {
                throw new ArgumentNullException("offer");
            }

            if (product == null)
            {
                throw new ArgumentNullException("product");
            }

            // Validity dates don't concern us with their time components, but rather the date components. We therefore
            // discard the times, to save any time comparison complications in selectors.
            if (validFrom.HasValue)
            {
                validFrom = validFrom.Value.Date;
            }

            if (validTo.HasValue)
            {
                validTo = validTo.Value.Date;
            }

            // And just for the avoidance of doubt, we can't let offers be valid on dates preceding when they're meant
            // to be valid from.
            if (validFrom.HasValue && validTo.HasValue && validFrom > validTo)
            {
                throw new ArgumentException("If both validFrom and validTo are specified, validFrom must not be greatear than validTo (time components on both are ignored)");
            }

            OfferProductKey = offerProductKey;
            Offer = offer;
            Product = product;
            // ToList takes a copy, so later changes to the caller's sequence aren't seen, and the
            // check below enumerates only once.
            ProductOfferImages = productOfferImages != null ? productOfferImages.ToList() : new List<string>();
            ProductOfferDescription = string.IsNullOrWhiteSpace(productOfferDescription) ? null : productOfferDescription;
            ValidFrom = validFrom;
            ValidTo = validTo;

            // This check runs after assignment, but a throw here still leaves the caller with no
            // object.
            if (ProductOfferImages.Any(string.IsNullOrWhiteSpace))
            {
                throw new ArgumentException("Null or blank string encountered in productOfferImages collection");
            }
        }

        public int OfferProductKey { get; private set; }
        public Offer Offer { get; private set; }
        public OfferProductProductSummary Product { get; private set; }
        public IEnumerable<string> ProductOfferImages { get; private set; }
        public string ProductOfferDescription { get; private set; }
        public DateTime? ValidFrom { get; private set; }
        public DateTime? ValidTo { get; private set; }
    }
}
