/*
 * Declares the tap and change callbacks shared across views; only the product and offer tap
 * handlers carry a key, and every other handler takes no arguments.
 */
namespace BelleRio.Mobile.Shared
{
    public delegate void ProductTapHandler (int selectedProductKey);
    public delegate void OfferTappedHandler (int offerKey);
    public delegate void WebsiteButtonTapHandler ();
    public delegate void PhoneButtonTapHandler ();
    public delegate void EmailButtonTapHandler ();
    public delegate void DirectionsButtonTapHandler ();
    public delegate void RedeemOfferButtonTapHandler ();
    public delegate void OfferTermsButtonTapHandler ();
    public delegate void FiltersChangedHandler ();
}
