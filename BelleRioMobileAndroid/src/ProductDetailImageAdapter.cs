/*
 * Gallery adapter that downloads a product's images on a thread-pool thread and shows them as they
 * arrive. The dictionary is the adapter's data: the worker adds a "loading" placeholder while
 * fetching, replaces it with each downloaded bitmap, and adds a "noimage" placeholder if nothing
 * else is left, notifying the UI thread after each change. Every access locks the dictionary
 * because the worker and the UI thread both use it. RecycleBitmaps cancels the worker and recycles
 * and clears all bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace BelleRio.Mobile.Android
{
    public class ProductDetailImageAdapter : BaseAdapter
    {
        private Activity context;
        /// <summary>
        /// Keyed by image uri plus the placeholder keys; Count and positions include placeholders.
        /// </summary>
        private Dictionary<string, Bitmap> imagecache = new Dictionary<string, Bitmap>();
        private CancellationTokenSource threadCanceller = new CancellationTokenSource();

        public ProductDetailImageAdapter(Activity c, string[] remoteimages)
        {
            if (c == null) throw new ArgumentNullException("c"); 

            context = c;
            // Loading starts in the constructor, so Count starts at 0 and grows as the worker adds
            // entries.
            LoadImagesInBackground(remoteimages);
        }

        public override int Count
        {
            get { lock (imagecache) return imagecache.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            lock (imagecache) return imagecache.ElementAt(position).Value;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, ViewGroup parent)
        {
            ImageView imageView;
            if (convertView != null) // re-use an existing view
            {
                imageView = (ImageView)convertView;
            }
            else // otherwise create a new item for the gallery
            {
                imageView = new ImageView(context);
            }

            // the loader adds and removes images on another thread
            lock (imagecache)
            {
                // The check is needed because the worker can change the count between the gallery
                // reading Count and calling GetView, and RecycleBitmaps can empty it.
                if (imagecache.Count > position)
                {
                    //this can happen if the remote image has been loaded onto the phone that we are recycling
                    //for a second time - since we aren't re-binding 
                    imageView.SetImageBitmap(imagecache.ElementAt(position).Value);
                }
            }

            imageView.SetScaleType(ImageView.ScaleType.Center);
            return imageView;
        }

        private void LoadImagesInBackground(string[] remoteimages)
        {
            // The token is passed as the work item's state and unboxed in the callback; the copy
            // is still tied to threadCanceller, so RecycleBitmaps stops the loop before its next
            // image.
            ThreadPool.QueueUserWorkItem(o =>
                {
                    // to prevent concurrent requests (child attaches and we fire again)
                    var cancelToken = (CancellationToken)o;
                    if (cancelToken.IsCancellationRequested) return;

                    foreach (var uri in remoteimages)
                    {
                        if (cancelToken.IsCancellationRequested) return;

                        // Blank and already cached uris are skipped, so a duplicate uri is
                        // downloaded once.
                        if (!string.IsNullOrWhiteSpace(uri) && !IsCached(uri))
                        {
                            lock (imagecache)
                            {
                                // At most one loading placeholder exists; it is added before a
                                // fetch and removed once a fetch returns a bitmap.
                                if (!imagecache.ContainsKey("loading"))
                                {
                                   imagecache.Add("loading", BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.loading));
                                }
                            }
                            context.RunOnUiThread(() => NotifyDataSetChanged());

                            var metrics = context.Resources.DisplayMetrics;
                            var width = metrics.WidthPixels;
                            // Same width rule as the offer list: wide screens request AndroidHQ.
                            var imgAction = width >= AppConfig.Settings.HiResImageThreshold ? "AndroidHQ" : "Android";

                            var imgResizePath = String.Format("/{0}/{1}", AppConfig.Settings.ImageDirectory, uri);
                            var imgResizeUrlEncoded = Util.EncodeUrlForImageResizer(imgResizePath);
                            var imgResizeUrl = String.Format("{0}?action={1}&image={2}", AppConfig.Settings.ImageURLPrefix, imgAction, imgResizeUrlEncoded);
                            var bmp = Util.GetRemoteImage(imgResizeUrl);

                            // A null bitmap is skipped, leaving the placeholder until the next
                            // success or the cleanup below.
                            if (bmp != null)
                            {
                                lock (imagecache)
                                {
                                    if (imagecache.ContainsKey("loading")) imagecache.Remove("loading");
                                    imagecache.Add(uri, bmp);
                                }
                                context.RunOnUiThread(() => NotifyDataSetChanged());
                            }
                        }
                    }

                    lock (imagecache)
                    {
                        // A leftover placeholder means the last fetch returned nothing; a
                        // cancelled load returns earlier and skips this cleanup.
                        if (imagecache.ContainsKey("loading"))
                        {
                            imagecache.Remove("loading");
                            context.RunOnUiThread(() => NotifyDataSetChanged());
                        }

                        // With nothing else in the dictionary, noimage is added so the gallery
                        // shows one item rather than none.
                        if (imagecache.Count == 0)
                        {
                            imagecache.Add("noimage", BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.noimage));
                            context.RunOnUiThread(() => NotifyDataSetChanged());
                        }
                    }
                }, threadCanceller.Token);
        }

        private bool IsCached(string uri)
        {
            lock (imagecache) return imagecache.ContainsKey(uri);
        }

        public void RecycleBitmaps()
        {
            // Cancelling first stops the worker before its next image.
            threadCanceller.Cancel(); 

            lock (imagecache)
            {
                foreach (var cached in imagecache)
                {
                    // Placeholder bitmaps are recycled along with downloaded ones.
                    cached.Value.Recycle();
                }
                imagecache.Clear();
            }
        }
    }
}
