/*
 * Lists the offers of the section given by the "sectionid" extra, with a back button in the title
 * bar. An OfferListAdapter reads the rows from the system SQLite database. Tapping a row opens
 * OfferDetail with that row's offer key.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
    [Activity(Label = "@string/ApplicationName",
    Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OfferList : Activity
    {
        OfferListAdapter _adapter;

        /// <summary>
        /// Creates the offer list page.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.offerlist);
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.ProductTitle);

            var layout = (LinearLayout)FindViewById(Resource.Id.titleBarButton2Layout);
            layout.RemoveAllViews();
            addBackButton(layout);

            // When the extra is missing, this falls back to 0, which is the first section.
            var sectionKey = Intent.GetIntExtra("sectionid", 0);
            var txtTitle = (TextView)FindViewById(Resource.Id.txtTitle);
            txtTitle.Text = AppConfig.Sections[sectionKey].Title;

            // The adapter is kept in a field so that OnOfferClick can map a tapped position back
            // to its offer.
            _adapter = new OfferListAdapter(this, new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath()));

            var offerList = FindViewById<ListView>(Resource.Id.offerlistview);
            offerList.Adapter = _adapter;
            offerList.ItemClick += OnOfferClick;
        }

        private void addBackButton(ViewGroup layout)
        {
            var backButton = new ImageButton(this);
            backButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.back_button));
            // Finish closes this page and returns to whichever activity started it.
            backButton.Click += (sender, e) => Finish();
            layout.AddView(backButton);
        }

        /// <summary>
        /// Opens the detail of the tapped offer.
        /// </summary>
        private void OnOfferClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Android requires the NewTask flag when an activity is started from a non-activity
            // context, and BaseContext is such a context.
            var intent = new Intent(this.BaseContext, typeof(OfferDetail));
            intent.AddFlags(ActivityFlags.NewTask);
            // The adapter's indexer turns the tapped row position into its offer; the key is
            // passed under "offerKey".
            intent.PutExtra("offerKey", _adapter[e.Position].Key);
            StartActivity(intent);
        }
    }
}
