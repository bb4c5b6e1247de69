/*
 * Handles key-up events for the bill screen's edit fields: lookup fields, the goods-quantity
 * field, ordinary fields and the barcode field. A lookup field's Tag picks its entry in the header
 * list M_CtrlList or the detail list D_CtrlList. Its typed text becomes a SQL LIKE filter, which
 * is placed with other lookup settings in the shared Struct_SelectData before a selection activity
 * is started for a result. Enter in other fields moves focus to the next editable, visible control
 * of the same list, and past the last detail control it saves the goods row through AddGoodsList.
 * Barcode and goods-ID searches show a non-cancelable progress dialog, then run on a background
 * task. Every key-up handler treats a null KeyEvent as Enter, so code can call it directly.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Generic;
using Java;
using Android.Text;
using Android.Media;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;
using Android.Database;
using Android.App;
using Android.OS;
using Android.Graphics;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.Content.PM;
using Uri = Android.Net.Uri;
using Android.Provider;
using Android.Runtime;
using System.Linq;

namespace XH_Bill
{

    /// <summary>
    /// 单据相关控件窗体
    /// </summary>
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 查询相对应事件
        /// </summary>
        public bool SelectText_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode keyCode;
                if (e == null)
                    keyCode = Keycode.Enter;
                else
                    keyCode = e.KeyCode;
                //回车键
                if (keyCode == Keycode.Enter)
                {
                    // Records whether the control came from the header list; it is sent to the
                    // selection activity in the bundle.
                    bool IsMCtrl = false;
                    BarCodeReturnValue = null;  //清空获取值
                    EditText TempView = (EditText)v;
                    // The Tag encodes both list and position: a tag of zero or more indexes
                    // M_CtrlList directly, and detail tags are negative with an offset of 100, so
                    // tag -103 gives Math.Abs(-103) - 100 = 3, which is D_CtrlList[3]. A
                    // non-numeric tag or one outside the Int16 range throws and ends in the catch.
                    int CtrlIndex = Convert.ToInt16(v.Tag);
                    // Stores the index before the detail offset is removed below, so detail
                    // controls keep their negative value here.
                    ComBox_CtrlIndex = CtrlIndex;
                    //表头还是表体
                    CtrlMessage Ctrl_List;
                    // Tag 0 counts as a header control.
                    if (CtrlIndex >= 0)
                    {
                        IsMCtrl = true;
                        Ctrl_List = M_CtrlList[CtrlIndex];
                    }
                    else
                    {
                        //表体
                        CtrlIndex = Math.Abs(CtrlIndex) - 100;
                        Ctrl_List = D_CtrlList[CtrlIndex];
                    }

                    // Blank text opens no lookup but still returns true, so the Enter is consumed.
                    if (TempView.Text.Trim() != "")
                    {
                        //获取焦点,隐藏软键盘
                        InputMethodManager imm = (InputMethodManager)this.GetSystemService(Android.Content.Context.InputMethodService);
                        // The keyboard is hidden before the selection activity opens over this
                        // screen.
                        imm.HideSoftInputFromWindow(TempView.WindowToken, 0);
                        imm.Dispose();
                        //搜索类型
                        string ResultField = Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.ret_t_Field)].ToString().Split(',')[1].ToString();
                        //搜索字段
                        string targetField = Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.field)].ToString();
                        // The field setting is a comma-separated list of column names, and empty
                        // entries are skipped below. ResultField above takes the second comma item
                        // of the ret_t_Field setting, so a value without a comma throws and the
                        // outer catch logs it.
                        string[] targetField_List = targetField.Split(',');
                        // Holds the extra WHERE fragment and stays empty when neither match option
                        // is on.
                        string OtherFiler = "";
                        //强制编号起始位置搜索
                        string Mid = CommonVariable.System_IsPDA ? "" : "%";
                        //查找文本
                        string SearchText = TempView.Text.Trim().Replace("'", "''");

                        #region 查找条件

                        //查找条件2
                        if (Convert.ToBoolean(Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.OpenIsMatchHeadID)]) && targetField != "")
                        {
                            // The first non-empty field opens the group with "(". Each later field
                            // adds an OR clause, and the group closes with ")" after the loop. On a PDA the
                            // first field is matched exactly, with no wildcard; other devices use
                            // the help-code matcher instead.
                            for (int i = 0; i < targetField_List.Length; ++i)
                            {
                                if (targetField_List[i] != "")
                                {
                                    if (i == 0)
                                    {
                                        if (CommonVariable.System_IsPDA)
                                            OtherFiler = ("(" + targetField_List[i] + " LIKE '" + SearchText + "'");
                                        else
                                            OtherFiler = "(" + FunctionSet.HelpCode_FindStr(targetField_List[i], TempView.Text.Trim());
                                    }
                                    else
                                    {
                                        // Later fields use a prefix match built from SearchText
                                        // plus Mid, so typing AB on a non-PDA device gives "OR col
                                        // LIKE 'AB%'". SearchText has each single quote doubled so
                                        // it stays inside the SQL literal.
                                        OtherFiler += (" OR " + targetField_List[i] + " LIKE '" + SearchText + Mid + "'");
                                    }
                                }
                            }
                            // The group is closed only if some field added text to it.
                            if (OtherFiler != "")
                                OtherFiler += ")";
                        }
                        //查找条件
                        if (Convert.ToBoolean(Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.OpenIsMatch)]))
                        {
                            // With no head-ID filter, ResultField GoodsID and text AB on a non-PDA
                            // device give "(GoodsID LIKE 'AB%')". With an existing filter F, the
                            // result is "(F OR (GoodsID LIKE 'AB%'))", so either match is
                            // accepted.
                            if (OtherFiler == "")
                                OtherFiler += ("(" + ResultField + " LIKE '" + SearchText + Mid + "')");
                            else
                                OtherFiler = ("(" + OtherFiler + " OR (" + ResultField + " LIKE '" + SearchText + Mid + "'))");
                        }

                        #endregion

                        //只读不查找
                        if (Ctrl_List.IsReadOnly)
                            return false;

                        List<string> Grid_ShowTitle = new List<string>();
                        // Columns shown in the selection grid come from the control's gtval
                        // setting.
                        Grid_ShowTitle = FunctionSet.Get_ShowColumnList(this, Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.gtval)].ToString(), false);

                        // The lookup query travels through the shared Struct_SelectData rather
                        // than the intent bundle, so all its fields are set before the activity is
                        // started.
                        Struct_SelectData.FilerList = Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.ret_t_str)].ToString();
                        Struct_SelectData.SqlString = Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.str)].ToString();

                        // Replaces the SqlString set just above with the value returned by
                        // Bill_Select_Before_Judge. That call gets the raw str setting and both
                        // control lists by ref, so it can also change them.
                        Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList
                                     , ref Ctrl_List, Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.str)].ToString(), false
                                     , SelectRow);

                        Struct_SelectData.OtherFiler = OtherFiler;
                        // Must run after the SqlString assignment above, because the WHERE check
                        // is made on the final query text.
                        Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                        Struct_SelectData.ShowColumnList = Grid_ShowTitle;
                        Struct_SelectData.ShowColumnList2 = "";
                        // The alias setting is optional: if reading it throws, ShowColumnList2
                        // stays empty.
                        try
                        {
                            Struct_SelectData.ShowColumnList2 = Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.alias)].ToString();
                        }
                        catch
                        {

                        }
                        // The table behind the previous selection's row is disposed before a new
                        // lookup, and any error from that is ignored.
                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            try
                            {
                                Struct_SelectData.Select_DataRow.Table.Dispose();
                            }
                            catch { }
                        }
                        // Defaults to no check boxes when the ShowCheckBox setting is missing or
                        // cannot be converted.
                        Struct_SelectData.IsShowCheckBox = false;
                        try
                        {
                            Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.ShowCheckBox)]);
                        }
                        catch
                        {

                        }
                        Struct_SelectData.IsSelect = false;
                        Intent intent = new Intent(this, typeof(XH_Bill.Select_Activity));
                        Bundle bundle = new Bundle();
                        // The raw tag is sent, not the adjusted index, so a detail control at
                        // index 3 passes -103.
                        bundle.PutInt(GetString(XH_Bill.Resource.String.ComBox_CtrlIndex), Convert.ToInt16(v.Tag));
                        // ReturnID is the ret_t_Text setting with the LP and RP resource strings
                        // removed.
                        bundle.PutString(GetString(XH_Bill.Resource.String.ReturnID), Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.ret_t_Text)].ToString().Trim().Replace(GetString(XH_Bill.Resource.String.LP), "").Replace(GetString(XH_Bill.Resource.String.RP), ""));
                        bundle.PutString(GetString(XH_Bill.Resource.String.Title), Ctrl_List.CtrlName.Text);
                        bundle.PutBoolean(GetString(XH_Bill.Resource.String.IsBill), true);

                        //带出返回结果
                        try
                        {
                            // The control's text setting is optional, and a failure here only
                            // leaves ShowText out of the bundle.
                            bundle.PutString(GetString(XH_Bill.Resource.String.ShowText), Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.text)].ToString().Trim());
                        }
                        catch { }

                        // All three puts share one try, so if reading the field setting throws,
                        // BillXMLID is not added either.
                        try
                        {
                            bundle.PutBoolean(GetString(XH_Bill.Resource.String.IsMCtrl), IsMCtrl);
                            bundle.PutString(GetString(XH_Bill.Resource.String.field), Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.field)].ToString());
                            bundle.PutString(GetString(XH_Bill.Resource.String.BillXMLID), Bill_XMLID);
                        }
                        catch
                        {

                        }
                        //如果是商品编号按钮需要更换布局或初始化
                        if (Ctrl_List.Equals(Ctrl_D_GoodsName))
                        {
                            // The goods-name control opens an image selection activity instead,
                            // but it keeps the same bundle and adds more keys to it.
                            intent = new Intent(this, typeof(XH_Bill.Select_Image_Activity));
                            string ShowField = "";
                            string Edit_ImgField = "";
                            string CustomListColumn = "";

                            //查看是否选择复选框
                            try
                            {
                                // The per-bill login setting BillName + "CheckBox" overrides the
                                // ShowCheckBox value set above; any value other than "Yes" turns
                                // check boxes off.
                                if (FunctionSet.ReadLoginSetValue(this, BillName + "CheckBox", "").ToString() == "Yes")
                                    Struct_SelectData.IsShowCheckBox = true;
                                else
                                    Struct_SelectData.IsShowCheckBox = false;
                            }
                            catch
                            {

                            }

                            //设置显示字段
                            try
                            {
                                // Builds CustomListColumn from the alias setting, or from gtval if
                                // the alias is empty. Entries are split on '|' after '&' and ','
                                // are turned into '|'. Each entry has the form expr/alias, so
                                // "g.Name/GName|g.Spec/Spec" gives "g.Name AS GName , g.Spec AS
                                // Spec".
                                string ALiasStr = Struct_SelectData.ShowColumnList2;
                                if (ALiasStr == "") ALiasStr = Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.gtval)].ToString().Replace('&', '|').Replace(',', '|');
                                ALiasStr = ALiasStr.Replace('&', '|').Replace(',', '|');
                                foreach (string strs in ALiasStr.Split('|'))
                                {
                                    // An entry without '/' throws on the next index, and the catch
                                    // stops the loop but keeps the pairs already built.
                                    var strs_list = strs.Split('/');
                                    string bef, aft;
                                    bef = strs_list[0];
                                    aft = strs_list[1];
                                    // An alias equal, ignoring case, to the second item of
                                    // ret_t_Field is left out of the column list.
                                    if (aft.ToUpper() != Ctrl_List.Ctrl_DataRow[GetString(XH_Bill.Resource.String.ret_t_Field)].ToString().Split(',')[1].ToUpper()) //不要查询到原字段名称
                                    {
                                        if (CustomListColumn == "")
                                            CustomListColumn = bef + " AS " + aft;
                                        else
                                            CustomListColumn = CustomListColumn + " , " + bef + " AS " + aft;
                                    }
                                }
                            }
                            catch { }

                            //设置图片字段
                            bool Is_Select_Image_Format = false;
                            try
                            {
                                // The display field, image field and column list are passed by
                                // ref, so this call can replace the values built above and set the
                                // image-format flag.
                                User_ChangeClass.SelectGoods_Image_Format(this, BillName, ref Is_Select_Image_Format, ref ShowField
                                     , ref Edit_ImgField, ref CustomListColumn, false);
                            }
                            catch { }

                            bundle.PutString(GetString(XH_Bill.Resource.String.BillName), BillName);
                            bundle.PutString(GetString(XH_Bill.Resource.String.ShowField), ShowField);
                            bundle.PutString(GetString(XH_Bill.Resource.String.Edit_ImgField), Edit_ImgField);
                            bundle.PutString(GetString(XH_Bill.Resource.String.List_CustomColumn), CustomListColumn);
                            bundle.PutBoolean(GetString(XH_Bill.Resource.String.IsImage), Is_Select_Image_Format);

                            // Unit-rate values are sent only for the goods lookup.
                            bundle.PutString(GetString(XH_Bill.Resource.String.URate_ColumnName), URate_ColumnName);
                            bundle.PutString(GetString(XH_Bill.Resource.String.URate_UnitID), URate_UnitID);
                            bundle.PutString(GetString(XH_Bill.Resource.String.URate_UnitName), URate_UnitName);
                        }
                        intent.PutExtras(bundle);
                        // Request code 0 is used for every lookup started here.
                        StartActivityForResult(intent, 0);
                    }
                    // True means Enter was handled; the read-only case returns false before any
                    // activity is started.
                    return true;
                }
                return false;
            }
            catch (Exception error)
            {
                //记录错误日志
                FunctionSet.MessgeError(this, error, "", "", BillName + " SelectText_KeyUpEvent ", true);
                // Errors are logged with the bill name and the key is reported as not handled.
                return false;
            }
        }

        /// <summary>
        /// 转到商品数量
        /// </summary>
        public bool GoodsNumber_KeyUpEvent(View v, KeyEvent e)
        {
            // A failure here is swallowed silently, and the method then returns false.
            try
            {
                Keycode keyCode;
                if (e == null)
                    keyCode = Keycode.Enter;
                else
                    keyCode = e.KeyCode;
                //回车键
                if (keyCode == Keycode.Enter)
                {
                    //是否已经进行商品变更了,如果没有,则强制保存一行
                    if (!IsChangeGoodsRowIng && FunctionSet.ReadLoginSetValue(this, BillName + "NoSelectGo", "").ToString() != "No")
                    {
                        // Enter in the quantity field saves the row at once, unless a goods-row
                        // change is already in progress or the login setting BillName +
                        // "NoSelectGo" is "No".
                        AddGoodsList(this, null, -1, true, "");
                        return true;
                    }
                    // Otherwise focus moves to the next detail control after the quantity control.
                    // If that control is not in D_CtrlList, IndexOf gives -1 and the scan starts
                    // at the first detail control.
                    return EditText_EnterEvent(this, v, e, Ctrl_D_GoodsNumber, false);
                }
            }
            catch
            {

            }
            // Keys other than Enter and any exception both return false.
            return false;
        }

        /// <summary>
        /// 回车转换事件
        /// </summary>
        private bool EditText_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode keyCode;
                if (e == null)
                    keyCode = Keycode.Enter;
                else
                    keyCode = e.KeyCode;
                //回车键
                if (keyCode == Keycode.Enter)
                {
                    // The owning list is found by comparing each entry's CtrlName with v by
                    // reference, header list first.
                    bool IsM = false;
                    CtrlMessage Ctrl_List = null;
                    //查找
                    foreach (CtrlMessage mp in M_CtrlList)
                    {
                        if (mp.CtrlName == v)
                        {
                            Ctrl_List = mp;
                            IsM = true;
                            break;
                        }
                    }
                    //查找
                    if (!IsM)
                    {
                        // If v is in neither list, Ctrl_List stays null and IsM stays false, so
                        // the move continues in the detail list from its start, since
                        // IndexOf(null) finds no entry.
                        foreach (CtrlMessage mp in D_CtrlList)
                        {
                            if (mp.CtrlName == v)
                            {
                                Ctrl_List = mp;
                                IsM = false;
                                break;
                            }
                        }
                    }
                    return EditText_EnterEvent(this, v, e, Ctrl_List, IsM);
                }
                else if (keyCode == Keycode.F1 && SelectRow != null && !IsChangeGoodsRowIng)
                {
                    // F1 saves the current goods row, but only when a row is selected and no row
                    // change is in progress. The method still returns false in this case.
                    AddGoodsList(this, null, -1, true, "");
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 单据回车事件
        /// </summary>
        public virtual bool EditText_EnterEvent(Context context, View v, KeyEvent e, CtrlMessage CurrentCtrl,bool IsM)
        {
            // Returns true when focus moved to another control or the goods row was saved.
            bool IsFindSources = false;
            try
            {
                if (IsM)
                {
                    // Searching starts just after the current control; an index of -1 makes it
                    // start at the first control.
                    int index = M_CtrlList.IndexOf(CurrentCtrl);
                    for (int i = index + 1; i < M_CtrlList.Count; ++i)
                    {
                        // A control qualifies only if it is not read-only, has an InputType other
                        // than Null, and its third ancestor exists and is Visible. If the first or
                        // second parent is null, this throws, the catch swallows it and the method
                        // returns false.
                        if (!M_CtrlList[i].IsReadOnly && M_CtrlList[i].CtrlName.Parent.Parent.Parent != null
                            && ((View)M_CtrlList[i].CtrlName.Parent.Parent.Parent).Visibility == ViewStates.Visible
                            //过滤只读
                            && M_CtrlList[i].CtrlName.InputType != InputTypes.Null)
                        {
                            CtrlMessage ChNEXT = M_CtrlList[i];
                            // The chosen control is passed by ref to GoToCurrsors, which receives
                            // focus.
                            GoToCurrsors(context, ref ChNEXT, true);
                            IsFindSources = true;
                            break;
                        }
                    }
                }
                else
                {
                    int index = D_CtrlList.IndexOf(CurrentCtrl);
                    for (int i = index + 1; i < D_CtrlList.Count; ++i)
                    {
                        if (!D_CtrlList[i].IsReadOnly && D_CtrlList[i].CtrlName.Parent.Parent.Parent != null
                            && ((View)D_CtrlList[i].CtrlName.Parent.Parent.Parent).Visibility == ViewStates.Visible
                            //过滤只读
                            && D_CtrlList[i].CtrlName.InputType != InputTypes.Null)
                        {
                            CtrlMessage ChNEXT = D_CtrlList[i];
                            GoToCurrsors(context, ref ChNEXT, true);
                            IsFindSources = true;
                            break;
                        }
                    }
                    //转到保存
                    if (!IsFindSources)
                    {
                        // Only the detail list has this fallback: past its last editable control,
                        // Enter saves the goods row. Past the last header control, nothing happens
                        // and false is returned.
                        AddGoodsList(this, null, -1, true, "");
                        IsFindSources = true;
                    }
                }
            }
            catch { }
            return IsFindSources;
        }


        /// <summary>
        /// 选择商品快速通道
        /// </summary>
        public void Select_BarCode(Context context)
        {
            try
            {
                //自动跳转提示
                if (Is_FastBarcode == false)
                {
                    UShowDialog = new User_ProgressBarDialog(context, FentaRix.Resource.Style.MyDialog);
                    IsThreadGO = true;
                    UShowDialog.SetTitle(XH_Bill.Resource.String.Information);
                    UShowDialog.SetMessage(GetString(XH_Bill.Resource.String.DealInformation));
                    // The Cancel button's handler does nothing. Together with
                    // SetCancelable(false), the dialog stays open until code dismisses it.
                    UShowDialog.SetButton(GetString(Resource.String.Cancel), (z1, y1) =>
                    {

                    });
                    UShowDialog.SetCancelable(false);
                    UShowDialog.Show();
                }
                // The task is not awaited, and the string it returns is not used here.
                var TaskSelectSql = Task.Factory.StartNew(() =>
               {
                   try
                   {
                      // Runs off the UI thread. Errors close the wait dialog, are logged and an
                      // empty string is returned instead.
                      return User_Change.BarCode_Find(this);
                   }
                   catch (Exception error)
                   {
                       // The catch runs on the worker thread, so closing the dialog is posted to
                       // the UI thread.
                       RunOnUiThread(Dismiss_Dialog);
                       //记录错误日志
                       FunctionSet.MessgeError(this, error, "", "", BillName + " 获取条码 ", true);
                       return "";
                   }
               });
            }
            catch
            {

            }
        }
        /// <summary>
        /// 选择商品快速通道
        /// </summary>
        public void Select_GoodsID(Context context,string GoodsID="",string GoodsName ="",string Select_GoodsNumber="1", DataRow Bill_Select_DataRow = null)
        {
            try
            {
                // A given ID or name replaces the goods control's values first, while empty
                // arguments leave the current ones in place. Nothing is set when Ctrl_D_GoodsName
                // is null.
                if (GoodsID != "" && Ctrl_D_GoodsName != null)
                    Ctrl_D_GoodsName.ReturnID = GoodsID;
                if (GoodsName != "" && Ctrl_D_GoodsName != null)
                    Ctrl_D_GoodsName.ShowText = GoodsName;

                // Unlike Select_BarCode, the wait dialog is always shown here.
                UShowDialog = new User_ProgressBarDialog(context, FentaRix.Resource.Style.MyDialog);
                IsThreadGO = true;
                UShowDialog.SetTitle(XH_Bill.Resource.String.Information);
                UShowDialog.SetMessage(GetString(XH_Bill.Resource.String.DealInformation));
                UShowDialog.SetButton(GetString(Resource.String.Cancel), (z1, y1) =>
                {
                });
                UShowDialog.SetCancelable(false);
                UShowDialog.Show();
                var TaskSelectSql = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The quantity is passed as a string, with "1" as the default, together
                        // with the optional source row.
                        return User_Change.GoodsID_Find(this, Select_GoodsNumber, Bill_Select_DataRow);
                    }
                    catch (Exception error)
                    {
                        RunOnUiThread(Dismiss_Dialog);
                        //记录错误日志
                        FunctionSet.MessgeError(this, error, "", "", BillName + " 获取条码 ", true);
                        return "";
                    }
                });
            }
            catch
            {

            }
        }

        /// <summary>
        /// 条码回车事件
        /// </summary>
        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode keyCode;
                if (e == null)
                    keyCode = Keycode.Enter;
                else
                    keyCode = e.KeyCode;
                //回车键
                if (keyCode == Keycode.Enter)
                {
                    //如果为空
                    if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "")
                    {
                        // Without a bill number the scan is refused: a message is shown and the
                        // barcode text is selected when it next gets focus. The key is still
                        // consumed, and the goods fields are not cleared.
                        FunctionSet.MessgeError(this, null, GetString(Resource.String.Bill_35Message), "", "", true);
                        EText_Barcode.SetSelectAllOnFocus(true);
                        return true;
                    }
                    // The detail fields and the selected row are cleared before the text is
                    // checked, so Enter on an empty barcode still clears the goods form.
                    BarCodeReturnValue = null;  //清空获取值
                    SelectRow = null;
                    Clear_D_CtrlListText_Value(false, 1);   //清空商品窗体
                    Clear_D_CtrlListText_UI(false, 1);      //清空商品窗体UI
                    if (EText_Barcode.Text.Trim() != "")
                    {
                        //上个条码数值
                        Scan_BarCode = EText_Barcode.Text.Trim();
                        //如果已经添加过
                        if (User_Privilege.IsBarCodeOnly && Add_BarCodeList.Contains(Scan_BarCode))
                        {
                            // When the privilege allows each barcode only once, a barcode already
                            // in Add_BarCodeList is refused with an error sound, a vibration and a
                            // message.
                            FunctionSet.Play_Error_Sound(this, GetString(Resource.String.Bill_43Message));
                            FunctionSet.Start_Vibration(this);
                            FunctionSet.MessgeError(this, null, GetString(Resource.String.Bill_44Message), "", "", true);
                            EText_Barcode.SetSelectAllOnFocus(true);
                            return true;
                        }
                        // The Select_BarCode_Before hook can stop the search; its error text is
                        // shown only when it is not empty.
                        if (User_Change != null)
                        {
                            string ErrDetails = "";
                            //如果返回真正取值 否则只返回是否
                            if (User_Change.Select_BarCode_Before(this, true, Scan_BarCode, ref ErrDetails))
                            {
                                Select_BarCode(this);
                            }
                            else if (ErrDetails != "")
                            {
                                FunctionSet.MessgeError(this, null, ErrDetails, "", "", true);
                            }
                        }
                        else
                        {
                            // Without a User_Change object the search runs with no pre-check.
                            Select_BarCode(this);
                        }
                    }
                    // Enter is always consumed once the bill-number check passes, even when the
                    // barcode is blank.
                    return true;
                }
                return false;
            }
            catch (Exception error)
            {
                //记录错误日志
                FunctionSet.MessgeError(this, error, "", GetString(Resource.String.Bill_57Message), BillName ?? "", true);
                // Errors are logged with a fixed message and the bill name, or an empty name if it
                // is null.
                return false;
            }
        }
    }
}
