using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Android.App;
using Android.Widget;
using Mono.Data.Sqlite;
using FentaRix;

namespace XH_Bill
{
    // Members of Diff_Activity that the code uses under a name no file declares, worked out from their callers.
    // Diff_Activity.cs declares the screen's state under plain names; the halves that use other names for the same
    // thing refer to those fields (ref-returning properties, so that assignments reach them).
    public partial class Diff_Activity : Activity
    {
        /// <summary>比对按钮 (Resource.Id.DiffFrm_Btn_Diff): 开始比对 / 正在处理 / 退出</summary>
        private ref Button XqfRGSGLPw => ref btnDiff;
        private ref Button PbDiffExit => ref btnDiff;
        /// <summary>进度对话框</summary>
        private ref User_ProgressBarDialog bBsRW12XaV => ref progressDialog;
        /// <summary>比对线程</summary>
        private ref Thread vEqRw0DmOW => ref workThread;
        /// <summary>比对进行中: set when the comparison starts, cleared by the stop button; the worker returns when it
        /// is cleared (Threadflag)</summary>
        private ref bool BUtRpd4YjV => ref isBusy;
        private ref bool Threadflag => ref isBusy;
        private ref bool is_Diff => ref isBusy;
        /// <summary>比对结果状态</summary>
        private ref DiffStat MjWRQvDR4a => ref diffState;
        private ref DiffStat DiffState => ref diffState;
        private ref DiffStat diff_stat => ref diffState;
        /// <summary>待比对的单据列表</summary>
        private ref List<FentaRix.DiffData> DiffDataList => ref diffDataList;
        /// <summary>读取的单据结构</summary>
        private ref DataSet DataRead => ref diffDataSet;
        /// <summary>上次按返回键的时间 (double press to leave)</summary>
        private ref DateTime? firstTime => ref startTime;

        /// <summary>自动开始比较 (Intent extra)</summary>
        private bool LBTRg6n5eP = false;
        /// <summary>比对已停止，下一次点击只恢复按钮</summary>
        private bool z4fRvliNTd = false;
        private bool is_Warm = false;
        /// <summary>完成的步骤计数 (Interlocked)</summary>
        private int P1KRuynU8G = 0;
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
    }
}
