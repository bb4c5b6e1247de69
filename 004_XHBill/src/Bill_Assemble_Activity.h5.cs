using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using FentaRix;

namespace XH_Bill
{
    // Members of Bill_Assemble_Activity that its halves call under names no file declares (helper h5).
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>The three buttons of the right menu (.2), "Button_1" under 现货-调出/调入, "Button_2" under the B-disk pair
        /// and "Button_3" under A/B盘-单据过账: placeholders of the menu whose action the project gives nowhere; a tap
        /// does nothing.</summary>
        private void onwQDYtMwG(object sender, EventArgs e)
        {
        }

        private void EbiQn8DYCI(object sender, EventArgs e)
        {
        }

        private void LWQQ6GmHHk(object sender, EventArgs e)
        {
        }

        /// <summary>判断系统是否启动系统参数 (OnCreate, .cs, just before the grids are set up from D_SqlRow): the bill's
        /// settings are read and its header and detail controls built (Get_Colums, which nothing else calls).</summary>
        private void backSys()
        {
            Get_Colums();
        }

        /// <summary>收集数据（单据） 本机 (.27 UpdateLocally_Click, on a worker task): one pass of the automatic bill generation
        /// from the scan records on this phone, then the wait dialog that the click showed is closed.</summary>
        private void Get_DateList_ToCollectBill_Locally(Context context)
        {
            try
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
            catch (Exception ex)
            {
                RunOnUiThread(() => Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true));
            }
            RunOnUiThread(Dismiss_UShowDialog);
        }

        /// <summary>正在处理单据数据 (.27 labView_Sorting_Debug_Click, on a worker task): the detail lines are ordered by goods, so
        /// that lines of one goods stand together, and shown again; then the wait dialog is closed.</summary>
        private void Order_Sorting_List_Group(Context context)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (D_DataTable != null && D_DataTable.Columns.Contains(D_GoodsID_ColumnName ?? ""))
                    {
                        D_DataTable.DefaultView.Sort = D_GoodsID_ColumnName;
                        GridView1.Set_SourceDataTable(D_DataTable.DefaultView.ToTable(), false);
                    }
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
                }
                Dismiss_UShowDialog();
            });
        }
    }
}
