// Stand-in for Android.Locations: the GPS and network providers are on and report one fixed position,
// from the setting ANDROID_GPS ("latitude,longitude" in degrees, default 22.5431,114.0579). A listener
// that asks for updates gets it at once on the UI thread. The phone's location app, which the app asks by broadcast,
// answers with the same position (LocationApp).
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
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public long Time { get; set; }
    }

    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        internal static readonly LocationManager Instance = new LocationManager();
        LocationManager() { }

        readonly List<ILocationListener> listeners = new List<ILocationListener>();

        /// <summary>The position from ANDROID_GPS, as a fresh fix from the given provider.</summary>
        internal static Location Fix(string provider)
        {
            double lat = 22.5431, lon = 114.0579;
            var parts = Hardware.DeviceSettings.Get("ANDROID_GPS", "").Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var la)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lo))
            { lat = la; lon = lo; }
            return new Location(provider) { Latitude = lat, Longitude = lon, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
        }

        public bool IsProviderEnabled(string provider) => provider == GpsProvider || provider == NetworkProvider;

        public Location GetLastKnownLocation(string provider) => IsProviderEnabled(provider) ? Fix(provider) : null;

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (listeners) if (!listeners.Contains(listener)) listeners.Add(listener);
            Looper.MainLooper.Post(() =>
            {
                lock (listeners) if (!listeners.Contains(listener)) return;
                if (IsProviderEnabled(provider)) listener.OnLocationChanged(Fix(provider));
                else listener.OnProviderDisabled(provider);
            });
        }

        public void RemoveUpdates(ILocationListener listener) { lock (listeners) listeners.Remove(listener); }

        public GpsStatus GetGpsStatus(GpsStatus status) => status ?? new GpsStatus();
    }

    /// <summary>No satellites are seen by the stand-in receiver (its fix is given, not computed).</summary>
    public sealed partial class GpsStatus : Java.Lang.Object
    {
        internal GpsStatus() { }
        public int MaxSatellites => 255;
        public Java.Util.IIterable Satellites => new NoSatellites();

        sealed class NoSatellites : Java.Lang.Object, Java.Util.IIterable
        {
            public Java.Util.IIterator Iterator() => new Java.Util.ListIterator(new System.Collections.Generic.List<Java.Lang.Object>());
        }

        public partial interface IListener : Android.Runtime.IJavaObject, IDisposable
        {
            void OnGpsStatusChanged(GpsEvent e);
        }
    }

    /// <summary>The phone's location app: asked by the broadcast "com.Android.WirelessPro.Gpslocation", it answers
    /// with the broadcast "com.zennoren.android.gps_broadcastreceiver" carrying the GPS fix: GPS_X the longitude, GPS_Y
    /// the latitude (the app stores them as 经度 and 纬度), IsGPS true.</summary>
    internal static class LocationApp
    {
        internal static void Hear(Android.Content.Context from, Android.Content.Intent intent)
        {
            if (intent.Action != "com.Android.WirelessPro.Gpslocation") return;
            var fix = LocationManager.Fix(LocationManager.GpsProvider);
            var answer = new Android.Content.Intent("com.zennoren.android.gps_broadcastreceiver")
                .PutExtra("GPS_X", fix.Longitude.ToString(CultureInfo.InvariantCulture))
                .PutExtra("GPS_Y", fix.Latitude.ToString(CultureInfo.InvariantCulture))
                .PutExtra("IsGPS", true);
            Looper.MainLooper.Post(() => Android.App.Host.SendBroadcast(from, answer));
        }
    }
}
