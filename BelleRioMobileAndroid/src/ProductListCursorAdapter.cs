/*
 * Binds product rows from a database cursor into list views with four layouts. BindView rebuilds a
 * Product from the cursor's aliased columns and fills two text lines plus a third line of star
 * images or text. For the featured row it loads the full product and its image on a thread-pool
 * thread, caching both in fields. GetItemViewType and NewView share one mapping from row to
 * layout, and ViewTypeCount has to cover its values 0 to 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
	public class ProductListCursorAdapter : CursorAdapter
	{
		
		private readonly Activity _context;

		private readonly int _productSectionIndex;
		private readonly IRetrieveProducts _productRetriever;
		
		/// <summary>
		/// These are filled by the featured row's background work and reused on later binds instead
		/// of being fetched again.
		/// </summary>
		private Product _fullFirstProduct;
		private Bitmap _cachedFeaturedImage;
		
		/// <summary>
		/// productSectionIndex indexes AppConfig.Sections; RowIsFeatured uses it to check the
		/// section ID and the filter state.
		/// </summary>
		public ProductListCursorAdapter(Activity context, ICursor c, int productSectionIndex, IRetrieveProducts productRetriever) : base(context, c)
		{
		
			if (context == null) {
				throw new ArgumentNullException("context");
			}
			
			if (productRetriever == null) {
				throw new ArgumentNullException("productRetriever");
			}
			
			_context = context;
			_productSectionIndex = productSectionIndex;
			_productRetriever = productRetriever;
			
		}
		
		public override void BindView(View view, Context context, ICursor cursor)
		{
			
			// int LocalProductKey,
			// int DMSProductKey,
			// int ProductType,
			// string Name,
			// string Address1,
			// string PlaceName,
			// string Category,
			// string SecondaryCategories,
			// int StarRating,
			// double Latitude,
			// double Longitude,
			// List<ProductOpening> Openings,
			// bool Initin,
			// int ListingLevel
			
		    int LocalProductKey = cursor.GetInt(cursor.GetColumnIndex(DBField.LocalProductKey.GetAlias()));
			int DMSProductKey = cursor.GetInt(cursor.GetColumnIndex(DBField.DMSProductKey.GetAlias()));
			int ProductType = cursor.GetInt(cursor.GetColumnIndex(DBField.ProductType.GetAlias()));
			string Name = cursor.GetString(cursor.GetColumnIndex(DBField.ProductName.GetAlias()));
			string Address1 = cursor.GetString(cursor.GetColumnIndex(DBField.Address1.GetAlias()));
			string PlaceName = cursor.GetString(cursor.GetColumnIndex(DBField.PlaceName.GetAlias()));
			string Category = cursor.GetString(cursor.GetColumnIndex(DBField.PrimaryCategory.GetAlias()));
			string SecondaryCategories = cursor.GetString(cursor.GetColumnIndex(DBField.SecondaryCategories.GetAlias()));
			int Stars = cursor.GetInt(cursor.GetColumnIndex(DBField.StarRating.GetAlias()));
			double Latitude = cursor.GetDouble(cursor.GetColumnIndex(DBField.Latitude.GetAlias()));
			double Longitude = cursor.GetDouble(cursor.GetColumnIndex(DBField.Longitude.GetAlias()));
			
			// Only one opening is read per row, built from the open flag and the from/to columns
			// of the current cursor row.
			var Openings = new List<BelleRio.Mobile.Shared.ProductOpening>() {
				new ProductOpening(cursor.GetInt(cursor.GetColumnIndex(DBField.ProductOpeningOpen.GetAlias())) != 0, 
				                   cursor.GetInt(cursor.GetColumnIndex(DBField.OpenFrom.GetAlias())), 
				                   cursor.GetInt(cursor.GetColumnIndex(DBField.OpenTo.GetAlias())))
			};
			
		 	// This is stored as an integer, and any non-zero value counts as being in the user's
		 	// itinerary.
		 	var Initin = cursor.GetInt(cursor.GetColumnIndex(DBField.InUserItinerary.GetAlias())) !=0;
		 	
			var ListingLevel = cursor.GetInt(cursor.GetColumnIndex(DBField.ListingLevel.GetAlias()));
			
			var product = new global::BelleRio.Mobile.Shared.Product(
				new Stub(
					LocalProductKey, DMSProductKey, ProductType, Name, Address1, PlaceName, Category,
					SecondaryCategories, Stars, Latitude, Longitude, Openings,
				    Initin, ListingLevel));
			
			// The tag holds the DMS key, not the local key.
			view.Tag = product.DMSProductKey;
			
			var textTop = view.FindViewById<TextView>(Resource.Id.textTop);
		 	var textBottom = view.FindViewById<TextView>(Resource.Id.textBottom);
		 	var row = new ProductListRowDisplay(product, AppConfig.Settings);
			textTop.Text = row.Row1;
			textBottom.Text = row.Row2;
			
			var textLine3 = view.FindViewById(Resource.Id.extraWrapper) as LinearLayout;
			
			// Views are recycled, so the children added by a previous binding have to be cleared
			// before new ones are added.
			textLine3.RemoveAllViews();
			// The literal "{stars}" marks a star rating; the line then gets row.Stars star images,
			// so 3 stars gives three ImageViews.
			if (row.Row3 == "{stars}") {
				for (int i=0; i < row.Stars; i++) {
					var image = new ImageView(_context);
					image.SetImageResource(Resource.Drawable.star_list);
					textLine3.AddView(image);
				}
			}
			else {
				var text = new TextView(_context);
				text.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 12);
		    	text.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
		    	text.SetSingleLine();
				text.Text = row.Row3;
				textLine3.AddView(text);
			}
			
			if (RowIsFeatured(cursor.Position)) {
				
				var imageView = view.FindViewById<ImageView>(Resource.Id.productThumbnail);
			
				imageView.SetScaleType(ImageView.ScaleType.CenterCrop);	
				// A loading placeholder shows until the background work replaces it.
				imageView.SetImageBitmap(BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.imageloading));
				
				// Database and network work runs off the UI thread, and each view change is posted
				// back with RunOnUiThread.
				ThreadPool.QueueUserWorkItem(		
					(o) => {
						
						if (_fullFirstProduct == null) {
							// The full product is fetched with this row's DMS key as the only
							// criterion, and the first result is kept.
							_fullFirstProduct = _productRetriever
								.GetProducts(new[] { new ProductDMSKeyCriterion(product.DMSProductKey) }, null, new int[0], true, 1)
								.FirstOrDefault();
						}
						
						_context.RunOnUiThread(
							delegate() {
							textBottom.Text = _fullFirstProduct.Description;
							textBottom.SetTextColor(Color.White);
						});
						
						if (_cachedFeaturedImage == null && _fullFirstProduct.Images.Length > 0) {
							
							var displaymetrics = context.Resources.DisplayMetrics;
							var width = displaymetrics.WidthPixels;
							// Screens at least HiResImageThreshold pixels wide request the
							// AndroidHQ resize and others request Android. With a threshold of
							// 720, for example, a 1080-pixel-wide screen gets AndroidHQ.
							var resizeType = (width >= AppConfig.Settings.HiResImageThreshold) ? "AndroidHQ" : "Android";
			 	
					 		// Only the first image is used: its path under ImageDirectory is
					 		// encoded and sent to the resizer URL as the image parameter.
					 		var localImagePath = String.Format("/{0}/{1}", AppConfig.Settings.ImageDirectory, _fullFirstProduct.Images[0]);
					 		var remoteImagePath = String.Format("{0}?action={1}&image={2}", AppConfig.Settings.ImageURLPrefix, 
				                                    resizeType, Util.EncodeUrlForImageResizer(localImagePath));
					 		_cachedFeaturedImage = Util.GetRemoteImage(remoteImagePath);
			 			
						}
			 			
			 			// This falls back to the noimage drawable when the product has no images
			 			// or the download yields null, and it caches that as well.
			 			if (_cachedFeaturedImage == null) {
							_cachedFeaturedImage = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.noimage);
						}
			 			
			 			_context.RunOnUiThread(
							delegate() {
							imageView.SetImageBitmap(_cachedFeaturedImage);
						});
		
					}	
				);
			}
			
		}
		
		private bool RowIsFeatured(int position)
		{
			// A row is featured only at position 0, when the setting is on, the section is ITIN
			// and the MYITIN filter is not applied.
			return AppConfig.Settings.EnableItineraryFirstProductDifferentiation && 
				position == 0 && AppConfig.Sections[_productSectionIndex].ID == "ITIN" &&
				!FilterHelper.IsApplied(_productSectionIndex, "ITIN", "MYITIN");
		}
		
		public override int GetItemViewType(int position)
		{
			
			if (RowIsFeatured(position)) {
				// Featured takes precedence over listing level, so the first ITIN row gets type 3
				// even when listing-level differentiation is on.
				return 3;
			}
			
			if (!AppConfig.Settings.EnableListingLevelDifferentiation) {
				return 0;
			}
		
			// CursorAdapter.GetItem moves the adapter's cursor to this position and returns it.
			var c = (ICursor)this.GetItem(position);
            var level = c.GetInt(c.GetColumnIndex(DBField.ListingLevel.GetAlias()));
			
			  // Listing level 3 maps to type 1 and level 4 to type 2. Every other level uses type
			  // 0, as do all rows when differentiation is off.
			  if (level == 3) {
			  	return 1;
			  }
			  else if (level == 4) {
			  	return 2;
			  }
			  else {
			  	return 0;
			  }
		}
		
		/// <summary>
		/// This must exceed the largest value GetItemViewType returns, which is 3, because Android
		/// uses view types to sort recycled views.
		/// </summary>
		public override int ViewTypeCount {get { return 4; }}
		
		public override View NewView(Context context, ICursor cursor, ViewGroup parent)
		{
			
			// Both shared code methods pertaining to display behaviour (GetItemViewType() and RowIsFeatured())
			// both expect a certain position when accepting a parameter position. 
		 	int pos = cursor.Position;
			
			// Each type inflates its own layout, so a recycled view handed to BindView matches its
			// row's type. BindView expects textTop, textBottom and extraWrapper in each layout,
			// and productThumbnail in the featured one.
			switch(GetItemViewType(pos)){
			
				case 0:
					// regular
					return _context.LayoutInflater.Inflate(Resource.Layout.productlistitem, null, false);
				case 1:
					// Level 1 - Bronze
					return _context.LayoutInflater.Inflate(Resource.Layout.productlistitemenhanced, null, false);
				case 2:
					// Level 2 - Gold
					return _context.LayoutInflater.Inflate(Resource.Layout.productlistitemenhancedmost, null, false);
			   	case 3:
			   		// Featured
			   		return _context.LayoutInflater.Inflate(Resource.Layout.productlistitemfeatured, null, false);
				default: 
			   		return _context.LayoutInflater.Inflate(Resource.Layout.productlistitem, null, false);
			
			}
			
		}
	}
}
