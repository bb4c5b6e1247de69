using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using Android.OS;
using System.Data;
using Android.Content;
using static FentaRix.Global_Variables;
using Android.Views;
using Android.Preferences;
using Android.Views.InputMethods;
using Mono.Data.Sqlite;
using Android.Graphics;
using Android.Text;
using FentaRix;
using XH_Bill;
using XH_Bill_SN;
using Licensing.Core;

namespace XH_Bill_SN
{
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]    
#endif
    public partial class Bill_SN_Activity : Activity
    {


        /// <summary>
        /// 商品单据列表的某行显示序列号
        /// </summary>
        /// <param name="Goods_Index"></param>
        public void Goods_ListView_ItemClick_ShowSN(int Goods_Index)
        {
            #region 核心代码

            try
            {
                DataRow GoodsRow = D_DataTable.Rows[Goods_Index];


                LinearLayout linearLayout = new LinearLayout(this);
                View view = this.LayoutInflater.Inflate(Resource.Layout.Add_SN_List, linearLayout, false);

                LinearLayout Add_SN_LinearLayout_11 = view.FindViewById<LinearLayout>(Resource.Id.Add_SN_LinearLayout11);

                LinearLayout Add_SN_LinearLayout_In_1 = view.FindViewById<LinearLayout>(Resource.Id.Add_SN_LinearLayout_In_1);

                TableLayout Add_SN_TableLayout_In_2 = view.FindViewById<TableLayout>(Resource.Id.Add_SN_TableLayout_In_2);
                TableLayout Add_SN_TableLayout_Select = view.FindViewById<TableLayout>(Resource.Id.Add_SN_TableLayout_Select);

                Button Btn_Sn_BarCodeAdd = view.FindViewById<Button>(Resource.Id.Add_SN_Button_BarCodeAdd);
                EditText Edit_Sn_BarCode = view.FindViewById<EditText>(Resource.Id.Add_SN_EditText_BarCode);
                ListView LView_SN = view.FindViewById<ListView>(Resource.Id.Add_SN_ListView);
                List<ComBoxItemData> LView_SN_Data = new List<ComBoxItemData>();
                SN_ItemAdapter Sn_Item;

                DataRow[] dr = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table, ref GoodsRow);
                if (dr != null)
                {
                    for (int i = 0; i < dr.Length; i++)
                    {
                        ComBoxItemData Item = new ComBoxItemData();
                        Item.ItemText = dr[i][SN_Privilege.Sn_SerialNumberColumn].ToString();
                        Item.TagObj1 = true;
                        Item.ItemDataRow = dr[i];
                        LView_SN_Data.Add(Item);
                    }
                }
                Sn_Item = new SN_ItemAdapter(this, LView_SN_Data);
                LView_SN.Adapter = Sn_Item;

                EditTextKeyListener Edit_Sn_BarCodeKeyListener;
                Edit_Sn_BarCodeKeyListener = new EditTextKeyListener();
                Edit_Sn_BarCodeKeyListener.KeyUpEvent += new KeyEventHander(delegate(View v, KeyEvent k)
                {
                   
                    return false;
                });
                Edit_Sn_BarCode.SetOnKeyListener(Edit_Sn_BarCodeKeyListener);


                //此处调用选择条码之前的条件
                Add_SN_TableLayout_Select.Visibility = ViewStates.Gone;
                Add_SN_LinearLayout_In_1.Visibility = ViewStates.Gone;
                Add_SN_TableLayout_In_2.Visibility = ViewStates.Gone;

                string SNSelectstr;
                SNSelectstr = "";
                bool runnow;
                runnow = true;
                try
                {
                    if (billHandler != null)
                    {
                        billHandler.SN_isOneGoods_Handle(this, BillName, ref runnow);
                    }
                }
                catch
                {
                }
                if (runnow)
                {
                    if (D_DataTable.Columns[D_GoodsID_ColumnName].DataType.ToString().ToUpper() == SqlColumnType.Integer.ToString().ToUpper())
                    {
                        // When the goods ID column is an integer the ID is inserted bare into the
                        // filter; otherwise a different fragment is used, so the column type
                        // decides how the ID is written into the SQL.
                        SNSelectstr =BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[21] + D_GoodsID_ColumnName + BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[22] + GoodsRow[D_GoodsID_ColumnName].ToString() + BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[18];

                    }
                    else
                    {
                        SNSelectstr = BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[21] + D_GoodsID_ColumnName + BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[24] + GoodsRow[D_GoodsID_ColumnName].ToString() + "";
                    }
                }




                Edit_Sn_BarCode.SetSingleLine(true);
                Btn_Sn_BarCodeAdd.Click += new EventHandler(delegate(object e, EventArgs i)
                {
                    try
                    {
                        #region 新增1


                        if (Edit_Sn_BarCode.Text.Trim().Length <= 0)
                        {
                            FunctionSet.MessgeError(this ,null,BillConnectClass.BillConnectNameClass.ct_sysMessage[156], "","", true);
                            return;
                        }

                        if (SN_ChangeClass == null)
                        {
                            FunctionSet.MessgeError(this, null, "not set SN_ChangeClass", "", "", true);
                            return;
                        }

                        // Add_Bill_SN is called before the on-screen duplicate check, so its
                        // effects happen even when the number then turns out to be already in the
                        // list.
                        if (!SN_ChangeClass.Add_Bill_SN(this, Edit_Sn_BarCode.Text.Trim()))
                        {
                            FunctionSet.MessgeError(this, null, "Add_Bill_SN error", "", "", true);
                            return;
                        }

                        SN_ItemAdapter SNList_Item = (SN_ItemAdapter)LView_SN.Adapter;
                        // This compares against the adapter's items, not LView_SN_Data, which is
                        // replaced by the confirm handler.
                        foreach (ComBoxItemData s in SNList_Item.mItems)
                        {
                            if (Edit_Sn_BarCode.Text.Trim() == s.ItemText)
                            {
                                FunctionSet.MessgeError(this, null,BillConnectClass.BillConnectNameClass.ct_sysMessage[154], "", "", true);
                                return;
                            }
                        }

                            DataRow[] dataRows2;
                            string tempSql;
                            string Sn_KeyValues = "";
                            int Sn_KeyNumber = 0;

                            foreach (DataRow r in SN_Privilege.SN_Table.Rows)
                            {
                                // The cast assumes the auto-get column is a non-null boolean; a
                                // DBNull value here throws, and the outer catch reports the error.
                                if ((bool)r[SN_Privilege.Sn_AutoGetColumn] == true)
                                {
                                    Sn_KeyNumber = Sn_KeyNumber + 1;
                                }
                            }

                            // Counting first means that when no column is flagged as auto-get the
                            // key value string stays empty and the zero count is passed on to
                            // Read_Bill_SN.
                            if (Sn_KeyNumber > 0)
                            {
                                foreach (DataRow r in SN_Privilege.SN_Table.Rows)
                                {
                                    if ((bool)r[SN_Privilege.Sn_AutoGetColumn] == true)
                                    {
                                        // A separator goes before every key value except the
                                        // first, so two flagged columns produce "value1" +
                                        // separator + "value2".
                                        if (Sn_KeyValues != "")
                                        {
                                            Sn_KeyValues += BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[4];
                                        }

                                        // Integer keys are appended bare; every other type is
                                        // wrapped in single quotes with embedded quotes doubled,
                                        // so a value such as O'Brien becomes 'O''Brien'.
                                        if (r[SN_Privilege.Sn_KeyDataType].ToString().ToUpper() == SqlColumnType.Integer.ToString().ToUpper())
                                        {
                                            Sn_KeyValues += this.D_DataTable.Rows[Goods_Index][(string)r[SN_Privilege.Sn_Column]].ToString();
                                        }
                                        else
                                        {

                                            Sn_KeyValues += "'" + this.D_DataTable.Rows[Goods_Index][(string)r[SN_Privilege.Sn_Column]].ToString().Replace("'", "''") + "'";
                                        }
                                    }
                                }
                            }

                            tempSql = SN_Privilege.SN_SelectSql;

                            // A failed read returns silently; Read_Bill_SN is relied on to report
                            // its own error.
                            if (!SN_ChangeClass.Read_Bill_SN(this, BillName, tempSql, SN_Privilege.Sn_Keys, Sn_KeyValues, Sn_KeyNumber, out dataRows2))
                            {
                                return;
                            }

                            try
                            {
                                // Any stored row that matches the key values counts as a
                                // duplicate, and the serial number is not added to the list.
                                if (dataRows2.Length > 0)
                                {
                                    FunctionSet.MessgeError(this, null, "序列号[" + Edit_Sn_BarCode.Text.Trim() + "]有重复，请仔细检查!", "", "", true);
                                    return;
                                }
                                else
                                {
                                    ComBoxItemData Item = new ComBoxItemData(); ;
                                    Item.ItemText = Edit_Sn_BarCode.Text.Trim();
                                    Item.TagObj1 = true;
                                    LView_SN_Data.Add(Item);
                                    Edit_Sn_BarCode.Text = "";
                                    // A new adapter is built over the same list instead of
                                    // notifying the old one, so the list view shows the appended
                                    // item.
                                    Sn_Item = new SN_ItemAdapter(this, LView_SN_Data);
                                    LView_SN.Adapter = Sn_Item;

                                    Edit_Sn_BarCode.RequestFocus();
                                }
                            }
                            catch (Exception ex)
                            {
                                FunctionSet.MessgeError(this, ex, "", "", "", true);
                                return;
                            }
                        
                        #endregion

                    }
                    catch (Exception ce)
                    {
                        FunctionSet.MessgeError(this, ce, "", "", BillName + "单据Goods_ListView_ItemClick_ShowSN.评估增加SN按钮事件", true);
                    }
                });

                User_Dialog User_BarCodeDialog;
                User_BarCodeDialog = new User_Dialog(this, Resource.Style.MyDialog);
                User_BarCodeDialog.SetMessageView(view);
                User_BarCodeDialog.SetTitle("请确认序列号：");
                User_BarCodeDialog.SetButton1("取消", delegate(object e, EventArgs i)
                {
                    return;
                });

                User_BarCodeDialog.SetButton2("确认", delegate(object s, EventArgs e)
                 {
                     
                        #region
                        // LView_SN.Count is the list view's item count, which comes from the
                        // adapter; an empty list means there is nothing to confirm.
                        if (LView_SN.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "没有记录可保存", "", "", true);
                            return;
                        }

                        SN_ItemAdapter LView_SN_Data_Adapter = (SN_ItemAdapter)LView_SN.Adapter;
                        System.Collections.Generic.List<ComBoxItemData> LView_SN_Data_Del = LView_SN_Data_Adapter.mItems;
                        List<ComBoxItemData> LView_SN_Data_Class = new List<ComBoxItemData>();


                        DataTable dtsn;
                        string Sn = "";
                        int Sn_KeyNumber = 0;


                        foreach (DataRow r in SN_Privilege.SN_Table.Rows)
                        {
                            if ((bool)r[SN_Privilege.Sn_AutoGetColumn] == true)
                            {
                                Sn_KeyNumber = Sn_KeyNumber + 1;
                            }
                        }

                        if (Sn_KeyNumber > 0)
                        {
                            foreach (DataRow r in SN_Privilege.SN_Table.Rows)
                            {
                                if ((bool)r[SN_Privilege.Sn_AutoGetColumn] == true)
                                {
                                    if (Sn != "")
                                    {
                                        Sn += BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[4];
                                    }

                                    Sn += r[SN_Privilege.Sn_Keys].ToString();
                                }
                            }
                        }

                        string sql_Sn;
                        // The select SQL, a separator fragment and the key column names are
                        // joined, so the key list only takes part when at least one column is
                        // flagged as auto-get.
                        sql_Sn = SN_Privilege.SN_SelectSql + BillConnectClass.BillConnectNameClass.ct_Btn_sql_Event[4] + Sn;
                        if (FunctionSet.ExecuteFill(this, sql_Sn, out dtsn) != SqlRead_Error_Enum.OK)
                        {
                            FunctionSet.MessgeError(this, null, "读取销售记录错误", sql_Sn, "", true);
                            return;
                        }

                        DataRow[] drs;
                        foreach (ComBoxItemData LView_Data in LView_SN_Data_Del)
                        {
                            // The serial number is quoted with embedded single quotes doubled, so
                            // the DataTable.Select filter expression stays valid.
                            drs = dtsn.Select("" + SN_Privilege.Sn_SerialNumberColumn + " = '" + LView_Data.ItemText.ToString().Replace("'", "''") + "'");

                            // A serial number with no stored history is kept as entered and skips
                            // the type and table checks below.
                            if (drs.Length <= 0)
                            {
                                //序列号没有历史记录
                                ComBoxItemData NewItem = new ComBoxItemData(); ;
                                NewItem.ItemText = LView_Data.ItemText;
                                NewItem.Index = LView_Data.Index;
                                NewItem.TagObj1 = LView_Data.TagObj1;
                                LView_SN_Data_Class.Add(NewItem);
                                continue;
                            }

                            // Compares the CLR type of the goods ID in the detail table with the
                            // type stored in the serial table; a mismatch stops the whole
                            // confirmation.
                            if (this.D_DataTable.Columns[D_GoodsID_ColumnName].DataType != drs[0][SN_Privilege.Sn_GoodsIDColumn].GetType())
                            {
                                FunctionSet.MessgeError(this, null, "商品序列号数据库存储信息录入类型错误", "", "", true);
                                return;
                            }

                            bool ISRun;
                            ISRun = true;
                            // The handler can clear ISRun to skip the check that the serial table
                            // is not the bill body table itself.
                            if (billHandler != null)
                            {
                                billHandler.Change_GoodsSN_IsOut(this , this.BillName, ref SN_Privilege, Goods_Index ,  ref ISRun);
                            }
                            if (ISRun)
                            {
                                if (SN_Privilege.SN_TableName == BillBodyTableName)
                                {
                                    FunctionSet.MessgeError(this, null, BillName + "的商品序列号设置中出现跟表为单据表自身的情况", "", "", true);
                                    return;
                                }
                            }

                            ComBoxItemData Item = new ComBoxItemData(); ;
                            Item.ItemText = LView_Data.ItemText;
                            Item.Index = LView_Data.Index;
                            Item.TagObj1 = LView_Data.TagObj1;
                            LView_SN_Data_Class.Add(Item);
                        }

                        // The list captured by the add-button handler is replaced here, so items
                        // added after confirming go into the rebuilt list.
                        LView_SN_Data = LView_SN_Data_Class;

                        Sn_Item = new SN_ItemAdapter(this, LView_SN_Data);
                        LView_SN.Adapter = Sn_Item;

                        if (Sn_Item != null)
                        {
                            if (Sn_Item.Count != 0)
                            {

                                // The line quantity is set to the number of confirmed serial
                                // numbers and is stored as a string.
                                D_DataTable.Rows[Goods_Index]["CurrentNumber"] = Sn_Item.Count.ToString();
                                Refreh_ListViewNumber(Goods_Index, Sn_Item.Count);
                            }
                            else
                            {
                                // An empty result leaves the line quantity unchanged.
                                return;
                            }
                        }
                        #endregion

                    
                });
                User_BarCodeDialog.SetCancelable(false);
                User_BarCodeDialog.Show();
            }
            catch (Exception ce)
            {
                FunctionSet.MessgeError(this, ce, "", BillConnectClass.BillConnectNameClass.ct_sysMessage[155], BillName ?? "", true);
            }
            #endregion
        }
        /// <summary>
        /// 商品单据列表长按修改某行明细单据
        /// </summary>
        /// <param name="send"></param>
        /// <param name="e"></param>
        protected virtual void Goods_ListView_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                #region 核心代码
                // Shared flag that guards against opening a second dialog: a click while it is set
                // clears it and does nothing, so the next click goes through.
                if (CommonVariable.System_IsDialogState)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                CommonVariable.System_IsDialogState = true;

                InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(((EditText)Ctrl_D_BarCode.CtrlName).WindowToken, HideSoftInputFlags.None);
                // The manager is disposed straight after use because it only served to hide the
                // soft keyboard for the barcode field.
                inputMethodManager.Dispose();

                // Second toggle guard for detail editing; a repeat click while editing is under
                // way is ignored and resets the flag.
                if (IsChangeGoodsRowIng)
                {
                    IsChangeGoodsRowIng = false;
                    return;
                }
                IsChangeGoodsRowIng = true;
                LinearLayout linearLayout = new LinearLayout(this);
                linearLayout.Orientation = Android.Widget.Orientation.Vertical;

                Fill_Ctrl_D(ref linearLayout, true);

                ScrollView view = new ScrollView(this);
                view.AddView(linearLayout);

                //不显示商品选择按钮
                if (lookupButton != null)
                    lookupButton.Visibility = Android.Views.ViewStates.Gone;
             

                Ctrl_D_GoodsName.CtrlName.SetCursorVisible(false);
                
                if (User_Privilege.IsNumberReadOnly && Ctrl_D_GoodsNumber != null)
                {
                    Ctrl_D_GoodsNumber.CtrlName.SetCursorVisible(false);
                    Ctrl_D_GoodsNumber.CtrlName.InputType = Android.Text.InputTypes.Null;

                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }

                // The width is based on the label width plus four text-size units; integer-mode
                // fields get 40 less left padding than decimal-mode fields.
                int TotallyWidth = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                if (Ctrl_D_GoodsNumber != null)
                {
                    if ((string)Ctrl_D_GoodsNumber.Obj5 == ValueMode_Int)
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(TotallyWidth - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_GoodsNumber.CtrlName.SetPadding(TotallyWidth + 5, 0, 5, 0);

                    }
                }
                


                if (Ctrl_D_Price != null)
                {
                    if ((string)Ctrl_D_Price.Obj5 == ValueMode_Int)
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(TotallyWidth - 40 + 5, 0, 5, 0);
                    }
                    else
                    {
                        Ctrl_D_Price.CtrlName.SetPadding(TotallyWidth + 5, 0, 5, 0);
                    }
                }


                if (User_Privilege.IsPriceReadOnly && Ctrl_D_Price != null)
                {
                    Ctrl_D_Price.CtrlName.SetCursorVisible(false);
                    Ctrl_D_Price.CtrlName.InputType = Android.Text.InputTypes.Null;

                    Ctrl_D_Price.IsReadOnly = true;
                }

                bool IsSN;
                IsSN = false;


                // Batch, date and quantity fields become read-only only when serial tracking is
                // on, the goods uses serial numbers, and a serial table is configured.
                if (SN_Privilege.SN_Type != SNType.SN_UnUse)
                {
                    if (SN_ChangeClass.Get_Goods_IsSN(this, BillName, ref SelectRow, D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString()))
                    {
                        if (SN_Privilege.SN_TableName != "")
                        {
                            try
                            {
                                if (Ctrl_D_BatchNo != null)
                                {
                                    Ctrl_D_BatchNo.IsReadOnly = true;
                                    Ctrl_D_BatchNo.CtrlName.SetCursorVisible(false);
                                    Ctrl_D_BatchNo.CtrlName.InputType = Android.Text.InputTypes.Null;
                                }
                                if (Ctrl_D_BatchNo_ProductDate != null)
                                {
                                    Ctrl_D_BatchNo_ProductDate.IsReadOnly = true;
                                    Ctrl_D_BatchNo_ProductDate.CtrlName.SetCursorVisible(false);
                                    Ctrl_D_BatchNo_ProductDate.CtrlName.InputType = Android.Text.InputTypes.Null;
                                }
                                if (Ctrl_D_BatchNo_ValidDate != null)
                                {
                                    Ctrl_D_BatchNo_ValidDate.IsReadOnly = true;
                                    Ctrl_D_BatchNo_ValidDate.CtrlName.SetCursorVisible(false);
                                    Ctrl_D_BatchNo_ValidDate.CtrlName.InputType = Android.Text.InputTypes.Null;
                                }
                            }
                            catch
                            {
                            }

                            // Serial-numbered goods take their quantity from the serial list, so
                            // the quantity field is locked whatever the price and quantity
                            // privileges say.
                            IsSN = true;
                            if (Ctrl_D_GoodsNumber != null)
                            {
                                Ctrl_D_GoodsNumber.CtrlName.SetCursorVisible(false);
                                Ctrl_D_GoodsNumber.CtrlName.InputType = Android.Text.InputTypes.Null;

                                Ctrl_D_GoodsNumber.IsReadOnly = true;
                            }


                        }
                    }
                }
                

                User_Dialog D_Dialog;
                D_Dialog = new User_Dialog(this, Resource.Style.MyDialog);


                D_Dialog.SetTitle("商品修改：");
                D_Dialog.SetMessageView(view);

                D_Dialog.SetButton3("取消", delegate(object s, EventArgs r)
                    {
                        ResetMac();
                        ShowMac();

                        // Cancelling drops the cached serial table so the next edit reads it
                        // again.
                        SN_Privilege.SN_Table = null;
                        return;
                    });

                D_Dialog.SetButton1(BillConnectClass.BillConnectNameClass.ct_sysMessage[159], OnResetGoodsRow);

                D_Dialog.SetButton2("确认", delegate(object s, EventArgs r)
                {
                    #region
                    
                    // When a back-control is set, only that control is validated, and the handler
                    // returns without updating the row whether or not validation passes.
                    if (BackControls != "")
                    {
                        for (int j = 0; j < D_CtrlList.Count; j++)
                        {
                            if (D_CtrlList[j].Controlname == BackControls)
                            {
                                var backCtrl = D_CtrlList[j];
                                if (!ValidateBackControl(ref D_CtrlList, ref D_DataTable, ref backCtrl))
                                {
                                    return;
                                }
                                return;
                            }
                        }
                    }

                    try
                    {
                        this.IsNewBill_InfoChange = true;
                        
                        #region 更新表格
                        string errorMsg = "";
                        if (!UpdateGoodsRow(ref errorMsg))
                        {
                            FunctionSet.MessgeError(this, null, errorMsg, "", "", true);
                            return;
                        }
                        #endregion

                    }
                    catch (System.Exception er)
                    {
                        FunctionSet.MessgeError(this, er, "", "", BillName + "长按修改明细列表数据", true);
                    }
                                       
                    #endregion
                   
                    
                });

                D_Dialog.SetCancelable(false);
                D_Dialog.Show();


                // The layout parameters exist only once the dialog has attached the view, so these
                // lines must follow Show; -1 means match parent.
                view.LayoutParameters.Width = -1;

                view.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);



                DataTable ReturnValueTable = new DataTable();

                #region

                // The goods is looked up by the ID of the long-pressed row, and the first returned
                // row becomes SelectRow.
                ReturnValueTable = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, SqlColumnType.Integer.ToString(), D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), SqlColumnType.String.ToString(),
                                                                    ref BarCodeReturnValue,
                                                                   "", null);

                SelectRow = null;

                if (ReturnValueTable != null && ReturnValueTable.Rows.Count > 0)
                {
                    SelectRow = ReturnValueTable.Rows[0];
                }
                #endregion

                // When the goods cannot be found, the dialog already shown stays open with its
                // controls left unfilled.
                if (SelectRow == null)
                {
                    FunctionSet.MessgeError(this, null,BillConnectClass.BillConnectNameClass.ct_sysMessage[160], "", "", true);
                    return;
                }
                else
                {
                    DeleteButtonsHidden = true;
                }

                #region 放到RefreshControlsFromRow
                // The controls are filled from the pressed row after SelectRow is set, so the
                // handler sees both the looked-up goods and the detail row.
                RefreshControlsFromRow(D_DataTable.Rows[e.Position]);

                #region

                if (billHandler != null)
                {
                    billHandler.Change_GoosDetail_CtrlIsEdit(this, BillName, ref D_CtrlList, SelectRow, D_DataTable.Rows[e.Position]);
                }
                #endregion


                #endregion

            }
            catch (Exception ce)
            {
                FunctionSet.MessgeError(this, ce, "", "", BillName + "单据Goods_ListView_LongItemClick.长按商品单据列表修改明细列表数据", true);
            }
            #endregion
        }

        /// <summary>
        /// 单据列表的某行保存单据
        /// </summary>
        /// <param name="send"></param>
        /// <param name="e"></param>
        private void OnSaveClick(object send, EventArgs e)
        {
            try
            {
                #region 核心代码2014/06/25

                // An empty detail table blocks saving before any validation runs.
                if (D_DataTable.Rows.Count == 0)
                {
                    FunctionSet.MessgeError(this, null, BillConnectClass.BillConnectNameClass.ct_sysMessage[161], "", "", true);
                    return;
                }


                String errorMessage;
                errorMessage = "";






                if (!FunctionSet.NotNull_Check (this ,ref M_CtrlList , BillName ,ref errorMessage))
                {
                    FunctionSet.MessgeError(this, null, errorMessage, "", "", true);
                    return;
                }

                #region

                if (Ctrl_Bill_Stock != null && Ctrl_Bill_InOutStock != null)
                {
                    // The in/out stock must differ from the bill stock; an empty in/out stock
                    // passes.
                    if (Ctrl_Bill_InOutStock.ShowText != "" && Ctrl_Bill_InOutStock.ShowText == Ctrl_Bill_Stock.ShowText)
                    {
                        FunctionSet.MessgeError(this, null, BillConnectClass.BillConnectNameClass.ct_sysMessage[162], "", "", true);
                        return;
                    }
                }


                #endregion

                #region
                bool runnow2 = true;
                SaveBeforeCheckControl(this, ref runnow2);
                if (runnow2)
                {
                    // New bills and PDA check bills are saved as new, so isExistingBill is false
                    // for them.
                    bool isExistingBill = true;

                    if (IsNewBill || IsCheck_IsPDA)
                    {
                        isExistingBill = false;
                    }
                    if (!FunctionSet.Update_MTable_RowsValue(this, isExistingBill, BillName, ref M_CtrlList, ref M_DataTable, ref D_DataTable, ref M_CtrlRows, ""))
                    {
                        return;
                    }

                    try
                    {
                       
                        bool runnow99 = false;
                        // When the judge returns true the bill is confirmed here; it also receives
                        // ConfirmSaveBill and ClearBillInputs as callbacks to call later. When it
                        // returns false and sets runnow99, the inputs are cleared.
                        if (User_ChangeClass.Save_Bill_Before_Judge(this, BillName, Bill_TypeID  , ref M_DataTable, ref D_DataTable
                                                                               , ref SN_Privilege.SN_Table,  null, null,
                                                                              isExistingBill, false, ConfirmSaveBill, ClearBillInputs, ref runnow99))
                                ConfirmSaveBill();
                        else
                        {
                            if (runnow99 == true)
                            {
                                try
                                {
                                    //清空单据录入界面的值
                                    #region
                                    Clear_M_CtrlListText(false);
                                    Clear_D_CtrlListText_UI(false, 0);
                                    Clear_D_CtrlListText_Value(false, 0);
                                    Clear_D_Message();
                                    #endregion
                                }
                                catch
                                {

                                }
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", ResourceStrings.ReadStoredString(5102), BillName ?? "", true);
                        return;
                    }
                }
                #endregion

                
                #endregion


            }
            catch (System.Exception ce)
            {
                FunctionSet.MessgeError(this, ce, "", "", BillName + "单据保存按钮事件内部事件.", true);
            }
        }
        /// <summary>
        /// Callback passed to the save judge; it clears the master and detail inputs and swallows
        /// any failure.
        /// </summary>
        private void ClearBillInputs()
        {
            try
            {
                #region 回调函数执行重置操作
                Clear_M_CtrlListText(false);
                Clear_D_CtrlListText_UI(false, 0);
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_Message();
                #endregion
            }
            catch
            {
            }
        }
        /// <summary>
        /// 保存前额外检查
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsRun"></param>
        protected virtual void SaveBeforeCheckControl(Context context,ref bool IsRun)
        { 
        }

        /// <summary>
        /// Runs after saving: new bills are checked against the trial limit and then get a print
        /// prompt; existing bills are checked for audit state and edit privilege first.
        /// </summary>
        private void ConfirmSaveBill()
        {
            try
            {
                #region 核心代码
                if (IsNewBill || IsCheck_IsPDA)
                {
                    try
                    {
                        // With a trial limit of 50, the save is refused once 50 bills have been
                        // saved, since CurrentNumber >= ALLNumber.
                        if (Struct_TrialVersion.IsTrial && Struct_TrialVersion.CurrentNumber >= Struct_TrialVersion.ALLNumber)
                        {
                            FunctionSet.MessgeError(this, null, "试用版只允许保存" + Struct_TrialVersion.ALLNumber.ToString() + "比单据，已经超过限制!!!", "", "", true);
                            return;
                        }
                    }
                    catch
                    {
                    }




                    // Uses the same toggle guard as the long press; if the flag is already set,
                    // the print prompt is skipped and the flag is cleared.
                    if (CommonVariable.System_IsDialogState)
                    {
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    CommonVariable.System_IsDialogState = true;

                    User_Dialog User_BarCodeDialog;
                    User_BarCodeDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    User_BarCodeDialog.SetMessage("单据保存成功，立即打印单据?");
                    User_BarCodeDialog.SetButton2("确认", OnSyncBillClick);
                    User_BarCodeDialog.SetButton1("取消", delegate(object w, EventArgs f)
                    {
                    });
                    User_BarCodeDialog.Show();
                }
                else
                {
                    if (MasterExtraColumn != "")
                    {
                        // The in-memory master row is the fallback; when the database read
                        // succeeds, the stored row is used so the audit state is current.
                        DataRow billRow = M_DataTable.Rows[0];
                        DataTable billTable = FunctionSet.ExecuteFill(this, "Select * From " + M_TableName + " Where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), null, true, false);
                        if (billTable != null)
                        {
                            // This assumes a non-null table has at least one row; an empty table
                            // throws, and the outer catch swallows it silently.
                            billRow = billTable.Rows[0];
                        }

                        if (!User_ChangeClass.Check_Bill_State(this, billRow, BillName, MasterExtraColumn))
                        {
                            FunctionSet.MessgeError(this, null, "该单据已经审核!不能进行操作.", "", "", true);
                            return;
                        }
                    }

                    #region
                    // PDA check bills never reach this branch, because they take the new-bill
                    // branch above.
                    if (!IsCheck_IsPDA)
                    {
                        if (!User_Privilege.IsBill_Change)
                        {
                            FunctionSet.MessgeError(this, null, "很抱歉，您不能修改这单据!", "", "", true);
                            return;
                        }

                        if (CommonVariable.System_IsDialogState)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        CommonVariable.System_IsDialogState = true;

                        User_Dialog User_BarCodeDialog;
                        User_BarCodeDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        User_BarCodeDialog.SetMessage("单据保存成功，立即打印单据?");
                        User_BarCodeDialog.SetButton2("确认", OnDownloadClick);
                        User_BarCodeDialog.SetButton1("取消", delegate(object e, EventArgs i)
                        {
                        });
                        User_BarCodeDialog.Show();
                        return;
                    }
                    #endregion
                }
                #endregion

            }
            catch
            {
            }
        }


        /// <summary>
        /// 单据选择按钮
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void OnSelectBillClick(object e , EventArgs i)
        {
            try
            {
                #region 核心代码
                // The selection screen gets the full table and column configuration through
                // extras, so it can query without this activity's state.
                Intent intent = new Intent(this, typeof(BillSelect_SN_Activity));

                Bundle extras;
                extras = new Bundle();

                extras.PutString("BillName", BillName);                 //单据中文名

                extras.PutString("Bill_XMLID", Bill_XMLID);             //单据的配置编号
                extras.PutString("Bill_TypeColumnName", Bill_TypeColumnName);       //单据类型名
                extras.PutString("Bill_TypeID", Bill_TypeID);           //单据编号
                extras.PutString("Bill_TypeID_Type", Bill_TypeID_Type);  //单据类型 

                extras.PutString("M_TableName", M_TableName);
                extras.PutString("M_TableName_CE", M_TableName_CE);
                extras.PutString("D_TableName", D_TableName);
                extras.PutString("D_TableName_CE", D_TableName_CE);
                extras.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
                extras.PutString("M_ID_ColumnName", M_ID_ColumnName);       //主表ID的名称
                extras.PutString("M_ID_ColumnType", M_ID_ColumnType);       //主表ID类型
                extras.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);     //主表的单据编号名
                extras.PutString("D_ID_ColumnName", D_ID_ColumnName);       //明细表ID的名称

                extras.PutString("M_Insert_ColumnList", M_Insert_ColumnList);     //M插入列名称集合
                extras.PutString("D_Insert_ColumnList", D_Insert_ColumnList);     //D插入列名称集合

                extras.PutBoolean("Is_Input", MasterActive);       //是否支持修改
                extras.PutBoolean("IsMainAddRecords", DetailActive);    //是否支持新增
                extras.PutString("BillData_Column", BillData_Column);      //单据数据列
                // This is the InsideSql text of the detail SQL row, passed under the goods ID key.
                extras.PutString("BillBodyGoodsID", D_SqlRow["InsideSql"].ToString());      //单据的商品ID
                extras.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);      //单据的商品ID字段名

                bool runnow = true;

                if (billHandler != null)
                {
                    try
                    {
                        // The handler may change the extras, or return false to stop the
                        // navigation.
                        runnow = billHandler.Goto_SelectBill(this, BillName, ref extras);

                    }
                    catch
                    { 
                    }                    
                }
                if (runnow)
                {
                    intent.PutExtras(extras);
                    // Request code 1 identifies this result when the selection screen returns.
                    StartActivityForResult(intent, 1);
                }

                #endregion

            }
            catch (Exception ec)
            {
                FunctionSet.MessgeError(this, ec, "","", BillName + "单据类型选择按钮事件内部事件", true);
            }
        }
        #region 清空明细的控件的值 -----2016/4/6

        /// <summary>
        /// 清空明细的控件的值 -----2016/4/6
        /// </summary>
        private void ResetBillView()
        {
            try
            {

                //物理清空
                DeleteButtonsHidden = false;

                IsChangeGoodsRowIng = false;
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);

                #region
                try
                {
                    // Views are removed before D_CtrlList is cleared and filled again, so the
                    // layout and the control list stay in step.
                    DetailLayout.RemoveAllViews();
                }
                catch
                {
                }
                D_CtrlList.Clear();
                #endregion





                #region
                Fill_Ctrl_D(ref DetailLayout, false);
                #endregion

                Check_Barcode.Checked = false;

                // Clearing SelectRow means no goods is carried over into the next entry.
                SelectRow = null;
            }
            catch (System.Exception ce)
            {
                FunctionSet.MessgeError(this, ce, "", "", BillName + "单据清空按钮事件内部事件.", true);
            }
        }

        #endregion
    }
}
