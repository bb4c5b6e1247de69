/*
 * Handles screen-on and screen-off broadcasts for automatic billing, and acts only while auto
 * billing is enabled with a positive interval. Screen-on acquires the wake and Wi-Fi locks and
 * raises IsAuto_Time_Run. Screen-off releases both locks.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    //接收开机启动广播
    public class AutoBill_broadcastreceiver : BroadcastReceiver
    {
        #region 自动定时轮循判断是否生产新单据
        /// <summary>
        /// 自动定时轮循判断是否生产新单据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="intent"></param>
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // Upper-casing both sides makes the match case-insensitive. A null Action throws
                // here and the empty catch swallows it.
                if (intent.Action.ToUpper().Contains("android.intent.action.SCREEN_ON".ToUpper()))
                {
                    //重新打开
                    if (CommonVariable.IsAuto_UpdateBill && CommonVariable.IsAuto_UpdateBill_Time > 0)
                    {
                        //开始运行自动生产单据
                        Auto_Bill_Class.Auto_AcquireWakeLock(context);
                        Auto_Bill_Class.Auto_TakeWifiLock(context);
                        // TimerTask_Bill reads this flag on its next tick and starts a run without
                        // waiting for the interval.
                        Auto_Bill_Class.IsAuto_Time_Run = true;
                    }
                }

                if (intent.Action.ToUpper().Contains("android.intent.action.SCREEN_OFF".ToUpper()))
                {
                    if (CommonVariable.IsAuto_UpdateBill && CommonVariable.IsAuto_UpdateBill_Time > 0)
                    {
                        Auto_Bill_Class.Auto_ReleaseLock();
                    }
                }
            }
            catch
            {

            }

        }
        #endregion


    }
}
