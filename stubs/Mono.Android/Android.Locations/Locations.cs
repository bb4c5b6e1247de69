// Stand-in for Android.Locations: GPS and network providers are on and report one fixed position, from
// the setting ANDROID_GPS ("latitude,longitude" in degrees, default 22.5431,114.0579). Listeners get it
// at once on the UI thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.OS;

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public enum GpsEvent { Started = 1, Stopped = 2, FirstFix = 3, SatelliteStatus = 4 }

    public partial interface ILocationListener : Android.Runtime.IJavaObject, IDisposable
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public partial class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public Location(Location l)
        {
            Provider = l.Provider; Latitude = l.Latitude; Longitude = l.Longitude; Time = l.Time;
            Accuracy = l.Accuracy; Altitude = l.Altitude; Speed = l.Speed; Bearing = l.Bearing;
        }
        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Speed { get; set; }
        public float Bearing { get; set; }
        public long Time { get; set; }
        public bool HasAccuracy => Accuracy > 0;
        public bool HasAltitude => false;
        public bool HasSpeed => false;
        public bool HasBearing => false;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Location[{0} {1:F6},{2:F6} acc={3}]", Provider, Latitude, Longitude, Accuracy);
    }

    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";
        public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";

        internal static readonly LocationManager Instance = new LocationManager();
        LocationManager() { }

        readonly List<ILocationListener> listeners = new List<ILocationListener>();
        readonly List<GpsStatus.IListener> statusListeners = new List<GpsStatus.IListener>();

        /// <summary>The position from ANDROID_GPS, as a fresh fix from the given provider.</summary>
        internal static Location Fix(string provider)
        {
            double lat = 22.5431, lon = 114.0579;
            var parts = Hardware.DeviceSettings.Get("ANDROID_GPS", "").Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var la)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lo))
            { lat = la; lon = lo; }
            return new Location(provider ?? GpsProvider)
            {
                Latitude = lat, Longitude = lon, Accuracy = 5,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
        }

        public bool IsProviderEnabled(string provider) => provider == GpsProvider || provider == NetworkProvider || provider == PassiveProvider;
        public IList<string> AllProviders => new List<string> { PassiveProvider, GpsProvider, NetworkProvider };
        public IList<string> GetProviders(bool enabledOnly) => AllProviders;
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => GpsProvider;

        public Location GetLastKnownLocation(string provider) => IsProviderEnabled(provider) ? Fix(provider) : null;

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (listeners) if (!listeners.Contains(listener)) listeners.Add(listener);
            Looper.MainLooper.Post(() =>
            {
                lock (listeners) if (!listeners.Contains(listener)) return;
                listener.OnLocationChanged(Fix(provider));
            });
        }

        public void RequestSingleUpdate(string provider, ILocationListener listener, Looper looper) =>
            Looper.MainLooper.Post(() => listener.OnLocationChanged(Fix(provider)));

        public void RemoveUpdates(ILocationListener listener) { lock (listeners) listeners.Remove(listener); }

        public bool AddGpsStatusListener(GpsStatus.IListener listener)
        {
            lock (statusListeners) statusListeners.Add(listener);
            Looper.MainLooper.Post(() =>
            {
                listener.OnGpsStatusChanged(GpsEvent.Started);
                listener.OnGpsStatusChanged(GpsEvent.FirstFix);
                listener.OnGpsStatusChanged(GpsEvent.SatelliteStatus);
            });
            return true;
        }

        public void RemoveGpsStatusListener(GpsStatus.IListener listener) { lock (statusListeners) statusListeners.Remove(listener); }

        public GpsStatus GetGpsStatus(GpsStatus status) => status ?? new GpsStatus();
    }

    public partial class Criteria : Java.Lang.Object
    {
        public Criteria() { }
    }

    public sealed partial class GpsStatus : Java.Lang.Object
    {
        internal GpsStatus() { }
        public int MaxSatellites => 255;
        public int TimeToFirstFix => 0;

        public partial interface IListener : Android.Runtime.IJavaObject, IDisposable
        {
            void OnGpsStatusChanged(GpsEvent e);
        }
    }
}
