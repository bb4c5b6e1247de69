/*
 * Handles a tap on a select button in a bill entry screen by finding the control bound to that
 * button and opening a picker for it. Price and batch-number controls get an in-place list dialog
 * through Bind_SelectClick. Every other control has its lookup settings copied into the shared
 * static Struct_SelectData and a Bundle, and then a picker activity is started for a result. An
 * optional checkHandler can cancel the click, supply its own intent or turn off the image picker.
 * Bind_SelectClick uses the global CommonVariable.System_IsDialogState flag as a guard around its
 * list dialog.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
 
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Database;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;
using Android.Views.InputMethods;
namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Handles every select button. The button's Tag encodes which control list and index it
        /// belongs to, and any exception thrown below is shown to the user by the outer catch
        /// rather than propagating.
        /// </summary>
        public void Btn_SelectClick(Object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            try
            {
                // An empty bill number refuses the click with a message. When the screen has no
                // bill-number control, this check is skipped.
                if ((Ctrl_Bill_Number != null) && (Ctrl_Bill_Number.ShowText == ""))
                {
                    FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.Get(10434), "", "", true);
                    return;
                }

                // Clears any earlier scanned value before a new selection starts.
                BarCodeReturnValue = null;
                // Becomes true only for master-list controls and is passed to the picker in the
                // bundle.
                Boolean FlagState1 = false;
                Button CurrBtn = (Button)sender;

                // Hides the soft keyboard so it does not cover the picker; the manager is disposed
                // right after use.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(CurrBtn.WindowToken, 0);
                imm.Dispose();
                // Non-negative tags index M_CtrlList directly. Detail-list buttons carry a
                // negative tag offset by 100, so a tag of -103 gives Math.Abs(-103) - 100 = 3 and
                // selects D_CtrlList[3].
                int CurrIndex = System.Convert.ToInt16(CurrBtn.Tag);
                CtrlMessage Currctrl;
                if (CurrIndex >= 0)
                {
                    FlagState1 = true;
                    Currctrl = M_CtrlList[CurrIndex];
                }
                else
                {
                    CurrIndex = Math.Abs(CurrIndex) - 100;
                    Currctrl = D_CtrlList[CurrIndex];
                }

                // Controls not configured for selection ignore the click.
                if (Currctrl.IsButtonSelete == false)
                {
                    return;
                }
                if (checkHandler != null)
                {
                    // selectedIndex keeps the raw tag, which is still negative for detail
                    // controls, not the decoded list index. A false return from the handler
                    // cancels the whole click.
                    selectedIndex = System.Convert.ToInt32(CurrBtn.Tag);
                    if (!checkHandler.Btn_SelectClick_OnClick(this, Currctrl))
                    {
                        return;
                    }
                }

                // Price and batch number are picked from the control's own ComBox_Items in a
                // dialog rather than from a query-backed activity, so they return before any SQL
                // setup.
                if ((Ctrl_D_Price != null) && Currctrl.Equals(Ctrl_D_Price))
                {
                    selectedIndex = System.Convert.ToInt32(CurrBtn.Tag);
                    Bind_SelectClick(this, Currctrl, Price_ItemSelected);
                    return;
                }
                if ((Ctrl_D_BatchNo != null) && Currctrl.Equals(Ctrl_D_BatchNo))
                {
                    selectedIndex = System.Convert.ToInt32(CurrBtn.Tag);
                    Bind_SelectClick(this, Currctrl, BatchNo_ItemSelected);
                    return;
                }

                //打开弹出窗体
                List<string> lstColumns;
                #region 判断SQL查询语句中的字段

                // These configuration checks run only in debug state and skip the two control
                // types named by the lookups. Each missing setting raises an exception naming the
                // control's caption and name, which the outer catch then displays.
                if (Global_Variables.IsDebugState)
                {
                    try
                    {
                        if ((Currctrl.CtrlType.ToLower() != LookupStrings.StringLookup.Get(9518).ToLower()) && (Currctrl.CtrlType.ToLower() != LookupStrings.StringLookup.Get(7246).ToLower()))
                        {

                            string strSqlString = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10022)].ToString();
                            string strColumnList = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10062)].ToString();
                            string strWhere = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(5992)].ToString();
                            string strCaptionText = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(7514)].ToString();
                            string strCtrlName = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10764)].ToString();
                            if (string.IsNullOrWhiteSpace(Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(5970)].ToString()))
                            {
                                throw new Exception(LookupStrings.StringLookup.Get(10788) + strCaptionText + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10798) + strCtrlName + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10812));
                            }
                            if (string.IsNullOrWhiteSpace(strSqlString))
                            {
                                throw new Exception(LookupStrings.StringLookup.Get(10788) + strCaptionText + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10798) + strCtrlName + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10834));
                            }
                            if (string.IsNullOrWhiteSpace(strColumnList))
                            {
                                throw new Exception(LookupStrings.StringLookup.Get(10788) + strCaptionText + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10798) + strCtrlName + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10860));

                            }
                            if (string.IsNullOrWhiteSpace(strWhere))
                            {
                                throw new Exception(LookupStrings.StringLookup.Get(10788) + strCaptionText + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10798) + strCtrlName + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10900));
                            }

                            // The where setting must hold exactly two comma-separated parts: "a,b"
                            // passes, while "a" or "a,b,c" fails. Its second part is used later as
                            // the key column when building the image join condition.
                            if (strWhere.Split(',').Length != 2)
                            {
                                throw new Exception(LookupStrings.StringLookup.Get(10788) + strCaptionText + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10798) + strCtrlName + LookupStrings.StringLookup.Get(4628) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10926) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10954) + Environment.NewLine +
                                                    LookupStrings.StringLookup.Get(10986) + strWhere + LookupStrings.StringLookup.Get(4628));
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        // Rewraps and rethrows so the outer catch reports it; any validation
                        // failure aborts the click.
                        throw new Exception(ex.Message, ex);
                    }

                }

                lstColumns = new List<string>();
                // The visible columns come from the same row field that the debug check reads as
                // the SQL string.
                lstColumns = FunctionSet.Get_ShowColumnList(this, Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10022)].ToString(), false);
                Struct_SelectData.FilerList = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10062)].ToString();
                Struct_SelectData.SqlString = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(5970)].ToString();
                // The query text can be rewritten per bill before use. The control lists and
                // current control are passed by ref, so this call may also replace them.
                Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Currctrl, Struct_SelectData.SqlString, true, SelectRow);
                // Records whether the final SQL already contains a where clause, so it must run
                // after the rewrite above.
                Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                Struct_SelectData.ShowColumnList = lstColumns;
                // The table behind the previous selection row is disposed before a new selection;
                // any disposal error is ignored.
                if (Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch
                    {
                    }
                }
                // These shared fields are reset on every click so values from the previous control
                // do not carry over. The optional settings below override them only when the row
                // provides them, and a missing or unconvertible value leaves the default in place.
                Struct_SelectData.IsShowCheckBox = false;
                Struct_SelectData.IsSelect = false;
                Struct_SelectData.ShowColumnList2 = "";
                try
                {

                    Struct_SelectData.ShowColumnList2 = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10086)].ToString();
                }
                catch
                {
                }
                try
                {

                    Struct_SelectData.IsShowCheckBox = System.Convert.ToBoolean(Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10128)]);
                }
                catch
                {
                }
                #endregion
                // Defaults to the picker chosen below. The handler may clear IsBigImage or supply
                // its own intent through the ref arguments.
                Boolean IsBigImage = true;
                Intent M_intent = null;
                if (checkHandler != null)
                {

                    checkHandler.IsShowSelectFrm(this, ref  Currctrl, ref M_intent, ref IsBigImage);
                }



                Bundle bundle=new Bundle();
                // The raw tag is sent so the result can be mapped back to the same control with
                // the same sign convention.
                bundle.PutInt(LookupStrings.StringLookup.Get(10160), System.Convert.ToInt16(CurrBtn.Tag));
                // The caption is trimmed and two marker substrings are removed before it is passed
                // on.
                bundle.PutString(LookupStrings.StringLookup.Get(10184), Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(7514)].ToString().Trim().Replace(LookupStrings.StringLookup.Get(7656), "").Replace(LookupStrings.StringLookup.Get(7662), ""));
                // Assumes the control's view is an EditText. Any other view type throws, and the
                // picker is not opened.
                bundle.PutString(LookupStrings.StringLookup.Get(10210), ((EditText)Currctrl.CtrlName).Text);

                try
                {
                    bundle.PutString(LookupStrings.StringLookup.Get(10264), Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10300)].ToString().Trim());
                }
                catch
                {

                }
                // These three entries share one try block, so if the data-row field lookup fails,
                // Bill_XMLID is not added either.
                try
                {
                    bundle.PutBoolean(LookupStrings.StringLookup.Get(10334), FlagState1);
                    bundle.PutString(LookupStrings.StringLookup.Get(10344), Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(4438)].ToString());
                    bundle.PutString(LookupStrings.StringLookup.Get(70), Bill_XMLID);
                }
                catch
                {
                }

                // While IsBigImage is still true, the goods-name control opens the image picker,
                // replacing any intent from the handler.
                if (Currctrl.Equals(Ctrl_D_GoodsName) & (IsBigImage))
                {
                    M_intent = new Intent(this, typeof(Select_Image_Activity));
                    string strImage_JoinTableName = "";
                    string strImage_CNColumnID = "";
                    string strImage_JoinCondition = "";
                    try
                    {

                        // Builds the join condition from the second column list, or from the shown
                        // column list when that is empty. The '&' and ',' separators are
                        // normalised to '|', and each item is read as two parts separated by '/'.
                        string strShowColumnList2 = Struct_SelectData.ShowColumnList2;
                        if (strShowColumnList2 == "")
                        {
                            strShowColumnList2 = Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(10022)].ToString().Replace('&', '|').Replace(',', '|');
                        }
                        strShowColumnList2 = strShowColumnList2.Replace('&', '|').Replace(',', '|');
                        foreach (string strItem in strShowColumnList2.Split('|'))
                        {
                            string[] lstItems = strItem.Split('/');
                            // Items whose second part matches, case-insensitively, the key column
                            // from the where setting are skipped. For "A/x|B/y" with key "Y", only
                            // "A" and "x" joined by the separator lookup go in. An item without
                            // '/' throws; the catch then ends the loop and keeps the conditions
                            // built so far.
                            if (lstItems[1].ToUpper() != Currctrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(5992)].ToString().Split(',')[1].ToUpper())
                            {
                                if (strImage_JoinCondition == "")
                                {
                                    strImage_JoinCondition = lstItems[0] + LookupStrings.StringLookup.Get(3250) + lstItems[1];
                                }
                                else
                                {
                                    strImage_JoinCondition += LookupStrings.StringLookup.Get(1274) + lstItems[0] + LookupStrings.StringLookup.Get(3250) + lstItems[1];
                                }
                            }
                        }
                    }
                    catch
                    {

                    }

                    Boolean IsShowWarehouse_RemainGoods = false;
                    try
                    {
                        // This per-bill call may replace the table name, column id and join
                        // condition, and may turn on the remaining-stock display. A failure leaves
                        // the values built above.
                        User_ChangeClass.SelectGoods_Image_Format(this, BillName, ref IsShowWarehouse_RemainGoods, ref  strImage_JoinTableName, ref  strImage_CNColumnID, ref  strImage_JoinCondition, false);
                    }
                    catch
                    {

                    }
                    // The image picker also receives the bill name and the unit-rate settings.
                    bundle.PutString(LookupStrings.StringLookup.Get(584), BillName);
                    bundle.PutString(LookupStrings.StringLookup.Get(11052), strImage_JoinTableName);
                    bundle.PutString(LookupStrings.StringLookup.Get(11096), strImage_CNColumnID);
                    bundle.PutString(LookupStrings.StringLookup.Get(11140), strImage_JoinCondition);
                    bundle.PutBoolean(LookupStrings.StringLookup.Get(11180), IsShowWarehouse_RemainGoods);
                    bundle.PutString(LookupStrings.StringLookup.Get(11214), URate_ColumnName);
                    bundle.PutString(LookupStrings.StringLookup.Get(11250), URate_UnitID);
                    bundle.PutString(LookupStrings.StringLookup.Get(11278), URate_UnitName);


                }
                else if (IsBigImage)
                {
                    // For any other control, the default picker replaces a handler-supplied intent
                    // unless IsBigImage was cleared.
                    M_intent = new Intent(this, typeof(Select_Activity));
                }
                // When IsBigImage was cleared and the handler supplied no intent, this falls back
                // to the default picker so an activity always starts.
                if (M_intent == null)
                {
                    M_intent = new Intent(this, typeof(Select_Activity));
                }
                M_intent.PutExtras(bundle);
                // Uses request code 0; the selection comes back through the activity's result
                // callback.
                StartActivityForResult(M_intent, 0);
            }
            catch (Exception ex)
            {
                // Any failure in the click, including the debug validation exceptions, is shown as
                // an error dialog that includes the bill name.
                FunctionSet.MessgeError(this, ex, "", LookupStrings.StringLookup.Get(15604), LookupStrings.StringLookup.Get(14184) + BillName, true);
            }
        }
        /// <summary>
        /// Shows a control's ComBox_Items as a list dialog, and each item click is passed to Event.
        /// </summary>
        public void Bind_SelectClick(Context context, CtrlMessage CurrCtrl, EventHandler<Android.Widget.AdapterView.ItemClickEventArgs> Event)
        {
            // The global flag acts as a guard. If it is already set, this call only clears it and
            // returns, so a call made while the flag is set shows nothing.
            if (CommonVariable.System_IsDialogState)
            {
                CommonVariable.System_IsDialogState = false;
                return;
            }
            CommonVariable.System_IsDialogState = true;
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList.SetTitle(LookupStrings.StringLookup.Get(10706) + CurrCtrl.Ctrl_DataRow[LookupStrings.StringLookup.Get(7514)].ToString().Trim().Replace(LookupStrings.StringLookup.Get(7656), "").Replace(LookupStrings.StringLookup.Get(7662), "") + LookupStrings.StringLookup.Get(7668));
            ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event, true, true, false);
            // The first button clears the flag, so the next call can open a dialog again.
            ShowList.SetButton1(LookupStrings.StringLookup.Get(1010), delegate
            {
                CommonVariable.System_IsDialogState = false;
            });
            // Read-only controls get no second button.
            if (CurrCtrl.IsReadOnly == false)
            {
                ShowList.SetButton2(LookupStrings.StringLookup.Get(2678), (sen, ev) =>
                {
                    // Re-enters with the same arguments, so it passes through the same flag check
                    // at the top.
                    Bind_SelectClick(context, CurrCtrl, Event);

                });
            }
            (ShowList as Dialog).Show();
        }
    }
}
