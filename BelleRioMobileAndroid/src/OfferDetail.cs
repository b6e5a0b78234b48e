/*
 * Shows a single offer: OnCreate reads the offer key from the launching intent, loads the offer
 * from the SQLite database, puts its title and a back button in a custom title bar, then fills the
 * product list. _offer must be loaded before PopulateProductList runs, because that method reads
 * its Key and its terms text. Tapping the adapter's terms link opens a dialog, and tapping a
 * product row past the first three opens ProductOfferDetail for that row.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.GoogleMaps;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Locations;
using BelleRio.Mobile.Shared;
using BelleRio.Mobile.Android.Custom;

namespace BelleRio.Mobile.Android
{
    [Activity(Label = "@string/ApplicationName",
    Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OfferDetail : Activity
    {
        #region Private fields

        Offer _offer;

        #endregion
        #region Public Methods

        /// <summary>
        /// Creates the offer detail page.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Android needs the custom title feature requested before SetContentView, and the
            // title layout set with SetFeatureInt after it; any other order fails.
            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.OfferDetail);
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.ProductTitle);

            var layout = (LinearLayout)FindViewById(Resource.Id.titleBarButton2Layout);
            // Clears the layout's existing children so the back button is the only view in that
            // title slot.
            layout.RemoveAllViews();
            addBackButton(layout);

            // If the intent carries no "offerKey" extra, the key falls back to 0.
            var key = this.Intent.GetIntExtra(
                "offerKey",
                0);

            var provider = new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath());
            _offer = provider.GetOffer(key);

            var txtTitle = (TextView)FindViewById(Resource.Id.txtTitle);

            txtTitle.Text = _offer.Title;

            PopulateProductList();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the back button.
        /// </summary>
        /// <param name="layout">Layout.</param>
        private void addBackButton(ViewGroup layout)
        {
            var backButton = new ImageButton(this);

            backButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.back_button));

            // Removing before adding keeps exactly one goBack subscription on the button.
            backButton.Click -= goBack;
            backButton.Click += goBack;

            layout.AddView(backButton);
        }

        /// <summary>
        /// Goes the back.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void goBack(object sender, EventArgs e)
        {
            // Closes this activity, so the user returns to the screen that started it.
            Finish();
        }

        /// <summary>
        /// Populates the product list.
        /// </summary>
        private void PopulateProductList()
        {
            //
            // hook up data to list
            //
            var productList = FindViewById<ListView>(Resource.Id.ProductList);

            //
            // set empty view
            //
            var emptyView = new TextView(this);
            emptyView.SetPadding(10, 10, 10, 10);
            emptyView.Text = "This offer is not currently available";
            (FindViewById<LinearLayout>(Resource.Id.LinearLayoutEmpty)).AddView(emptyView);
            // The list shows this text view instead of its rows whenever it has no adapter or the
            // adapter is empty; it is added to LinearLayoutEmpty first so it has a place in the
            // layout.
            productList.EmptyView = emptyView;

            var provider = new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath());
            var offerProducts = provider.GetOfferProducts(_offer.Key).ToList();

            // without products the list keeps no adapter and shows its empty view
            if (!offerProducts.Any()) return;

            var adapter = new OfferDetailCursorAdapter(
                this,
                offerProducts
           );
            // Each tap builds a new dialog from the current _offer's TermsAndConditionsIfAny text,
            // and the Close button only cancels it.
            adapter.OfferTermsClick += delegate
            {
                var alertDialog = new AlertDialog.Builder(this).Create();
                alertDialog.SetTitle("Terms & Conditions");
                alertDialog.SetMessage(_offer.TermsAndConditionsIfAny);
                alertDialog.SetIcon(global::Android.Resource.Drawable.IcDialogInfo);
                alertDialog.SetButton("Close", delegate(object s, DialogClickEventArgs ev)
                {
                    alertDialog.Cancel();
                });
                alertDialog.Show();
            };

            productList.Adapter = adapter;

            productList.ItemClick += OnOfferProductClick;
        }

        /// <summary>
        /// Called when an offer product is clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Item click arguments.</param>
        private void OnOfferProductClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Rows at positions 0, 1 and 2 do nothing; a tap at position 3 is the first to open a
            // detail screen.
            if (e.Position <= 2)
                return;
            // The row's view tag must hold a value Convert.ToInt32 can read as the offer product
            // key.
            var offerProductKey = Convert.ToInt32(e.View.Tag);

            var intent = new Intent(this.BaseContext, typeof(ProductOfferDetail));
            intent.AddFlags(ActivityFlags.NewTask);

            // ProductOfferDetail receives the key under the "offerProductKey" extra name.
            intent.PutExtra("offerProductKey", offerProductKey);

            StartActivity(intent);
        }
        #endregion
    }
}
