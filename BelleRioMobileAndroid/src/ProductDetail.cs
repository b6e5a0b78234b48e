/*
 * An Android activity that shows one product, read from the local SQLite database by the integer
 * key passed in the starting intent under "productKey". OnCreate builds a custom title bar with a
 * back button, records two provider stats, picks an image-resizer action from the screen width,
 * and then fills the layout one section at a time, hiding any section that has no data. The loaded
 * product is kept in a field so that the click handlers for itinerary, navigation, phone, email
 * and website can read it and record stats against its key. OnDestroy asks the gallery's adapter
 * to recycle its bitmaps.
 */
using System;
using System.Text;
using System.Linq;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Telephony;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Text;
using Java.Util;
using Java.Net;

using BelleRio.Mobile.Shared;
using BelleRio.Mobile.Shared.ProviderStats;

using Android.Locations;

namespace BelleRio.Mobile.Android {
	/// <summary>
	/// The activity is locked to portrait and uses the custom theme.
	/// </summary>
	[Activity (Label = "@string/ApplicationName", Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ProductDetail : Activity
	{
		/// <summary>
		/// Set only after a product is found, so it stays null when the lookup fails; OnDestroy
		/// checks for that before reaching the adapter.
		/// </summary>
		SingleImageSwipeGallery _gallery;
		/// <summary>
		/// Created in the constructor, before OnCreate runs, from the configured stats host and the
		/// Android channel.
		/// </summary>
		IRecordProviderStats _statsRecorder;
		/// <summary>
		/// Null until populateProductDisplayData finds a match; the click handlers read
		/// DMSProductKey and Initin from it.
		/// </summary>
		Product _product;
		/// <summary>
		/// Holds either "AndroidHQ" or "Android". It must be set before populateProductDisplayData
		/// runs, because the offer image URLs are built from it.
		/// </summary>
		string _urlEncodedImageResizerAction;
		
		public ProductDetail ()
		{
			_statsRecorder = new DMSProviderStatsRecorder(new Uri(AppConfig.Settings.ProvStatsHost), AppConfig.Settings.ProvStatsChannelAndroid);
		}
		
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
 		
 			// The custom title feature has to be requested before SetContentView, and the title
 			// layout can only be set after it; Android rejects feature requests once content is
 			// added.
 			RequestWindowFeature(WindowFeatures.CustomTitle);
			SetContentView (Resource.Layout.ProductDetail);
			Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.ProductDetailTitlebar);
			
			var titlebarLayout = (LinearLayout) FindViewById(Resource.Id.ProductDetailTitlebarLayout);
			// Clears whatever the inflated title bar holds, so the back button is its only child.
			titlebarLayout.RemoveAllViews();
			addBackButton(titlebarLayout);
			
			// A missing extra yields 0, and that key is then used for both the stats and the
			// lookup.
			var productKey = Intent.GetIntExtra("productKey", 0);

			// Both stats are recorded on each OnCreate, before the lookup, so they are recorded
			// even when no product matches the key.
			_statsRecorder.RecordSingleProviderStat(productKey, ProviderStatType.ProductDetailsDisplayed);
			_statsRecorder.RecordSingleProviderStat(productKey, ProviderStatType.ProductDisplayedInList);
			
			var metrics = Resources.DisplayMetrics;
			int width = metrics.WidthPixels;
			// Width is in raw pixels. For example, with a threshold of 720, a 1080-pixel-wide
			// screen gets "AndroidHQ" and a 480-pixel one gets "Android".
			_urlEncodedImageResizerAction = width >= AppConfig.Settings.HiResImageThreshold ? "AndroidHQ" : "Android";

			populateProductDisplayData(productKey);
		}	
		
		private void addBackButton(ViewGroup layout)
		{
			var backButton = new ImageButton(this);
			backButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.back));
			// Removing before adding guarantees goBack is attached exactly once.
			backButton.Click -= goBack;
			backButton.Click += goBack;
			layout.AddView(backButton);
		}

		void goBack (object sender, EventArgs e)
		{
			Finish();
		}
		
		#region Populating product data
		/// <summary>
		/// Populates the product display data.
		/// </summary>
		private void populateProductDisplayData(int productKey)
		{
			// The query uses a single key criterion, "OPENINGASC" ordering, an empty int array and
			// true. Only the first row is kept; with no match _product is null.
			string[] sortOrder = new string[] {"OPENINGASC"};
			_product = new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath())
				.GetProducts(new[] {new ProductDMSKeyCriterion(productKey)}, sortOrder, new int[0], true).FirstOrDefault();

			if (_product == null)
			{
				// With no product the layout is left as inflated and every later section is
				// skipped.
				return;
			}
			
			// Populate the category
			var category = (TextView) FindViewById(Resource.Id.productDetailCategory);
			category.Text = _product.Category;
			
			// Add the rating stars
			var ratingsContainer = (LinearLayout) FindViewById(Resource.Id.productDetailRating);
			ratingsContainer.RemoveAllViews();
			// One yellow star image is added for each whole step up to StarRating, so a rating of
			// 3 gives three stars and 0 gives none.
			if (_product.StarRating > 0)
			{
				for(int i = 1; i <= _product.StarRating; i++)
				{
					ImageView star = new ImageView(this);
					star.SetImageResource(Resource.Drawable.starYellow);
					ratingsContainer.AddView(star);
				}
			}
			
			// Populate the name
			var productName = (TextView) FindViewById(Resource.Id.productDetailName);
			productName.Text = _product.Name;

			// Populate the description
			var desc = (TextView) FindViewById(Resource.Id.productDetailDescription);
			// Each newline becomes two HTML breaks, so a single line break ends up as a blank
			// line. FromHtml also strips tags and decodes entities, and ToString keeps only the
			// plain text.
			desc.Text = Html.FromHtml(_product.Description.Replace("\n", "<br><br>")).ToString();
			
			// Add the itin checkbox
			if (AppConfig.Sections.Any(s => s.ID == "ITIN"))
			{
				var itinContainer = (LinearLayout) FindViewById(Resource.Id.productDetailItinLayout);
				var itinImage = new ImageView(this);
				itinImage.SetImageResource(_product.Initin ? Resource.Drawable.greenBox : Resource.Drawable.whiteBox);
				// Each click flips the state. It persists the change through a fresh SQLiteHelper
				// using the intent's key, swaps the box image, and updates _product.Initin so the
				// next click goes the other way. Only additions record a stat.
				itinImage.Click += (o, e) => {
					var sqlHelper = new SQLiteHelper(new AppConfig().GetSystemDatabasePath());

					if(_product.Initin)
					{
						sqlHelper.RemoveProductFromItinerary(productKey);
						itinImage.SetImageResource(Resource.Drawable.whiteBox);
						_product.Initin = false;
					}
					else
					{
						sqlHelper.AddProductToItinerary(productKey);
						itinImage.SetImageResource(Resource.Drawable.greenBox);
						_product.Initin = true;
						
						_statsRecorder.RecordSingleProviderStat(_product.DMSProductKey, ProviderStatType.AddedToItinerary);
					}
				};

				itinContainer.RemoveAllViews();
				itinContainer.AddView(itinImage);
			}
			
			// Populate the image gallery
			_gallery = (SingleImageSwipeGallery) FindViewById(Resource.Id.productDetailImageGallery);
			// The adapter receives the product's images; its bitmaps are released in OnDestroy.
			_gallery.Adapter = new ProductDetailImageAdapter(this, _product.Images);
			_gallery.HorizontalFadingEdgeEnabled = false;
			_gallery.SetSpacing(Util.ConvertPixelsToDp(5, this));

			//Populate the offer if there is one 
			var offerLayout = FindViewById<LinearLayout>(Resource.Id.productDetailOfferLayout);
			
			// The offers section stays visible only when the list is non-null and has at least one
			// entry.
			if(_product.Offers != null && _product.Offers.Any())	
			{	
				var offerContainer = FindViewById<LinearLayout>(Resource.Id.productDetailOfferContainer);
				
				foreach(var offerProduct in _product.Offers)
				{	
					
					// Each offer gets its own inflated row, which is appended to the offer
					// container at the end of the loop.
					var offerView = LayoutInflater.Inflate(Resource.Layout.ProductDetailOffer, null);
					var offerTitle = offerView.FindViewById<TextView>(Resource.Id.productDetailOfferTitle);
					offerTitle.Text = offerProduct.Offer.Title;
                    offerTitle.SetTextColor(Color.Black);
                    offerTitle.PaintFlags = PaintFlags.UnderlineText;
					
					var offerDesc = offerView.FindViewById<TextView>(Resource.Id.productDetailOfferDescription);
                    offerDesc.SetTextColor(Color.Black);
					offerDesc.SetMaxLines(2);
					offerDesc.Text = offerProduct.ProductOfferDescription;

					// Prefers the first offer-product image and falls back to the offer's own
					// image. When both are null the image view keeps its layout default.
					var firstOfferImage = offerProduct.ProductOfferImages.FirstOrDefault() ?? offerProduct.Offer.Image;
					if (firstOfferImage != null)
					{
						// For example, a directory "images" and an image "a.jpg" give
						// "/images/a.jpg". That path is encoded and sent as the image parameter,
						// with the resizer action chosen in OnCreate.
						var rawUrlEscapedImageRef = string.Format("/{0}/{1}", AppConfig.Settings.ImageDirectory, firstOfferImage);
						var resizerRef = string.Format("{0}?action={1}&image={2}", AppConfig.Settings.ImageURLPrefix, _urlEncodedImageResizerAction, Util.EncodeUrlForImageResizer(rawUrlEscapedImageRef));
					    var offerImage = offerView.FindViewById<ImageView>(Resource.Id.productDetailOfferImage);
                        offerImage.SetMaxHeight(Util.ConvertDPToPixels(60, this));
                        offerImage.SetMaxWidth(Util.ConvertDPToPixels(60, this));
                        Util.LoadImageIntoView(this, offerImage, resizerRef, null, 60, 60, ComplexUnitType.Dip, ImageView.ScaleType.CenterCrop);
					}
					
					// The key travels on the view's Tag, and the handler reads it back from
					// sender, so each row opens its own offer.
					offerView.Tag = offerProduct.OfferProductKey;
					offerView.Click += delegate (object sender, EventArgs e) {
						var offerProductKey = Convert.ToInt32(((View)sender).Tag);
						var intent = new Intent(BaseContext, typeof(ProductOfferDetail));
						// NewTask is added because the intent is built from BaseContext rather
						// than from the activity.
						intent.AddFlags(ActivityFlags.NewTask);
						intent.PutExtra("offerProductKey", offerProductKey);
						StartActivity(intent);
					};
					
					offerContainer.AddView(offerView);
				}
			}
			else
			{
				offerLayout.Visibility = ViewStates.Gone;
			}

			// Populate the guide prices
			if (_product.Units.Length > 0)
			{
				var guidePricesLabel = (TextView) FindViewById(Resource.Id.productDetailPriceLabel);

                guidePricesLabel.Text = "GUIDE PRICES";
			
				var guidePricesLayout = (LinearLayout) FindViewById(Resource.Id.productDetailPriceLayout);
				guidePricesLayout.RemoveAllViews();
				
				foreach(var unit in _product.Units)
				{
					// A unit is listed if it has a price, or if the product is not an event;
					// zero-priced event units are skipped.
					if (unit.Price > 0 || _product.ProductType != DmsProductType.Event)
					{
						// The name and price overlap in one frame. The name's 100-unit right
						// padding keeps it clear of the right-aligned price.
						FrameLayout frame = new FrameLayout(this);
						frame.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
							ViewGroup.LayoutParams.WrapContent);
						
						TextView text = new TextView(this);
						text.SetTextColor(new global::Android.Graphics.Color(22, 22, 22));
						text.SetPadding(Util.ConvertPixelsToDp(5, this), Util.ConvertPixelsToDp(5, this),
							Util.ConvertPixelsToDp(100, this), Util.ConvertPixelsToDp(5, this));
						
						TextView price = new TextView(this);
						price.SetPadding(Util.ConvertPixelsToDp(5, this), Util.ConvertPixelsToDp(5, this), 
							Util.ConvertPixelsToDp(5, this), Util.ConvertPixelsToDp(5, this));
						price.Gravity = GravityFlags.Right;
						price.SetTextColor(new global::Android.Graphics.Color(22, 22, 22));
						
						text.Text += unit.Name;
					    // A zero price shows as text instead of going through
					    // FormattedPriceString.
					    if (unit.Price == 0)
					    {
					        if (_product.ProductType == DmsProductType.Event)
                            {
                                price.Text = "N/A";
                            }
					        else
					        {
					            price.Text = "Free";
					        }
					    }
					    else
					    {
					        price.Text = unit.FormattedPriceString();
					    }

					    frame.AddView(text);
						frame.AddView(price);
						
						guidePricesLayout.AddView(frame);
					}
				}
				
				// If every unit was filtered out, the whole guide prices section is hidden.
				if (guidePricesLayout.ChildCount == 0)
				{
					FindViewById(Resource.Id.productDetailGuidePricesLayout).Visibility = ViewStates.Gone;
				}
			}
			else
			{
				FindViewById(Resource.Id.productDetailGuidePricesLayout).Visibility = ViewStates.Gone;
			}

			// Populate the open dates and times
			if (_product.Openings.Count > 0 && _product.ProductType != DmsProductType.Event)
			{
				var openingsLabel = (TextView) FindViewById(Resource.Id.productDetailDateTimeLabel);
				openingsLabel.Text = "OPENING DATES AND TIMES";
				
				var openingsLayout = (LinearLayout) FindViewById(Resource.Id.productDetailDateTimeLayout);
				openingsLayout.RemoveAllViews();
				
				// Populate the opening dates and times
				foreach(var opening in _product.Openings)
				{
					// Openings whose OpenFrom is 0 are skipped entirely, including their times.
					if (opening.OpenFrom > 0)
					{
						var date = new TextView(this);
						date.SetTextColor(new global::Android.Graphics.Color(22, 22, 22));
						date.Text = opening.FormattedDateString;
						openingsLayout.AddView(date);
						
						foreach(var time in opening.Times)
						{
							FrameLayout frame = new FrameLayout(this);
							frame.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
								ViewGroup.LayoutParams.WrapContent);
							
							TextView day = new TextView(this);
							day.SetTextColor(new global::Android.Graphics.Color(22, 22, 22));
							day.SetPadding(Util.ConvertPixelsToDp(5, this), Util.ConvertPixelsToDp(5, this),
								Util.ConvertPixelsToDp(100, this), Util.ConvertPixelsToDp(5, this));
							
							TextView hours = new TextView(this);
							hours.SetPadding(Util.ConvertPixelsToDp(5, this), Util.ConvertPixelsToDp(5, this), 
								Util.ConvertPixelsToDp(5, this), Util.ConvertPixelsToDp(5, this));
							hours.Gravity = GravityFlags.Right;
							hours.SetTextColor(new global::Android.Graphics.Color(22, 22, 22));
							// Day is treated as one-based and shifted onto DayOfWeek, where Sunday
							// is 0, so Day 1 shows "Sunday" and Day 2 shows "Monday".
							day.Text = ((DayOfWeek)time.Day - 1).ToString();
							
							// A zero FromTime means there are no hours to show, so the row falls
							// back to the Open flag.
							if (time.FromTime != 0)
							{
								hours.Text = time.FormattedTimeString;
							}
							else
							{
								hours.Text = time.Open ? "OPEN" : "CLOSED";
							}
							
							frame.AddView(day);
							frame.AddView(hours);
							openingsLayout.AddView(frame);
						}
					}
				}
				
				// Remove the layout if no info bar rows were added
				if (openingsLayout.ChildCount == 0)
				{
					FindViewById(Resource.Id.productDetailDateTimeLayout).Visibility = ViewStates.Gone;
				}
			}
			else
			{
				FindViewById(Resource.Id.productDetailDateTimeLayout).Visibility = ViewStates.Gone;
			}

			// Populate the address
			var address = (TextView) FindViewById(Resource.Id.productDetailAddressLabel);
			address.Text = _product.FullAddress;
			
			// The navigate icon is shown only when there is an address and both coordinates are
			// non-zero.
			if (!string.IsNullOrEmpty(address.Text))
			{
				if (_product.Latitude != 0 && _product.Longitude != 0)
				{
					var navigate = (ImageView) FindViewById(Resource.Id.productDetailNavigate);
					// The invariant culture keeps the decimal point as a dot whatever the device
					// locale, for example "51.5,-0.12". Navigate later appends this Tag as the
					// destination.
					navigate.Tag = string.Format(CultureInfo.InvariantCulture, "{0},{1}", _product.Latitude, _product.Longitude);
					// Detaching first keeps a single Navigate handler on the icon.
					navigate.Click -= Navigate;
					navigate.Click += Navigate;
					navigate.Visibility = ViewStates.Visible;
				}
			}
			else
			{
				FindViewById(Resource.Id.productDetailAddressLayout).Visibility = ViewStates.Gone;
			}
			
			// Populate the phone number
			if (!string.IsNullOrEmpty(_product.Phone))
			{
				var phone = (TextView) FindViewById(Resource.Id.productDetailPhoneLabel);
				phone.Text = _product.Phone;
			
				var initiatePhone = (ImageView) FindViewById(Resource.Id.productDetailPhone);
				// Spaces become hyphens before the number is turned into a tel: URI, so "01234
				// 567890" is stored as "01234-567890".
				initiatePhone.Tag = _product.Phone.Replace(" ", "-");
				initiatePhone.Click -= inititatePhonecall;
				initiatePhone.Click += inititatePhonecall;
			}
			else
			{
				FindViewById(Resource.Id.productDetailPhoneLayout).Visibility = ViewStates.Gone;
			}
			
			// Populate the email address
			if (!string.IsNullOrEmpty(_product.Email))
			{
				var email = (TextView) FindViewById(Resource.Id.productDetailEmailLabel);
				email.Text = _product.Email;

				var emailButton = (ImageView) FindViewById(Resource.Id.productDetailEmail);
				emailButton.Tag = _product.Email;
				emailButton.Click -= initiateEmail;
				emailButton.Click += initiateEmail;
			}
			else
			{
				FindViewById(Resource.Id.productDetailEmailLayout).Visibility = ViewStates.Gone;
			}
			
			// Populate the website address
			if (!string.IsNullOrEmpty(_product.Website))
			{
				var website = FindViewById<TextView>(Resource.Id.productDetailWebsiteLabel);
				website.Text = _product.Website;
				
				var initiateWebsiteNavigation = FindViewById(Resource.Id.productDetailWebsite);
				initiateWebsiteNavigation.Tag = _product.Website;
				initiateWebsiteNavigation.Click -= visitWebsite;
				initiateWebsiteNavigation.Click += visitWebsite;
			}
			else
			{
				FindViewById(Resource.Id.productDetailWebsiteLayout).Visibility = ViewStates.Gone;
			}
		}
		#endregion
		
		#region Button event handlers
		/// <summary>
		/// Handles the navigate button click event.
		/// </summary>
		private void Navigate(object sender, EventArgs e)
		{
			// Navigate needs the GPS provider enabled and a last known location. The location
			// comes from the best provider for default criteria, and that provider may itself be
			// disabled because of the false argument.
			if (GPSEnabled())
			{
				var manager = (LocationManager)GetSystemService("location");
				var criteria = new Criteria();
		
				var provider = manager.GetBestProvider(criteria, false);
				var location = manager.GetLastKnownLocation(provider);
				
				if (location != null)
				{
					var navigate = (ImageView) sender;

					var frompoint = string.Format(CultureInfo.InvariantCulture, "&saddr={0},{1}", location.Latitude, location.Longitude);
			        var topoint = "&daddr=" + navigate.Tag.ToString();
			        // The directions URL carries the device position as saddr and the tagged
			        // coordinates as daddr.
			        var googlenav = "http://maps.google.com/maps?f=d&hl=en" + frompoint + topoint + "&dirflg=d&nav=1";

				    var directions = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(googlenav));
					//We must use the string to avoid mangling the data
					directions.SetData(global::Android.Net.Uri.Parse(googlenav));
					
					//Using the string, we can specify the className argument in the previous call
					// - This means we avoid the Chooser Dialog box
					directions.SetClassName("com.google.android.apps.m4ps","com.google.android.maps.driveabout.app.NavigationActivity");
					// Three navigation activities are tried in turn, and any exception moves on to
					// the next. A failure on the last one is not caught, so the stat below is
					// recorded only after one of them starts.
					try
					{
						Console.WriteLine("Trying m4ps class navigation");
						StartActivity(directions);
					}
					catch 
					{
						directions.SetClassName("com.google.android.apps.maps","com.google.android.maps.driveabout.app.NavigationActivity");
						try
						{
							Console.WriteLine("Trying maps class navigation");
							StartActivity(directions);
						}
						catch
						{
							directions.SetClassName("com.google.android.apps.maps","com.google.android.maps.MapsActivity");
							Console.WriteLine("last ditch directions, maps activity");
							StartActivity(directions);
						}
					}

					_statsRecorder.RecordSingleProviderStat(_product.DMSProductKey, ProviderStatType.MapGeneratedDirections);
				}
				else
				{
					Toast.MakeText(this, "Your location is currently unavailable", ToastLength.Short).Show();
				}
			}
			else
			{
				Toast.MakeText(this, "GPS is disabled on your device", ToastLength.Short).Show();
			}
		}
		
		private bool GPSEnabled()
		{
			var manager = (LocationManager)GetSystemService("location");
			// Only the "gps" provider is checked, so a device with network location alone counts
			// as disabled.
			return manager.IsProviderEnabled("gps");
		}
		
		private void visitWebsite(object sender, EventArgs e)
		{
			var visitWebsite = (ImageView) sender;
			
			var intent = new Intent(Intent.ActionView);
			var website = global::Android.Net.Uri.Parse(visitWebsite.Tag.ToString());
			// A website stored without a scheme is a web address all the same.
			intent.SetData(website.Scheme != null ? website : global::Android.Net.Uri.Parse("http://" + website));
			
			// The stat is recorded before StartActivity, so it counts even when no activity can
			// open the address.
			_statsRecorder.RecordSingleProviderStat(_product.DMSProductKey, ProviderStatType.ProductWebsiteViewed);

			try
			{
				StartActivity(intent);
			}
			catch (ActivityNotFoundException ex)
			{
				Console.WriteLine(ex.ToString());
				Toast.MakeText(this, "Websites are not supported on this device.", ToastLength.Short).Show();
			}
		}
		
		private void inititatePhonecall(object sender, EventArgs e)
		{
			// Devices whose telephony manager reports no phone type get a toast instead of the
			// dialer.
			if (!CanMakeCalls())
			{
				Toast.MakeText(this, "Making calls is not supported on this device.", ToastLength.Short).Show();
				return;
			}

			var phone = (ImageView) sender;
	        var telephoneUri = global::Android.Net.Uri.Parse("tel:" + phone.Tag.ToString());
	        // ActionDial opens the dialer with the number filled in; it does not place the call.
	        var intent = new Intent(Intent.ActionDial, telephoneUri);
			
			_statsRecorder.RecordSingleProviderStat(_product.DMSProductKey, ProviderStatType.ProviderTelephoned);

	        StartActivity(intent);
		}

		private bool CanMakeCalls()
		{
			var manager = (TelephonyManager) GetSystemService(Context.TelephonyService);
			return (manager.PhoneType != PhoneType.None);
		}
		
		private void initiateEmail(object sender, EventArgs e)
		{
			var email = (ImageView) sender;
			
			var intent = new Intent(Intent.ActionSend);
			// The intent is given the MIME type "plain/text" before the chooser is built around
			// it.
			intent.SetType("plain/text");
			intent.PutExtra(Intent.ExtraEmail, new[] { email.Tag.ToString() });
			intent.PutExtra(Intent.ExtraSubject, Resources.GetString(Resource.String.ProductDetailEmailSubject));

			try
			{
				// The stat follows StartActivity, so it is recorded only when the chooser starts
				// without throwing.
				StartActivity(Intent.CreateChooser(intent, "Send mail..."));
				_statsRecorder.RecordSingleProviderStat(_product.DMSProductKey, ProviderStatType.ProviderEmailed);
			}
			catch (ActivityNotFoundException ex)
			{
				Console.WriteLine(ex.ToString());
				Toast.MakeText(this, "Email not supported on this device.", ToastLength.Short).Show();
			}
		}
		#endregion
		
		#region Class event handlers
		/// <summary>
		/// Called when the activity is destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			// _gallery is null when no product was found, because the gallery is set only after a
			// successful lookup.
			var adapter = _gallery != null ? (ProductDetailImageAdapter) _gallery.Adapter : null;
			if (adapter != null)
			{
				adapter.RecycleBitmaps();
			}
		}
		#endregion
	}
}
