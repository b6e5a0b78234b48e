/*
 * Supplies product rows for a list, either for one configured section or for a name search. The
 * constructor queries the SQLite database at AppConfig's path once and keeps the result in items.
 * GetView fills each row with the name, the category and star icons, and appends extra text views
 * to the rating strip for events and for some product types. GetProductAtPosition gives callers
 * the product behind a tapped row.
 */
using Android.Widget;
using Android.App;
using Android.Views;
using Android.GoogleMaps;
using System.Collections.Generic;
using System;
using System.Linq;
using BelleRio.Mobile.Shared;
using Java.IO;
using Android.Graphics;
using Android.Content;
using Android.Database.Sqlite;
using Android.Database;

using Java.Nio;
using Android.Hardware;
using BelleRio.Mobile.Shared.ProviderStats;

namespace BelleRio.Mobile.Android
{
    public class CustomListAdapter : BaseAdapter
	{
		private Activity context;

        /// <summary>
        /// Count and ElementAt re-read this sequence on every call. Unless the provider returns a
        /// list or collection, each row lookup walks from the start.
        /// </summary>
        public IEnumerable<Product> items;
        private int _productSectionKey;

        public CustomListAdapter(Activity context, int productSectionKey)
            : base()
        {
			this.context = context;
		    _productSectionKey = productSectionKey;

		    // productSectionKey indexes AppConfig.Sections and is also passed into the criteria.
		    // The section's sorters decide the order.
		    Section section = AppConfig.Sections[_productSectionKey];
	        IRetrieveProducts provider = new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath());

	        items = provider.GetProducts(DataHelper.GetProductCriteria(section.ProductTypes, section.CategoryGroupsIfAny, _productSectionKey),
	                                     AppConfig.Sections[productSectionKey].Sorters, null, false);
		}

        public CustomListAdapter(Activity context, string searchTerms) : base()
        {
            this.context = context;

            if (string.IsNullOrEmpty(searchTerms))
            {
                throw new ArgumentNullException("searchTerms");
            }

            ISQLCriterion[] criterion = {new ProductNameCriterion(searchTerms)};
            IRetrieveProducts provider = new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath());

            // Search results are ordered by these two sort keys, in this order.
            string[] sortBy = {"LISTINGLEVELDESC", "ALPHAASC"};

            items = provider.GetProducts(criterion, sortBy, null, false);
        }

        public override int Count
		{
			get { return items.Count(); }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// Returns the position rather than the product; use GetProductAtPosition to get the
			// product itself.
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
		    Product product = items.ElementAt(position);

		    // If convertView == nil then it means it is the first time we have seen this row
		    // Therefore we need to get a new row by inflating one from the Resources folder
		    LinearLayout view = ((convertView ?? context.LayoutInflater.Inflate(Resource.Layout.ListItemTemplate, parent, false)) as LinearLayout);

            TextView name = view.FindViewById(Resource.Id.Item2) as TextView;
            TextView category = view.FindViewById(Resource.Id.Item3) as TextView;
            name.Text = product.Name;
            category.Text = product.Category + ((product.ProductType == DmsProductType.Event) ? ", " + product.Address1 : "");

		    LinearLayout ratingLayout = view.FindViewById(Resource.Id.Item8) as LinearLayout;
            // Recycled rows still hold the stars and text views added last time, so the strip is
            // emptied before it is refilled.
            ratingLayout.RemoveAllViews();
            if (product.StarRating > 0)
            {
                for (int index = 1; index <= product.StarRating; index++)
                {
                    ImageView imageView = new ImageView(context);
                    imageView.SetImageResource(Resource.Drawable.star);
                    ratingLayout.AddView(imageView);
                }
            }

            if (product.ProductType == DmsProductType.Event) 
            {
                TextView eventDates = new TextView(context);
                eventDates.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 12);
                // Index 0 is read, so event products need at least one opening. Both dates print
                // as day, short month name and four-digit year.
                eventDates.Text = product.Openings[0].GetFromDate().ToString("d MMM yyyy");
                eventDates.Text += " - " + product.Openings[0].GetToDate().ToString("d MMM yyyy"); 
                ratingLayout.AddView(eventDates);
            }
            // Product types above 2 also show their secondary categories on a single line, cut off
            // with an ellipsis when too long.
            if (product.ProductType > 2)
            {
                TextView secondaryCategoriesTextView = new TextView(context);
                secondaryCategoriesTextView.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 12);
                secondaryCategoriesTextView.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
                secondaryCategoriesTextView.SetSingleLine();
                secondaryCategoriesTextView.Text = product.SecondaryCategories;
                ratingLayout.AddView(secondaryCategoriesTextView);
            }
            return view;
		}

        public Product GetProductAtPosition(int position)
        {
            return items.ElementAt(position);
        }		
	}
}
