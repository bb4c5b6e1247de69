using System;
using Android.App;
using Android.Widget;
using FentaRix;

namespace XH_Bill
{
    // Steps of the comparison screen that its files call under names no file declares. Most are the
    // screen's own UI steps that Diff_Activity.4.cs/.5.cs hold under other names and that nothing else
    // calls (ShowProgressBar, HideProgressBar, DiffCompleted, Diff_Icon_*, ResetUI, Btn_Stop_Click,
    // Btn_Exit_Click); these names forward to them. The per-bill progress follows the worker
    // (Diff_Activity.3.cs DiffThreadFunction): phase 2 takes the bills in list order and ends each one
    // with exactly one of Diff_DataOptimizeBill, Diff_DataOptimizeEnd or an error step, so currentIndex
    // names the bill whose bar the count steps belong to.
    public partial class Diff_Activity : Activity
    {
        /// <summary>Base text size of the bill rows; the user's system text size is added to it (16, as the bill screens' Ctrl_TextSize).</summary>
        private int X3d4XJ7m1G = 16;

        /// <summary>取消 button (DiffFrm_Btn_Cancel): stop a running comparison or confirm leaving.</summary>
        private void Y2M4Ib54IF(object sender, EventArgs e)
        {
            Btn_Exit_Click(sender, e);
        }

        /// <summary>比对 button (DiffFrm_Btn_Diff): start the comparison thread when none is running.</summary>
        private void eRL4Z05ClH(object sender, EventArgs e)
        {
            Btn_Stop_Click(sender, e);
        }

        /// <summary>Automatic start (Intent extra): starts the comparison once the list is built.</summary>
        private void Dde46Wnmjx()
        {
            RunOnUiThread(() => { Diff_Icon_Ready(); });
        }

        private void Diff_ThreadStart()
        {
            currentIndex = 0;
            ShowProgressBar();
        }

        private void Diff_BillDataLoadStart()
        {
            UnEnableButton();
        }

        /// <summary>One bill's server layouts are loaded: its bar starts empty for the update phase.</summary>
        private void ProgressBar(ProgressBar PBar)
        {
            if (PBar != null)
            {
                PBar.Progress = 0;
            }
        }

        private void Diff_BillDataEnd()
        {
            HideProgressBar();
        }

        private void Diff_DataOptimizeStart()
        {
            btn_EnableButton();
        }

        /// <summary>A bill that needs no structure work: its bar is shown full and the next bill follows.</summary>
        private void Diff_DataOptimizeBill(ProgressBar PBar)
        {
            if (PBar != null)
            {
                PBar.Progress = PBar.Max;
            }
            currentIndex++;
        }

        /// <summary>The number of steps of the current bill.</summary>
        private void Diff_ProgressMax(int Count)
        {
            ProgressBar bar = CurrentBar();
            if (bar != null)
            {
                bar.Max = Count;
                bar.Progress = 0;
            }
        }

        /// <summary>Advances the current bill's bar by one step.</summary>
        private DiffRowProgress TableLoading => new DiffRowProgress(this);

        private class DiffRowProgress
        {
            private readonly Diff_Activity Owner;

            public DiffRowProgress(Diff_Activity owner)
            {
                Owner = owner;
            }

            public void MainThreadAdd()
            {
                ProgressBar bar = Owner.CurrentBar();
                if (bar != null)
                {
                    bar.Progress += 1;
                }
            }
        }

        private ProgressBar CurrentBar()
        {
            if (diffDataList == null || currentIndex < 0 || currentIndex >= diffDataList.Count)
            {
                return null;
            }
            return diffDataList[currentIndex].ProgressBar;
        }

        private void Diff_DataOptimizeEnd()
        {
            ProgressBar bar = CurrentBar();
            if (bar != null)
            {
                bar.Progress = bar.Max;
            }
            currentIndex++;
        }

        private void DiffError(Exception ex)
        {
            BillFailed(ex);
        }

        private void SqliteError(Exception ex)
        {
            BillFailed(ex);
        }

        private void OtherError(Exception ex)
        {
            BillFailed(ex);
        }

        /// <summary>A bill failed (the worker marks it Error and goes on): the error is reported and the next bill follows.</summary>
        private void BillFailed(Exception ex)
        {
            string billName = "";
            if (diffDataList != null && currentIndex >= 0 && currentIndex < diffDataList.Count)
            {
                billName = diffDataList[currentIndex].BillName;
            }
            currentIndex++;
            Global_Variables.FunctionSet.MessgeError(this, ex, "", "", billName, true);
        }

        private void Diff_SaveEnd()
        {
            DiffCompleted();
        }

        private void Diff_ThreadEnd()
        {
            Diff_Icon_Complete();
        }

        private void Diff_ThreadStop()
        {
            Diff_Icon_Stop();
        }

        private void Diff_Cancel()
        {
            Diff_Icon_Finish();
        }

        private void Diff_Fail()
        {
            ResetUI();
        }
    }
}
