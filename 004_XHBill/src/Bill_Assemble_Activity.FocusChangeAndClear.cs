using System;
#if __ANDROID__
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Text;
using Android.Util;
using Android.Graphics;
using Android.Media;
#endif
using FentaRix;
using Mono.Data.Sqlite;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        #region 事件
        public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
                return;


            if (e.HasFocus)
            {
                ComBox_OnClick(sender, e);
            }
        }

        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
                return;

            if (e.HasFocus)
            {
                try
                {
                    EditText _tmp1 = (EditText)sender;

                    if (_tmp1.InputType != InputTypes.Null)
                    {
                        if (_tmp1.Text != "")
                        {
                            _tmp1.SetCursorVisible(true);
                            _tmp1.SetSelectAllOnFocus(true);
                            _tmp1.SetSelection(0, _tmp1.Text.Length);
                        }
                    }

                    //自动启用Button
                    int _Index1 = Convert.ToInt16(_tmp1.Tag);

                    FentaRix.Struct_Class.CtrlMessage _CM;
                    if (_Index1 >= 0)
                    {
                        _CM = M_CtrlList[_Index1];
                    }
                    else
                    {
                        _Index1 = Math.Abs(_Index1) - 100;
                        _CM = D_CtrlList[_Index1];
                    }

                    if (_CM.Ctrl_Button_Enter != null && !IsEditGoodsRow)
                    {
                        _CM.Ctrl_Button_Enter.Visibility = ViewStates.Visible;
                    }
                }
                catch { }
            }
            else
            {
                try
                {
                    EditText _tmp1 = (EditText)sender;

                    InputMethodManager hide_Keyboard = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    hide_Keyboard.HideSoftInputFromWindow(_tmp1.WindowToken, HideSoftInputFlags.None);
                    hide_Keyboard.Dispose();

                    //自动停用Button
                    int _Index1 = Convert.ToInt16(_tmp1.Tag);

                    FentaRix.Struct_Class.CtrlMessage _CM;
                    if (_Index1 >= 0)
                    {
                        _CM = M_CtrlList[_Index1];
                    }
                    else
                    {
                        _Index1 = Math.Abs(_Index1) - 100;
                        _CM = D_CtrlList[_Index1];
                    }

                    if (_CM.Ctrl_Button_Enter != null)
                    {
                        _CM.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    }

                    if (_CM.CtrlType.ToUpper() == "EditSelect".ToUpper())
                    {
                        if (_tmp1.Text == "")
                        {
                            _CM.ShowText = "";
                            _CM.ReturnID = "";
                        }
                        else
                        {
                            if (_CM.Is_U_Button == false)
                            {
                                if (_tmp1.Text != _CM.ShowText)
                                {
                                    _tmp1.Text = _CM.ShowText;
                                }
                            }
                            else
                            {
                                _CM.ShowText = _tmp1.Text;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "页面 (EDit改变状态)  ！", true);
                }
            }
        }
        #endregion

        //设置原始
        public void Clear_M_CtrlListText(bool _IsDef = true)
        {
            try
            {

                IsChangeState = true;


                AutoBillNumber = "";
                Add_BarCodeList.Clear();

                IsNewBill = true;
                IsCheck_IsPDA = false;

                M_Main_ID = "";

                M_DataTable.Rows.Clear();
                D_DataTable.Rows.Clear();
                D_DataTable_old.Rows.Clear();

                try
                {
                    D_DataTable2.Rows.Clear();
                    D_DataTable_old2.Rows.Clear();
                }
                catch { }

                if (SelectRow != null)
                {
                    SelectRow.Table.Dispose();
                }

                GridView1.Set_SourceDataTable(D_DataTable, false);
                GridView2.Set_SourceDataTable(D_DataTable2, false);


                for (int i_tmp = 0; i_tmp < M_CtrlList.Count; i_tmp++)
                {
                    FentaRix.Struct_Class.CtrlMessage _CM = M_CtrlList[i_tmp];

                    if (_CM.CtrlType.ToUpper() == "EditText".ToUpper() && Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false && !string.Equals(_CM.Ctrl_DataRow["_DefValue"].ToString(), "NULL"))
                    {
                        _CM.ShowText = _CM.Ctrl_DataRow["_DefValue"].ToString();
                        if (_CM.CtrlName.Text != _CM.ShowText)
                        {
                            _CM.CtrlName.Text = _CM.ShowText;
                        }
                    }

                    if (_CM.CtrlType.ToUpper() == "EditSelect".ToUpper())
                    {
                        if (_CM.ShowText == null)
                            _CM.ShowText = "";

                        if (_CM.CtrlName.Text != _CM.ShowText)
                        {
                            _CM.CtrlName.Text = _CM.ShowText;
                        }

                        //单据日期
                        if (_CM.ColumnType == "_Date")
                        {
                            if (_CM.CtrlName.Text == "" || Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                            {
                                _CM.ShowText = Global_Variables.FunctionSet.Get_DefValue("_Date"); ;
                                _CM.ReturnID = Global_Variables.FunctionSet.Get_DefValue_ID("_Date"); ;

                                if (_CM.CtrlName.Text != _CM.ShowText)
                                {
                                    _CM.CtrlName.Text = _CM.ShowText;
                                }

                                if (_CM.ReturnID != "")
                                    continue;
                            }
                        }

                        //经手人-受检人
                        if (_CM.ColumnType == "_Ope")
                        {
                            if (_CM.CtrlName.Text == "" || Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                            {
                                _CM.ShowText = Global_Variables.FunctionSet.Get_DefValue("_Ope"); ;
                                _CM.ReturnID = Global_Variables.FunctionSet.Get_DefValue_ID("_Ope"); ;

                                if (_CM.CtrlName.Text != _CM.ShowText)
                                {
                                    _CM.CtrlName.Text = _CM.ShowText;
                                }

                                if (_CM.ReturnID != "")
                                    continue;
                            }
                        }

                        //'库房
                        if (_CM.ColumnType == "_Store")
                        {
                            if (_CM.CtrlName.Text == "" || Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                            {
                                string _Store0 = Global_Variables.FunctionSet.Get_DefValue("_Store");
                                if (Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    if (!Global_Variables.CommonVariable.Store_Jurisdiction.Contains(_Store0))
                                        _Store0 = "";
                                }
                                if (_Store0 != "")
                                {
                                    _CM.ShowText = _Store0;
                                    _CM.ReturnID = Global_Variables.FunctionSet.Get_DefValue_ID("_Store");

                                    if (_CM.CtrlName.Text != _CM.ShowText)
                                    {
                                        _CM.CtrlName.Text = _CM.ShowText;
                                    }

                                    if (_CM.ReturnID != "")
                                        continue;
                                }
                            }
                        }

                        if (_CM.ShowText != "" && Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]))
                        {
                            continue;
                        }

                        _CM.ReturnID = "";
                        _CM.ShowText = "";
                        _CM.ComBoxItem_Index = -1;
                        _CM.Ctrl_SelectDataRow = null;

                        if (_CM.CtrlName.Text != _CM.ShowText)
                        {
                            _CM.CtrlName.Text = _CM.ShowText;
                        }

                        if (_CM.Ctrl_DataRow["_DefValue"].ToString() != "" && _CM.Ctrl_DataRow["_DefValue"].ToString() != "NULL")
                        {
                            if (_CM.ShowText == "")
                            {
                                try
                                {
                                    if (_CM.ComBoxDataTable == null)
                                    {
                                        string _Select = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID,
                ref M_CtrlList, ref D_CtrlList, ref _CM, _CM.Ctrl_DataRow["_SqlConfig"].ToString(), false, SelectRow);
                                        _CM.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, _Select, null);


                                        //库房
                                        if (_CM.ColumnType == "_Store" && Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string list_str = "";
                                            for (int if_Index = 0; if_Index < Global_Variables.CommonVariable.Store_Jurisdiction.Count; if_Index++)
                                            {
                                                if (if_Index == 0)
                                                {
                                                    list_str = "'" + Global_Variables.CommonVariable.Store_Jurisdiction[if_Index].ToString() + "'";
                                                }
                                                else
                                                {
                                                    list_str = list_str + ",'" + Global_Variables.CommonVariable.Store_Jurisdiction[if_Index].ToString() + "'";
                                                }

                                            }
                                            _CM.ComBoxDataTable.DefaultView.RowFilter = " " + _CM.Ctrl_DataRow["_SqlList"].ToString().Split(',')[1].ToString() + " in (" + list_str + ")";

                                            _CM.ComBoxDataTable = _CM.ComBoxDataTable.DefaultView.ToTable();
                                        }

                                    }
                                }
                                catch { }

                                if (_CM.ComBoxDataTable != null)
                                {
                                    for (int tmp = 0; tmp < _CM.ComBoxDataTable.Rows.Count; tmp++)
                                    {
                                        if (_CM.Ctrl_DataRow["_DefValue"].ToString().ToUpper() == _CM.ComBoxDataTable.Rows[tmp][_CM.Ctrl_DataRow["_SqlList"].ToString().Split(',')[1].ToString()].ToString().ToUpper())
                                        {
                                            _CM.ShowText = _CM.ComBoxDataTable.Rows[tmp][_CM.Ctrl_DataRow["_SqlList"].ToString().Split(',')[1].ToString()].ToString();
                                            _CM.ReturnID = _CM.ComBoxDataTable.Rows[tmp][_CM.Ctrl_DataRow["_SqlList"].ToString().Split(',')[0].ToString()].ToString();

                                            if (_CM.CtrlName.Text != _CM.ShowText)
                                            {
                                                _CM.CtrlName.Text = _CM.ShowText;
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }



                    if (_CM.CtrlType.ToUpper() == "TimSelect".ToUpper())
                    {
                        if (_CM.ShowText == null)
                            _CM.ShowText = "";

                        if (_CM.CtrlName.Text != _CM.ShowText)
                        {
                            _CM.CtrlName.Text = _CM.ShowText;
                        }

                        //单据日期
                        if (_CM.ColumnType == "_DateTime")
                        {
                            if (_CM.CtrlName.Text == "" || Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                            {
                                _CM.ShowText = Global_Variables.FunctionSet.Get_DefValue("_DateTime"); ;
                                _CM.ReturnID = Global_Variables.FunctionSet.Get_DefValue_ID("_DateTime"); ;

                                if (_CM.CtrlName.Text != _CM.ShowText)
                                {
                                    _CM.CtrlName.Text = _CM.ShowText;
                                }
                            }
                        }
                        else if (_CM.ColumnType == "_Date_SP")
                        {
                            if (_CM.CtrlName.Text == "" || Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                            {
                                _CM.ShowText = Global_Variables.FunctionSet.Get_DefValue("_Date_SP"); ;
                                _CM.ReturnID = Global_Variables.FunctionSet.Get_DefValue_ID("_Date_SP"); ;

                                if (_CM.CtrlName.Text != _CM.ShowText)
                                {
                                    _CM.CtrlName.Text = _CM.ShowText;
                                }
                            }
                        }
                        else
                            if (Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                            {
                                _CM.ShowText = "";
                                _CM.ReturnID = "";

                                if (_CM.CtrlName.Text != _CM.ShowText)
                                {
                                    _CM.CtrlName.Text = _CM.ShowText;
                                }
                            }
                    }

                    if (_CM.CtrlType.ToUpper() == "Date".ToUpper() && Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                    {
                        _CM.ShowText = "";
                        _CM.ReturnID = "";

                        if (_CM.CtrlName.Text != _CM.ShowText)
                        {
                            _CM.CtrlName.Text = _CM.ShowText;
                        }

                        if (_CM.Ctrl_DataRow["_DefValue"].ToString() != "" && _CM.Ctrl_DataRow["_DefValue"].ToString() != "NULL")
                        {
                            switch (_CM.Ctrl_DataRow["_DefValue"].ToString().ToUpper())
                            {
                                case "STARTDATE":
                                    _CM.ShowText = Global_Variables.CommonVariable.Bill_StartDate.ToString(XH_Date.DateFormatString.YMD);                                        
                                    break;
                                case "STARTDATE_TIME":
                                    _CM.ShowText = Global_Variables.CommonVariable.Bill_StartDate.ToString(XH_Date.DateFormatString.YMD) + " " + DateTime.Now.ToString(XH_Date.DateFormatString.HMS);
                                    break;
                                case "NOW":
                                    _CM.ShowText = DateTime.Now.ToString(XH_Date.DateFormatString.YMDHMS);
                                    break;
                            }
                        }

                        if (_CM.CtrlName.Text != _CM.ShowText)
                        {
                            _CM.CtrlName.Text = _CM.ShowText;
                        }
                    }
                }

                //清除-初始自动清空-上次自动清空-
                try
                {

                    ClearValue(true);
                }
                catch (Exception ex)
                {
                    throw new Exception("扩展页面-ClearValue()-清除-初始自动清空-上次自动清空-" + System.Environment.NewLine + ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "清除M_CtrlList值页面 Clear_M_CtrlListText！", BillName, true);
            }
        }


        protected virtual void ClearValue(bool IsMater) { }

        public void Clear_D_CtrlListText_UI(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            try
            {

                IsChangeState = true;

                if (Lab_StockNum != null)
                {
                    Lab_StockNum.Text = "￥0";
                }

                if (IsBarCodeOrName == 0)
                    BarCodeReturnValue = null;

                _FUnitRate = 1;

                //明细
                for (int i_tmp = 0; i_tmp < D_CtrlList.Count; i_tmp++)
                {
                    FentaRix.Struct_Class.CtrlMessage _CM = D_CtrlList[i_tmp];

                    if (Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                    {
                        //不等于条码控件
                        if (IsBarCodeOrName == 1)
                        {
                            try
                            {
                                if (_CM.Equals(Ctrl_D_BarCode))
                                    continue;
                            }
                            catch { }
                        }
                        //不等于品名控件
                        if (IsBarCodeOrName == 2)
                        {
                            try
                            {
                                if (_CM.Equals(Ctrl_D_GoodsName))
                                    continue;
                            }
                            catch { }
                        }

                        _CM.ReturnID = "";
                        _CM.ShowText = "";

                        if (_CM.CtrlName.Text != _CM.ShowText)
                        {
                            _CM.CtrlName.Text = _CM.ShowText;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "清除D_CtrlList值页面！", BillName, true);
            }
        }
        public virtual void Clear_D_Message()
        {
            try
            {
                D_DataTable.Rows.Clear();
                D_DataTable_old.Clear();

                try
                {
                    D_DataTable2.Rows.Clear();
                    D_DataTable_old2.Clear();
                }
                catch { }

                GridView1.Set_SourceDataTable(D_DataTable, false);
                GridView2.Set_SourceDataTable(D_DataTable2, false);

                Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + "0_履历.txt");
                Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + "0_历史.txt");
                Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + "0_临时.txt");
                Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + "0_流水.txt");

                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None, "Delete from " + D_TableName_CE + "0_D", false);
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None, "Delete from " + D_TableName_CE + "0_Dold", false);
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None, "Delete from " + D_TableName_CE + "0_D2", false);
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None, "Delete from " + D_TableName_CE + "0_Dold2", false);
            }
            catch { }
        }

        public void Clear_D_CtrlListText_Value(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            try
            {
                if (IsBarCodeOrName == 0)
                    BarCodeReturnValue = null;

                _FUnitRate = 1;

                //明细
                for (int i_tmp = 0; i_tmp < D_CtrlList.Count; i_tmp++)
                {
                    FentaRix.Struct_Class.CtrlMessage _CM = D_CtrlList[i_tmp];

                    if (Convert.ToBoolean(_CM.Ctrl_DataRow["_IsNoEmptyDefValue"]) == false)
                    {
                        //不等于条码控件
                        if (IsBarCodeOrName == 1)
                        {
                            try
                            {
                                if (_CM.Equals(Ctrl_D_BarCode))
                                    continue;
                            }
                            catch { }
                        }
                        //不等于品名控件
                        if (IsBarCodeOrName == 2)
                        {
                            try
                            {
                                if (_CM.Equals(Ctrl_D_GoodsName))
                                    continue;
                            }
                            catch { }
                        }

                        _CM.ReturnID = "";
                        _CM.ShowText = "";
                        _CM.ComBoxItem_Index = -1;

                        try
                        {
                            if ((_CM.ComBoxDataTable != null))
                            {
                                _CM.ComBoxDataTable.Dispose();
                            }
                        }
                        catch { }

                        try
                        {
                            if ((_CM.Ctrl_SelectDataRow != null))
                            {
                                _CM.Ctrl_SelectDataRow.Table.Dispose();
                            }
                        }
                        catch { }

                        _CM.Ctrl_SelectDataRow = null;
                        _CM.ComBoxDataTable = null;
                        _CM.ComBox_Items = null;
                    }
                }

                try
                {

                    ClearValue(false);
                }
                catch (Exception ex)
                {
                    throw new Exception("扩展页面-ClearValue()-清除-初始自动清空-上次自动清空-" + System.Environment.NewLine + ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "清除D_CtrlList值页面！", BillName, true);
            }
        }
    }
}
