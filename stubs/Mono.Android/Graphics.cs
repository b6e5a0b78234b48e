// Stand-in of Android for running the app here: Android.Graphics (bitmaps know their size, read from the
// image's header), Android.Graphics.Drawables, Android.Util (the screen's metrics) and Android.Text.
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }
        public byte A { get; private set; }

        public static Color Black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255); }
        }
    }

    [Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, string source)
        {
            Width = width;
            Height = height;
            Source = source;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsRecycled { get; private set; }
        internal string Source;

        public void Recycle()
        {
            IsRecycled = true;
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src.IsRecycled)
            {
                throw new InvalidOperationException("Can't call createScaledBitmap on a recycled bitmap");
            }
            // as on Android, a bitmap already of that size is handed back itself
            return src.Width == dstWidth && src.Height == dstHeight ? src : new Bitmap(dstWidth, dstHeight, src.Source);
        }

        public Config GetConfig()
        {
            return Config.Argb8888;
        }

        public Bitmap Copy(Config config, bool isMutable)
        {
            if (IsRecycled)
            {
                throw new InvalidOperationException("Can't copy a recycled bitmap");
            }
            return new Bitmap(Width, Height, Source);
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }

        // The size an image's header gives (PNG, GIF, JPEG), or null when the bytes are no image.
        internal static int[] ReadSize(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                return new[] { BigEndian(data, 16), BigEndian(data, 20) };
            }
            if (data.Length >= 10 && data[0] == 'G' && data[1] == 'I' && data[2] == 'F')
            {
                return new[] { data[6] | data[7] << 8, data[8] | data[9] << 8 };
            }
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                var i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    var marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        return new[] { data[i + 7] << 8 | data[i + 8], data[i + 5] << 8 | data[i + 6] };
                    }
                    i += 2 + (data[i + 2] << 8 | data[i + 3]);
                }
            }
            return null;
        }

        static int BigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeResource(Resources res, int id)
        {
            return DecodeResource(res, id, null);
        }

        public static Bitmap DecodeResource(Resources res, int id, Options opts)
        {
            // The size is taken straight from the file, with no density scaling, unlike Android,
            // which scales resource bitmaps to the screen's density.
            return Decode(File.ReadAllBytes(res.DrawableFile(id)), "@drawable/" + res.NameOf("drawable", id), opts);
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return Decode(buffer.ToArray(), "(from a stream)", null);
        }

        static Bitmap Decode(byte[] data, string source, Options opts)
        {
            var size = Bitmap.ReadSize(data);
            // On a failed decode Android sets OutWidth and OutHeight to -1; here they are left as
            // they were.
            if (size == null)
            {
                return null;
            }
            if (opts != null)
            {
                opts.OutWidth = size[0];
                opts.OutHeight = size[1];
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
                // The size is divided by the sample size exactly, with integer division; Android
                // rounds the sample size down to a power of two first, so a value of 3 acts as 2
                // there but as 3 here.
                if (opts.InSampleSize > 1)
                {
                    return new Bitmap(size[0] / opts.InSampleSize, size[1] / opts.InSampleSize, source);
                }
            }
            return new Bitmap(size[0], size[1], source);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal readonly string Name;
        internal readonly Bitmap Bitmap;
        internal int Alpha = 255;
        internal int[] Bounds = new int[4];

        internal Drawable(string name, Bitmap bitmap)
        {
            Name = name;
            Bitmap = bitmap;
        }

        internal static Drawable FromFile(string file, string name)
        {
            var size = Bitmap.ReadSize(File.ReadAllBytes(file));
            return new Drawable(name, size == null ? null : new Bitmap(size[0], size[1], name));
        }

        public int IntrinsicWidth
        {
            get { return Bitmap == null ? -1 : Bitmap.Width; }
        }

        public int IntrinsicHeight
        {
            get { return Bitmap == null ? -1 : Bitmap.Height; }
        }

        public void SetAlpha(int alpha)
        {
            Alpha = alpha;
        }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new[] { left, top, right, bottom };
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    // The device's screen: 480 x 800 pixels, hdpi.
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// Android's constructor leaves every field zero until the metrics are filled in; this stub
        /// starts with the device's screen values.
        /// </summary>
        public DisplayMetrics()
        {
            WidthPixels = 480;
            HeightPixels = 800;
            Density = 1.5f;
            ScaledDensity = 1.5f;
        }

        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                default:
                    return value;
            }
        }
    }
}

namespace Android.Text
{
    public interface ISpanned
    {
    }

    public static class Html
    {
        // The text of an HTML fragment, as Android's Html.fromHtml reads it (spans left out).
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</?p\s*/?>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", "");
            return new SpannedString(WebUtility.HtmlDecode(text));
        }
    }

    public class SpannedString : Java.Lang.Object, ISpanned
    {
        readonly string _text;

        internal SpannedString(string text)
        {
            _text = text;
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            public static readonly TruncateAt End = new TruncateAt();

            TruncateAt()
            {
            }
        }
    }
}
