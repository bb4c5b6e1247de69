/*
 * Resets the shared System_IsDialogState flag to false for the calling screen, whatever state the
 * previous screen left behind.
 */
using Android.App;
using FentaRix;

namespace XH_Message.CE_Bug_Solve
{
    /// <summary>
    /// 画面启动时的状态修正
    /// </summary>
    public static class CEBus
    {
        /// <summary>
        /// 新画面开始时清除“对话框打开中”状态：上一个画面未关闭对话框就离开时该状态会残留，
        /// 使本画面第一次点击下拉/选择被当作关闭对话框而不起作用
        /// </summary>
        public static void RowRestart(Activity activity)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
        }
    }
}
