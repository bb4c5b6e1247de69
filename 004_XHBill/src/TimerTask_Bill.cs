using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Widget;
using Java.Util;
using FentaRix;
using static FentaRix.Global_Variables;
using static Android.Provider.Settings;

namespace XH_Bill
{
    //自动定时调度轮循程序
    public class TimerTask_Bill : TimerTask
    {
        public Context context;
        public override void Run()
        {
            try
            {
                // Each tick adds 10 because the timer fires every 10 seconds, so this counts
                // elapsed seconds.
                Auto_Bill_Class.Auto_Time_Value = Auto_Bill_Class.Auto_Time_Value + 10;

                // The configured interval is in minutes; for example 5 minutes gives 300, which is
                // reached after 30 ticks.
                long Value = CommonVariable.IsAuto_UpdateBill_Time * 60;

                // A run starts once the counter reaches or passes the interval, so lowering the
                // interval below the elapsed count triggers a run on the next tick.
                if ((Value > 0 && Auto_Bill_Class.Auto_Time_Value >= Value) || Auto_Bill_Class.IsAuto_Time_Run)
                {
                    Auto_Bill_Class.Auto_Time_Value = 0;
                    Auto_Bill_Class.IsAuto_Time_Run = false;
                    // Runs synchronously on the timer thread, so later ticks wait until the pass
                    // returns.
                    Auto_Bill_Class.Run_Auto_Bill_Thread(context);
                }
            }
            catch
            {

            }
        }
    }
}
