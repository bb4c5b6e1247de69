using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using System.Threading;
using FentaRix;

namespace XH_Bill
{
    // 版本状态（同步中、退出中等情况下不能按“返回”键）
#if REPEATED_MEMBER // DiffStat is defined in DiffStat.cs (None, Error, Success, Exit: the values the code uses)
    enum DiffStat { Loading, Exit }
#endif

    /// <summary>
    /// “版本差异处理”页面类
    /// </summary>
    public partial class Diff_Activity : Activity
    {
        /// <summary>
        /// 数据上传（显示）线程
        /// </summary>
        private void getThread()
        {
            // Sets is_Warm before the loop; with is_Warm true, the "go home" branch (!is_Diff &&
            // !is_Warm) cannot fire until another path clears it.
            is_Warm = true;
            // 点击“同步”按钮后的最长等待时间
            int i = 3;
            // Polls at most 3 times with 1 second sleeps, so the wait is about 3 seconds before
            // the timeout handling below runs.
            while (i > 0)
            {
                // 大版本号差异处理
                if (this.is_Diff && this.is_Warm)
                {
                    // Clears is_Warm first so the download dialog is requested only once, even
                    // though the check appears twice per pass.
                    is_Warm = false;
                    // 执行下载操作
                    this.RunOnUiThread(() =>
                    {
                        ShowManagerDialog();
                    });
                    break;
                }
                else if (!is_Diff && !is_Warm)
                {
                    //下载更新完毕，进入主页面
                    this.RunOnUiThread(() =>
                    {
                        GoToHome();
                    });
                    break;
                }

                // After the UI update is queued, the same state checks repeat so a change seen
                // here is handled without another 1 second sleep.
                this.RunOnUiThread(() =>
                {
                    // 小版本号差异处理
                    stateManager(true);
                });
                if (this.is_Diff && this.is_Warm)
                {
                    is_Warm = false;
                    // 执行下载操作
                    this.RunOnUiThread(() =>
                    {
                        ShowManagerDialog();
                    });
                    break;
                }
                else if (!is_Diff && !is_Warm)
                {
                    this.RunOnUiThread(() =>
                    {
                        GoToHome();
                    });
                    break;
                }
                Thread.Sleep(1000);
                i--;
            }

            // The loop also ends when the count runs out, so the remaining count decides
            // between the timeout text and closing the page.
            if (i == 0)
            {
                this.RunOnUiThread(() =>
                {
                    PbDiffExit.Text = "同步超时";
                    PbDiffExit.Enabled = true;
                    is_Diff = false;
                    diff_stat = DiffStat.Exit;
                });
            }
            else
            {
                this.RunOnUiThread(() =>
                {
                    ClosePage();
                });
            }
        }

        /// <summary>
        /// 重写父类的返回键
        /// </summary>
        /// <param name="keyCode">按键类型</param>
        /// <param name="e">按键</param>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                // 禁止按返回键
                if (!this.is_Diff && !this.is_Warm)
                {
                    // Two presses count as a double press only within 2 seconds; a null firstTime
                    // makes the first press always take this branch.
                    if (this.firstTime == null || DateTime.Now - this.firstTime > new TimeSpan(0, 0, 2))
                    {
                        PbDiffExit.Enabled = true;
                        this.is_Diff = false;
                        this.diff_stat = DiffStat.Exit;
                        Toast.MakeText(this.ApplicationContext, "再按一次，查询历史账单！", ToastLength.Short).Show();
                        this.firstTime = DateTime.Now;
                    }
                    else
                    {
                        // A second press shows the local history only when is_Big is set;
                        // otherwise it closes the activity.
                        if(is_Big)//通过更新大版本
                        {
                            // 运行UI线程，执行查询本地历史账单的操作
                            this.RunOnUiThread(() =>
                            {
                                GetLocal_DataHomeActivity();
                            });
                        }
                        else
                        {
                            this.Finish();
                        }
                        
                    }
                }
                else
                {
                    if (this.is_Diff)
                    {
                        PbDiffExit.Text = "同步";
                        PbDiffExit.Enabled = true;
                        this.is_Diff = false;
                        this.diff_stat = DiffStat.Exit;
                    }
                    else if (this.is_Warm)//正在下载中
                    {
                        // Clearing is_Warm here lets the polling loop's "go home" branch fire on
                        // its next check if is_Diff is also false.
                        this.is_Warm = false;
                    }
                    else
                    {
                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        dialog.SetTitle("系统通知");
                        dialog.SetMessage("退出DT销售？");
                        dialog.SetButton1("确定", delegate
                        {
                            dialog.Dismiss();
                            this.Finish();
                        });
                        dialog.SetButton2("取消", delegate
                        {
                            dialog.Dismiss();
                        });
                        dialog.Show();
                    }
                }
                // Every Back press is consumed here, so the base class never handles it.
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }
    }
}
