/*
 * Carousel adapter for drawable images that keeps at most the current, previous and next bitmaps
 * decoded to limit memory use. GetView fills a recycled or newly inflated item with a section
 * title and bitmap, decodes the neighbours ahead of time, then recycles and drops every cached
 * bitmap outside that window. Each bitmap is decoded at a reduced sample size and then scaled to
 * the requested width and height.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace BelleRio.Mobile.Android
{
    public class MemoryFriendlyCarouselAdapter : BaseAdapter
    {
        private readonly Activity _parentActivity; 
        private readonly IEnumerable<int> _imageResourceIds;
        private readonly int _imageWidth;
        private readonly int _imageHeight;

        /// <summary>
        /// Keyed by position, not resource id; after each GetView it holds only keys from position
        /// - 1 to position + 1.
        /// </summary>
        private Dictionary<int, Bitmap> _imageCache = new Dictionary<int, Bitmap>();

        public MemoryFriendlyCarouselAdapter(Activity parentActivity, IEnumerable<int> imageResourceIds, int imageWidth, int imageHeight)
        {
            if (parentActivity == null) throw new ArgumentNullException("parentActivity");
            if (imageResourceIds == null) throw new ArgumentNullException("imageResourceIds"); 

            _parentActivity = parentActivity;
            _imageResourceIds = imageResourceIds;
            _imageWidth = imageWidth;
            _imageHeight = imageHeight;
        }

        #region Properties

        public override int Count
        {
            get { return _imageResourceIds.Count(); }
        }

        #endregion

        #region Methods

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            // The item id is the drawable resource id at that position.
            return _imageResourceIds.ElementAt(position);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var resultView = convertView ?? _parentActivity.LayoutInflater.Inflate(Resource.Layout.guidecarouselitem, parent, false);

            var imgSection = (ImageView)resultView.FindViewById(Resource.Id.guideCarouselImage);
            var txtSectionName = (TextView) resultView.FindViewById(Resource.Id.guideCarouselTitle);
            // Titles come from AppConfig.Sections by the same position, so that list needs at
            // least as many entries as there are ids.
            txtSectionName.Text = AppConfig.Sections[position].Title;

            if (_imageCache.ContainsKey(position))
            {
                imgSection.SetImageBitmap(_imageCache[position]);
            }
            else
            {
                var image = getImage(_imageResourceIds.ElementAt(position), _imageWidth, _imageHeight);
                imgSection.SetImageBitmap(image);
                _imageCache.Add(position, image);
            }

            var previousPosition = position - 1;
            var nextPosition = position + 1;
            if (position > 0 && !_imageCache.ContainsKey(previousPosition))
            {
                _imageCache.Add(previousPosition, getImage(_imageResourceIds.ElementAt(previousPosition), _imageWidth, _imageHeight));
            } 
            // The next image is preloaded only when position < Count - 2; with 5 images, positions
            // 0 to 2 preload their next and positions 3 and 4 do not.
            if (position < _imageResourceIds.Count() - 2 && !_imageCache.ContainsKey(nextPosition))
            {
                _imageCache.Add(nextPosition, getImage(_imageResourceIds.ElementAt(nextPosition), _imageWidth, _imageHeight));
            }

            //gets rid of any 'extra' images other than previousPosition or nextPosition
            foreach (int i in _imageCache.Keys.ToList())
            {
                // At position 4 the window is 3 to 5, so a key such as 1 left from earlier is
                // recycled and removed; ToList copies the keys so removing during the loop does
                // not break enumeration.
                if (!(i >= previousPosition && i <= nextPosition))
                {
                    if (_imageCache.ContainsKey(i))
                    {
                        _imageCache[i].Recycle();
                       _imageCache.Remove(i);
                    }
                }
            }
            GC.Collect();
            return resultView;
        }

        private Bitmap getImage(int resourceId, int reqWidth, int reqHeight)
        {
            using (var img = decodeSampledBitmapFromResource(resourceId, reqWidth, reqHeight))
            {
                var resizedImg = Bitmap.CreateScaledBitmap(img, reqWidth, reqHeight, true);
                // CreateScaledBitmap returns the source itself when the size already matches, so a
                // copy is taken then; otherwise recycling img would recycle the returned bitmap.
                if (resizedImg == img) resizedImg = img.Copy(img.GetConfig(), false);
                img.Recycle();
                return resizedImg;
            }
        }

        private Bitmap decodeSampledBitmapFromResource(int resourceId, int reqWidth, int reqHeight)
        {
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            //this opens up the image and reads only the header to get its height and width
            BitmapFactory.DecodeResource(_parentActivity.Resources, resourceId, options);

            // The first decode reads only the bounds; the sample size computed from them lets the
            // second decode load a smaller bitmap.
            options.InSampleSize = calculateInSampleSize(options, reqWidth, reqHeight);

            options.InJustDecodeBounds = false;
            //this decodes the entire image, but samples at the size we requested
            return BitmapFactory.DecodeResource(_parentActivity.Resources, resourceId, options);
        }

        private int calculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            var height = (float)options.OutHeight;
            var width = (float)options.OutWidth;
            double inSampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {
                // A 1200x800 image for a 300x200 request has width > height, giving 800 / 200 = 4;
                // when only one side exceeds the request the ratio can fall below 1 and truncate
                // to 0, which BitmapFactory treats as 1.
                inSampleSize = width > height
                                   ? height/reqHeight
                                   : width/reqWidth;
            }

            return (int) inSampleSize;
        }

        #endregion
    }
}
