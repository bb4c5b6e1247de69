/*
 * Handles the select buttons of a bill entry screen. A tap finds the header or detail control from
 * the button's tag and lets an optional billCheckHandler cancel it. Price and batch-number
 * controls then get an in-place list dialog; other controls have their settings written into the
 * shared FentaRix.Global_Variables.Struct_SelectData and a selection activity started for a
 * result. Goods_SelectMessageComplete clears the detail controls and refills the bill row. In
 * fast-barcode mode it passes failures back to its caller instead of showing them. ResetSelection
 * drops the selected row and disposes the cached data set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;


namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 商品带出
        /// </summary>
        public void Goods_SelectMessageComplete(params object[] sender)
        {
            try
            {
                // Arguments are positional: sender[0] is the clear flag and sender[1] the message,
                // defaulting to false and an empty string when absent; an argument of the wrong
                // type throws on the cast and lands in the catch below.
                bool isClear = false;
                if (sender.Length > 0)
                {
                    isClear = (bool)sender[0];
                }

                string message = "";
                if (sender.Length > 1)
                {
                    message = (string)sender[1];
                }

                // Both clear calls get mode 1 when isClear is true and 2 otherwise, e.g.
                // Goods_SelectMessageComplete(true, "x") clears with type 1 and fills with message
                // "x".
                int type = 1;
                if (!isClear)
                {
                    type = 2;
                }

                //增加快速条码扫描
                if (Is_FastBarcode)
                {
                    //先清空
                    this.Clear_D_CtrlListText_Value(false, type);
                    // Fast-barcode mode clears only the values, passes false as the fill's third
                    // argument, and turns any non-empty returned message into an exception.
                    string msg = this.FillBillRowControls(this, isClear, false, message);
                    if (msg != "")
                    {
                        throw new Exception(msg);
                    }
                }
                else
                {
                    //先清空
                    this.Clear_D_CtrlListText_Value(false, type);
                    // Normal mode clears both values and UI before filling, and the fill's
                    // returned message is not checked.
                    this.Clear_D_CtrlListText_UI(false, type);
                    this.FillBillRowControls(this, isClear, true, message);
                }
            }
            catch (Exception exp)
            {
                //增加快速条码扫描
                if (Is_FastBarcode)
                {
                    // In fast-barcode mode the error is rethrown with the original as inner
                    // exception so the caller handles it; otherwise it is shown through
                    // MessgeError and goes no further.
                    throw new Exception(exp.Message, exp);
                }
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, exp, "", "商品带出失败[Goods_SelectMessageComplete]", BillName ?? "", true);
            }
        }

        /// <summary>
        /// 单据带出后做一些事情
        /// </summary>
        private void ResetSelection(params object[] sender)
        {
            try
            {
                // The selected row is forgotten and the cached data set disposed, but the
                // CacheDataSet field itself is not reset here.
                SelectRow = null;

                if (CacheDataSet != null)
                {
                    CacheDataSet.Dispose();
                }
            }
            catch (Exception exp)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, exp, "", "单据带出后有异常[SelectBillAfter]", BillName ?? "", true);
            }
        }

        #region 选择按钮触发事件

        public void Btn_SelectClick(object sender, EventArgs e)
        {
            // A null sender is ignored, since the button's tag drives everything below.
            if (sender == null)
                return;
            try
            {
                //单号判断
                if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "")
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError
                    (
                        this,
                        null,
                        FentaRix.Global_Variables.FunctionSet.GetLanguageInfomation("bill_number_can_not_be_empty"),
                        "",
                        "",
                        true
                    );
                    return;
                }

                barCodeMessage = null;

                //是上边的还是下面的控件
                bool IsDown = false;

                Button Btn = (Button)sender;
                // The soft keyboard is hidden before a dialog or activity opens, and the manager
                // is disposed after this single use.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Btn.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                Button btn = (Button)sender;

                // Tag encoding: a non-negative tag indexes M_CtrlList and sets IsDown; a negative
                // tag indexes D_CtrlList at |tag| - 100, e.g. tag -103 gives index 3.
                // Convert.ToInt16 means the tag must fit a short.
                int ButtonTag = Convert.ToInt16(btn.Tag);
                FentaRix.Struct_Class.CtrlMessage NowCtrl;


                if (ButtonTag >= 0)
                {
                    IsDown = true;
                    NowCtrl = M_CtrlList[ButtonTag];
                }
                else
                {
                    ButtonTag = Math.Abs(ButtonTag) - 100;
                    NowCtrl = D_CtrlList[ButtonTag];
                }

                // Controls not flagged IsButtonSelete ignore the tap.
                if (!NowCtrl.IsButtonSelete)
                    return;

                if (billCheckHandler != null)
                {
                    // SelectedRowIndex receives the raw tag (e.g. -103 for a detail control)
                    // before the handler runs; a false return from the handler cancels the
                    // selection.
                    SelectedRowIndex = Convert.ToInt32(btn.Tag);
                    if (!billCheckHandler.Btn_SelectClick_OnClick(this, NowCtrl))
                        return;
                }


                //产品的批号价格选择
                if (Ctrl_D_Price != null && NowCtrl.Equals(Ctrl_D_Price))
                {
                    // Price and batch-number controls choose from their own items in a dialog
                    // instead of a separate activity, again recording the raw tag first.
                    SelectedRowIndex = Convert.ToInt32(btn.Tag);
                    this.Bind_SelectClick(this, NowCtrl, this.Price_ItemSelected);
                    return;
                }
                if (Ctrl_D_BatchNo != null && NowCtrl.Equals(Ctrl_D_BatchNo))
                {
                    SelectedRowIndex = Convert.ToInt32(btn.Tag);
                    this.Bind_SelectClick(this, NowCtrl, this.BatchNo_ItemSelected);
                    return;
                }


                //自定义条件过滤后对SQL修改
                if (FentaRix.Global_Variables.IsDebugState)
                {
                    try
                    {
                        // Only in debug state, controls other than Combox_No and EditText_Only
                        // have their configuration row checked. C_SelectSQL, C_FilterType and
                        // C_ColumnList must be non-blank, and C_ColumnList must have exactly two
                        // comma-separated parts: "GoodsID,GoodsName" passes, "GoodsID" fails.
                        if
                        (
                            NowCtrl.CtrlType.ToLower() != FentaRix.CtrlType_Enum.Combox_No.ToLower()
                            &&
                            NowCtrl.CtrlType.ToLower() != FentaRix.CtrlType_Enum.EditText_Only.ToLower()
                        )
                        {
                            string mysql = NowCtrl.Ctrl_DataRow["C_SelectSQL"].ToString();
                            string myFilerList = NowCtrl.Ctrl_DataRow["C_FilterType"].ToString();
                            string myColumnList = NowCtrl.Ctrl_DataRow["C_ColumnList"].ToString();
                            string mybiao = NowCtrl.Ctrl_DataRow["B_Name"].ToString();
                            string myname = NowCtrl.Ctrl_DataRow["C_Name"].ToString();
                            if (string.IsNullOrWhiteSpace(NowCtrl.Ctrl_DataRow["C_SelectSQL"].ToString()))
                            {
                                throw new Exception
                                    (
                                       "   表：" + mybiao
                                       + "\n中列名：" + myname
                                       + "\n没有数据查询语句，请检查数据！"
                                    );

                            }
                            if (string.IsNullOrWhiteSpace(mysql))
                            {
                                throw new Exception
                             (
                                "   表：" + mybiao
                                + "\n中列名：" + myname
                                + "\n没有过滤后查询语句，请检查数据！"
                             );
                            }
                            if (string.IsNullOrWhiteSpace(myFilerList))
                            {
                                throw new Exception
                             (
                                "   表：" + mybiao
                                + "\n中列名：" + myname
                                + "\n没有C_FilterType数据，请检查数据！"
                             );
                            }
                            if (string.IsNullOrWhiteSpace(myColumnList))
                            {
                                throw new Exception
                             (
                                "   表：" + mybiao
                                + "\n中列名：" + myname
                                + "\n没有关键字段数据，请检查数据！"
                             );
                            }
                            if (myColumnList.Split(',').Length != 2)
                            {
                                throw new Exception
                                    (
                                       "   表：" + mybiao
                                       + "\n中列名：" + myname
                                       + "\n的关键字段不对，请检查数据！"
                                       + "\nC_ColumnList不符合标准" + myColumnList
                                    );
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // Validation errors go on to the outer catch, which reports them and stops
                        // the selection.
                        throw new Exception(exp.Message, exp);
                    }
                }


                List<string> showcols = new List<string>();
                // The columns shown in the selection list come from the control's C_ColumnList.
                showcols = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, NowCtrl.Ctrl_DataRow["C_ColumnList"].ToString(), false);

                //参数赋值
                FentaRix.Global_Variables.Struct_SelectData.FilerList = NowCtrl.Ctrl_DataRow["C_FilterType"].ToString();
                FentaRix.Global_Variables.Struct_SelectData.SqlString = NowCtrl.Ctrl_DataRow["C_SelectSQL"].ToString();
                // The configured SQL is replaced by whatever Bill_Select_Before_Judge returns for
                // this bill, control and current SelectRow.
                FentaRix.Global_Variables.Struct_SelectData.SqlString = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge
                    (
                        this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref NowCtrl,
                        FentaRix.Global_Variables.Struct_SelectData.SqlString, true, SelectRow
                   );

                // IsSqlStringWhere becomes true when the upper-cased SQL, with "SELECT " and
                // "SELECT DISTINCT " removed, contains " AS IPG_ID"; "select a as ipg_id from t"
                // gives true.
                if
                    (
                        FentaRix.Global_Variables.Struct_SelectData.SqlString.ToUpper().Replace("SELECT ", "")
                        .Replace("SELECT DISTINCT ", "").Contains(" AS IPG_ID")
                    )
                {
                    FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere = true;
                }
                else
                {
                    FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere = false;
                }
                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList = showcols;
                // The table behind the previous selection's row is disposed, and any failure while
                // doing so is ignored.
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

                // Flags are reset so a previous selection's settings don't carry over.
                FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                FentaRix.Global_Variables.Struct_SelectData.IsSelect = false;
                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = "";


                try
                {
                    // C_ColumnList2 and C_IsShowCheckBox may be absent from the row or fail to
                    // convert; the empty catches keep the defaults "" and false.
                    FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = NowCtrl.Ctrl_DataRow["C_ColumnList2"].ToString();
                }
                catch
                {
                }

                try
                {
                    FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(NowCtrl.Ctrl_DataRow["C_IsShowCheckBox"]);
                }
                catch
                {
                }

                bool IsShowSelect = true;
                Intent intentSelect = null;
                if (billCheckHandler != null)
                {
                    // The handler may replace the intent and suppress the default selection form
                    // through the ref arguments.
                    billCheckHandler.IsShowSelectFrm(this, ref NowCtrl, ref intentSelect, ref IsShowSelect);
                }


                //建立参数
                Bundle bundle = new Bundle();
                // ButtonTag carries the raw tag. "value" is C_FilterType trimmed with every '='
                // and '>' removed, e.g. ">=Name" becomes "Name".
                bundle.PutInt("ButtonTag", Convert.ToInt16(btn.Tag));
                bundle.PutString("value", NowCtrl.Ctrl_DataRow["C_FilterType"].ToString().Trim().Replace("=", "").Replace(">", ""));
                bundle.PutString("Name", NowCtrl.CtrlName.Text);

                try
                {
                    // C_IsCheckStock is optional; without it the extra is simply not added.
                    bundle.PutString("IsCheckStock", NowCtrl.Ctrl_DataRow["C_IsCheckStock"].ToString().Trim());
                }
                catch
                {
                }
                try
                {
                    // These three extras share one try, so a failure reading C_BillButtonColor
                    // also skips Bill_XMLID.
                    bundle.PutBoolean("IsAdd", IsDown);
                    bundle.PutString("BillButtonColor", NowCtrl.Ctrl_DataRow["C_BillButtonColor"].ToString());
                    bundle.PutString("Bill_XMLID", this.Bill_XMLID);
                }
                catch
                {
                }

                //如果是商品条件
                if (NowCtrl.Equals(Ctrl_D_GoodsName) && IsShowSelect)
                {
                    // The goods control opens the image selection activity, but only when the
                    // default form is not suppressed.
                    intentSelect = new Intent(this, typeof(XH_Bill.Select_Image_Activity));


                    //对序列品要做处理单独处理
                    string UnitIDColumnName = "";
                    string SN_Tag = "";
                    string UnitColumnMessage = "";
                    bool IsBillLastCheckQty = false;//最终是否实物数量换算
                    try
                    {
                        // Builds UnitColumnMessage from ShowColumnList2, or from C_ColumnList when
                        // that is empty, after normalising '&' and ',' to '|'. Each "label/column"
                        // entry whose column differs from the second C_ColumnList field is added
                        // as "label:column". With "Code/GoodsNo,Unit/UnitName" and C_ColumnList
                        // "GoodsID,GoodsName" the result is "Code:GoodsNo,Unit:UnitName".
                        string tempShowColumnList2 = FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2;
                        if (tempShowColumnList2 == "")
                        {
                            tempShowColumnList2 = NowCtrl.Ctrl_DataRow["C_ColumnList"].ToString().Replace('&', '|').Replace(',', '|');
                        }

                        tempShowColumnList2 = tempShowColumnList2.Replace('&', '|').Replace(',', '|');
                        foreach (string shows in tempShowColumnList2.Split('|'))
                        {
                            string[] show = shows.Split('/');
                            if (show[1].ToUpper() != NowCtrl.Ctrl_DataRow["C_ColumnList"].ToString().Split(',')[1].ToUpper())
                            {
                                if (UnitColumnMessage == "")
                                {
                                    UnitColumnMessage = show[0] + ":" + show[1];
                                }
                                else
                                {
                                    UnitColumnMessage = UnitColumnMessage + "," + show[0] + ":" + show[1];
                                }
                            }
                        }
                    }
                    catch
                    { }
                    try
                    {
                        // SelectGoods_Image_Format may overwrite the four values through ref;
                        // failures leave them as they are.
                        XH_Bill.User_ChangeClass.SelectGoods_Image_Format(this, BillName, ref IsBillLastCheckQty, ref UnitIDColumnName, ref SN_Tag, ref UnitColumnMessage, false);
                    }
                    catch { }

                    bundle.PutString("BillName", BillName);
                    bundle.PutString("UnitIDColumnName", UnitIDColumnName);
                    bundle.PutString("SN_Tag", SN_Tag);
                    bundle.PutString("UnitColumnMessage", UnitColumnMessage);
                    bundle.PutBoolean("IsBillLastCheckQty", IsBillLastCheckQty);

                    // The URate fields of this activity are handed to the image selection activity
                    // along with the goods settings.
                    bundle.PutString("URate_ColumnName", this.URate_ColumnName);
                    bundle.PutString("URate_UnitID", this.URate_UnitID);
                    bundle.PutString("URate_UnitName", this.URate_UnitName);
                }
                else
                {
                    // Other controls open Select_Activity when the form is shown. When it is
                    // suppressed, the handler's intent is used, falling back to Select_Activity if
                    // none was given; a suppressed goods control also takes this path.
                    if (IsShowSelect)
                    { intentSelect = new Intent(this, typeof(XH_Bill.Select_Activity)); }

                    if (intentSelect == null)
                    {
                        intentSelect = new Intent(this, typeof(XH_Bill.Select_Activity));
                    }
                }//条件带出

                intentSelect.PutExtras(bundle);
                // Every selection uses request code 0; the returned result is matched through the
                // ButtonTag extra.
                this.StartActivityForResult(intentSelect, 0);


            }
            catch (Exception exp)
            {
                // Any failure is reported with localized text naming the bill, and the selection
                // is abandoned.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, exp, "", FentaRix.Global_Variables.FunctionSet.GetLanguageInfomation("click_select_button_surface_exception"), FentaRix.Global_Variables.FunctionSet.GetLanguageInfomation("surface_value_error") + BillName, true);
            }
        }


        /// <summary>
        /// 批次带出方法
        /// </summary>
        public void Bind_SelectClick(Context context, FentaRix.Struct_Class.CtrlMessage CurrCtrl, EventHandler<AdapterView.ItemClickEventArgs> Event)
        {
            #region 判断是否一个选择窗口
            // System_IsDialogState works as a toggle: if it is already set, this call only clears
            // it and shows nothing; otherwise it is set before the dialog opens.
            if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
            {
                FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                return;
            }
            #endregion

            //用户输入的条件类型带
            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
            FentaRix.User_Dialog ShowList = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
            // The title is a localized prefix plus C_Name with ASCII and full-width colons
            // removed, closed by "]".
            ShowList.SetTitle(FentaRix.Global_Variables.FunctionSet.GetLanguageInfomation("showsel") + CurrCtrl.Ctrl_DataRow["C_Name"].ToString().Trim().Replace(":", "").Replace("：", "") + "]");
            // The list shows the control's ComBox_Items, and a tapped item goes to the given Event
            // handler.
            ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event, true, true, false);
            // The cancel button's handler is empty.
            ShowList.SetButton1(FentaRix.Global_Variables.FunctionSet.GetLanguageInfomation("cancel"), (sender, e) =>
            {
            });

            // Read-only controls get no deselect button. For others, deselect empties both the
            // stored ShowText and the displayed text, and exceptions there are ignored.
            if (!CurrCtrl.IsReadOnly)
            {
                ShowList.SetButton2(FentaRix.Global_Variables.FunctionSet.GetLanguageInfomation("deselect"), (sender, e) =>
                {
                    //取消后输入框还有原来的值严重错误
                    try
                    {
                        CurrCtrl.ShowText = "";
                        CurrCtrl.CtrlName.Text = "";
                    }
                    catch (Exception exp)
                    {

                    }
                });
            }

            ShowList.Show();

        }

        #endregion
    }
}
