using Android.Content;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// 手机振动提示 after a failed save (Bill_Check_Activity.Save_Bill.cs: User_Vibrator.Start(context)):
    /// FunctionSet.Start_Vibration.
    /// </summary>
    public static class User_Vibrator
    {
        public static void Start(Context context)
        {
            Global_Variables.FunctionSet.Start_Vibration(context);
        }
    }
}
