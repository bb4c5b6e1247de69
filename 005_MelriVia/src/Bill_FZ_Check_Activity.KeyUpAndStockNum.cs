/*
 * Handles the Enter key in lookup fields of a bill form and reads stock quantity for the current
 * detail row. On Enter, the field's Tag picks a control descriptor from the master list or the
 * detail list. The typed text becomes a LIKE filter, and that filter plus the descriptor's SQL
 * settings are written into the shared global Struct_SelectData. Select_Activity is then started
 * for a result. ShowStockNum gathers IDs, unit rate and optional colour, size and auxiliary values
 * from optional detail controls, passes them to SelectStockNum and writes the quantity to the
 * stock-number control.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database;
using Android.Database.Sqlite;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region 回车公共选择按钮
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public  bool SelectText_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                // A null event counts as Enter. Any other key returns false, so the key is not
                // consumed and normal handling goes on.
                if ((e == null ? Keycode.Enter : e.KeyCode) != Keycode.Enter)
                {
                    return false;
                }
                BarCodeReturnValue = null;
                EditText ctrlname = (EditText)v;
                // Tag encoding: a tag of zero or more is an index into M_CtrlList, and a negative
                // tag encodes a detail index as -(index+100). For example, -103 gives Abs 103,
                // minus 100, which is D_CtrlList[3]. A non-numeric tag or one outside Int16 range
                // throws and is handled by the outer catch.
                int tag = System.Convert.ToInt16(ctrlname.Tag);
                // selectedIndex keeps the raw, undecoded tag.
                this.selectedIndex = tag;
                bool isM;
                FentaRix.Struct_Class.CtrlMessage ctrl;
                if (tag >= 0)
                {
                    isM = true;
                    ctrl = this.M_CtrlList[tag];
                }
                else
                {
                    isM = false;
                    tag = Math.Abs(tag) - 100;
                    ctrl = this.D_CtrlList[tag];
                }
                // Blank or whitespace-only text consumes the key without opening a lookup or
                // hiding the keyboard.
                if (ctrlname.Text.Trim() == "")
                {
                    return true;
                }
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(ctrlname.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();

                // SelectTableCN must hold at least two comma-separated items, and the second one
                // is used as a searchable field name. With no comma, index 1 throws and the error
                // path runs.
                string otherTable = ctrl.Ctrl_DataRow["SelectTableCN"].ToString().Split(',')[1];
                string otherFieldsCN = ctrl.Ctrl_DataRow["OtherFiler"].ToString();
                string[] otherFieldArray = otherFieldsCN.Split(',');
                string HelpCode_CN = "";
                // On non-PDA builds every LIKE clause gets a case-insensitive collation, while PDA
                // builds add no collation.
                string HelpCode_andstr = "  collate nocase  ";
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    HelpCode_andstr = "";
                }
                // When IsAniseWuBiFilter is set, each non-empty OtherFiler field adds an OR'ed
                // LIKE clause. Index 0 goes through HelpCode_FindStr except on PDA. For example,
                // on PDA with OtherFiler "Name,Code" and text "ab", the result is "[Name] like
                // '%ab%' or [Code] like '%ab%' ". Single quotes are doubled so the text stays
                // inside the SQL literal.
                if (Convert.ToBoolean(ctrl.Ctrl_DataRow["IsAniseWuBiFilter"]) && otherFieldsCN != "")
                {
                    for (int i = 0; i < otherFieldArray.Length; i++)
                    {
                        if (otherFieldArray[i] != "")
                        {
                            if (i == 0)
                            {
                                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                                {
                                    HelpCode_CN = "[" + otherFieldArray[i] + "] like '%" + ctrlname.Text.Trim().Replace("'", "''") + "%' " + HelpCode_andstr;
                                }
                                else
                                {
                                    HelpCode_CN = FentaRix.Global_Variables.FunctionSet.HelpCode_FindStr(otherFieldArray[i], ctrlname.Text.Trim());
                                }
                            }
                            else
                            {
                                HelpCode_CN = HelpCode_CN + " or " + "[" + otherFieldArray[i] + "] like '%" + ctrlname.Text.Trim().Replace("'", "''") + "%' " + HelpCode_andstr;
                            }
                        }
                    }
                }
                if (Convert.ToBoolean(ctrl.Ctrl_DataRow["IsHelpCodeFilter"]))
                {
                    if (HelpCode_CN == "")
                    {
                        // With no clause built yet, the help-code field becomes the only
                        // condition.
                        HelpCode_CN = "[" + otherTable + "] like '%" + ctrlname.Text.Trim().Replace("'", "''") + "%' " + HelpCode_andstr + "";
                    }
                    else
                    {
                        // Wrapping the combined OR chain in parentheses keeps it one group when
                        // the selection code joins it to other conditions.
                        HelpCode_CN = "( " + HelpCode_CN + " or " + "[" + otherTable + "] like '%" + ctrlname.Text.Trim().Replace("'", "''") + "%' " + HelpCode_andstr + " )";
                    }
                }
                // Read-only controls return false after the keyboard has been hidden, so no
                // selection screen opens.
                if (ctrl.IsReadOnly)
                {
                    return false;
                }
                List<string> ShowColumnList = new List<string>();
                ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, ctrl.Ctrl_DataRow["SelectTableCN_Column"].ToString(), false);

                FentaRix.Global_Variables.Struct_SelectData.FilerList = ctrl.Ctrl_DataRow["FilerListCN"].ToString();
                FentaRix.Global_Variables.Struct_SelectData.SqlString = ctrl.Ctrl_DataRow["SelectSQL"].ToString();
                // This overwrites the raw SelectSQL assigned just above with the string returned
                // by Bill_Select_Before_Judge. That call receives both control lists and ctrl by
                // reference.
                FentaRix.Global_Variables.Struct_SelectData.SqlString = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName,Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrl, ctrl.Ctrl_DataRow["SelectSQL"].ToString(), false, SelectRow);
                FentaRix.Global_Variables.Struct_SelectData.OtherFiler = HelpCode_CN;
                // IsSqlStringWhere is computed from the final SQL, so it reflects any change made
                // by Bill_Select_Before_Judge.
                FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere = FentaRix.Global_Variables.Struct_SelectData.CheckWhere(FentaRix.Global_Variables.Struct_SelectData.SqlString);
                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList = ShowColumnList;
                // Disposes the table behind the previous selection result before a new selection
                // replaces it. Any failure there is ignored.
                if (FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch
                    {
                    }
                }
                // Defaults are reset first because the optional columns below may be missing.
                // Their swallowed exceptions then leave these defaults in place.
                FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                FentaRix.Global_Variables.Struct_SelectData.IsSelect = false;
                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = "";
                try
                {
                    FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = ctrl.Ctrl_DataRow["SelectTableCN_Column2"].ToString();
                }
                catch
                {
                }
                try
                {
                    FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = System.Convert.ToBoolean(ctrl.Ctrl_DataRow["SE_Show"]);
                }
                catch
                {
                }
                Intent intent = new Intent(this, typeof(XH_Bill.Select_Activity));
                Bundle bundle = new Bundle();
                // The raw tag travels in the bundle so the result can be mapped back to the same
                // master or detail control. The activity request code itself is always 0.
                bundle.PutInt("requestCode", System.Convert.ToInt16(ctrlname.Tag));
                // SqlName is External_Web with the substrings "Package" and "Select *" removed.
                bundle.PutString("SqlName", ctrl.Ctrl_DataRow["External_Web"].ToString().Trim().Replace("Package", "").Replace("Select *", ""));
                bundle.PutString("CtrlName", ((EditText)ctrl.CtrlName).Text);
                bundle.PutBoolean("NoWeb", true);
                try
                {
                    bundle.PutString("XTreeViewCN", ctrl.Ctrl_DataRow["XTreeViewCN"].ToString().Trim());
                }
                catch
                {
                }
                try
                {
                    bundle.PutBoolean("IsTableM", isM);
                    bundle.PutString("OtherTableCN", ctrl.Ctrl_DataRow["SelectTableCN"].ToString());
                    bundle.PutString("Bill_XMLID", Bill_XMLID);
                }
                catch
                {
                }
                intent.PutExtras(bundle);
                StartActivityForResult(intent, 0);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is reported through MessgeError with the bill name, and the key is
                // not consumed.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", global::StringTable.StringLookup.NG7y7jFGA9(16426), "输入" + this.BillName, true);
                return false;
            }
        }
        #endregion

        #region 取得库存数量
         [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public  void ShowStockNum(Context context, bool IsColorID = false, bool IsSizeID = false, bool IsThread = false)
        {
            try
            {

                // Nothing happens when the form has no stock-number control.
                if (Ctrl_D_StockNumber != null)
                {
                    string GoodsID = "";
                    // Ctrl_D_Stock's ReturnID is preferred, then Ctrl_Bill_Stock's. This value is
                    // passed in the GoodsID argument slot, while the row's own goods ID is read
                    // from SelectRow below.
                    if (Ctrl_D_Stock != null)
                    {
                        GoodsID = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        GoodsID = Ctrl_Bill_Stock.ReturnID;
                    }
                    string batch = "";
                    if (Ctrl_D_BatchNo != null)
                    {
                        batch = Ctrl_D_BatchNo.ShowText;
                    }
                    string stockPosition = "";
                    if (Ctrl_D_Stock_Position != null)
                    {
                        stockPosition = Ctrl_D_Stock_Position.ReturnID;
                    }


                    // The unit conversion rate falls back to 1 when the unit control, its selected
                    // row or the URate column is missing or not numeric.
                    double Unit_Rate = 1;
                    try
                    {
                        Unit_Rate = System.Convert.ToDouble(Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName]);
                    }
                    catch
                    {
                    }

                    string ColorID = "";
                    string SizeID = "";
                    try
                    {
                        // Colour and size are read only when the caller asks for them. A missing
                        // control leaves an empty string.
                        if (IsColorID)
                        {
                            ColorID = Ctrl_D_Color.ReturnID;
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (IsSizeID)
                        {
                            SizeID = Ctrl_D_Size.ReturnID;
                        }
                    }
                    catch
                    {
                    }
                    string AuxiliaryID = "";
                    try
                    {
                        AuxiliaryID = Ctrl_D_Auxiliary.ReturnID;
                    }
                    catch
                    {

                    }
                    // SPID reads the same control as stockPosition, so both carry the same value
                    // or are both empty.
                    string SPID = "";
                    try
                    {
                        SPID = Ctrl_D_Stock_Position.ReturnID;
                    }
                    catch
                    {

                    }
                    // SelectRow must be set; a null row or a missing goods column throws and is
                    // swallowed, leaving the displayed quantity unchanged.
                    Ctrl_D_StockNumber.ShowText = XH_Bill.User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), batch, GoodsID, stockPosition, Unit_Rate, SizeID, ColorID, SPID, AuxiliaryID);

                    // When called from a background thread (IsThread), only ShowText is updated
                    // and the EditText is left alone, since Android views must be changed on the
                    // UI thread.
                    if (!IsThread)
                    {
                        // Text is set only when it differs, so listeners on the field are not
                        // fired by an unchanged value.
                        if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                        {
                            ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                        }
                    }
                }
            }
            catch
            {

            }



        }
        #endregion
}
}
