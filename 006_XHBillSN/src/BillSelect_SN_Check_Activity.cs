/*
 * Shows the serial numbers recorded for one goods line of a referenced bill in a checkbox dialog.
 * Show_Size loads the serial-number column settings for Bill_XMLID from SNTable into SN_Privilege,
 * shows a progress dialog and starts Goods_ListView_ItemClick_ShowSN on a background task. That
 * method runs the DD_Check_SelectSql query when SN_Type is 1, dismisses the progress dialog, gets
 * the matching rows for the chosen line from SN_ChangeClass and switches to the UI thread to
 * display their serial numbers.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;


namespace XH_Bill_SN
{
    /// <summary>
    /// 单据查询
    /// </summary>
    [Activity(Label = "引用明细")]
    public class BillSelect_SN_Check_Activity : BillSelect_Check_Activity, IBillSelect_Goods_Activity
    {
        /// <summary>
        /// 进度窗体
        /// </summary>
        private User_ProgressBarDialog UDialog;
        /// <summary>
        /// 序列号变量
        /// </summary>
        protected SN_Class SN_Privilege = new SN_Class();
        /// <summary>
        /// 尺码数量字段
        /// </summary>
        protected string SizeQtyColumn = "";
        /// <summary>
        /// 打开尺码窗体
        /// </summary>
        public void Show_Size(int Index)
        {
            try
            {
                // The whole setup is skipped when DD_Check_SelectSql is empty, so no dialog
                // appears and nothing is queried.
                if (DD_Check_SelectSql != "")
                {
                    //初始化
                    SN_Privilege.SN_DataRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SNTable"].Select("ID='" + Bill_XMLID + "'")[0];
                    // These fields must be set before the task starts, because
                    // Goods_ListView_ItemClick_ShowSN reads Sn_SerialNumberColumn from
                    // SN_Privilege.
                    SN_Privilege.SN_TableName = SN_Privilege.SN_DataRow["TableName"].ToString();
                    SN_Privilege.SN_TableName_CE = SN_Privilege.SN_DataRow["TableName_CE"].ToString();
                    SN_Privilege.Sn_SerialNumberColumn = SN_Privilege.SN_DataRow["SerialNumberColumn"].ToString();
                    SN_Privilege.SN_SelectSql = SN_Privilege.SN_DataRow["SelectSql"].ToString();
                    SN_Privilege.SN_SNColumn = SN_Privilege.SN_DataRow["SNColumn"].ToString();
                    SN_Privilege.MID_Column = SN_Privilege.SN_DataRow["MIDColumn"].ToString();
                    SN_Privilege.QtyColumn = SN_Privilege.SN_DataRow["QtyColumn"].ToString();
                    SN_Privilege.GoodIDColumn = SN_Privilege.SN_DataRow["GoodIDColumn"].ToString();
                    SN_Privilege.KeyColumn = SN_Privilege.SN_DataRow["KeyColumn"].ToString();

                    
                    // UDialog is kept in a field so the worker can dismiss it once the query has
                    // finished.
                    UDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                    Is_ShowProgressBarDialog = true;
                    UDialog.SetTitle("系统提示");
                    UDialog.SetMessage("正在获取明细......");
                    // The cancel handler only clears Is_ShowProgressBarDialog; it does not itself
                    // dismiss the dialog or stop the task.
                    UDialog.SetButton("取消", (sender, e) => { try { Is_ShowProgressBarDialog = false; } catch { } });
                    // With cancelling disabled, the back button cannot close the dialog, so it
                    // stays until the worker dismisses it.
                    UDialog.SetCancelable(false);
                    UDialog.Show();

                    // The query and row lookup run on a thread-pool task, and results reach the
                    // screen through RunOnUiThread inside that method.
                    Task.Factory.StartNew(() =>
                    {
                        //开启线程执行
                        this.Goods_ListView_ItemClick_ShowSN(this, Index);                            
                    });                    
                }
            }
            catch (Exception er)
            {
                // Failures during configuration lookup, such as a missing SNTable row, are
                // reported through MessgeError instead of propagating.
                FunctionSet.MessgeError(this, er, "", "Show_Size", "", true);
            }
        }
        /// <summary>
        /// 打开序列号窗体
        /// </summary>
        public void Show_SN(int Index)
        {
            
        }

        /// <summary>
        /// 商品明细窗口单击事件
        /// </summary>
        public void Goods_ListView_ItemClick_ShowSN(Context context,int Goods_Index)
        {
            try
            {

                //打开数据库
                DataTable _DataTable = new DataTable();
                // Only SN_Type 1 runs DD_Check_SelectSql; for any other type an empty table is
                // passed to Get_Goods_SNList.
                if (SN_Privilege.SN_Type == 1)
                {
                    _DataTable = FunctionSet.ExecuteFill(context, DD_Check_SelectSql, null, true, false);
                }
                try
                {
                    // Dismiss is wrapped so that a null or already-closed UDialog, for instance
                    // when this runs without Show_Size, does not abort the lookup.
                    UDialog.Dismiss();
                }
                catch
                {

                }
                //获取打开的商品信息
                DataRow DataRow = D_DataTable.Rows[Goods_Index];
                //获取数据
                DataRow[] dataRows = SN_ChangeClass.Get_Goods_SNList(context, "", ref _DataTable, ref DataRow);

                // A null result shows nothing, while an empty array still opens the dialog with no
                // entries.
                if (dataRows != null)
                {
                    string[] SN_List = new string[dataRows.Length];
                    for (int i = 0; i < dataRows.Length; i++)
                    {
                        // Each entry is the value of the configured serial-number column, so
                        // Sn_SerialNumberColumn must name a column of the returned rows.
                        SN_List[i] = dataRows[i][SN_Privilege.Sn_SerialNumberColumn].ToString();
                    }
                    ((Activity)context).RunOnUiThread(() =>
                    {

                        // context is cast to Activity to reach RunOnUiThread, so callers must pass
                        // an Activity; the dialog is then built on the UI thread.
                        User_Dialog dialog = new User_Dialog(context, Resource.Style.MyDialog);
                        dialog.SetListView_CheckBox(SN_List, (sender, e) =>
                        {

                        }, false, false, true);//添加多选框提醒用户
                        dialog.SetTitle("单号引用");
                        dialog.SetButton1("返回", (sender, e) =>
                        {

                        });
                        dialog.Show();
                    });
                }
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(context, er, "", "Goods_ListView_ItemClick_ShowSN", "BillSelect_SN_Check_Activity", true);
            }
        }


        /// <summary>
        /// 控制返回数据线程
        /// </summary>
        private bool Is_ShowProgressBarDialog = true;
    }
}
