using System;
using System.Linq;

using Android.Locations;

namespace BelleRio.Mobile.Android.Custom
{
    public class LocationTracker : Java.Lang.Object, ILocationListener 
    {
        private readonly LocationManager _locationManager;
        private readonly string _locationProvider;

        private Location _currentLocationIfKnown;

        /// <summary>
        /// Raised whenever a new location is produced 
        /// </summary>
        public event EventHandler<LocationChangedEventArgs> LocationChanged;

        public LocationTracker(LocationManager locationManager)
        {
            if (locationManager == null)
                throw new ArgumentNullException("locationManager");

            _locationManager = locationManager;

            var providers = _locationManager.GetProviders(new Criteria { Accuracy = Accuracy.Fine }, true);
            _locationProvider = providers.Any() ? providers.First() : null;
            _currentLocationIfKnown = _locationProvider != null ? _locationManager.GetLastKnownLocation(_locationProvider) : null; 
        }

        /// <summary>
        /// Gets the last location that was broadcasted. 
        /// </summary>
        /// <value>The last recorded location.</value>
        public Location LastRecordedLocation
        {
            get { return _currentLocationIfKnown; }
        }

        #region Public Methods

        /// <summary>
        /// Call this method to start updating the UI as responding to location changes.
        /// </summary>
        public void OnResume()
        {
            if (_locationProvider != null) _locationManager.RequestLocationUpdates(_locationProvider, 0, 0, this);
        }

        /// <summary>
        /// Call this method to reduce overhead (for batteries sake). Should be called in the OnPause() method
        /// </summary>
        public void OnPause()
        {
            _locationManager.RemoveUpdates(this);
        }

        #endregion

        void ILocationListener.OnLocationChanged(Location location)
        {
            // if the locations are the same, then dont alert
            if (DoLocationsMatch(location, _currentLocationIfKnown)) return;

            _currentLocationIfKnown = location;

            if (LocationChanged != null) LocationChanged(this, new LocationChangedEventArgs(location));
        }

        void ILocationListener.OnProviderDisabled(string provider) {}

        void ILocationListener.OnProviderEnabled(string provider) {}

        void ILocationListener.OnStatusChanged(string provider, Availability status, global::Android.OS.Bundle extras){}

        #region Private Methods

        /// <summary>
        /// Determines if the two locations are deemed the same.
        /// If both are null then are deemed the same.
        /// If one is null, the other isnt, then not deemed the same.
        /// If both arent null, then compares the Lat and Lons. 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool DoLocationsMatch(Location x, Location y)
        {
            if (x == null && y == null) return true;
            if (x == null || y == null) return false;
            return x.Latitude == y.Latitude && x.Longitude == y.Longitude; 
        }

        #endregion
    }
}
