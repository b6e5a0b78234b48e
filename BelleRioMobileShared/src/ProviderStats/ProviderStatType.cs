/*
 * Lists provider statistic kinds, each tagged through StringValue with an upper-case code string.
 * A code does not always match its member name: AddedToItinerary carries ADDITIN, while TEL_CALLED
 * and TELEPHONE belong to ProviderTelephoned and TelephoneNumberProvided. Members take implicit
 * values in declaration order, so inserting one renumbers those after it.
 */
namespace BelleRio.Mobile.Shared.ProviderStats
{
    public enum ProviderStatType
    {
        [StringValue ("ADDITIN")]
        AddedToItinerary,
        [StringValue ("MAPVIEW")]
        LocationMapViewed,
        [StringValue ("DIRECTIONS")]
        MapGeneratedDirections,
        [StringValue ("VIEWED")]
        ProductDetailsDisplayed,
        [StringValue ("LISTED")]
        ProductDisplayedInList,
        [StringValue ("WEBVIEW")]
        ProductWebsiteViewed,
        [StringValue ("EMAIL")]
        ProviderEmailed,
        [StringValue ("TEL_CALLED")]
        ProviderTelephoned,
        [StringValue ("TELEPHONE")]
        TelephoneNumberProvided,
        [StringValue ("OFFER_VIEWED")]
        MobileOfferDetailsViewed,
        [StringValue ("OFFER_REDEMPTION_REQUESTED")]
        MobileOfferRedemptionRequested,
        [StringValue ("OFFER_REDEMPTION_SUCCESS")]
        MobileOfferRedemptionSuccess
    }
}
