/*
 * Loads the app's XML configuration once from a raw resource and exposes it through static fields.
 * The rest of the file adds helpers for remote image loading, unit conversion, and a SQLite helper
 * that opens a database file that must already exist. The static constructor of AppConfig runs
 * before any of its static members are first touched, so Settings, Sections, ProductTypes and
 * Filters are filled by deserializing the whole resource into a Config object. ProductData reads
 * AppConfig.Settings in its own static initializer, so it depends on that load succeeding.
 * Util.LoadImageIntoView downloads through GetRemoteImage on a pool thread, scales the result and
 * hands it to the UI thread.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelleRio.Mobile.Shared;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.OS;
using Android.Preferences;
using Android.Widget;
using System.Web;

namespace BelleRio.Mobile.Android
{
    /// <summary>
    /// Instances hold no state of their own, and every getter returns the shared static objects. A
    /// change made to a returned list is therefore seen by all callers, including the classes that
    /// read the static fields directly.
    /// </summary>
    public class AppConfig : IGetAppConfigInformation
    {
        /// <summary>
        /// Assigned only in the static constructor. CarouselAdapter, CustomListAdapter and
        /// MarkerOverlay read these fields directly rather than through the interface methods.
        /// </summary>
        public static AppSettings Settings;
        public static List<Section> Sections;
        public static List<ProductType> ProductTypes;
        public static List<ProductFilter> Filters;
        
        /// <summary>
        /// Runs once per process, on first use of AppConfig. If the resource is missing or its XML
        /// does not match Config, the exception surfaces as a TypeInitializationException, and
        /// every later use of the type fails the same way.
        /// </summary>
        static AppConfig()
        {
            Stream stream = App.GetContext().Resources.OpenRawResource(Resource.Raw.config);

            string xml;
            using (StreamReader reader = new StreamReader(stream))
            {
                xml = reader.ReadToEnd();
            }

            // The text is parsed into an XDocument first and then read back through an XmlReader,
            // so malformed XML fails in Parse before deserialization starts.
            XDocument document = XDocument.Parse(xml);
            XmlSerializer serializer = new XmlSerializer(typeof(Config));

            using (XmlReader xmlReader = document.CreateReader())
            {
                Config config = (Config)serializer.Deserialize(xmlReader);
                Settings = config.Settings;
                Sections = config.Sections;
                Filters = config.Filters;
                ProductTypes = config.ProductTypes;
            }
        }

        public AppSettings GetSettings()
        {
            return Settings;
        }

        public List<Section> GetProductSections()
        {
            return Sections;
        }

        public List<ProductType> GetProductTypes()
        {
            return ProductTypes;
        }

        public List<ProductFilter> GetProductFilters()
        {
            return Filters;
        }

        public string GetSystemDatabasePath()
        {
            // The database lives in the Personal folder under the configured file name.
            // ProductData builds the same path separately, so both must stay in step.
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Settings.DatabaseFileName);
        }
    }

    public static class Util
    {
        /// <summary>
        /// Returns as soon as the arguments are checked. The download, scaling and decoding run on
        /// a thread-pool thread, and only the view update runs on the UI thread. maxWidth and
        /// maxHeight are in unitType units and are converted to pixels once an image has arrived.
        /// If the download yields null and unavailableImageResourceId is null, the view is left as
        /// it was.
        /// </summary>
        public static void LoadImageIntoView(Activity context, ImageView imageView, string imageUrl, int? unavailableImageResourceId, int maxWidth, int maxHeight, global::Android.Util.ComplexUnitType unitType, ImageView.ScaleType scaleType)
        {
            if (context == null)
            {
                throw new System.ArgumentNullException("context");
            }

            if (imageView == null)
            {
                throw new System.ArgumentNullException("imageView");
            }

            if (string.IsNullOrWhiteSpace(imageUrl))
            {
                throw new System.ArgumentException("imageUrl must not be null, empty, or whitespace");
            }

            if (maxWidth < 1)
            {
                throw new System.ArgumentOutOfRangeException("maxWidth", "maxWidth must be greater than zero");
            }

            if (maxHeight < 1)
            {
                throw new System.ArgumentOutOfRangeException("maxHeight", "maxHeight must be greater than zero");
            }

            if (scaleType == null)
            {
                throw new System.ArgumentNullException("scaleType");
            }

            System.Threading.ThreadPool.QueueUserWorkItem((object state) =>
            {
                using (global::Android.Graphics.Bitmap image = GetRemoteImage(imageUrl))
                {
                    global::Android.Graphics.Bitmap bitmapToDisplay = null;

                    if (image != null)
                    {
                        maxWidth = (int)ToPixels(context, maxWidth, unitType);
                        maxHeight = (int)ToPixels(context, maxHeight, unitType);

                        double scaleWidth = (double)maxWidth / image.Width;
                        double scaleHeight = (double)maxHeight / image.Height;

                        // CenterCrop takes the larger scale so the image covers the whole box;
                        // other scale types take the smaller so it fits inside. Example: a 400x200
                        // image into a 200x200 box gives scales 0.5 and 1.0, so CenterCrop yields
                        // 400x200 and the others 200x100.
                        double ratio = scaleType == ImageView.ScaleType.CenterCrop ? System.Math.Max(scaleWidth, scaleHeight) : System.Math.Min(scaleWidth, scaleHeight);

                        int width = (int)(ratio * image.Width);
                        int height = (int)(ratio * image.Height);

                        bitmapToDisplay = global::Android.Graphics.Bitmap.CreateScaledBitmap(image, width, height, true);
                        // CreateScaledBitmap can return the source itself when no resize is
                        // needed. Copying keeps the bitmap to be displayed alive after the source
                        // is recycled here and disposed by the using block.
                        if (bitmapToDisplay == image) bitmapToDisplay = image.Copy(image.GetConfig(), false);
                        image.Recycle();
                    }
                    else if (unavailableImageResourceId != null)
                    {
                        bitmapToDisplay = global::Android.Graphics.BitmapFactory.DecodeResource(context.Resources, unavailableImageResourceId.Value);
                    }

                    if (bitmapToDisplay != null)
                    {
                        context.RunOnUiThread(() =>
                        {
                            imageView.SetScaleType(scaleType);
                            imageView.SetImageBitmap(bitmapToDisplay);
                        });
                    }
                }
            });
        }

        public static float ToPixels(Activity context, float value, global::Android.Util.ComplexUnitType fromType)
        {
            return global::Android.Util.TypedValue.ApplyDimension(fromType, value, context.Resources.DisplayMetrics);
        }

        public static int ConvertPixelsToDp(int pixelValue, Activity context)
        {
            // Divides by the display density and truncates toward zero, e.g. 75 px at density 2.0
            // gives 37 dp.
            return (int)(pixelValue / context.Resources.DisplayMetrics.Density);
        }

        public static int ConvertDPToPixels(int dpValue, Activity context)
        {
            return (int)ToPixels(context, dpValue, global::Android.Util.ComplexUnitType.Dip);
        }

        /// <summary>
        /// A blank or non-absolute URL throws. Any failure during the request or the decode returns
        /// null instead.
        /// </summary>
        public static global::Android.Graphics.Bitmap GetRemoteImage(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new System.ArgumentException("url must not be null, empty, or whitespace");
            }

            System.Uri uri;

            if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out uri))
            {
                throw new System.ArgumentException("Invalid url");
            }

            try
            {
                // Create a new Url Object
                System.Net.WebRequest request = System.Net.WebRequest.Create(uri);
                // WebRequest.Timeout is in milliseconds, so the request gives up after 20 seconds.
                request.Timeout = 20000;

                // Establish the remote connection; closing the response frees it for the next image
                using (System.Net.WebResponse response = request.GetResponse())
                {
                System.IO.Stream stream = response.GetResponseStream();

                // Load the Stream into a Bitmap
                return global::Android.Graphics.BitmapFactory.DecodeStream(stream);
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public static string EncodeUrlForImageResizer(string url)
        {
            // UrlEncode writes spaces as '+'; replacing them gives the %20 form. Example: 'a
            // b/c.png' becomes 'a%20b%2fc.png'.
            return HttpUtility.UrlEncode(url).Replace("+", "%20");
        }
    }

    /// <summary>
    /// Both database getters open the file at _databasePath directly instead of going through the
    /// base helper. Each call returns a new connection that the caller owns, and OnCreate and
    /// OnUpgrade do no schema work.
    /// </summary>
    public class ProductData : SQLiteOpenHelper
    {
        public static int version = 1;
        /// <summary>
        /// Read during type initialization, which runs AppConfig's static constructor first if it
        /// has not already run.
        /// </summary>
        public static string name = AppConfig.Settings.DatabaseFileName;

        private string _databasePath;

        public ProductData(Activity context)
            : base(context, name, null, version)
        {
            _databasePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), name);
        }

        public override void OnCreate(global::Android.Database.Sqlite.SQLiteDatabase db)
        {
            System.Console.WriteLine("ProductData OnCreate()");
        }

        public override global::Android.Database.Sqlite.SQLiteDatabase ReadableDatabase
        {
            get
            {
                // No create flag is passed, so opening fails when the file is not already at this
                // path.
                return global::Android.Database.Sqlite.SQLiteDatabase.OpenDatabase(_databasePath, null,
                                                    global::Android.Database.Sqlite.DatabaseOpenFlags.OpenReadonly |
                                                    global::Android.Database.Sqlite.DatabaseOpenFlags.NoLocalizedCollators);
            }
        }

        public override global::Android.Database.Sqlite.SQLiteDatabase WritableDatabase
        {
            get
            {
                return global::Android.Database.Sqlite.SQLiteDatabase.OpenDatabase(_databasePath, null,
                                                    global::Android.Database.Sqlite.DatabaseOpenFlags.OpenReadwrite |
                                                    global::Android.Database.Sqlite.DatabaseOpenFlags.NoLocalizedCollators);
            }
        }

        public override void OnUpgrade(global::Android.Database.Sqlite.SQLiteDatabase db, int oldVersion, int newVersion)
        {
        }
    }
}
