/*
 * Handles the bill-check screen's key and selection events for its picker buttons, edit fields,
 * goods-quantity field and barcode field. An Enter key, or a null KeyEvent, starts the action; the
 * null case is marked as a call from a scan task. Handlers find the target control in the master
 * list M_CtrlList or the detail list D_CtrlList. Barcode and goods-ID lookups run on background
 * tasks behind a progress dialog, and its cancel button clears IsThreadGO. The handlers share
 * activity state such as ComBox_CtrlIndex, SelectRow, BarCodeReturnValue, Current_BarCode and
 * UShowDialog.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
//通用验单引用界面
namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Empty virtual hook. Because Ctrl is passed by ref, an override can replace or change the
        /// control record.
        /// </summary>
        public virtual void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        {
        }
        /// <summary>
        /// 控件点击选择下拉框事件
        /// </summary>
        public virtual void Btn_Edit_SelectClick(object sender, EventArgs e)
        {
            // A null sender returns at once, so no dialog is shown.
            if (sender == null)
            {
                return;
            }
            try
            {
                Button Btn_Edit_Select = (Button)sender;

                #region 关闭软键盘

                // The soft keyboard is hidden before the list dialog opens, and the manager
                // wrapper is disposed right after.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Btn_Edit_Select.WindowToken, 0);
                imm.Dispose();
                #endregion
                // The button Tag encodes the target. A value of zero or more indexes M_CtrlList; a
                // negative value maps to D_CtrlList as abs(tag) minus 100, so -103 gives
                // D_CtrlList[3]. Convert.ToInt16 throws outside -32768..32767, and the outer catch
                // reports it.
                int Ctrl_CtrlIndex = Convert.ToInt16(Btn_Edit_Select.Tag);
                // Keeps the raw signed tag, before it is decoded, for the item-selected callback.
                ComBox_CtrlIndex = Ctrl_CtrlIndex;
                CtrlMessage Ctrl;
                if (Ctrl_CtrlIndex >= 0)
                {
                    Ctrl = M_CtrlList[Ctrl_CtrlIndex];
                }
                else
                {
                    Ctrl_CtrlIndex = Math.Abs(Ctrl_CtrlIndex) - 100;
                    Ctrl = D_CtrlList[Ctrl_CtrlIndex];
                }
                // Builds the dropdown SQL for this control from the bill name, type and current
                // SelectRow.
                string SelectStr = User_ChangeClass.Bill_Select_Before_Judge(null, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["sCode"].ToString(), false, SelectRow);//验单下拉框SQL语句
                try
                {
                    // Any error while querying or filling the items is swallowed, and the dialog
                    // still opens with whatever ComBox_Items holds.
                    Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SelectStr, null, true, false);
                    Ctrl.ComBox_Items = new string[1];
                    if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                    {
                        // The array gets one slot more than the row count, and that last slot is a
                        // blank entry. With 3 rows the length is 4: slots 0 to 2 come from rows
                        // and slot 3 is "". With 0 rows only the blank entry remains.
                        Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                    }
                    for (int ParamsIndex = 0; ParamsIndex < Ctrl.ComBoxDataTable.Rows.Count; ParamsIndex++)
                    {
                        // The display column is the second comma-separated part of reservedStr1,
                        // so "a,b" reads column b of each row.
                        Ctrl.ComBox_Items[ParamsIndex] = Ctrl.ComBoxDataTable.Rows[ParamsIndex][Ctrl.Ctrl_DataRow["reservedStr1"].ToString().Split(',')[1]].ToString();
                    }
                    Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                }
                catch
                { }
                User_Dialog Show = new User_Dialog(this, Resource.Style.MyDialog);
                // The title uses the control's name with the required-field marker removed.
                Show.SetTitle("请选择" + Ctrl.Ctrl_DataRow["sName"].ToString().Trim().Replace("<必填>", "").Replace(" <必填>", "") + "：");
                Show.SetTitleSize(25);
                // ComBox_ItemSelected handles the choice the user makes in the list.
                Show.SetListView_CheckBox(Ctrl.ComBox_Items, ComBox_ItemSelected, false, false, true);
                Show.Show();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + "控件点击选择下拉框事件出错：\n请检查数据传输是否正常！", true);
            }
        }
        /// <summary>
        ///输入商品数量并单据保存
        /// </summary>
        /// <param name="v">View</param>
        /// <param name="e">回车事件</param>
        /// <returns></returns>
        public bool GoodsNumber_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode keyCode;
                // A null event is treated as Enter, so a scan task can call this handler directly.
                if (e == null)//任务扫描的
                {
                    keyCode = Keycode.Enter;
                }
                else
                {
                    keyCode = e.KeyCode;
                }
                if (keyCode == Keycode.Enter)//用于扫描枪
                {
                    // Adds the goods row only when no existing row is being changed. The stored
                    // setting must also differ from "false"; an unset setting reads as "" and
                    // passes.
                    if (IsChangeGoodsRowIng == false)
                    {
                        if (FunctionSet.ReadLoginSetValue(this, BillName + "_IsGoodsNumberToZero", "").ToString() != "false")
                        {
                            AddGoodsList(this, false, true);
                            // Returning true consumes the key. Every other path, including a
                            // swallowed exception, returns false and lets the key through.
                            return true;
                        }
                    }
                }
            }
            catch
            { }
            return false;
        }
        private bool EditKeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode keyCode;
                if (e == null)//任务扫描的
                {
                    keyCode = Keycode.Enter;
                }
                else
                {
                    keyCode = e.KeyCode;
                }
                if (keyCode == Keycode.Enter)//用于扫描枪
                {
                    // The master list is searched first, then the detail list. IsM is true only
                    // for a master match; if neither list matches, Ctrl stays null with IsM false.
                    bool IsM = false;
                    CtrlMessage Ctrl = null;
                    foreach (CtrlMessage ctrl in M_CtrlList)
                    {
                        if (ctrl.CtrlName == v)
                        {
                            Ctrl = ctrl;
                            IsM = true;
                            break;
                        }
                    }
                    if (IsM == false)
                    {
                        foreach (CtrlMessage ctrl in D_CtrlList)
                        {
                            if (ctrl.CtrlName == v)
                            {
                                Ctrl = ctrl;
                                IsM = false;
                                break;
                            }
                        }
                    }
                    // Passes the work to the virtual EditText_EnterEvent, so the key is consumed
                    // only if an override returns true.
                    return EditText_EnterEvent(this, v, e, Ctrl, IsM);
                }
            }
            catch
            { }
            return false;
        }
        /// <summary>
        /// 单据编辑框回车回调事件
        /// </summary>
        public virtual bool EditText_EnterEvent(Context context, View v, KeyEvent e, CtrlMessage CurrentCtrl, bool IsM)
        {
            // The base implementation does nothing and reports the key as not consumed.
            return false;
        }
        /// <summary>
        /// 选择条码
        /// </summary>
        /// <param name="context">上下文对象</param>
        public void Select_BarCode(Context context)
        {
            try
            {
                // In fast-barcode mode no progress dialog is created, and the lookup starts
                // straight away.
                if (Is_FastBarcode == false)//快速选择时条码不弹出 对话框      快速选择时对话框卡死检查
                {
                    UShowDialog = new User_ProgressBarDialog(context, Resource.Style.MyDialog);
                    IsThreadGO = true;
                    UShowDialog.SetTitle("提示");
                    UShowDialog.SetMessage("正在选择商品条码.......");
                    // Cancel clears IsThreadGO as a stop flag for the running lookup and closes
                    // the dialog.
                    UShowDialog.SetButton("取消", (object sender, EventArgs e) => { IsThreadGO = false; UShowDialog.Dismiss(); });
                    UShowDialog.SetCancelable(false);
                    UShowDialog.Show();
                }
                // The lookup runs on a thread-pool task that carries the context and this
                // activity, so this method returns before it finishes.
                Task.Factory.StartNew(new BarcodeLookup { context = context, Owner = this }.SelectByBarcode);
            }
            catch
            { }
        }
        /// <summary>
        /// 选择商品ID
        /// </summary>
        /// <param name="context">上下文对象</param>
        public void Select_GoodsID(Context context, string GoodsID = "", string GoodsName = "", string GoodsNumber = "1", DataRow Bill_Select_DataRow = null)
        {
            try
            {
                // A non-empty ID or name is written to the goods-name control first, so a later
                // price lookup can read the ID from it.
                if (GoodsID != "" && Ctrl_D_GoodsName != null)//如果有商品ID则进行商品ID的赋值，用于直接获取单价时获取前端商品ID
                {
                    Ctrl_D_GoodsName.ReturnID = GoodsID;
                }
                if (GoodsName != "" && Ctrl_D_GoodsName != null)
                {
                    Ctrl_D_GoodsName.ShowText = GoodsName;
                }
                // Unlike Select_BarCode, this path always shows the progress dialog.
                UShowDialog = new User_ProgressBarDialog(context, Resource.Style.MyDialog);
                IsThreadGO = true;
                UShowDialog.SetTitle("提示");
                UShowDialog.SetMessage("正在选择商品条码.......");
                UShowDialog.SetButton("取消", (object sender, EventArgs e) => { IsThreadGO = false; UShowDialog.Dismiss(); });
                UShowDialog.SetCancelable(false);
                UShowDialog.Show();
                // The quantity defaults to "1", and the optional row passes on the selection
                // context.
                Task.Factory.StartNew(new GoodsLookup { context = context, GoodsNumber = GoodsNumber, Bill_Select_DataRow = Bill_Select_DataRow, Owner = this }.SelectByNumber);
            }
            catch
            { }
        }
        /// <summary>
        /// 条码输入框回车查询商品名
        /// </summary>
        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            Keycode keyCode;
            if (e == null)//任务扫描的
            {
                keyCode = Keycode.Enter;
            }
            else
            {
                keyCode = e.KeyCode;
            }
            if (keyCode == Keycode.Enter)
            {
                try
                {
                    // A bill number is required before scanning. Enter is still consumed, and the
                    // barcode text is set to select-all on focus so it can be re-entered.
                    if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "")
                    {
                        FunctionSet.MessgeError(this, null, "请先填写单据编号！", "", "", true);
                        EText_Barcode.SetSelectAllOnFocus(true);
                        return true;
                    }
                    // The selection and the detail controls' values and display are reset before
                    // any lookup. This happens even when the barcode text is blank.
                    SelectRow = null;
                    #region （1）、清空控件赋值    （2）、界面清空
                    Clear_D_CtrlListText_Value(false, 1);
                    Clear_D_CtrlListText_UI(false, 1);
                    #endregion
                    BarCodeReturnValue = null;
                    if (EText_Barcode.Text.Trim() != "")
                    {
                        // Current_BarCode is updated before the duplicate check, so it holds a
                        // rejected code as well.
                        Current_BarCode = EText_Barcode.Text.Trim();
                        //只能扫重复码不允许扫描已经扫描过的条码
                        if (Bill_Check_Activity.User_Privilege.IsBarCodeOnly == true && Add_BarCodeList.Contains(Current_BarCode))
                        {
                            // In barcode-only mode, a code already in Add_BarCodeList is rejected.
                            FunctionSet.MessgeError(this, null, "条码在单据列表已存在\n请重新扫码！", "", "", true);
                            EText_Barcode.SetSelectAllOnFocus(true);
                            return true;
                        }
                        #region 关闭软键盘

                        InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(EText_Barcode.WindowToken, 0);
                        imm.Dispose();
                        #endregion
                        // When an event hook exists, Select_BarCode_Before decides whether the
                        // lookup goes ahead. If it refuses, its message is shown only when it
                        // filled SuccessStr; otherwise nothing happens.
                        if (Bill_Check_Event != null)
                        {
                            string SuccessStr = "";
                            if (Bill_Check_Event.Select_BarCode_Before(this, true, EText_Barcode.Text, ref SuccessStr) == true)
                            {
                                // Selecting the text lets the next scan or typed input replace it.
                                EText_Barcode.SelectAll();
                                // Starts a barcode-mode goods query with no goods ID and a
                                // quantity of "1.00".
                                SelectGoods_Int_Task st_I = new SelectGoods_Int_Task(this, true, true)
                                {
                                    IsSelectBarCode = true,
                                    Select_BarCodeValue = EText_Barcode.Text.Trim(),
                                    Select_GoodsID = "",
                                    Select_GoodsNumber = "1.00"
                                };
                                st_I.Execute();

                            }
                            else if (SuccessStr != "")
                            {
                                FunctionSet.MessgeError(this, null, SuccessStr, "", "", true);
                            }
                        }
                        else
                        {
                            #region 读取数据
                            EText_Barcode.SelectAll();
                            SelectGoods_Int_Task st_I = new SelectGoods_Int_Task(this, true, true)
                            {
                                IsSelectBarCode = true,
                                Select_BarCodeValue = EText_Barcode.Text.Trim(),
                                Select_GoodsID = "",
                                Select_GoodsNumber = "1.00"
                            };
                            #endregion
                            st_I.Execute();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is reported as a barcode that is missing or of the wrong input
                    // type.
                    FunctionSet.MessgeError(this, ex, "", "条码不存在，请检查条码或输入类型是否正确！", "条码输入框回车查询商品名失败！" + BillName, true);
                }
                // Enter is always consumed here, and other keys return false.
                return true;
            }
            return false;
        }
    }
}
