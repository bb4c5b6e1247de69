/*
 * Adds goods rows to this check bill and handles the Enter key and popup list events around that.
 * The add handler builds color and size lists from the detail color and size controls and checks
 * the chosen goods, color and size against SizeColor_DataTable_Source. It then either adds the row
 * at once through AddGoodsList or opens a color-size dialog whose confirm button goes to
 * DialogState.OnSubmitClick. The Enter handlers for the quantity field, header and detail edit
 * fields and the barcode field feed into these paths. The barcode and goods-ID lookups show a
 * progress dialog, set IsThreadGO to true and run on a background task.
 */
#region usingClass
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;


using System.Data;
using System.Runtime.CompilerServices;


using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

using XH_Bill;
using MelriVia;
#endregion

namespace MelriVia
{
    /// <summary>
    /// 验单引用
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region 加载界面及返回值

        /// <summary>
        /// “表体输入”[加入]按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Add_Goods_Enter_Click(object sender, EventArgs e)
        {          
            // Every failure in the handler ends in one MessgeError call that carries the bill
            // name, so a bad control or table does not crash the activity.
            try
            {
                ColorSizeContext ColorSize = new ColorSizeContext();
                ColorSize.Activity = this;
                // With no selected detail row nothing is built or shown. GoodsNumber_KeyUpEvent
                // calls this with a null sender, which is fine because sender is never read.
                if (SelectRow == null) { return; }
                // Each list is a two-column ID/name table that is handed to the dialog through
                // DialogState.Tables.
                ColorSize.ColorLists = new DataTable();
                ColorSize.ColorLists.Columns.Add("Color_ID", typeof(string));
                ColorSize.ColorLists.Columns.Add("Color_Name", typeof(string));

                ColorSize.SizeLists = new DataTable();
                ColorSize.SizeLists.Columns.Add("Size_ID", typeof(string));
                ColorSize.SizeLists.Columns.Add("Size_Name", typeof(string));
                // GoodsColorID is set from ReturnID whenever the color control exists, even when
                // it is empty. A non-empty ShowText means one color is chosen and gives a single
                // row. Otherwise every row of the control's combo table is listed, with the ID
                // read from the column named by ColorColumn_ID and the name from Color_Name.
                // Without the control, GoodsColorID keeps its earlier value.
                if (Ctrl_D_Color != null)
                {
                    SizeColor_Privilege.GoodsColorID = Ctrl_D_Color.ReturnID.ToString();
                    if (Ctrl_D_Color.ShowText.ToString() != "")
                    {
                        ColorSize.ColorLists.Rows.Add(Ctrl_D_Color.ReturnID.ToString(), Ctrl_D_Color.ShowText);
                    }
                    else
                    {
                        for (int i = 0; i < Ctrl_D_Color.ComBoxDataTable.Rows.Count; i++)
                        {
                            ColorSize.ColorLists.Rows.Add(Ctrl_D_Color.ComBoxDataTable.Rows[i][SizeColor_Privilege.ColorColumn_ID].ToString(), Ctrl_D_Color.ComBoxDataTable.Rows[i]["Color_Name"].ToString());
                        }
                    }
                }
                // Same as the color block, for size. The size ID column comes from SizeColumn_ID
                // and the name from Size_Name.
                if (Ctrl_D_Size != null)
                {
                    SizeColor_Privilege.GoodsSizeID = Ctrl_D_Size.ReturnID.ToString();
                    if (Ctrl_D_Size.ShowText.ToString() != "")
                    {
                        ColorSize.SizeLists.Rows.Add(Ctrl_D_Size.ReturnID.ToString(), Ctrl_D_Size.ShowText);
                    }
                    else
                    {
                        for (int j = 0; j < Ctrl_D_Size.ComBoxDataTable.Rows.Count; j++)
                        {
                            ColorSize.SizeLists.Rows.Add(Ctrl_D_Size.ComBoxDataTable.Rows[j][SizeColor_Privilege.SizeColumn_ID].ToString(), Ctrl_D_Size.ComBoxDataTable.Rows[j]["Size_Name"].ToString());
                        }
                    }
                }

                // The per-bill login setting key is BillName plus "_IsFastGoodsSelect". Only the
                // value "1" counts as fast mode in the checks below.
                string is_FastBarCode = FunctionSet.ReadLoginSetValue(this, BillName + "_IsFastGoodsSelect", "").ToString();

                try
                {
                    // An empty source table forces fast mode, so the range check and the dialog do
                    // not depend on source rows. If the table access throws, the setting read
                    // above stays in force.
                    if (SizeColor_DataTable_Source.Rows.Count == 0)
                    {
                        is_FastBarCode = "1";
                    }
                }
                catch
                {
                }

                //判断是否有开启双击判断
                if (SizeColor_Privilege.GoodsColorID != "" && SizeColor_Privilege.GoodsSizeID != "")
                {
                    //双击判断
                    int RowCount = 0;
                    // Filters the source view to the exact goods, color and size and counts the
                    // matches in a copied table. The filter is reset to "" afterwards so later
                    // reads of DefaultView see every row. If the filter throws, RowCount stays 0.
                    try
                    {
                        DataTable DT1 = new DataTable();
                        //表头商品存在
                        SizeColor_DataTable_Source.DefaultView.RowFilter =

                                    D_GoodsID_ColumnName + "='" + Ctrl_D_GoodsName.ReturnID.ToString() + "'" +
                                    " and " + SizeColor_Class.FZ_ColorIDName + "='" + SizeColor_Privilege.GoodsColorID.ToString() + "'" + //颜色ID存在
                                    " and " + SizeColor_Class.FZ_SizeIDName + "='" + SizeColor_Privilege.GoodsSizeID.ToString() + "'";//尺码ID存在

                        DT1 = SizeColor_DataTable_Source.DefaultView.ToTable();

                        SizeColor_DataTable_Source.DefaultView.RowFilter = "";
                        RowCount = DT1.Rows.Count;
                        DT1.Dispose();
                    }
                    catch
                    {

                    }

                    // A combination missing from the source is rejected only outside fast mode. In
                    // fast mode the row is added even when RowCount is 0.
                    if (is_FastBarCode != "1" && RowCount == 0)
                    {
                        //无此商品信息
                        FunctionSet.MessgeError(this, null, "尺码颜色超出范围,请联系相关人员【533】!", "", "", true);

                        return;
                    }

                    // An empty quantity is refused unless this bill type allows a zero quantity.
                    if (User_ChangeClass.Bill_Number_IsZero(BillName) == false && Ctrl_D_GoodsNumber.ShowText == "")
                    {
                        FunctionSet.MessgeError(this, null, "商品数量不能为空!", "", "", true);
                        return;
                    }


                    //添加数据
                    AddGoodsList(this, null, null, -1);
                    return;
                }
                else
                {
                    // Dialog path, reached when color, size or both are empty. DialogState carries
                    // the color and size tables and, later, the edit list the dialog fills.
                    DialogState DialogData = new DialogState();
                    DialogData.Tables = ColorSize;
                    //创建一个动态宿主界面
                    string GoodsID = "'" + Ctrl_D_GoodsName.ReturnID + "'";
                    if (goodsIdValue != "")
                    {
                        GoodsID = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(Ctrl_D_GoodsName.ReturnID, goodsIdValue);
                    }
                    DataTable ColorSizeDataTable = new DataTable();
                    try
                    {
                        // Only three cases reach here. Color alone filters on goods and color,
                        // size alone on goods and size, and the last branch means both are empty
                        // and filters on goods only. Example: color "05" with an empty size gives
                        // "<goods col> IN('G1') and <color col>='05'".
                        if (SizeColor_Privilege.GoodsColorID != "" && SizeColor_Privilege.GoodsSizeID == "")
                        {
                            //双击判断
                            SizeColor_DataTable_Source.DefaultView.RowFilter =
                                            D_GoodsID_ColumnName + " IN(" + GoodsID + ")" +
                                            " and " + SizeColor_Class.FZ_ColorIDName + "='" + SizeColor_Privilege.GoodsColorID + "'"; //颜色ID存在
                        }
                        else if (SizeColor_Privilege.GoodsColorID == "" && SizeColor_Privilege.GoodsSizeID != "")
                        {
                            SizeColor_DataTable_Source.DefaultView.RowFilter =
                                            D_GoodsID_ColumnName + " IN(" + GoodsID + ")" +
                                            " and " + SizeColor_Class.FZ_SizeIDName + "='" + SizeColor_Privilege.GoodsSizeID + "'";//尺码ID存在
                        }
                        else
                        {
                            SizeColor_DataTable_Source.DefaultView.RowFilter =
                                            D_GoodsID_ColumnName + " IN(" + GoodsID + ") ";
                        }

                        //双击判断数据集
                        ColorSizeDataTable = SizeColor_DataTable_Source.DefaultView.ToTable();
                        SizeColor_DataTable_Source.DefaultView.RowFilter = "";
                    }
                    catch
                    {
                        // Retry after a failing filter. It uses the same three cases but writes
                        // the color or size ID unquoted inside IN(...). If this also throws,
                        // ColorSizeDataTable stays the empty table created above.
                        try
                        {
                            if (SizeColor_Privilege.GoodsColorID != "" && SizeColor_Privilege.GoodsSizeID == "")
                            {
                                //双击判断
                                SizeColor_DataTable_Source.DefaultView.RowFilter =
                                                D_GoodsID_ColumnName + " IN(" + GoodsID + ")" +
                                                " and " + SizeColor_Class.FZ_ColorIDName + " IN(" + SizeColor_Privilege.GoodsColorID + ")"; //颜色ID存在
                            }
                            else if (SizeColor_Privilege.GoodsColorID == "" && SizeColor_Privilege.GoodsSizeID != "")
                            {
                                SizeColor_DataTable_Source.DefaultView.RowFilter =
                                                D_GoodsID_ColumnName + " IN(" + GoodsID + ")" +
                                                " and " + SizeColor_Class.FZ_SizeIDName + " IN(" + SizeColor_Privilege.GoodsSizeID + ")";//尺码ID存在
                            }
                            else
                            {
                                SizeColor_DataTable_Source.DefaultView.RowFilter =
                                                D_GoodsID_ColumnName + " IN(" + GoodsID + ") ";
                            }

                            //双击判断数据集
                            ColorSizeDataTable = SizeColor_DataTable_Source.DefaultView.ToTable();

                            // The filter is cleared again so the shared view is left unfiltered.
                            SizeColor_DataTable_Source.DefaultView.RowFilter = "";
                        }
                        catch
                        {
                        }
                    }


                    // Get_ColorSizeView_Check fills this list through its ref parameter, and the
                    // dialog's submit handler later reads it from DialogData.
                    DialogData.EditList = new List<FZ_Class.User_Triangle_TextView>();

                    View CS_View = FZ_Class.Get_ColorSizeView_Check(this, ref DialogData.EditList, DialogData.Tables.ColorLists, DialogData.Tables.SizeLists, true, null, ColorSizeDataTable, is_FastBarCode);

                    // When no view comes back, no dialog opens and the handler simply ends.
                    if (CS_View != null)
                    {
                        // System_IsDialogState blocks a second dialog. If the flag is already true
                        // it is reset to false and this call opens nothing, so the next call can
                        // open the dialog. The flag is set to true just before showing.
                        if (CommonVariable.System_IsDialogState)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        CommonVariable.System_IsDialogState = true;

                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);

                        dialog.SetMessageView(CS_View);

                        dialog.SetTitle("尺码颜色输入");

                        // Button1 cancels through the shared ButtonHandlers instance and button2
                        // submits through DialogData. SetCancelable(false) lets only these buttons
                        // close the dialog.
                        dialog.SetButton1("取消", new EventHandler(ButtonHandlers.Instance.OnAction20));
                        dialog.SetButton2("确定", new EventHandler(DialogData.OnSubmitClick));
                        dialog.SetCancelable(false);
                        dialog.Show();
                    }
                }                                
            }
            catch (Exception ex)
            {
                // Shown with the stock-check title and the bill name.
                FunctionSet.MessgeError(this, ex, "", "库存判断-系统提示", "" + BillName, true);
            }
        }

        #region 表头或表体中的控件设置
        /// <summary>
        /// 提供动态生成新控件
        /// </summary>
        /// <param name="IsMCtrl">是否为表头属性</param>
        /// <param name="ColumnType">列属性</param>
        /// <param name="Ctrl"></param> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void BindSpecialControl(bool IsMCtrl, string ColumnType,ref CtrlMessage Ctrl) { }
        #endregion

        #region “点击弹到对话框选择事件”
        /// <summary>
        /// “表头”和“表体”中的“点击弹出复选框使用权限”事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Btn_Edit_SelectClick(object sender, EventArgs e)
        {
            // The control is found from the button's Tag, so a null sender has nothing to look up.
            if (sender == null)
            {
                return;
            }
            try
            {
                Button Btn_Edit_Select = (Button)sender;

                //隐藏软键盘
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                // The soft keyboard is hidden before the list dialog opens over it.
                imm.HideSoftInputFromWindow(Btn_Edit_Select.WindowToken, 0);
                imm.Dispose();

                //取出Tag索引
                int CtrlIndex = Convert.ToInt16(Btn_Edit_Select.Tag);
                // selectedIndex keeps the raw Tag value, so detail controls store the negative
                // number, not the mapped index.
                selectedIndex = CtrlIndex;
                CtrlMessage Ctrl;
                if (CtrlIndex >= 0)
                {
                    Ctrl = M_CtrlList[CtrlIndex];
                }
                else
                {
                    CtrlIndex = Math.Abs(CtrlIndex) - 100;
                    Ctrl = D_CtrlList[CtrlIndex];
                }

                //默认弹出对话框勾选过滤SQL是否返回为空判断。
                string Sql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(null,BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["Select_Sql"].ToString(), false, SelectRow);

                //对应数据源
                try
                {
                    // The query result becomes the control's combo table, which the add handler
                    // also reads for color and size lists.
                    Ctrl.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, Sql, null, true);

                    // The array always has one slot more than the row count, and that last slot is
                    // set to "" as a blank choice. With zero rows it holds only "".
                    Ctrl.ComBox_Items = new String[1];

                    if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                    {
                        Ctrl.ComBox_Items = new String[Ctrl.ComBoxDataTable.Rows.Count + 1];
                    }
                    //将值存到ComBox_Items数据中
                    for (int i = 0; i < Ctrl.ComBoxDataTable.Rows.Count; i++)
                    {
                        // The display column is the second comma-separated part of Select_Sql; for
                        // "Color_ID,Color_Name" it reads Color_Name.
                        Ctrl.ComBox_Items[i] = Ctrl.ComBoxDataTable.Rows[i][Ctrl.Ctrl_DataRow["Select_Sql"].ToString().Split(',')[1].ToString()].ToString();
                    }


                    //添加一个空对象
                    Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                }
                catch
                {
                }

                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                // The title is Select_Name trimmed, with "单选" and "多选" removed.
                dialog.SetTitle("" + Ctrl.Ctrl_DataRow["Select_Name"].ToString().Trim().Replace("单选", "").Replace("多选", "") + "");
                dialog.SetTitleSize(25);

                // If the query threw before the array was rebuilt, the items keep their earlier
                // value, and when that is null the dialog opens without a list.
                if (Ctrl.ComBox_Items != null)
                {
                    // Choices are passed to ComBox_ItemSelected.
                    dialog.SetListView_CheckBox(Ctrl.ComBox_Items, ComBox_ItemSelected, false);
                }
                dialog.Show();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", "" + BillName + "-下拉框出错!", true);
            }
        }
        #endregion
              
        #region “表体商品数量输入框 - 回车事件”

        /// <summary>
        /// “表体商品数量输入框 - 回车事件”
        /// </summary>
        /// <param name="v"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GoodsNumber_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode K;
                // A null key event counts as Enter, so code can call this directly to trigger an
                // add.
                if (e == null)
                {
                    K = Keycode.Enter;
                }
                else
                {
                    K = e.KeyCode;
                }
                // Enter adds the goods only when the fast goods select setting reads "1"; in
                // every other case false is returned so the key keeps its normal handling.
                if (K == Keycode.Enter && FunctionSet.ReadLoginSetValue(this, BillName + "_IsFastGoodsSelect", "").ToString() == "1")
                {
                    // Passes null for both arguments, which the add handler never reads.
                    Add_Goods_Enter_Click(null, null);
                    return true;
                }
            }
            catch
            { }
            // Exceptions are swallowed here and reported as not handled.
            return false;
        }

        #endregion

        #region “表头/表体控件 - 回车事件”

        /// <summary>
        /// “表头/表体控件 - 回车事件”
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HandleEditTextEnter(View e, KeyEvent i)
        {
            try
            {
                Keycode K;
                // As in the quantity handler, a null key event is treated as Enter.
                if (i == null)
                {
                    K = Keycode.Enter;
                }
                else
                {
                    K = i.KeyCode;
                }
                if (K == Keycode.Enter)
                {
                    bool MType = false;
                    //判断是表头还是表体 
                    CtrlMessage CurrentCtrl = null;
                    // The view is matched by reference against CtrlName, header list first. MType
                    // is true only for a header match.
                    foreach (CtrlMessage tempCtrl in M_CtrlList)
                    {
                        if (tempCtrl.CtrlName == e)
                        {
                            CurrentCtrl = tempCtrl;
                            MType = true;
                            break;
                        }
                    }
                    // Only searched when no header control matched. If neither list holds the
                    // view, CurrentCtrl stays null and MType is false.
                    if (!MType)
                    {
                        foreach (CtrlMessage tempCtrl in D_CtrlList)
                        {
                            if (tempCtrl.CtrlName == e)
                            {
                                CurrentCtrl = tempCtrl;
                                MType = false;
                                break;
                            }
                        }
                    }

                    // The result of EditText_EnterEvent decides whether the key counts as handled.
                    return EditText_EnterEvent(this, e, i, CurrentCtrl, MType);
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// “表头/表体控件 - 回车事件”
        /// </summary>
        /// <param name="context"></param>
        /// <param name="v"></param>
        /// <param name="e"></param>
        /// <param name="CurrentCtrl"></param>
        /// <param name="IsM"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool EditText_EnterEvent(Context context, View v, KeyEvent e, CtrlMessage CurrentCtrl, bool IsM)
        {
            // This returns false, so Enter keeps its normal handling unless an override returns
            // true.
            return false;
        }
        #endregion

        #region 扫描绑定条码值和商品
        /// <summary>
        /// “条码 - 快速提交”
        /// </summary>
        /// <param name="context"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Select_BarCode(Context context)
        {
            // The state object links the scan work to this activity and the given context for the
            // background task.
            BarcodeScanState ScanState = new BarcodeScanState();
            ScanState.Owner = this;
            ScanState.context = context;
            try
            {
                // In fast barcode mode no progress dialog is shown and IsThreadGO is not set here;
                // the lookup still starts below.
                if (Is_FastBarcode == false)
                {
                    progressDialog = new User_ProgressBarDialog(ScanState.context, Resource.Style.MyDialog);
                    
                    // IsThreadGO is set to true before the dialog opens, and its cancel button
                    // calls ClearThreadFlag.
                    IsThreadGO = true;

                    progressDialog.SetTitle("系统提示");
                    progressDialog.SetMessage("正在获取信息中。。。");
                    progressDialog.SetButton("取消", new EventHandler(ClearThreadFlag));
                    
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();
                }
                // BuildBarcodeMessage runs on the thread pool. The returned task and its string
                // are not kept here.
                Task.Factory.StartNew<string>(new Func<string>(ScanState.BuildBarcodeMessage));

            }
            catch
            {
            }
        }
        /// <summary>
        /// “商品ID - 快速提交”
        /// </summary>
        /// <param name="context"></param>
        /// <param name="GoodsID"></param>
        /// <param name="GoodsName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Select_GoodsID(Context context, string GoodsID = "", string GoodsName = "")
        {
            GoodsSelectState SelectState = new GoodsSelectState();
            SelectState.Owner = this;
            SelectState.context = context;
            try
            {
                // The goods control is changed only by non-empty arguments, so calling with the
                // defaults keeps its current ID and name.
                if (GoodsID != "" && Ctrl_D_GoodsName != null)
                {
                    Ctrl_D_GoodsName.ReturnID = GoodsID;
                }
                if (GoodsName != "" && Ctrl_D_GoodsName != null)
                {
                    Ctrl_D_GoodsName.ShowText = GoodsName;
                }


                // Unlike the barcode path, this always shows the progress dialog, and its cancel
                // button calls ClearThreadFlagOnClose.
                progressDialog = new User_ProgressBarDialog(SelectState.context, Resource.Style.MyDialog);
                IsThreadGO = true;

                progressDialog.SetTitle("系统提示");
                progressDialog.SetMessage("正在获取信息中。。。");
                progressDialog.SetButton("取消", new EventHandler(ClearThreadFlagOnClose));

                progressDialog.SetCancelable(false);
                progressDialog.Show();
                // The manual goods lookup runs in the background while the dialog is showing.
                Task.Factory.StartNew<string>(new Func<string>(SelectState.BuildManualMessage));
               
            }
            catch
            {
            }
        }
        #endregion

        #endregion

        #region 其他方法

        /// <summary>
        /// 键盘快捷键触发
        /// </summary>
        /// <param name="v"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            Keycode K;
            // A null key event counts as Enter. Any other key returns false so it is handled
            // normally.
            if (e == null)
            {
                K = Keycode.Enter;
            }
            else
            {
                K = e.KeyCode;
            }
            if (K == Keycode.Enter)
            {
                try
                {
                    // An empty Ctrl_Bill_Number text is rejected before anything is cleared.
                    if (Ctrl_Bill_Number != null)
                    {
                        if (Ctrl_Bill_Number.ShowText == "")
                        {
                            FunctionSet.MessgeError(this, null, "条码不能为空!", "", "", true);
                            // Selecting all on focus lets the next scan replace the text.
                            EText_Barcode.SetSelectAllOnFocus(true);
                            return true;
                        }
                    }

                    // The earlier selection, the detail control values and UI, and the last
                    // barcode result are cleared before each scan, even when the barcode text
                    // turns out blank.
                    SelectRow = null;
                    Clear_D_CtrlListText_Value(false, 1);
                    Clear_D_CtrlListText_UI(false, 1);
                    BarCodeReturnValue = null;

                    // Blank barcode text stops here with the cleared state, and the key is still
                    // reported as handled.
                    if (EText_Barcode.Text.Trim() != "")
                    {
                        lastBarCode = EText_Barcode.Text.Trim();

                        // In barcode-only mode a code already in Add_BarCodeList is rejected.
                        if (User_Privilege.IsBarCodeOnly && Add_BarCodeList.Contains(lastBarCode))
                        {
                            FunctionSet.MessgeError(this, null, "请扫描未出明细的条码!", "", "", true);
                            EText_Barcode.SetSelectAllOnFocus(true);
                            return true;
                        }

                        //软键盘隐藏处理
                        InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(EText_Barcode.WindowToken, 0);
                        imm.Dispose();

                        // When a check handler exists, Select_BarCode_Before decides whether to go
                        // on. On false, its Msg is shown only when it is not empty, so an empty
                        // Msg cancels silently.
                        if (checkHandler != null)
                        {
                            string Msg = "";
                            if (checkHandler.Select_BarCode_Before(this, true, EText_Barcode.Text, ref Msg))
                            {
                                // The progress dialog and IsThreadGO are set up before
                                // GetGoodsSelectMessage starts, and its cancel button calls
                                // ClearThreadFlagOnCancel.
                                progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);

                                IsThreadGO = true;

                                progressDialog.SetTitle("系统提示");
                                progressDialog.SetMessage("正在获取信息中。。。");
                                progressDialog.SetButton("取消", new EventHandler(ClearThreadFlagOnCancel));

                                progressDialog.SetCancelable(false);
                                progressDialog.Show();
                                Task.Factory.StartNew<string>(new Func<string>(GetGoodsSelectMessage));
                            }
                            else if (Msg != "")
                            {
                                FunctionSet.MessgeError(this, null, Msg, "", "", true);
                            }
                        }
                        else
                        {
                            // Without a check handler the barcode goes straight to
                            // GetGoodsSelectMessageForBarcode, and its cancel button calls
                            // ClearThreadFlagOnDismiss.
                            progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                            
                            IsThreadGO = true;

                            progressDialog.SetTitle("系统提示");
                            progressDialog.SetMessage("正在获取信息中。。。");
                            progressDialog.SetButton("取消", new EventHandler(ClearThreadFlagOnDismiss));

                            progressDialog.SetCancelable(false);
                            progressDialog.Show();
                            Task.Factory.StartNew<string>(new Func<string>(GetGoodsSelectMessageForBarcode));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors show the barcode-binding title with the bill name.
                    FunctionSet.MessgeError(this, ex, "", "系统提示-扫描绑定条码", "" + BillName, true);
                }

                // Enter is always reported as handled on this path, including after errors and
                // rejections.
                return true;
            }
            return false;
        }
        #endregion
    }
}
