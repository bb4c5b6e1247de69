/*
 * Copies the GPS_X and GPS_Y strings and the IsGPS flag from matching broadcasts into static
 * fields on GPS_Activity, where other code reads them. Any exception, including one from a
 * broadcast with no action, is swallowed.
 */
using System;
using Android.App;
using Android.Content;

namespace FentaRix
{
    public class gps_broadcastreceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // Uppercasing both sides makes the match case-insensitive, and Contains also
                // accepts any longer action that includes the name.
                if (intent.Action.ToUpper().Contains("com.zennoren.android.gps_broadcastreceiver".ToUpper()))
                {
                    GPS_Activity.GPS_X = intent.GetStringExtra("GPS_X");
                    GPS_Activity.GPS_Y = intent.GetStringExtra("GPS_Y");
                    GPS_Activity.Return_IsGPS  = intent.GetBooleanExtra("IsGPS", false);
                }
            }
            catch
            {

            }
        }
    }

}
