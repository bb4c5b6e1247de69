using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of Bill_Activity that its halves call under names no file declares (helper p004e); each forwards to the
    // screen's own step that does the same, or is written from its callers.
    public partial class Bill_Activity : Activity
    {
        /// <summary>单据扩展接口 as LandeRio/Bill_Activity.cs names it (iBillActivity, the IBill_Activity hook).</summary>
        private IBill_Activity BillCommand { get { return iBillActivity; } }

        /// <summary>逐数打印 (Bill_Activity.39.cs): prints the current bill, as the print button does (Print).</summary>
        private void PrintBill()
        {
            Print();
        }

        /// <summary>明细统计 (Bill_Activity.41.cs): the column's total without a label (GoodsSumValue with an empty label).</summary>
        private string GoodsSumValue(string ColumnName)
        {
            return GoodsSumValue(ColumnName, "");
        }

        /// <summary>界面数据赋值 of a loaded bill (Bill_Activity.35.cs): the header row into the header controls.</summary>
        private void DisplayInfo_M(DataRow myrow)
        {
            Show_M_CtrlList_Data(myrow);
        }

        /// <summary>单据管理 (Bill_Activity.36.cs, under the "正在管理单据中" wait dialog): saves the bill (Save_NewOrder).</summary>
        private void Bill_Add(Activity _Activity)
        {
            Save_NewOrder(_Activity);
        }

        /// <summary>自动新单 (Bill_Activity.36.cs Auto_Order_Click): starts a new bill (Enter_NewOrderBill).</summary>
        private void Auto_IntOrder()
        {
            Enter_NewOrderBill();
        }

        /// <summary>
        /// 左侧菜单 (Bill_Activity.5.cs): the saved left-menu items (columns LeftMenu, LeftID, LeftType) kept in
        /// Config/Left_File.dll, read from there when first used.
        /// </summary>
        private DataSet dataset_left
        {
            get
            {
                if (dataset_leftValue == null)
                {
                    DataSet Left = new DataSet();
                    try
                    {
                        string LeftFile = Global_Variables.FunctionSet.GetSaveFolder() + "/Config/Left_File.dll";
                        if (System.IO.File.Exists(LeftFile))
                        {
                            Left.ReadXml(LeftFile);
                        }
                    }
                    catch
                    {
                        Left = new DataSet();
                    }
                    if (Left.Tables.Count == 0)
                    {
                        Left.Tables.Add("Left");
                    }
                    foreach (string Column in new string[] { "LeftMenu", "LeftID", "LeftType" })
                    {
                        if (!Left.Tables[0].Columns.Contains(Column))
                        {
                            Left.Tables[0].Columns.Add(Column, typeof(string));
                        }
                    }
                    dataset_leftValue = Left;
                }
                return dataset_leftValue;
            }
        }

        private DataSet dataset_leftValue;

        /// <summary>提示 of the barcode steps (Bill_Activity.28.cs): a short message on this screen.</summary>
        private MultiTip User_MultiTip_ChangeClass { get { return new MultiTip(this); } }

        private sealed class MultiTip
        {
            private readonly Context Owner;

            public MultiTip(Context owner)
            {
                Owner = owner;
            }

            public void LoadTip_Show(string Message)
            {
                Toast.MakeText(Owner, Message, ToastLength.Short).Show();
            }
        }

        /// <summary>系统消息 box of the save step (Bill_Activity.12.cs): title, message and an OK button that runs Complete.</summary>
        private static class Custom_Android_Message
        {
            public static void ShowMessage(string Title, string Message, Context context, CompleteHandlers Complete, CompleteHandlers Cancel,
                bool IsShowCancel, string CancelText, string OkText, string OtherText)
            {
                User_Dialog MessageDialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                MessageDialog.SetTitle(Title);
                MessageDialog.SetMessage(Message);
                MessageDialog.SetButton1(OkText, (s, e) =>
                {
                    if (Complete != null)
                    {
                        Complete();
                    }
                });
                if (IsShowCancel)
                {
                    MessageDialog.SetButton2(CancelText, (s, e) =>
                    {
                        if (Cancel != null)
                        {
                            Cancel();
                        }
                    });
                }
                MessageDialog.Show();
            }
        }

        /// <summary>确定 of the "保存失败" message (Bill_Activity.12.cs): the save has already ended; the box closes.</summary>
        private void IsYes(params object[] sender)
        {
        }

        /// <summary>商品明细 of the long-pressed row (Bill_Activity.7.cs): the row's values into the detail controls.</summary>
        private void OF4pxXU0y9(DataRow Output_DataRow)
        {
            Fill_D_Ctrl_List_ShowText(Output_DataRow);
        }

        /// <summary>取消 of the goods-detail dialog (Bill_Activity.7.cs): the row is no longer being changed.</summary>
        private void tYkp7mG3tF(object sender, EventArgs e)
        {
            IsChangeGoodsRowIng = false;
        }

        /// <summary>继续录入 after the saved message (Bill_Activity.7.cs): a new bill (Enter_NewOrderBill).</summary>
        private void Y7ypauuHhO(object sender, EventArgs e)
        {
            Enter_NewOrderBill();
        }

        /// <summary>继续修改 (Bill_Activity.7.cs): "会跳转到单据明细页", the detail tab of the screen.</summary>
        private void L5CwUfb8pm(object sender, EventArgs e)
        {
            TabHost tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
            if (tabhost != null)
            {
                tabhost.CurrentTab = 1;
            }
        }

        /// <summary>确定 of "继续录入时不保存此单据" (Bill_Activity.7.cs OnBack): a new bill without saving this one.</summary>
        private void AjLwGygKjd(object sender, EventArgs e)
        {
            Enter_NewOrderBill();
        }

        /// <summary>The loaded bill's header row (Bill_Activity.7.cs checks that its id is still stored).</summary>
        private DataRow DataReturnValue
        {
            get { return M_DataTable.Rows[0]; }
        }

        /// <summary>The detail rows of the given goods (Bill_Activity.7.cs, for the empty-or-zero check before a save).</summary>
        private DataRow[] User_Get_D_CtrlRows_ForGoodsID(string GoodsID)
        {
            System.Collections.Generic.List<DataRow> Rows = new System.Collections.Generic.List<DataRow>();
            foreach (DataRow item in D_DataTable.Rows)
            {
                if (item[D_GoodsID_ColumnName].ToString() == GoodsID)
                {
                    Rows.Add(item);
                }
            }
            return Rows.ToArray();
        }
    }
}
