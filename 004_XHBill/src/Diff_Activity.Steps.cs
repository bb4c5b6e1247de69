using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Android.App;
using Android.Widget;
using FentaRix;
using Mono.Data.Sqlite;

namespace XH_Bill
{
    // Members of Diff_Activity under the names its files use for them. Diff_Activity.cs declares the screen's state
    // under plain names; the other names refer to those fields (ref-returning properties, so that assignments reach
    // them), and the comparison's steps forward to the screen's own UI steps.
    public partial class Diff_Activity : Activity
    {
        /// <summary>比对按钮 (Resource.Id.DiffFrm_Btn_Diff): 开始比对 / 正在处理 / 退出</summary>
        private ref Button Btn_Diff => ref btnDiff;
        private ref Button PbDiffExit => ref btnDiff;
        /// <summary>进度对话框</summary>
        private ref User_ProgressBarDialog UDialog => ref progressDialog;
        /// <summary>比对线程</summary>
        private ref Thread DiffThread => ref workThread;
        /// <summary>比对进行中: set when the comparison starts, cleared by the stop button; the worker returns when it
        /// is cleared (Threadflag)</summary>
        private ref bool IsDiffRun => ref isBusy;
        private ref bool Threadflag => ref isBusy;
        private ref bool is_Diff => ref isBusy;
        /// <summary>比对结果状态</summary>
        private ref DiffStat DiffStatus => ref diffState;
        private ref DiffStat DiffState => ref diffState;
        private ref DiffStat diff_stat => ref diffState;
        /// <summary>待比对的单据列表</summary>
        private ref List<FentaRix.DiffData> DiffDataList => ref diffDataList;
        /// <summary>读取的单据结构</summary>
        private ref DataSet DataRead => ref diffDataSet;
        /// <summary>上次按返回键的时间 (double press to leave)</summary>
        private ref DateTime? firstTime => ref startTime;

        /// <summary>自动开始比较 (Intent extra)</summary>
        private bool IsAutoDiff = false;
        /// <summary>比对已停止，下一次点击只恢复按钮</summary>
        private bool IsDiffStop = false;
        private bool is_Warm = false;
        /// <summary>完成的步骤计数 (Interlocked)</summary>
        private int BreakpointCount = 0;
        /// <summary>执行过的语句 (for the failure report)</summary>
        private string Strerr = "";

        /// <summary>
        /// 重建表结构并保留原有数据: the structure update of one local table, done by MatCutting.
        /// </summary>
        private void UpdateTableStructure(SqliteCommand cmd, DataTable dt_Source, string str_TableName, string str_Key, ref ProgressBar pb_Progress)
        {
            MatCutting(cmd, dt_Source, str_TableName, str_Key, ref pb_Progress);
        }

        /// <summary>比对线程的入口 (DiffThreadFunction)</summary>
        private void DiffData()
        {
            DiffThreadFunction();
        }

        private void RunDoWork()
        {
            DiffThreadFunction();
        }

        // Most steps are the screen's own UI steps that Diff_Activity.DataBaseUpdateAndExit.cs/.IconsAndVersion.cs hold under other names and that
        // nothing else calls (ShowProgressBar, HideProgressBar, DiffCompleted, Diff_Icon_*, ResetUI, Btn_Stop_Click,
        // Btn_Exit_Click); these names forward to them. The per-bill progress follows the worker
        // (Diff_Activity.DiffThreadFunction.cs DiffThreadFunction): phase 2 takes the bills in list order and ends each one with
        // exactly one of Diff_DataOptimizeBill, Diff_DataOptimizeEnd or an error step, so currentIndex names the
        // bill whose bar the count steps belong to.
        /// <summary>Base text size of the bill rows; the user's system text size is added to it (16, as the bill screens' Ctrl_TextSize).</summary>
        private int Ctrl_TextSize = 16;

        /// <summary>取消 button (DiffFrm_Btn_Cancel): stop a running comparison or confirm leaving.</summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            Btn_Exit_Click(sender, e);
        }

        /// <summary>比对 button (DiffFrm_Btn_Diff): start the comparison thread when none is running.</summary>
        private void Btn_Diff_Click(object sender, EventArgs e)
        {
            Btn_Stop_Click(sender, e);
        }

        /// <summary>Automatic start (Intent extra): starts the comparison once the list is built.</summary>
        private void AutoDiffStart()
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

        /// <summary>The other list loader (used when the cloud marker file exists). Both carry the comment
        /// "启动线程异步加载列表" and fill the same list; the screen's one loader is LoadDiffList.</summary>
        private void LoadDiffList_Cloud()
        {
            LoadDiffList();
        }

        /// <summary>更新本地数据: the third finished decrypt step runs the local update, DataBaseUpdate (same summary).</summary>
        private void UpdateLocalData()
        {
            DataBaseUpdate();
        }

        /// <summary>The message helper as Diff_Activity.DataBaseUpdateAndExit.cs names it: its boxes show on this screen.</summary>
        private Diff_Activity XH_User_Message => this;

        /// <summary>Shows the error a decrypt step caught, as the app's other error boxes do.</summary>
        private void ExceptionBox(Exception ex)
        {
            Global_Variables.FunctionSet.MessgeError(this, ex);
        }
    }
}
