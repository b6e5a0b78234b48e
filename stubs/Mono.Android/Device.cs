// Stand-in of Android for running the app here: Android.OS, Android.Net, Android.Locations (the fix is the
// one the host sets with its `location` command) and Android.Telephony (the device is a GSM phone).
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _uriString;

        Uri(string uriString)
        {
            _uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public string Scheme
        {
            get
            {
                var colon = _uriString.IndexOf(':');
                return colon > 0 ? _uriString.Substring(0, colon) : null;
            }
        }

        public override string ToString()
        {
            return _uriString;
        }
    }
}

namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1,
        Cdma = 2,
        Sip = 3,
    }

    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>
        /// Always GSM in this stub, whatever the device.
        /// </summary>
        public PhoneType PhoneType
        {
            get { return PhoneType.Gsm; }
        }
    }
}

namespace Android.Locations
{
    public enum Accuracy
    {
        NoRequirement = 0,
        Fine = 1,
        Coarse = 2,
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; private set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public LocationChangedEventArgs(Location location)
        {
            Location = location;
        }

        public Location Location { get; private set; }
    }

    // The device has a GPS receiver; its last fix is the one the host set.
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        readonly List<ILocationListener> _listeners = new List<ILocationListener>();
        Location _fix;

        /// <summary>
        /// Criteria and enabledOnly are ignored; the list always holds just the GPS provider, and
        /// GetBestProvider never returns null as Android can.
        /// </summary>
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
        {
            return new List<string> { GpsProvider };
        }

        public string GetBestProvider(Criteria criteria, bool enabledOnly)
        {
            return GpsProvider;
        }

        public bool IsProviderEnabled(string provider)
        {
            return provider == GpsProvider;
        }

        public Location GetLastKnownLocation(string provider)
        {
            return provider == GpsProvider ? _fix : null;
        }

        /// <summary>
        /// The provider, minTime and minDistance are ignored here; a listener only hears of fixes
        /// the host sets through SetFix.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (_listeners)
            {
                if (!_listeners.Contains(listener))
                {
                    _listeners.Add(listener);
                }
            }
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_listeners)
            {
                _listeners.Remove(listener);
            }
        }

        // A new fix: remembered, and handed to the listeners on the main thread.
        internal void SetFix(double latitude, double longitude)
        {
            var fix = new Location(GpsProvider) { Latitude = latitude, Longitude = longitude };
            _fix = fix;
            lock (_listeners)
            {
                foreach (var listener in _listeners.ToArray())
                {
                    Device.Post(() => listener.OnLocationChanged(fix));
                }
            }
        }
    }
}
