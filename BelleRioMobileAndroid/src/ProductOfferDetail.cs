/*
 * Shows one offer on one product: the names, category, description, star rating, a thumbnail and a
 * gallery of offer images, plus a redeem button. The record comes from the system SQLite database,
 * looked up by the "offerProductKey" extra. Provider stats are recorded when the page opens and
 * when redeem is tapped, through a recorder built in the constructor from the configured host and
 * Android channel. OnDestroy releases the gallery adapter's bitmaps.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using BelleRio.Mobile.Shared;
using BelleRio.Mobile.Shared.ProviderStats;

namespace BelleRio.Mobile.Android
{
    [Activity(Label = "@string/ApplicationName",
    Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductOfferDetail : Activity
    {
        IRecordProviderStats _statsRecorder;
        OfferProduct _offerProduct;
        Gallery _gallery;

        public ProductOfferDetail()
        {
            // Runs when the activity is constructed, before OnCreate, so the stats settings must
            // already be loaded in AppConfig.Settings.
            _statsRecorder = new DMSProviderStatsRecorder(new Uri(AppConfig.Settings.ProvStatsHost), AppConfig.Settings.ProvStatsChannelAndroid);
        }

        /// <summary>
        /// Creates the page of one product's offer.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.productofferdetail);
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.ProductTitle);

            var layout = (LinearLayout)FindViewById(Resource.Id.titleBarButton2Layout);
            layout.RemoveAllViews();
            var backButton = new ImageButton(this);
            backButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.back_button));
            backButton.Click += (sender, e) => Finish();
            layout.AddView(backButton);

            // When the extra is missing, this falls back to key 0.
            var offerProductKey = Intent.GetIntExtra("offerProductKey", 0);
            _offerProduct = new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath()).GetOfferProduct(offerProductKey);
            var product = _offerProduct.Product;

            // The view is recorded against the product's DMS key as soon as the page is built.
            _statsRecorder.RecordSingleProviderStat(product.DMSProductKey, ProviderStatType.MobileOfferDetailsViewed);

            FindViewById<TextView>(Resource.Id.txtTitle).Text = _offerProduct.Offer.Title;
            FindViewById<TextView>(Resource.Id.productOfferDetailName).Text = product.Name;
            FindViewById<TextView>(Resource.Id.productOfferDetailTopCategory).Text = product.PrimaryCategoryIfAny;
            FindViewById<TextView>(Resource.Id.productOfferDetailOfferName).Text = _offerProduct.Offer.Title;
            // The product-specific offer text is used when present; otherwise the offer's own
            // description is shown.
            FindViewById<TextView>(Resource.Id.productOfferDescription).Text = _offerProduct.ProductOfferDescription ?? _offerProduct.Offer.DescriptionIfAny;

            var stars = FindViewById<LinearLayout>(Resource.Id.productDetailOfferStarWrapper);
            stars.RemoveAllViews();
            // Adds one yellow star per rating point: a rating of 3 adds three stars, and a rating
            // of 0 adds none.
            for (var i = 1; i <= product.StarRating; i++)
            {
                var star = new ImageView(this);
                star.SetImageResource(Resource.Drawable.starYellow);
                stars.AddView(star);
            }

            var width = Resources.DisplayMetrics.WidthPixels;
            // Screens at least as wide as the threshold ask for the high-quality variant; for
            // example, a width of 720 with a threshold of 600 gives "AndroidHQ".
            var action = width >= AppConfig.Settings.HiResImageThreshold ? "AndroidHQ" : "Android";
            var thumbPath = string.Format("/{0}/{1}", AppConfig.Settings.ImageDirectory, product.Image);
            // The image path "/ImageDirectory/Image" is encoded and passed to the resizer URL
            // together with the chosen action.
            var thumbUrl = string.Format("{0}?action={1}&image={2}", AppConfig.Settings.ImageURLPrefix, action, Util.EncodeUrlForImageResizer(thumbPath));
            Util.LoadImageIntoView(this, FindViewById<ImageView>(Resource.Id.productOfferDetailThumb), thumbUrl, Resource.Drawable.no_image_list, 60, 60, ComplexUnitType.Dip, ImageView.ScaleType.CenterCrop);

            // The offer product's own images, else the offer's image.
            var images = _offerProduct.ProductOfferImages.Any() ? _offerProduct.ProductOfferImages.ToArray() : new[] { _offerProduct.Offer.Image };
            // The field is kept so that OnDestroy can reach the adapter and recycle its bitmaps.
            _gallery = FindViewById<Gallery>(Resource.Id.productOfferDetailOfferImageGallery);
            _gallery.Adapter = new ProductDetailImageAdapter(this, images);

            var redeemButton = FindViewById<Button>(Resource.Id.productOfferRedeemButton);
            redeemButton.Click += OnRedeemClick;
        }

        private void OnRedeemClick(object sender, EventArgs e)
        {
            // The request is recorded before the confirmation dialog appears; the dialog's OK only
            // closes it.
            _statsRecorder.RecordSingleProviderStat(_offerProduct.Product.DMSProductKey, ProviderStatType.MobileOfferRedemptionRequested);

            new AlertDialog.Builder(this)
                .SetTitle(_offerProduct.Offer.Title)
                .SetMessage(Resources.GetString(Resource.String.OfferRedemptionMessage))
                .SetPositiveButton("OK", (s, args) => { })
                .Create()
                .Show();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // _gallery is still null if OnCreate stopped before assigning it, and then there is
            // nothing to recycle.
            var adapter = _gallery != null ? (ProductDetailImageAdapter)_gallery.Adapter : null;
            if (adapter != null)
            {
                adapter.RecycleBitmaps();
            }
        }
    }
}
