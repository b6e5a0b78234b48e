/*
 * A list adapter for a single offer: three fixed header rows (offer image, description, and terms
 * button) are followed by one row per offer product. The constructor rejects null or empty input
 * and product sets that span more than one offer, then builds the header views once for reuse.
 * Each product row folds the offer description into the product name, wraps it in a Product, and
 * formats it with ProductListRowDisplay. Tapping the terms button raises OfferTermsClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
    public class OfferDetailCursorAdapter : BaseAdapter
    {
        private readonly Activity _context;
        private readonly OfferProduct[] _offerProducts;
        /// <summary>
        /// Holds exactly three views, returned for positions 0 to 2.
        /// </summary>
        private readonly List<View> _headerCells;

        public event OfferTermsButtonTapHandler OfferTermsClick;

        public OfferDetailCursorAdapter(Activity context, IEnumerable<OfferProduct> offerProducts)
        {
            if (context == null) { throw new ArgumentNullException("context"); }
            if (offerProducts == null) { throw new ArgumentNullException("offerProducts"); }

            _context = context;
            _offerProducts = offerProducts.ToArray();
            if (!_offerProducts.Any()) { throw new ArgumentException("Empty offerProducts set provided - invalid"); }
            // The header rows read the offer from the first element only, so every element must
            // share one offer key.
            if (_offerProducts.Select(op => op.Offer.Key).Distinct().Count() > 1) { throw new ArgumentException("Provided offerProducts span multiple Offers - invalid"); }

            _headerCells = GetHeaderCells().ToList();
        }

        private IEnumerable<View> GetHeaderCells()
        {
            var image = new ImageView(_context);
            image.SetPadding(20, 20, 20, 20);
            var offer = _offerProducts[0].Offer;

            if (offer.Image != null)
            {
                var displaymetrics = _context.Resources.DisplayMetrics;
                var width = displaymetrics.WidthPixels;

                // Screens at least HiResImageThreshold pixels wide request "AndroidHQ" images;
                // narrower screens request "Android".
                var platform = width >= AppConfig.Settings.HiResImageThreshold ? "AndroidHQ" : "Android";

                var path = string.Format("/{0}/{1}",
                    AppConfig.Settings.ImageDirectory,
                    offer.Image);

                var url = string.Format("{0}?action={1}&image={2}",
                AppConfig.Settings.ImageURLPrefix,
                    platform,
                    Util.EncodeUrlForImageResizer(path));


                // The image is loaded at the display width in both dimensions (in pixels) with
                // FitStart scaling, and no_image_list serves as the placeholder.
                Util.LoadImageIntoView(_context, image, url, Resource.Drawable.no_image_list,
                    _context.WindowManager.DefaultDisplay.Width, _context.WindowManager.DefaultDisplay.Width,
                    ComplexUnitType.Px, ImageView.ScaleType.FitStart);
            }

            var text = new TextView(_context);
            text.SetPadding(20, 20, 20, 20);
            text.Text = offer.DescriptionIfAny;

            var btn = new Button(_context);
            btn.Text = "Terms and Conditions";
            btn.Click += OnOfferTermsClick;
            // Invisible, unlike Gone, keeps the button's space in the layout when there are no
            // terms.
            btn.Visibility = string.IsNullOrWhiteSpace(offer.TermsAndConditionsIfAny) ? ViewStates.Invisible : ViewStates.Visible;

            return new List<View> { image, text, btn };
        }

        void OnOfferTermsClick(object sender, EventArgs e)
        {
            // Copying the delegate to a local first means the null check and the call see the same
            // subscriber list.
            var handler = OfferTermsClick;
            if (handler != null) { handler(); }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Positions 0 to 2 are the headers, so position 3 maps to _offerProducts[0].
            if (position < 3)
            {
                return _headerCells[position];
            }
            
            var data = _offerProducts[position - 3];

            var name = data.Product.Name;

            if (data.ProductOfferDescription != null)
            {
                // Runs of whitespace collapse to single spaces. For example, "Half  price\n today"
                // becomes "Half price today".
                name += " - " + Regex.Replace(data.ProductOfferDescription, @"\s+", " ").Trim();
            }

            // The product is rebuilt with the combined name so that ProductListRowDisplay formats
            // it in the same way as other product rows.
            var product = new Product(new Stub(data.Product.DMSProductKey, data.Product.DMSProductKey, data.Product.ProductType, name, "", "", data.Product.PrimaryCategoryIfAny, "", data.Product.StarRating, 0, 0, new List<ProductOpening>(), false, data.Product.ListingLevel));


            // Recycled views only arrive here for type 3 (see GetItemViewType), so convertView is
            // always a product row.
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.ProductListItem, null, false);
            view.Tag = data.OfferProductKey;

            var titleText = view.FindViewById<TextView>(Resource.Id.title_text);
            var text2 = view.FindViewById<TextView>(Resource.Id.text2);

            var itemDisplay = new ProductListRowDisplay(product, AppConfig.Settings);
            titleText.Text = itemDisplay.Row1;
            text2.Text = itemDisplay.Row2;

            var imageContainerLayout = view.FindViewById(Resource.Id.ivList) as LinearLayout;
            // A recycled row may still hold stars or text from its previous product, so the
            // container is cleared first.
            imageContainerLayout.RemoveAllViews();

            // When Row3 is the "{stars}" marker, one carat image is added per star; otherwise Row3
            // is shown as a single ellipsized line.
            if (itemDisplay.Row3 == "{stars}")
            {
                for (var i = 1; i <= itemDisplay.Stars; i++)
                {
                    var image = new ImageView(_context);
                    image.SetImageResource(Resource.Drawable.carat);
                    imageContainerLayout.AddView(image);
                }
            }
            else
            {
                var text3 = new TextView(_context);
                text3.SetTextSize(ComplexUnitType.Sp, 12);
                text3.Ellipsize = TextUtils.TruncateAt.End;
                text3.SetSingleLine();
                text3.Text = itemDisplay.Row3;
                imageContainerLayout.AddView(text3);
            }
            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            // The count adds 3 for the header rows.
            get { return _offerProducts.Length + 3; }
        }

        public override int GetItemViewType(int position)
        {
            // Each header gets its own type (0, 1, or 2), and every product row gets type 3;
            // position 7, for example, gives 3. These values must stay below ViewTypeCount.
            return Math.Min(position, 3);
        }
        public override int ViewTypeCount
        {
            // The view type count equals the number of ProductListItemType members, currently
            // four, which covers types 0 to 3.
            get { return Enum.GetValues(typeof(ProductListItemType)).Length; }
        }
    }

    public enum ProductListItemType
    {
        Normal,
        Enhanced,
        EnhancedMost,
        Featured
    }
}
