/*
 * An activity that lists suggested itineraries for the app section whose index arrives in the
 * "sectionid" extra. It sets up a custom title bar with a back button, applies the section's
 * default filters, and fills the list from ItineraryListAdapter. Tapping a row stores the ITIN
 * filter option at that row's position for the section, then opens ProductListTabs for the same
 * section. The adapter puts a fixed "View My Itinerary" row first, followed by one row per
 * suggested itinerary, each showing the description and image of that itinerary's first product.
 * It caches the views and bitmaps for each row, downloading images on the thread pool and applying
 * them on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Graphics.Drawables;
using BelleRio.Mobile.Shared;
using Android.Widget;
using Android.Graphics;

namespace BelleRio.Mobile.Android
{
    [Activity(Label = "@string/ApplicationName", Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ItineraryList : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Android requires window features to be requested before content is set, so this call
            // must come before SetContentView.
            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.ItineraryList);

            // The custom title layout can only be applied after the content view exists, which is
            // why this follows SetContentView.
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.MyTitleBar);

            // set up custom title bar
            var titleBar = (LinearLayout)FindViewById(Resource.Id.includedTitlebar);
            // The included title bar is emptied so that only the back button added next appears in
            // it.
            titleBar.RemoveAllViews();
            addBackButton(titleBar);

            // If the extra is missing, the index falls back to 0, which selects the first
            // configured section.
            var itinerarySectionIndex = Intent.GetIntExtra("sectionid", 0);
            var itinSection = AppConfig.Sections[itinerarySectionIndex];

            // set the title bar text to the itinerary name
            var titleText = (TextView)FindViewById(Resource.Id.productListTitle);
            titleText.Text = itinSection.Title;

            // Each time the activity is created, the section's filters are reset to their defaults
            // before the list is shown.
            FilterHelper.ApplyDefaultFilters(new FilterRetriever(itinerarySectionIndex, new AppConfig()), itinerarySectionIndex);

            var listView = FindViewById<ListView>(Resource.Id.productListCustomDetail);
            listView.Adapter = new ItineraryListAdapter(this, itinerarySectionIndex, new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath()));

            listView.ItemClick += (sender, e) =>
            {
                // 1. Get the selected itin option        
                var itinOption = FilterHelper.GetFilters(new FilterRetriever(itinerarySectionIndex, new AppConfig())).FirstOrDefault(f => f.ID == "ITIN").Options[e.Position];
                FilterHelper.AddFilterOption(itinOption, itinerarySectionIndex, "ITIN", true);
                
                // 2. Start product list activity
                var listActivity = new Intent(this.BaseContext, typeof(ProductListTabs));
                listActivity.AddFlags(ActivityFlags.NewTask);
                // The same section index is passed on, so the product tabs read the filter that
                // was just added for this section.
                listActivity.PutExtra("sectionid", itinerarySectionIndex);
                this.StartActivity(listActivity);
            };
        }

        
        private void addBackButton(ViewGroup layout)
        {
            var btn = new ImageButton(this);
            btn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.back));
            // Removing the handler before adding it keeps goBack attached exactly once.
            btn.Click -= goBack;
            btn.Click += goBack;
            layout.AddView(btn);
        }

        private void goBack(object sender, EventArgs e)
        {
            // Finishing the activity returns the user to the screen beneath it.
            this.Finish();
        }
    }

    /// <summary>
    /// Supplies the itinerary rows: position 0 is the fixed entry, and position n is the nth
    /// suggested itinerary.
    /// </summary>
    public class ItineraryListAdapter : BaseAdapter
    {
        private readonly Activity _context;
        private readonly int _itinSectionIndex;
        private readonly IRetrieveProducts _productRetriever;
        /// <summary>
        /// Index 0 holds the fixed entry; index i ≥ 1 holds the name of itinerary i - 1.
        /// </summary>
        private readonly List<string> _suggestedItineraryNames;
        /// <summary>
        /// Holds the first product of each suggested itinerary. GetView and LoadImage read it at
        /// position - 1, so its order is expected to match the itinerary names.
        /// </summary>
        private readonly IEnumerable<Product> _firstProducts;
        /// <summary>
        /// There is one slot per row, so each position keeps its own view and bitmap instead of
        /// recycling views.
        /// </summary>
        private readonly View[] _viewCache;
        private readonly Bitmap[] _bitmapCache;


        public ItineraryListAdapter(Activity context, int itinSectionIndex, IRetrieveProducts productRetriever)
        {
            if (context == null) { throw new ArgumentNullException("context"); }
            if (itinSectionIndex < 0) { throw new ArgumentOutOfRangeException("itinSectionIndex", "itinSectionIndex must be a positive integer"); }
            if (productRetriever == null) { throw new ArgumentNullException("productRetriever"); }

            _context = context;
            _itinSectionIndex = itinSectionIndex;
            _productRetriever = productRetriever;

            // Each value is a list of product keys; Value[0] below takes the first product of each
            // itinerary.
            var suggestedItineraries = new StaticSuggestedItinerariesRetriever(AppConfig.Settings.DataChannel).GetSuggestedItineraries();

            // It is unfortunate that we need to do this on the UI thread, but GetProducts also references the AppConfig.. There is some refactoring
            // to be done here to at least allow a bit of asynch. at some point
            _firstProducts = GetProducts(suggestedItineraries.Select(i => i.Value[0]));

            _suggestedItineraryNames = new List<string>();
            _suggestedItineraryNames.Add("View My Itinerary");
            _suggestedItineraryNames.AddRange(suggestedItineraries.Keys.ToList());

            // Both caches are sized to the row count. For example, 3 suggested itineraries give 4
            // rows and slots 0 to 3.
            _viewCache = new View[_suggestedItineraryNames.Count];
            _bitmapCache = new Bitmap[_suggestedItineraryNames.Count];
        }
        
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is ignored. Each position reuses only its own cached view, so a
            // background image load always lands on the row it was started for.
            var view = _viewCache[position] ?? _context.LayoutInflater.Inflate(Resource.Layout.SuggestedItineraryListItem, parent, false);
            _viewCache[position] = view;

            var titleText = view.FindViewById<TextView>(Resource.Id.title_text);
            titleText.Text = _suggestedItineraryNames[position];

            var itineraryText = view.FindViewById<TextView>(Resource.Id.itinerary_text);
            // Only rows 0 and 1 show the description text. Row 0 gets description1, and every
            // other row gets description2, though only row 1 makes it visible.
            itineraryText.Visibility = position <= 1 ? ViewStates.Visible : ViewStates.Gone;
            itineraryText.Text = position == 0 ? _context.Resources.GetString(Resource.String.itinerary_description1) : _context.Resources.GetString(Resource.String.itinerary_description2);

            var textView3 = view.FindViewById<TextView>(Resource.Id.text3);
            // Row 0 has no product. Row 2, for example, shows the description of _firstProducts
            // element 1.
            textView3.Text = position == 0 ? "" : _firstProducts.ElementAt(position - 1).Description;

            var imageView = view.FindViewById<ImageView>(Resource.Id.profile_pic);
            LoadImage(position, imageView);

            return view;
        }

        public override int Count
        {
            get { return _suggestedItineraryNames.Count; }
        }

        /// <summary>
        /// Looks up products by their DMS keys, ordered by the section's sorters, with the keys
        /// also passed along as the third argument.
        /// </summary>
        private IEnumerable<Product> GetProducts(IEnumerable<int> productKeys)
        {
            return _productRetriever.GetProducts(
                new ISQLCriterion[] {new ProductDMSKeyCriterion(productKeys.ToArray())},
                AppConfig.Sections[_itinSectionIndex].Sorters,
                productKeys,
                true
                );
        }

        private void LoadImage(int itemIndex, ImageView imageView)
        {
            if (itemIndex < 0 || itemIndex > _firstProducts.Count() + 1) { throw new ArgumentOutOfRangeException("itemIndex", string.Format("itemIndex must be between {0} and {1}", 0, _firstProducts.Count() + 1)); }
            if (imageView == null) { throw new ArgumentNullException("imageView"); }

            if (itemIndex == 0)
            {
                // set the icon to that stored in the Section
                var section = AppConfig.Sections[_itinSectionIndex];
                // A section image such as "img/icon.png" becomes "icon.png" here, then "icon" on
                // the next line. That name is looked up as a drawable in the app package.
                var fileName = section.Image.Split('/').Last();

                var resourceName = fileName.Split(new[] {".png"}, StringSplitOptions.None)[0];
                var resource = _context.Resources.GetIdentifier(resourceName, "drawable", App.GetContext().PackageName);

                using (var rawBitmap = BitmapFactory.DecodeResource(_context.Resources, resource))
                {
                    // The icon is scaled to 120×120 pixels, and the full-size decode is recycled
                    // because only the scaled copy is kept.
                    var resizedBitmap = Bitmap.CreateScaledBitmap(rawBitmap, 120, 120, true);
                    rawBitmap.Recycle();

                    imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
                    imageView.SetImageBitmap(resizedBitmap);

                    // Row 0 returns before the cache check below, so its icon is decoded again on
                    // every GetView call.
                    _bitmapCache[0] = resizedBitmap;
                }
                return;
            }

            if (_bitmapCache[itemIndex] != null)
            {
                // Because the cached view for this position already shows this bitmap, there is
                // nothing to set.
                return;
            }

            // set the image to the standard product 'no image' image
            var noImage = BitmapFactory.DecodeResource(_context.Resources, Resource.Drawable.no_image_list);
            // The placeholder is cached before any download starts, so later GetView calls for
            // this row return early instead of starting another fetch.
            _bitmapCache[itemIndex] = noImage;
            imageView.SetImageBitmap(noImage);

            // a product without images keeps the placeholder
            if (!_firstProducts.ElementAt(itemIndex - 1).Images.Any()) return;

            // spin off a thread to retrieve the image
            ThreadPool.QueueUserWorkItem(c =>
            {
                // The image is requested through the image resizer URL with action "Android". The
                // path is "/" + ImageDirectory + "/" + the product's first image name.
                var path = string.Format("/{0}/{1}",
                                         AppConfig.Settings.ImageDirectory,
                                         _firstProducts.ElementAt(itemIndex - 1).Images[0]);

                var url = string.Format("{0}?action={1}&image={2}",
                                        AppConfig.Settings.ImageURLPrefix,
                                        "Android",
                                        Util.EncodeUrlForImageResizer(path));

                // This runs on a thread-pool thread, which keeps the network request off the UI
                // thread.
                var imageBitmap = Util.GetRemoteImage(url);

                // Views may only be changed on the UI thread, so the result is posted back there.
                _context.RunOnUiThread(() =>
                {
                    // if the image was not found. Put the placeholder in
                    if (imageBitmap == null)
                    {
                        imageBitmap = BitmapFactory.DecodeResource(_context.Resources, Resource.Drawable.no_image_list);
                    }

                    imageView.SetImageBitmap(imageBitmap);
                    // The downloaded image (or the placeholder) replaces the entry in the cache
                    // for this row.
                    _bitmapCache[itemIndex] = imageBitmap;
                });
            });
        }
    }
}
