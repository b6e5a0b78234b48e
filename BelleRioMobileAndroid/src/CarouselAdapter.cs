/*
 * Feeds the image carousel from the configured sections. LoadBitmaps decodes one drawable per
 * section into a cache keyed by position, and GetView pairs each cached bitmap with the title of
 * the section at the same index. The adapter reports as many items as the cache holds, so it shows
 * nothing until LoadBitmaps has run, and again after DisposeBitmaps empties the cache.
 */
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using BelleRio.Mobile.Shared;
using Exception = System.Exception;

namespace BelleRio.Mobile.Android
{
    /// <summary>
    /// This class provides an adapter for the main image carousel used in the app.  
    /// </summary>
    public class CarouselAdapter : BaseAdapter
    {
        private readonly Activity _context;
        /// <summary>
        /// Keys are section indexes 0 to n-1 in AppConfig.Sections order, which GetView relies on
        /// for titles.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<int, global::Android.Graphics.Bitmap> _imagecache = new System.Collections.Generic.Dictionary<int, global::Android.Graphics.Bitmap>();

        public CarouselAdapter(Activity c) : base()
        {
            if (c == null) throw new System.ArgumentNullException("c");
            _context = c;
        }

        public override int Count
        {
            get { return _imagecache.Count; }
        }

        public override Object GetItem(int position)
        {
            return _imagecache[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            FrameLayout view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.CarouselItem, parent, false)) as FrameLayout;
            ImageView imageView = view.FindViewById(Resource.Id.CarouselItemImageView) as ImageView;

            imageView.SetImageBitmap(_imagecache[position]);
            imageView.SetScaleType(ImageView.ScaleType.Center);

            TextView textView = view.FindViewById(Resource.Id.CarouselItemTextView) as TextView;
            textView.Text = AppConfig.Sections[position].Title;
            
            return view;
        }

        private Bitmap GetImage(int resourceId)
        {
            using (Bitmap temp = BitmapFactory.DecodeResource(_context.Resources, resourceId))
            {
                // Scales to a square whose side is the display width, whatever the source aspect
                // ratio. When no resize happens the same object comes back, so a copy is taken
                // before the source is recycled.
                Bitmap result = Bitmap.CreateScaledBitmap(temp, _context.WindowManager.DefaultDisplay.Width, _context.WindowManager.DefaultDisplay.Width, true);
                if (result == temp) result = temp.Copy(temp.GetConfig(), false);
                temp.Recycle();
                return result;
            }
        }

        public void LoadBitmaps()
        {
            _imagecache.Clear();

            for (int index = 0; index < AppConfig.Sections.Count; index++)
            {
                // The resource name is the last path segment cut at the first '.png', e.g.
                // 'images/beach.png' gives 'beach'. GetIdentifier returns 0 when no drawable has
                // that name.
                string name = AppConfig.Sections[index].Image.Split('/').Last();
                string resourceName = name.Split(new[] { ".png" }, System.StringSplitOptions.None)[0];


                int resourceId = _context.Resources.GetIdentifier(resourceName, "drawable", App.GetContext().PackageName);

                _imagecache.Add(index, GetImage(resourceId));
            }
        }

        public void DisposeBitmaps()
        {
            foreach (System.Collections.Generic.KeyValuePair<int, Bitmap> kvp in _imagecache)
            {
                kvp.Value.Dispose();
            }

            _imagecache.Clear();

            
            // Forces a collection so the memory behind the disposed bitmaps is reclaimed right
            // away rather than at the next ordinary collection.
            System.GC.Collect();
        }
    }
}
