/*
 * Names three cell kinds: offer image, offer description and terms button.
 */
namespace BelleRio.Mobile.Shared
{
    public enum OfferDetailCellType
    {
        OfferImage,
        OfferDescription,
        OfferTermsButton
    }
}
