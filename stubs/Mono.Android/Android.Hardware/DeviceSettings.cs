// The stand-in phone's device settings (environment variables) and the registration of the device
// services in Android.App.Host.SystemServices, done once when this assembly is loaded.
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;

namespace Android.Hardware
{
    static class DeviceSettings
    {
        /// <summary>The setting's value, or the default when it is unset or empty.</summary>
        internal static string Get(string name, string defaultValue)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(v) ? defaultValue : v.Trim();
        }

#pragma warning disable CA2255 // registering the services when the stand-in assembly loads is what is wanted here
        [ModuleInitializer]
        internal static void RegisterServices()
        {
            var services = Host.SystemServices;
            services[Context.TelephonyService] = c => Android.Telephony.TelephonyManager.Instance;
            services[Context.LocationService] = c => Android.Locations.LocationManager.Instance;
            services[Context.ConnectivityService] = c => Android.Net.ConnectivityManager.Instance;
            services[Context.WifiService] = c => Android.Net.Wifi.WifiManager.Instance;
            services[Context.VibratorService] = c => new Android.OS.Vibrator();
            services[Context.UsbService] = c => Android.Hardware.Usb.UsbManager.Instance;
        }
    }
}
