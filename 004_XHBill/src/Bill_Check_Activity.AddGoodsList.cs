/*
 * Adds an entered goods quantity to the bill's detail rows and builds column totals for display.
 * AddGoodsList checks the detail controls and a pre-add rule, finds the matching detail and source
 * rows, and lets Bill_Check_Event cancel the add. It then either makes one AddGoodsList_Run call,
 * or, when several source rows still have open quantity, splits the number in Ctrl_D_GoodsNumber
 * across them with one AddGoodsList_Run call per row. The split amount reaches each call only
 * through Ctrl_D_GoodsNumber.ShowText, so the control's text is overwritten before every call.
 * GoodsSumValue totals one D_DataTable column into a label string, and SumValue posts
 * Show_SumValue_UI to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;




namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {

        /// <summary>
        /// Returns an empty string when there is no selected row, when the event hook cancels, or
        /// on the over-quantity split path. Otherwise it returns the error text that the checks or
        /// AddGoodsList_Run left in Error_String. Toasts cast context to Activity, so context must
        /// be an Activity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] //禁止内联
		public virtual string AddGoodsList(Context context, bool IsReSetD_LayOut = false, bool IsClearGoodsCtrl = true)
        {

            string Error_String = "";
            try
            {
                // Without a selected row there is nothing to add, so it returns quietly with no
                // toast.
                if (SelectRow == null) return Error_String;

                // In fast-barcode mode a failed check plays no sound or toast, but the error text
                // is still returned to the caller.
                if (!FunctionSet.NotNull_Check(context, ref D_CtrlList, BillName, ref Error_String))
                {
                    if (!Is_FastBarcode) ((Activity)context).RunOnUiThread(() => UIHelp.User_ToastSound(context, UIHelp.Resourcesid.Sound_error,UIHelp.Resourcesid.Voice_UploadError, Error_String, Error_String));
                    return Error_String;
                }


                try
                {
                    // The pre-add rule sees SelectRow and both control lists by ref, so it may
                    // change them before the row lookup below.
                    if (!User_ChangeClass.Add_Goods_Before_Judge(context, BillName, Bill_TypeID, D_DataTable, null, null, SelectRow, ref M_CtrlList, ref D_CtrlList, true, false, ref Error_String))
                    {
                        if (!Is_FastBarcode) ((Activity)context).RunOnUiThread(() => UIHelp.User_ToastSound(context, UIHelp.Resourcesid.Sound_error, UIHelp.Resourcesid.Voice_defeated, Error_String, Error_String));
                        return Error_String;
                    }
                }
                catch (Exception e)
                {
                    // The exception message is kept in Error_String, but the caller receives an
                    // empty string.
                    Error_String = e.Message;
                    return "";
                }

                // The previous row's PK_InvDetail keys the detail lookup, and FindGoodsList("") is
                // used when there is no previous row.
                var Old_GoodsRow = FindGoodsList_Old();

                DataRow G_Row = null;
                if (Old_GoodsRow != null)
                {
                    G_Row = FindGoodsList(Old_GoodsRow[CommonField.PK_InvDetail].ToString());
                }
                else
                {
                    G_Row = FindGoodsList("");
                }

                // IsAdds is never set to true in this method, so every AddGoodsList_Run call below
                // receives false.
                bool IsAdds = false;//是否追加


                // The hook can set is_run to false to stop the add before any quantity is written.
                if (Bill_Check_Event != null)
                {
                    bool is_run = true;
                    Bill_Check_Event.AddGoodsList_Before(context, ref is_run, G_Row, IsReSetD_LayOut);
                    if (is_run == false) return "";
                }


                if (G_Row != null)
                {
                    // A PK_InvDetail of -1 means the detail row has no source link. Otherwise, if
                    // the source row still has open quantity, it replaces Old_GoodsRow. For
                    // example, Quantity 10 with 6 already checked is replaced, while 10 with 10
                    // checked keeps the old row.
                    var WID = Convert.ToInt32(G_Row[CommonField.PK_InvDetail]);
                    if (WID != -1)
                    {
                        // The filter is built from an integer, so the value needs no quoting.
                        var Source_Rows = D_DataTable_Source.Select("PK_InvDetail=" + WID);
                        if (Source_Rows.Length > 0)
                        {
                            if (Convert.ToDouble(Source_Rows[0][CommonField.Quantity]) > Convert.ToDouble(Source_Rows[0][D_Qty_ColumnName]))
                                Old_GoodsRow = Source_Rows[0];
                        }
                    }
                }


                if (Old_GoodsRow != null)
                {
                    var OldDataRows = FindGoodsList_Old_Sum();
                    // In fast-barcode mode this split logic is skipped and control falls through
                    // to the single call at the end.
                    if (OldDataRows != null && !Is_FastBarcode)
                    {
                        List<DataRow> No_Row = new List<DataRow>();
                        double sum = 0;
                        // Only rows whose Quantity exceeds the checked column count, and sum is
                        // their total open quantity. For example, rows (10,6), (5,5) and (8,3)
                        // give two rows and a sum of 4 + 5 = 9.
                        if (OldDataRows.Length > 1)
                        {
                            for (int i = 0; i < OldDataRows.Length; i++)
                            {
                                if (Convert.ToDouble(OldDataRows[i][CommonField.Quantity]) > Convert.ToDouble(OldDataRows[i][D_Qty_ColumnName]))
                                {
                                    sum += Convert.ToDouble(OldDataRows[i][CommonField.Quantity]) - Convert.ToDouble(OldDataRows[i][D_Qty_ColumnName]);
                                    No_Row.Add(OldDataRows[i]);
                                }
                            }
                        }
                        // With zero or one open row there is nothing to split, so control falls
                        // through to the single call at the end.
                        if (No_Row.Count > 1)
                        {
                            // Text that is not numeric throws here and is caught by the outer
                            // handler.
                            double S_number = Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);
                            // The entered quantity is larger than all open quantity combined, and
                            // no row change is in progress.
                            if (sum < S_number && !IsChangeGoodsRowIng)
                            {
                                RunOnUiThread(() => UIHelp.User_ToastSound(context, UIHelp.Resourcesid.Sound_message, UIHelp.Resourcesid.Voice_model_exceed));
                                var IsTips = true;
                                try
                                {
                                    if (Bill_Check_Event != null)
                                    {
                                        // The hook can clear IsTips to skip the dialog, and any
                                        // exception it throws is ignored so IsTips keeps its
                                        // value.
                                        Bill_Check_Event.Greater_Than_Source_Qty_IsTips(context, BillName, Source_BillName, SelectRow, S_number, sum, ref IsTips);
                                    }
                                }
                                catch { };
                                if (IsTips)
                                {
                                    // The dialog cannot be cancelled and its return button does
                                    // nothing. The method returns at 218 before the user answers,
                                    // so the split runs later in the confirm handler, and
                                    // Error_String changes made there never reach the caller.
                                    User_Dialog Dalog = new User_Dialog(context, Resource.Style.MyDialog);
                                    Dalog.SetTitle(Android.Resource.String.DialogAlertTitle);
                                    Dalog.SetMessage("提示！超出源单最大数量！点击【确定】会产生多行！");
                                    Dalog.SetButton2("返回", (s, e) => { });
                                    Dalog.SetButton1("确定", (s, e) =>
                                    {
                                        // This call and path_safety_check(false) after the loop
                                        // bracket the whole split.
                                        path_safety_check();
                                        // Each row gets its open quantity until the rest fits, and
                                        // the last row takes whatever remains even beyond its open
                                        // amount. For example, open 4 and 5 with 12 entered gives
                                        // 4, then 8 to the last row. Only the call that uses up
                                        // the quantity passes true as the third argument.
                                        for (int i = 0; i < No_Row.Count; i++)
                                        {

                                            var sumAA = Convert.ToDouble(No_Row[i][CommonField.Quantity]) - Convert.ToDouble(No_Row[i][D_Qty_ColumnName]);
                                            DataRow G_Row_New = FindGoodsList(No_Row[i][CommonField.PK_InvDetail].ToString());

                                            // Once S_number reaches 0, the remaining rows get no
                                            // call.
                                            if (S_number > 0)
                                            {
                                                if (i == No_Row.Count - 1)
                                                {
                                                    Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                                    S_number = 0;
                                                    AddGoodsList_Run(context, IsReSetD_LayOut, true, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                                }
                                                else
                                                {
                                                    if (S_number > sumAA)
                                                    {
                                                        S_number = S_number - sumAA;
                                                        Ctrl_D_GoodsNumber.ShowText = sumAA.ToString();
                                                        AddGoodsList_Run(context, IsReSetD_LayOut, false, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                                    }
                                                    else
                                                    {
                                                        Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                                        S_number = 0;
                                                        AddGoodsList_Run(context, IsReSetD_LayOut, true, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                                    }

                                                }
                                            }
                                        }
                                        path_safety_check(false);
                                    });
                                    Dalog.SetCancelable(false);
                                    Dalog.Show();

                                }
                                else
                                {
                                    // Same split as the confirm handler, but without asking, and
                                    // any exception is reported through MessgeError.
                                    try
                                    {
                                        for (int i = 0; i < No_Row.Count; i++)
                                        {

                                            var sumAA = Convert.ToDouble(No_Row[i][CommonField.Quantity]) - Convert.ToDouble(No_Row[i][D_Qty_ColumnName]);
                                            DataRow G_Row_New = FindGoodsList(No_Row[i][CommonField.PK_InvDetail].ToString());

                                            if (S_number > 0)
                                            {
                                                if (i == No_Row.Count - 1)
                                                {
                                                    Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                                    S_number = 0;
                                                    AddGoodsList_Run(context, IsReSetD_LayOut, true, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                                }
                                                else
                                                {
                                                    if (S_number > sumAA)
                                                    {
                                                        S_number = S_number - sumAA;
                                                        Ctrl_D_GoodsNumber.ShowText = sumAA.ToString();
                                                        AddGoodsList_Run(context, IsReSetD_LayOut, false, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                                    }
                                                    else
                                                    {
                                                        Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                                        S_number = 0;
                                                        AddGoodsList_Run(context, IsReSetD_LayOut, true, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Error_String = e.Message;
                                        FunctionSet.MessgeError(context, e, "", "保存异常", BillName + ":保存异常！", true);
                                    }

                                }
                                // Both over-quantity branches return an empty string, whether or
                                // not the split has already run.
                                return "";
                            }
                            else
                            {

                                // Here the entered quantity fits within the open total. For
                                // example, open 4 and 5 with 7 entered gives 4, then 3. The
                                // finishing call passes the caller's IsClearGoodsCtrl instead of
                                // true.
                                for (int i = 0; i < No_Row.Count; i++)
                                {
                                    var sumAA = Convert.ToDouble(No_Row[i][CommonField.Quantity]) - Convert.ToDouble(No_Row[i][D_Qty_ColumnName]);
                                    DataRow G_Row_New = FindGoodsList(No_Row[i][CommonField.PK_InvDetail].ToString());
                                    if (S_number > 0)
                                    {
                                        if (i == No_Row.Count - 1)
                                        {
                                            Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                            S_number = 0;
                                            AddGoodsList_Run(context, IsReSetD_LayOut, IsClearGoodsCtrl, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                        }
                                        else
                                        {
                                            if (S_number > sumAA)
                                            {
                                                S_number = S_number - sumAA;
                                                Ctrl_D_GoodsNumber.ShowText = sumAA.ToString();
                                                AddGoodsList_Run(context, IsReSetD_LayOut, false, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                            }
                                            else
                                            {
                                                Ctrl_D_GoodsNumber.ShowText = S_number.ToString();
                                                S_number = 0;
                                                AddGoodsList_Run(context, IsReSetD_LayOut, IsClearGoodsCtrl, ref Error_String, G_Row_New, No_Row[i], IsAdds, false);
                                            }

                                        }
                                    }
                                }


                                return Error_String;
                            }

                        }

                    }

                }

                // The single-row path, where Old_GoodsRow may be the source row chosen above.
                AddGoodsList_Run(context, IsReSetD_LayOut, IsClearGoodsCtrl, ref Error_String, G_Row, Old_GoodsRow, IsAdds, true);


            }
            catch (Exception e)
            {
                // Errors are reported against this activity rather than context, and Error_String
                // is returned as it stood.
                FunctionSet.MessgeError(this, e, "", "保存异常", BillName + ":保存异常！", true);
            }

            return Error_String;
        }




        [MethodImpl(MethodImplOptions.NoInlining)] //禁止内联
		protected virtual void SumValue()
        {

            // Show_SumValue_UI runs on the UI thread, so SumValue may be called from any thread.
            RunOnUiThread(Show_SumValue_UI);

        }


        [MethodImpl(MethodImplOptions.NoInlining)] //禁止内联
		public string GoodsSumValue(string ColumnName, string LabText = "")
        {
            // An empty column name yields an empty label instead of a total.
            if (ColumnName == "") return "";
            // Amount totals ("金额") are hidden entirely for users whose privilege hides prices.
            if ((User_Privilege.IsNotShowPrice && LabText.Contains("金额")))
            {
                return "";
            }
            try
            {
                double _x = 0;
                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                {
                    try
                    {
                        // Cells that cannot be converted, or a column that does not exist, are
                        // skipped one by one. For example, 1.5, an empty cell and 2 total 3.5.
                        _x += Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                    }
                    catch { }
                }
                // The total is rounded by Double_Round to 2 digits and appended to the label text.
                return LabText + FunctionSet.Double_Round(_x.ToString(), 2);
            }
            catch
            {
                // If the table itself cannot be read, the label shows " 0".
                return LabText + " 0";
            }


        }


    }
}
