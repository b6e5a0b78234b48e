/*
 * Draws product markers on a map and shows one info button above the last tapped marker; tapping
 * the button opens that product's detail screen. AddMarker collects OverlayItems whose snippet
 * carries the product key as text, where -1 marks an item that is not a product.
 * CenterAndZoomOverMarkers must run after the markers are added, because it calls Populate and
 * then fits the view to the product markers. Touch events set a pinch flag that both tap handlers
 * read, so a two-finger gesture is not taken as a tap.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.GoogleMaps;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using BelleRio.Mobile.Shared;
using Java.Lang;
using BelleRio.Mobile.Shared.ProviderStats;
using String = System.String;
using Uri = System.Uri;

namespace BelleRio.Mobile.Android
{
    public class MarkerOverlay : ItemizedOverlay
    {
        private MapView _map;
        private Button _infoWindow;
        /// <summary>
        /// Intrinsic height of the default marker, used to lift the info window above the pin.
        /// </summary>
        private int _markerHeight;
        /// <summary>
        /// Cleared on each finger-down and set once a move has two pointers; it stays set until the
        /// next finger-down.
        /// </summary>
        private bool isPinch;

        private List<OverlayItem> _items = new List<OverlayItem>();

        /// <summary>
        /// BoundCenterBottom sets the drawable's bounds so its bottom centre sits on the geo point.
        /// </summary>
        public MarkerOverlay(Drawable marker, MapView map) :
            base(BoundCenterBottom(marker))
        {
            this._map = map;
            _markerHeight = marker.IntrinsicHeight;
            
            initialiseInfoWindow();
        }

        private void initialiseInfoWindow()
        {
            Drawable background = App.GetContext().Resources.GetDrawable(Resource.Drawable.balloon_overlay);
            _infoWindow = new Button(App.GetContext(), null, Resource.Style.MapInfoView);
            _infoWindow.TextSize = 14;
            _infoWindow.SetBackgroundDrawable(background);
            
            _infoWindow.Visibility = ViewStates.Gone;
            _infoWindow.Click += (object o, System.EventArgs e) =>
                                     {
                                         // The tag holds the product key set by ShowInfoWindow; -1
                                         // means there is no detail screen. NewTask is needed
                                         // because the activity is started from the application
                                         // context rather than from an Activity.
                                         int productKey = System.Convert.ToInt32(_infoWindow.Tag);

                                         if (productKey != -1)
                                         {
                                             Intent intent = new Intent(App.GetContext(), typeof(ProductDetail));
                                             intent.AddFlags(ActivityFlags.NewTask);
                                             intent.PutExtra("productKey", productKey);
                                             App.GetContext().StartActivity(intent);
                                         }
                                     };

            // Removes every child view of the map, so a second overlay built on the same map drops
            // the first overlay's window.
            _map.RemoveAllViews();
            _map.AddView(_infoWindow);
        }

        public override int Size()
        {
            return _items.Count;
        }

        protected override bool OnTap(int index)
        {
            if (isPinch)
            {
                return false;
            }

            OverlayItem point = _items[index];

            // The snippet must hold an integer string, or Convert throws.
            int productKey = System.Convert.ToInt32(point.Snippet);

            ShowInfoWindow(point.Point, point.Title, productKey);
            _map.Controller.AnimateTo(point.Point);

            if (productKey != -1)
            {
                // A stat is sent only for product markers. The key is read back from the tag that
                // ShowInfoWindow has just set, so it equals productKey.
                DMSProviderStatsRecorder recorder = new DMSProviderStatsRecorder(new Uri(AppConfig.Settings.ProvStatsHost),
                                                                                 AppConfig.Settings.ProvStatsChannelAndroid);

                recorder.RecordSingleProviderStat(System.Convert.ToInt32(_infoWindow.Tag), ProviderStatType.LocationMapViewed);
            }

            return true;
        }

        // If a point has already been tapped and the infowindow is displayed, then dismiss it
        public override bool OnTap(GeoPoint p, MapView mapView)
        {
            if (_infoWindow.Visibility == ViewStates.Visible)
            {
                _infoWindow.Visibility = ViewStates.Gone;
            }
            else
            {
                if (isPinch)
                {
                    return false;
                }

                mapView.Controller.AnimateTo(p);
            }

            // The base handler still runs after the window is hidden or the map is recentred.
            return base.OnTap(p, mapView);
        }

        public override bool OnTouchEvent(MotionEvent e, MapView mapView)
        {
            int pointerCount = e.PointerCount;

            if (e.Action == MotionEventActions.Down)
            {
                isPinch = false;

            } else if (e.Action == MotionEventActions.Move) {
                // A move with two pointers marks a pinch, which blocks both tap handlers until the
                // next finger-down.
                if (pointerCount == 2)
                {
                    isPinch = true;
                }
            }

            return base.OnTouchEvent(e, mapView);
        }

        public void AddMarker(GeoPoint center, String title, String snippet, Drawable markerImage)
        {
            OverlayItem item = new OverlayItem(center, title, snippet);

            if (markerImage != null)
            {
                item.SetMarker(BoundCenterBottom(markerImage));
            }

            _items.Add(item);
        }

        public void ShowInfoWindow(GeoPoint center, string title, int productKey)
        {
            Point screenCoords = new Point();
            _map.Projection.ToPixels(center, screenCoords);

            // Moves the anchor up by the marker height in screen pixels, so the window's bottom
            // edge sits on the top of the marker. Example: a pin at y=500 with a 40 px marker
            // anchors at y=460.
            screenCoords.Y = screenCoords.Y - _markerHeight;
            center = _map.Projection.FromPixels(screenCoords.X, screenCoords.Y);

            MapView.LayoutParams lp = new MapView.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                               ViewGroup.LayoutParams.WrapContent,
                                                               center,
                                                               MapView.LayoutParams.BottomCenter);
            // ModeMap ties the window to its geo point, so it moves with the map when panned.
            lp.Mode = MapView.LayoutParams.ModeMap;
            _infoWindow.LayoutParameters = lp;

            _infoWindow.Text = title;
            _infoWindow.Tag = productKey;
            _infoWindow.Visibility = ViewStates.Visible;
        }

        public void CenterAndZoomOverMarkers()
        {
            Populate();

            // Coordinates are in microdegrees, and only items whose key is not -1 widen the box.
            int minLat = int.MaxValue;
            int maxLat = int.MinValue;
            int minLon = int.MaxValue;
            int maxLon = int.MinValue;

            foreach (OverlayItem item in _items)
            {
                int productKey = System.Convert.ToInt32(item.Snippet);

                if (productKey != -1)
                {
                    int lat = item.Point.LatitudeE6;
                    int lon = item.Point.LongitudeE6;

                    maxLat = Math.Max(lat, maxLat);
                    minLat = Math.Min(lat, minLat);

                    maxLon = Math.Max(lon, maxLon);
                    minLon = Math.Min(lon, minLon);
                }
            }

            // without a product's marker there is nothing to centre on
            if (minLat > maxLat) return;

            _map.Controller.SetZoom(GetZoomLevelForSpan(minLat, maxLat, minLon, maxLon));
            _map.Controller.AnimateTo(new GeoPoint((maxLat + minLat) / 2, (maxLon + minLon) / 2));
        }

        private int GetZoomLevelForSpan(int minLat, int maxLat, int minLon, int maxLon)
        {
            double latSpan = (maxLat / 1E6 - minLat / 1E6);
            double lonSpan = (maxLon / 1E6 - minLon / 1E6);

            double maxSpan = Math.Max(latSpan, lonSpan);

            // A negative span wraps by adding 360. A zero span, from a single point or identical
            // points, goes straight to the configured maximum zoom.
            if (maxSpan < 0) maxSpan = 360 + maxSpan;
            else if (maxSpan == 0) return AppConfig.Settings.MapMaxZoom;
            
            var screen = _map.Context.Resources.DisplayMetrics;
            int widthSpec = View.MeasureSpec.MakeMeasureSpec(screen.WidthPixels, MeasureSpecMode.AtMost);
            int heightSpec = View.MeasureSpec.MakeMeasureSpec(screen.HeightPixels, MeasureSpecMode.AtMost);
            _map.Measure(widthSpec, heightSpec);
            // The map is measured against at most the screen size. The measured height is used
            // when the latitude span is the larger one, and the width otherwise.
            int widthPix = (latSpan > lonSpan) ? this._map.MeasuredHeight : this._map.MeasuredWidth;

            const int tileSize = 256;
            // Each zoom level doubles the world width, starting from one 256 px tile at zoom 0, so
            // the level is floor(log2(pixels*360/span/256)). Example: 480 px over a 0.5 degree
            // span gives 1350, log2 about 10.4, so zoom 10, then capped at MapMaxZoom.
            int result = System.Convert.ToInt32(Math.Floor(Math.Log(widthPix * 360.0 / maxSpan / tileSize) / Math.Log(2.0)));

            if (result > AppConfig.Settings.MapMaxZoom)
            {
                result = AppConfig.Settings.MapMaxZoom;
            }
            return result;
        }

        /// <summary>
        /// Populate calls this for each index below Size(), so markers added later appear only
        /// after Populate runs again.
        /// </summary>
        protected override Java.Lang.Object CreateItem(int index)
        {
            return _items[index];
        }
    }
}
