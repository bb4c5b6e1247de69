namespace MelriVia
{
    using System;
    using System.Runtime.CompilerServices;
    using Android.Text;
    using Android.Widget;
    using FentaRix;
    using System.Collections.Generic;
    using System.Data;
    using XH_Bill;

    public partial class Bill_FZ_Activity : global::Android.App.Activity
    {

        #region 修改事件
        /// <summary>
        /// 绑定下拉框改动的方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ComBox_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
                #region

                int Ctrl_Index = SelectedItemIndex;
                List<FentaRix.Struct_Class.CtrlMessage> Ctrl_List;
                FentaRix.Struct_Class.CtrlMessage Ctrl_Temp = null;
                if (Ctrl_Index >= 0)
                {
                    Ctrl_List = M_CtrlList;
                }
                else
                {
                    Ctrl_Index = Math.Abs(Ctrl_Index);
                    Ctrl_Index = Ctrl_Index - 100;
                    Ctrl_List = D_CtrlList;
                }
                Ctrl_Temp = Ctrl_List[Ctrl_Index];



                //用于编写控件拉选内容改动后的，其他逻辑方法

                //选择值改动后，得到改动的文本，然后通过改动的文本，去找控件的绑定关系，并通过绑定关系得到隐藏值





                if (e.Position >= Ctrl_Temp.ComBoxDataTable.Rows.Count)
                {
                    var Ctrl_Temp_Edit = (EditText)Ctrl_Temp.CtrlName;
                    Ctrl_Temp.Ctrl_SelectDataRow = null;
                    Ctrl_Temp.ComBoxItem_Index = -1;
                    Ctrl_Temp.ReturnID = "";
                    Ctrl_Temp.ShowText = "";
                    if (Ctrl_Temp_Edit.Text != Ctrl_Temp.ShowText)
                    {
                        Ctrl_Temp_Edit.Text = Ctrl_Temp.ShowText;
                    }
                    return;
                }

                if (Global_Variables.IsDebugState)
                {
                    #region 绑定错误检查

                    try
                    {
                        string DataValueText = Ctrl_Temp.Ctrl_DataRow["ComBox_DataValueText"].ToString();
                        string Bind_TableName = Ctrl_Temp.Ctrl_DataRow["TableName"].ToString();
                        string Bind_Layout = Ctrl_Temp.Ctrl_DataRow["Ctrl_Layout"].ToString();
                        if (string.IsNullOrWhiteSpace(DataValueText)) throw new Exception(LookupStrings.StringLookup.NG7y7jFGA9(10788) + Bind_TableName + LookupStrings.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10798) + Bind_Layout + LookupStrings.StringLookup.NG7y7jFGA9(4628)

                            + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10900));
                        if (DataValueText.Split(',').Length != 2) throw new Exception(LookupStrings.StringLookup.NG7y7jFGA9(10788) + Bind_TableName + LookupStrings.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10798) + Bind_Layout + LookupStrings.StringLookup.NG7y7jFGA9(4628)

                            + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10926) + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10954) + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10986) + DataValueText + LookupStrings.StringLookup.NG7y7jFGA9(4628));
                        if (!Ctrl_Temp.ComBoxDataTable.Columns.Contains(DataValueText.Split(',')[0].ToString())) throw new Exception(LookupStrings.StringLookup.NG7y7jFGA9(10788) + Bind_TableName + LookupStrings.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10798) + Bind_Layout + LookupStrings.StringLookup.NG7y7jFGA9(4628)

                                + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(11602) + DataValueText.Split(',')[0].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(4628));
                        if (!Ctrl_Temp.ComBoxDataTable.Columns.Contains(DataValueText.Split(',')[1].ToString())) throw new Exception(LookupStrings.StringLookup.NG7y7jFGA9(10788) + Bind_TableName + LookupStrings.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(10798) + Bind_Layout + LookupStrings.StringLookup.NG7y7jFGA9(4628)

                            + System.Environment.NewLine + LookupStrings.StringLookup.NG7y7jFGA9(11602) + DataValueText.Split(',')[1].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(4628));
                    }
                    catch (Exception error_T)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, error_T, error_T.Message, "", BillName + ":下拉框绑定列出错", true);
                        throw new Exception(error_T.Message, error_T);
                    }

                    #endregion
                }

                string DBString_ComBoxName_T = "";
                string DBString_ComBoxHide_T = "";
                DBString_ComBoxName_T = Ctrl_Temp.Ctrl_DataRow["ComBox_DataValueText"].ToString().Split(',')[1].ToString();
                DBString_ComBoxHide_T = Ctrl_Temp.Ctrl_DataRow["ComBox_DataValueText"].ToString().Split(',')[0].ToString();

                EditText Ctrl_Temp_ComBox = (EditText)Ctrl_Temp.CtrlName;

                Ctrl_Temp.Ctrl_SelectDataRow = Ctrl_Temp.ComBoxDataTable.Rows[e.Position];
                Ctrl_Temp.ComBoxItem_Index = e.Position;
                Ctrl_Temp.ReturnID = Ctrl_Temp.Ctrl_SelectDataRow[DBString_ComBoxHide_T].ToString();
                Ctrl_Temp.ShowText = Ctrl_Temp.Ctrl_SelectDataRow[DBString_ComBoxName_T].ToString();

                if (Ctrl_Temp_ComBox.Text != Ctrl_Temp.ShowText)
                {
                    Ctrl_Temp_ComBox.Text = Ctrl_Temp.ShowText;
                }


                if (Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9626))
                {
                    #region

                    try
                    {
                        User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Temp, _FUnitRate);

                        if (Ctrl_D_UnitRate != null)
                        {
                            EditText Ctrl_D_UnitRate_Edit = (EditText)Ctrl_D_UnitRate.CtrlName;

                            Ctrl_D_UnitRate.ShowText = Ctrl_Temp.Ctrl_SelectDataRow[PriceColumnName].ToString();
                            Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;
                            if (Ctrl_D_UnitRate_Edit.Text != Ctrl_D_UnitRate.ShowText)
                            {
                                Ctrl_D_UnitRate_Edit.Text = Ctrl_D_UnitRate.ShowText;
                            }
                        }

                        if (Ctrl_D_Price != null)
                        {
                            var EditText_Price = (EditText)Ctrl_D_Price.CtrlName;

                            if (!string.IsNullOrWhiteSpace(EditText_Price.Text))
                            {
                                Ctrl_D_Price.ShowText = (Math.Round((Convert.ToDouble(EditText_Price.Text) * Convert.ToDouble(Ctrl_Temp.Ctrl_SelectDataRow[PriceColumnName]) / _FUnitRate), 2, MidpointRounding.AwayFromZero)).ToString();
                            }
                            else
                            {
                                Ctrl_D_Price.ShowText = "";
                            }
                            Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;
                            if (EditText_Price.Text != Ctrl_D_Price.ShowText)
                            {
                                EditText_Price.Text = Ctrl_D_Price.ShowText;
                            }

                            try
                            {
                                FentaRix.Struct_Class.CtrlMessage Ctrl_Client = null;
                                if (Ctrl_Bill_Client != null)
                                {
                                    Ctrl_Client = Ctrl_Bill_Client;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    Ctrl_Client = Ctrl_Bill_Supplier;
                                }

                                FentaRix.Struct_Class.CtrlMessage Ctrl_Stock = null;
                                if (Ctrl_D_Stock != null)
                                {
                                    Ctrl_Stock = Ctrl_D_Stock;
                                }
                                else if (Ctrl_Bill_Stock != null)
                                {
                                    Ctrl_Stock = Ctrl_Bill_Stock;
                                }
                                else if (Ctrl_Bill_PD_Number != null)
                                {
                                    Ctrl_Stock = Ctrl_Bill_PD_Number;
                                }

                                string TextV1 = "";
                                if (Ctrl_D_BatchNo != null)
                                {
                                    TextV1 = Ctrl_D_BatchNo.ShowText;
                                }

                                string TextV2 = "";
                                if (Ctrl_Bill_VIPCard != null)
                                {
                                    TextV2 = Ctrl_Bill_VIPCard.ReturnID;
                                }

                                Ctrl_D_Price.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName,
                                        M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Ctrl_Client,
                                        SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl_Temp.Ctrl_SelectDataRow[ColorColumnName].ToString(),
                                        Ctrl_Temp.Ctrl_SelectDataRow[SizeColumnName].ToString(), Convert.ToDouble(Ctrl_Temp.Ctrl_SelectDataRow[PriceColumnName]), Ctrl_Stock, false, TextV1, TextV2, M_CtrlList, D_CtrlList);

                                #region 构造数据源

                                Ctrl_D_Price.ComBox_Items = new string[1];
                                Ctrl_D_Price.ComBox_Items[0] = "";
                                if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count];
                                }

                                for (int i2 = 0; i2 < Ctrl_D_Price.ComBoxDataTable.Rows.Count; i2++)
                                {
                                    Ctrl_D_Price.ComBox_Items[i2] = Ctrl_D_Price.ComBoxDataTable.Rows[i2][LookupStrings.StringLookup.NG7y7jFGA9(13412)].ToString();
                                }

                                #endregion

                            }
                            catch
                            {

                            }
                        }

                        #region 条码

                        try
                        {
                            if (Ctrl_Temp.ComBoxDataTable.Columns.Contains(LookupStrings.StringLookup.NG7y7jFGA9(13434)))
                            {
                                Ctrl_D_BarCode.ShowText = Ctrl_Temp.Ctrl_SelectDataRow[LookupStrings.StringLookup.NG7y7jFGA9(13434)].ToString();
                                if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText)
                                {
                                    EText_Barcode.Text = Ctrl_D_BarCode.ShowText;
                                }
                            }
                        }
                        catch
                        {

                        }

                        #endregion

                        User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Temp, _FUnitRate);
                    }
                    catch
                    {

                    }

                    try
                    {
                        _FUnitRate = Convert.ToDouble(Ctrl_Temp.Ctrl_SelectDataRow[PriceColumnName]);
                    }
                    catch
                    {

                    }

                    #endregion
                }

                if (Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9670))
                {
                    #region

                    try
                    {
                        if (((EditText)Ctrl_Temp.CtrlName).Text == LookupStrings.StringLookup.NG7y7jFGA9(1572))
                        {
                            if (Ctrl_D_Price != null)
                            {
                                var Ctrl_D_Price_Edit = (EditText)Ctrl_D_Price.CtrlName;
                                Ctrl_D_Price.ShowText = "";
                                Ctrl_D_Price.ReturnID = "";
                                if (Ctrl_D_Price_Edit.Text != Ctrl_D_Price.ShowText)
                                {
                                    Ctrl_D_Price_Edit.Text = Ctrl_D_Price.ShowText;
                                }
                            }

                            if (Ctrl_D_Tax != null)
                            {
                                var Ctrl_D_Tax_Edit = (EditText)Ctrl_D_Tax.CtrlName;
                                Ctrl_D_Tax.ShowText = "";
                                Ctrl_D_Tax.ReturnID = "";
                                if (Ctrl_D_Tax_Edit.Text != Ctrl_D_Tax.ShowText)
                                {
                                    Ctrl_D_Tax_Edit.Text = Ctrl_D_Tax.ShowText;
                                }
                            }

                            if (Ctrl_D_Discount != null)
                            {
                                var Ctrl_D_Discount_Edit = (EditText)Ctrl_D_Discount.CtrlName;
                                Ctrl_D_Discount.ShowText = "";
                                Ctrl_D_Discount.ReturnID = "";
                                if (Ctrl_D_Discount_Edit.Text != Ctrl_D_Discount.ShowText)
                                {
                                    Ctrl_D_Discount_Edit.Text = Ctrl_D_Discount.ShowText;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }


                    #endregion
                }

                if (Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9690))
                {
                    #region

                    //重设库存数量

                    string DBString_StockPosition = "";
                    if (Ctrl_D_Stock_Position != null)
                    {
                        DBString_StockPosition = Ctrl_D_Stock_Position.ReturnID;
                    }
                    string DBString_BatchNo = "";
                    if (Ctrl_D_BatchNo != null)
                    {
                        DBString_BatchNo = Ctrl_D_BatchNo.ShowText;
                    }

                    string DBString_StockInfo = "";
                    if (Ctrl_Bill_Stock != null)
                    {
                        DBString_StockInfo = Ctrl_Bill_Stock.ReturnID;
                    }

                    if (Ctrl_D_Stock != null)
                    {
                        if (Ctrl_D_Stock.ReturnID != "")
                        {
                            DBString_StockInfo = Ctrl_D_Stock.ReturnID;
                        }
                    }

                    if (Ctrl_D_StockNumber != null)
                    {
                        Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName,
                        SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), DBString_BatchNo, DBString_StockInfo, DBString_StockPosition,
                        1, "", "", "", "");

                        if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                        {
                            ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                        }
                    }

                    #endregion
                }

                if (Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(6174) || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9678))
                {
                    #region
                    if (billExtension != null)
                    {
                        billExtension.Bill_StockChange_Last(ref Ctrl_Temp);
                    }

                    string Ctrl_D_StockNum_Num = "";
                    if (SelectRow != null)
                    {
                        int BatchNo_Index_T = -1;

                        string DBString_StockPosition = "";
                        if (Ctrl_D_Stock_Position != null)
                        {
                            DBString_StockPosition = Ctrl_D_Stock_Position.ReturnID;
                        }

                        if (Ctrl_D_BatchNo != null)
                        {
                            if (User_ChangeClass.IsBatchonType(this, BillName,
                                    SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                    ref Ctrl_D_BatchNo
                                    ))
                            {
                                string BillNo_T = "";
                                BillNo_T = Ctrl_Temp.ReturnID;

                                //刷新批号
                                Ctrl_D_BatchNo.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow,
                                    SelectRow[D_GoodsID_ColumnName].ToString(), BillNo_T, DBString_StockPosition,
                                    D_DataTable, "", "", "", "", "");



                                ////构造数据源
                                Ctrl_D_BatchNo.ComBox_Items = new string[1];
                                if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count];
                                }
                                string CurrentShowN = Ctrl_D_BatchNo.ShowText.Trim();
                                for (int i = 0; i < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                {
                                    Ctrl_D_BatchNo.ComBox_Items[i] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i][LookupStrings.StringLookup.NG7y7jFGA9(13412)].ToString();
                                    if (!string.IsNullOrWhiteSpace(CurrentShowN))
                                    {
                                        if (Ctrl_D_BatchNo.ComBoxDataTable.Rows[i][LookupStrings.StringLookup.NG7y7jFGA9(13324)].ToString().Trim() == CurrentShowN)
                                        {
                                            BatchNo_Index_T = i;
                                        }
                                    }
                                }


                                if (Ctrl_D_BatchNo.IsReadOnly)
                                {
                                    if (BatchNo_Index_T != -1)
                                    {
                                        Ctrl_D_BatchNo.ComBoxItem_Index = BatchNo_Index_T;
                                    }
                                    else
                                    {
                                        Ctrl_D_BatchNo.ShowText = ""; Ctrl_D_BatchNo.ReturnID = "";
                                        if (((EditText)Ctrl_D_BatchNo.CtrlName).Text != Ctrl_D_BatchNo.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo.CtrlName).Text = Ctrl_D_BatchNo.ShowText;
                                        }
                                    }
                                }
                            }
                        }

                        if (Ctrl_D_BatchNo_ProductDate != null)
                        {
                            if (User_ChangeClass.IsBatchonType(this, BillName,
                                SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                ref Ctrl_D_BatchNo_ProductDate
                                ))
                            {
                                if (Ctrl_D_BatchNo_ProductDate.IsReadOnly)
                                {
                                    if (BatchNo_Index_T != -1)
                                    {
                                        Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchNo_Index_T][LookupStrings.StringLookup.NG7y7jFGA9(13356)].ToString();
                                        Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;

                                        if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        Ctrl_D_BatchNo_ProductDate.ShowText = ""; Ctrl_D_BatchNo_ProductDate.ReturnID = "";

                                        if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                }
                            }
                        }

                        if (Ctrl_D_BatchNo_ValidDate != null)
                        {
                            if (User_ChangeClass.IsBatchonType(this, BillName,
                                SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                ref Ctrl_D_BatchNo_ValidDate
                                ))
                            {
                                if (Ctrl_D_BatchNo_ValidDate.IsReadOnly)
                                {
                                    if (BatchNo_Index_T != -1)
                                    {
                                        Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchNo_Index_T][LookupStrings.StringLookup.NG7y7jFGA9(13370)].ToString();
                                        Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;

                                        if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        Ctrl_D_BatchNo_ValidDate.ShowText = ""; Ctrl_D_BatchNo_ValidDate.ReturnID = "";

                                        if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                }
                            }
                        }

                        if (Ctrl_D_BatchNo != null)
                        {
                            Ctrl_D_StockNum_Num = Ctrl_D_BatchNo.ShowText;
                        }
                        //重设库存数量
                        if (Ctrl_D_StockNumber != null)
                        {
                            Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName,
                            SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl_D_StockNum_Num, Ctrl_Temp.ReturnID, DBString_StockPosition,
                            1, "", "", "", "");

                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                            {
                                ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                            }
                        }
                    }

                    #endregion
                }

                if (Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9728) || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9736))
                {
                    #region  款号

                    try
                    {
                        if (Ctrl_D_Color.ReturnID != "" && Ctrl_D_Size.ReturnID != "")
                        {
                            if (Ctrl_D_GoodsNumber.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7220)].ToString().ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(9562).ToUpper())
                            {
                                ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                            }
                            if (Ctrl_D_GoodsNumber.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7220)].ToString().ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7532).ToUpper() && Ctrl_D_GoodsNumber.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4634)].ToString().ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7572).ToUpper())
                            {
                                ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                            }
                            if (Ctrl_D_GoodsNumber.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7220)].ToString().ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7532).ToUpper() && Ctrl_D_GoodsNumber.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4634)].ToString().ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7588).ToUpper())
                            {
                                ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassNumber;
                            }
                            if (Ctrl_D_GoodsNumber.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7220)].ToString().ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7618).ToUpper())
                            {
                                ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassDatetime;
                            }

                            ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(true);
                            Ctrl_D_GoodsNumber.IsReadOnly = false;
                        }
                        else
                        {
                            ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                            ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.Null;
                            Ctrl_D_GoodsNumber.IsReadOnly = true;
                        }
                    }
                    catch
                    {

                    }


                    #endregion
                }

                if (Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9626)
                    || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9670)
                    || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(6174)
                    || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9678)
                    || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(7714)
                    || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9700)
                    || Ctrl_Temp.ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9728)
                    )
                {
                    //加载库存
                    try
                    {
                        if (SelectRow != null)
                        {
                            try
                            {
                                if (extraTextView != null)
                                {
                                    DataRow DR_S = FindGoodsList();

                                    if (DR_S != null)
                                    {
                                        extraTextView.Text = Global_Variables.FunctionSet.DecmailToString(DR_S[D_Qty_ColumnName].ToString()) ?? "";
                                    }
                                    else
                                    {
                                        extraTextView.Text = "";
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {

                    }

                }

                if (billExtension != null)
                {
                    if (M_CtrlList.Contains(Ctrl_Temp) == false)
                    {
                        billExtension.ComBox_Change(this, false, ref Ctrl_Temp, ref M_CtrlList, ref D_CtrlList);
                    }
                    else
                    {
                        billExtension.ComBox_Change(this, true, ref Ctrl_Temp, ref M_CtrlList, ref D_CtrlList);
                    }
                }

                if (M_CtrlList.Contains(Ctrl_Temp) == false)
                {
                    return;
                }
                M_Ctrl_SetValue(Ctrl_Temp, ref Ctrl_List);

                #endregion
            }
            catch
            {

            }
        }
        #endregion

    }
}
