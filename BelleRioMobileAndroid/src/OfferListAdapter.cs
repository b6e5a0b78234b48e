/*
 * List adapter for offers that builds every row view in the constructor and returns the prebuilt
 * view for each position. Each row shows an offer's title, description and an image fetched
 * through the image resizer URL. The image is the offer's own or, failing that, the first image of
 * a product matched by the offer key. The resizer action depends on screen width, choosing the
 * high-quality variant on wide screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
    public class OfferListAdapter : BaseAdapter<Offer>
    {
        private readonly Activity _context;
        private readonly string _urlEncodedImageResizerAction;
        private readonly IRetrieveProducts _productRetriever;

        private readonly List<Offer> _offers = new List<Offer>(); 
        private readonly List<View> _offerListItems = new List<View>(); 

        public OfferListAdapter(Activity context, IRetrieveProducts productRetriever)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (productRetriever == null) throw new ArgumentNullException("productRetriever");

            _context = context;
            _productRetriever = productRetriever;
            
            // Offers are fetched once here; nothing in the adapter reloads them.
            _offers = _productRetriever.GetOffers().ToList();

            var displayMetrics = _context.Resources.DisplayMetrics;
            var width = displayMetrics.WidthPixels;
            // Screens at least HiResImageThreshold pixels wide request the AndroidHQ action,
            // narrower ones Android.
            _urlEncodedImageResizerAction = width >= AppConfig.Settings.HiResImageThreshold ? "AndroidHQ" : "Android";

            // ToList forces the lazy Select to run now, so every row is inflated and
            // LoadImageIntoView is called for each one here rather than on scroll.
            _offerListItems = GetOfferListItems(_offers).ToList(); 
        }

        public override Offer this[int index]
        {
            get
            {
                // Valid indices run from 0 to Count - 1; an empty list rejects every index.
                if (index < 0 || index > _offers.Count - 1)
                    throw new ArgumentOutOfRangeException("index", "position requested must exist within the list");
                return _offers[index]; 
            }
        }

        public override int Count
        {
            get { return _offers.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is ignored and each position returns its own prebuilt view, so rows
            // never share views.
            return _offerListItems[position]; 
        }

        #region Private Methods

        private IEnumerable<View> GetOfferListItems(IEnumerable<Offer> offers)
        {
            if (offers == null) throw new ArgumentNullException("offers"); 

            return offers.Select(o =>
                                     {
                                         var listitem = _context.LayoutInflater.Inflate(Resource.Layout.offerslistitem, null);

                                         var title = listitem.FindViewById<TextView>(Resource.Id.offerslistheading);
                                         title.Text = o.Title;

                                         var description = listitem.FindViewById<TextView>(Resource.Id.offerslistdescription);
                                         description.Text = o.DescriptionIfAny;

                                         var imgPath = string.Empty;
                                          
                                         // if the offer has an image then load that 
                                         if (o.Image != null) imgPath = o.Image;
                                         else
                                         {
                                             // otherwise a product from the offer is used for an image
                                             var product = _productRetriever.GetProducts(new[] {new OfferCriterion(o.Key)}, null, null, true, 1).FirstOrDefault();

                                             // without a product there is no image to show
                                             if (product == null) return listitem;
                                             // Rows with no offer image and no matching product
                                             // were returned above without calling
                                             // LoadImageIntoView, keeping the layout's own image.
                                             imgPath = product.Images[0];
                                         }

                                         // With ImageDirectory "images" and path "a.jpg" this
                                         // gives "/images/a.jpg", which is encoded and sent as the
                                         // image parameter alongside the action.
                                         var imgFilePath = string.Format("/{0}/{1}", AppConfig.Settings.ImageDirectory, imgPath);
                                         var imgResizeUrl = string.Format("{0}?action={1}&image={2}", AppConfig.Settings.ImageURLPrefix, _urlEncodedImageResizerAction,
                                                                             Util.EncodeUrlForImageResizer(imgFilePath));

                                         var image = listitem.FindViewById<ImageView>(Resource.Id.offerslistimage);
                                         // The view is sized 80 by 80 dip with centre crop, and
                                         // the no_image_list drawable is passed along.
                                         Util.LoadImageIntoView(_context, image, imgResizeUrl, Resource.Drawable.no_image_list, 80, 80, global::Android.Util.ComplexUnitType.Dip, ImageView.ScaleType.CenterCrop);

                                         return listitem;
                                     });
        }

        #endregion 
    }
}
