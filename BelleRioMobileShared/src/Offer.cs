/*
 * Offer is an immutable value object that checks its arguments once, in the constructor. It
 * requires a positive key and a title that is not blank. The validity dates are truncated to whole
 * days, and blank optional texts are stored as null.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class Offer
    {
        public Offer(int key, string title, string image, string descriptionIfAny, string termsAndConditionsIfAny, DateTime? validFrom, DateTime? validTo)
        {
            if(key < 1)
            {
                throw new ArgumentOutOfRangeException("key", "key must be greater than zero");
            }
            if(string.IsNullOrWhiteSpace(title))
            {
                throw new ArgumentException("title must not be null, empty, or whitespace");
            }
            // Dates are truncated before they are compared. A start at 18:00 and an end at 09:00
            // on the same day both become midnight, so they pass the check.
            if(validFrom.HasValue)
            {
                validFrom = validFrom.Value.Date;
            }
            if (validTo.HasValue)
            {
                validTo = validTo.Value.Date;
            }
            if(validFrom.HasValue && validTo.HasValue && validFrom > validTo)
            {
                throw new ArgumentException("If both validFrom and validTo are specified, validFrom must not be greatear than validTo (time components on both are ignored)");
            }

            Key = key;
            Title = title;
            Image = image;
            // Blank text is stored as null, so callers only need to check for null.
            DescriptionIfAny = string.IsNullOrWhiteSpace(descriptionIfAny) ? null : descriptionIfAny;
            TermsAndConditionsIfAny = string.IsNullOrWhiteSpace(termsAndConditionsIfAny) ? null : termsAndConditionsIfAny;
            ValidFrom = validFrom;
            ValidTo = validTo;
        }

        public int Key { get; private set; }
        public string Title { get; private set; }
        public string Image { get; private set; }
        public string DescriptionIfAny { get; private set; }
        public string TermsAndConditionsIfAny { get; private set; }
        public DateTime? ValidFrom { get; private set; }
        public DateTime? ValidTo { get; private set; }

    }
}
