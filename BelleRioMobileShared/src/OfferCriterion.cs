/*
 * Keeps products that belong to the given offer while that offer link is valid today.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class OfferCriterion : ISQLCriterion
    {
        private readonly int _offerKey;

        public OfferCriterion(int offerKey)
        {
            if (offerKey < 1)
            {
                throw new ArgumentOutOfRangeException("offerKey", "offerKey must be a positive integer");
            }
            _offerKey = offerKey;
        }

        public string GetJoins()
        {
            return "";
        }

        public string GetSQL()
        {
            // ValidFrom and ValidTo are each open-ended when null. Both are compared with SQLite's
            // date('now'), which is the current UTC date.
            return string.Format(@"
				AND zKey IN (
					SELECT ProductKey
					FROM OfferProducts
					WHERE OfferKey = {0}
					AND ((ValidFrom is null) or (ValidFrom <= date('now')))
					AND ((ValidTo is null) or (ValidTo >= date('now')))
				)", _offerKey);
        }
    }
}
