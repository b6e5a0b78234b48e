// Stand-in of the old Google Maps add-on (Android.GoogleMaps) for running the app here: the map keeps its
// overlays, markers, centre and zoom; its projection is a plain one (256 pixel tiles, degrees linear).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.GoogleMaps
{
    public abstract class MapActivity : Activity
    {
        protected abstract bool IsRouteDisplayed { get; }
    }

    public class GeoPoint : Java.Lang.Object
    {
        public GeoPoint(int latitudeE6, int longitudeE6)
        {
            LatitudeE6 = latitudeE6;
            LongitudeE6 = longitudeE6;
        }

        public int LatitudeE6 { get; private set; }
        public int LongitudeE6 { get; private set; }
    }

    public class MapView : ViewGroup
    {
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Controller = new MapController();
            Overlays = new List<Overlay>();
        }

        public MapController Controller { get; private set; }
        public IList<Overlay> Overlays { get; private set; }
        internal bool BuiltInZoomControls;

        public void SetBuiltInZoomControls(bool on)
        {
            BuiltInZoomControls = on;
        }

        public Projection Projection
        {
            get { return new Projection(this); }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public const int BottomCenter = 81;
            public const int ModeMap = 0;

            public LayoutParams(int width, int height, GeoPoint point, int alignment) : base(width, height)
            {
                Point = point;
                Alignment = alignment;
                Mode = ModeMap;
            }

            public GeoPoint Point { get; set; }
            public int Alignment { get; set; }
            public int Mode { get; set; }
        }
    }

    public class MapController : Java.Lang.Object
    {
        internal GeoPoint Center = new GeoPoint(0, 0);
        internal int Zoom = 1;

        public void SetCenter(GeoPoint point)
        {
            Center = point;
        }

        /// <summary>
        /// The centre jumps at once in this stub; Android animates the move.
        /// </summary>
        public void AnimateTo(GeoPoint point)
        {
            Center = point;
        }

        public int SetZoom(int zoomLevel)
        {
            Zoom = Math.Max(1, Math.Min(zoomLevel, 21));
            return Zoom;
        }
    }

    // Screen pixels of the map's points: the centre is the middle of the screen, a world is 256 * 2^zoom
    // pixels wide for 360 degrees, both ways.
    public class Projection : Java.Lang.Object
    {
        readonly MapView _map;

        internal Projection(MapView map)
        {
            _map = map;
        }

        double PixelsPerE6
        {
            get { return 256 * Math.Pow(2, _map.Controller.Zoom) / 360e6; }
        }

        public Point ToPixels(GeoPoint point, Point outPoint)
        {
            // Positions are measured from the middle of the whole screen's metrics, not from the
            // map view's own size as on Android.
            var metrics = _map.Context.Resources.DisplayMetrics;
            var center = _map.Controller.Center;
            outPoint = outPoint ?? new Point();
            outPoint.X = (int)Math.Round(metrics.WidthPixels / 2.0 + (point.LongitudeE6 - center.LongitudeE6) * PixelsPerE6);
            outPoint.Y = (int)Math.Round(metrics.HeightPixels / 2.0 - (point.LatitudeE6 - center.LatitudeE6) * PixelsPerE6);
            return outPoint;
        }

        public GeoPoint FromPixels(int x, int y)
        {
            var metrics = _map.Context.Resources.DisplayMetrics;
            var center = _map.Controller.Center;
            return new GeoPoint((int)Math.Round(center.LatitudeE6 - (y - metrics.HeightPixels / 2.0) / PixelsPerE6),
                                (int)Math.Round(center.LongitudeE6 + (x - metrics.WidthPixels / 2.0) / PixelsPerE6));
        }
    }

    public class Overlay : Java.Lang.Object
    {
        public virtual bool OnTap(GeoPoint p, MapView mapView)
        {
            return false;
        }

        public virtual bool OnTouchEvent(MotionEvent e, MapView mapView)
        {
            return false;
        }
    }

    public class OverlayItem : Java.Lang.Object
    {
        public OverlayItem(GeoPoint point, string title, string snippet)
        {
            Point = point;
            Title = title;
            Snippet = snippet;
        }

        public GeoPoint Point { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        internal Drawable Marker;

        public void SetMarker(Drawable marker)
        {
            Marker = marker;
        }
    }

    // Markers: Populate reads the items (Size, CreateItem); a tap on the map hits the marker at the
    // tapped point and goes to OnTap(index).
    public abstract class ItemizedOverlay : Overlay
    {
        internal readonly Drawable DefaultMarker;
        internal List<OverlayItem> Items = new List<OverlayItem>();
        internal int TappedIndex = -1;

        protected ItemizedOverlay(Drawable defaultMarker)
        {
            DefaultMarker = defaultMarker;
        }

        protected static Drawable BoundCenterBottom(Drawable balloon)
        {
            balloon.SetBounds(-balloon.IntrinsicWidth / 2, -balloon.IntrinsicHeight, balloon.IntrinsicWidth - balloon.IntrinsicWidth / 2, 0);
            return balloon;
        }

        public abstract int Size();

        protected abstract Java.Lang.Object CreateItem(int i);

        protected virtual bool OnTap(int index)
        {
            return false;
        }

        protected void Populate()
        {
            Items = Enumerable.Range(0, Size()).Select(i => (OverlayItem)CreateItem(i)).ToList();
        }

        public override bool OnTap(GeoPoint p, MapView mapView)
        {
            // Unless a hit was already recorded in TappedIndex, only an item at exactly the tapped
            // coordinates is hit, whereas Android tests the tap against each marker's drawn
            // bounds.
            var index = TappedIndex >= 0 ? TappedIndex : Items.FindIndex(i => i.Point.LatitudeE6 == p.LatitudeE6 && i.Point.LongitudeE6 == p.LongitudeE6);
            TappedIndex = -1;
            return index >= 0 && OnTap(index);
        }
    }
}
