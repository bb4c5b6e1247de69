using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using Android.OS;
using Newtonsoft.Json;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Xamarin.Controls;
#endif
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using static Android.Views.ViewGroup;
using static Android.Views.View;
using static Android.Webkit.WebView;
using Android.Webkit;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Xamarin.Utilities;
#endif
using Android;
using FentaRix;
using Android.Support.V4.Content;
using Android.Provider;
using Mono.Data.Sqlite;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Com.Leon.Lib.Settingfriendly;
#endif
using Android.Graphics.Drawables;
using Android.Content.Res;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        private void Fill_D_Ctrl(DataRow dr)
        {
            try
            {
                // _FUnitRate goes back to 1 on every fill. Only the "单位名称" branch overwrites it,
                // so it stays 1 when there is no unit control, no matching unit row, or the rate
                // cannot be converted.
                _FUnitRate = 1;
                // With no SelectRow, nothing is filled and the IBase hook below is not called.
                if (SelectRow != null)
                {

                    // Each control is filled on its own. The branches end with continue, so one
                    // control's failure inside an inner try does not stop the rest of the loop.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        CtrlMessage Ctrl = D_CtrlList[i];
                        // ColumnType is trimmed but matched exactly, so a value with different
                        // case falls to default.
                        switch (Convert.ToString(Ctrl.ColumnType).Trim())
                        {
                            case "仓库":
                                // CtrlType is compared case-insensitively against the five
                                // pick-list kinds. Any other type in this column only gets the raw
                                // value from dr.
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {

                                    // The pick list is cached on the control. The query runs only
                                    // the first time, and later fills reuse it even when SelectRow
                                    // has changed.
                                    if (Ctrl.ComBoxDataTable == null)
                                    {
                                        // Ctrl and both control lists are passed by ref, so the
                                        // call may change them before the SQL is run.
                                        string SqlSelect = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["查找信息"].ToString(), false, SelectRow);
                                        Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlSelect, null, true, false);
                                        // The list is narrowed only when the user has permitted
                                        // warehouses. An empty permission list leaves every row in
                                        // it.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            String StoreS = "";
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    StoreS = "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                                else
                                                {
                                                    StoreS += "," + "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                            }
                                            // "查找列" holds "idColumn,textColumn". The filter tests
                                            // the text column (index 1) against the permitted
                                            // values, each wrapped in single quotes. For example,
                                            // permissions A and B give "[textColumn] in
                                            // ('A','B')".
                                            Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1] + "]" + " in (" + StoreS + ")";
                                            // ToTable copies only the filtered rows. Row indexes
                                            // used later for ComBoxItem_Index then match the
                                            // narrowed list.
                                            Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        // The item array always has one more slot than the table
                                        // has rows. The last slot holds an empty entry, so 3 rows
                                        // give 4 items with index 3 = "". With 0 rows, the array
                                        // is a single "".
                                        Ctrl.ComBox_Items = new string[1];
                                        if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // Item text comes from the text column (index 1) of
                                            // "查找列". The items follow the table's row order.
                                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                        }
                                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        String ID_ = "";
                                        // The stored ID is read from dr through the column named
                                        // by "控件ID". If that column is missing, the exception is
                                        // swallowed and the default below may apply.
                                        ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // IDs are compared trimmed and upper-cased against the
                                            // ID column (index 0). The loop does not stop at a
                                            // hit, so the last matching row wins.
                                            if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                            .ToString().Trim().ToUpper())
                                            {
                                                Ctrl.ReturnID = ID_;
                                                // The displayed text comes from dr's "显示列" column,
                                                // not from the pick-list row.
                                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                Ctrl.ComBoxItem_Index = j;
                                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                {
                                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                }
                                            }
                                        }

                                    }
                                    catch
                                    {

                                    }
                                    // ShowText is not cleared before the match. A value left from
                                    // an earlier fill therefore also prevents this first-row
                                    // default.
                                    try
                                    {
                                        // When nothing matched and the list is not empty, the
                                        // first row becomes the selection, with index 0.
                                        if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                            Ctrl.ComBoxItem_Index = 0;
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    // continue moves to the next control. The raw-text assignment
                                    // below is only for types that are not pick lists.
                                    continue;
                                }
                                // For non-pick-list types, the value is shown as stored, with no
                                // lookup.
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "部门":
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {

                                    if (Ctrl.ComBoxDataTable == null)
                                    {
                                        string SqlSelect = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["查找信息"].ToString(), false, SelectRow);
                                        Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlSelect, null, true, false);
                                        // The permitted-warehouse filter is applied here too,
                                        // against this list's text column.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            String StoreS = "";
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    StoreS = "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                                else
                                                {
                                                    StoreS += "," + "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                            }
                                            Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1] + "]" + " in (" + StoreS + ")";
                                            Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        Ctrl.ComBox_Items = new string[1];
                                        if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                        }
                                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        String ID_ = "";
                                        ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                            .ToString().Trim().ToUpper())
                                            {
                                                Ctrl.ReturnID = ID_;
                                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                Ctrl.ComBoxItem_Index = j;
                                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                {
                                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                }
                                            }
                                        }

                                    }
                                    catch
                                    {

                                    }
                                    try
                                    {
                                        if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                            Ctrl.ComBoxItem_Index = 0;
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    continue;
                                }
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "往来单位":
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {

                                    if (Ctrl.ComBoxDataTable == null)
                                    {
                                        string SqlSelect = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["查找信息"].ToString(), false, SelectRow);
                                        Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlSelect, null, true, false);
                                        // The same permitted-warehouse filter is applied against
                                        // this list's text column.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            String StoreS = "";
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    StoreS = "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                                else
                                                {
                                                    StoreS += "," + "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                            }
                                            Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1] + "]" + " in (" + StoreS + ")";
                                            Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        Ctrl.ComBox_Items = new string[1];
                                        if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                        }
                                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        String ID_ = "";
                                        ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                            .ToString().Trim().ToUpper())
                                            {
                                                Ctrl.ReturnID = ID_;
                                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                Ctrl.ComBoxItem_Index = j;
                                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                {
                                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                }
                                            }
                                        }

                                    }
                                    catch
                                    {

                                    }
                                    try
                                    {
                                        if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                            Ctrl.ComBoxItem_Index = 0;
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    continue;
                                }
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "操作员":
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {

                                    if (Ctrl.ComBoxDataTable == null)
                                    {
                                        string SqlSelect = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["查找信息"].ToString(), false, SelectRow);
                                        Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlSelect, null, true, false);
                                        // The same permitted-warehouse filter is applied against
                                        // this list's text column.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            String StoreS = "";
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    StoreS = "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                                else
                                                {
                                                    StoreS += "," + "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                                }
                                            }
                                            Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1] + "]" + " in (" + StoreS + ")";
                                            Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        Ctrl.ComBox_Items = new string[1];
                                        if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                        }
                                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        String ID_ = "";
                                        ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                            .ToString().Trim().ToUpper())
                                            {
                                                Ctrl.ReturnID = ID_;
                                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                Ctrl.ComBoxItem_Index = j;
                                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                {
                                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                }
                                            }
                                        }

                                    }
                                    catch
                                    {

                                    }
                                    try
                                    {
                                        if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                            Ctrl.ComBoxItem_Index = 0;
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    continue;
                                }
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "客户类别":
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {

                                    // This branch has no permission filter. The table is loaded
                                    // once; the match and the default run on every fill.
                                    if (Ctrl.ComBoxDataTable == null)
                                    {
                                        string SqlSelect = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["查找信息"].ToString(), false, SelectRow);
                                        Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlSelect, null, true, false);
                                        Ctrl.ComBox_Items = new string[1];
                                        if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                        }
                                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                        try
                                        {
                                            String ID_ = "";
                                            ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                            for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                                .ToString().Trim().ToUpper())
                                                {
                                                    Ctrl.ReturnID = ID_;
                                                    Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                    Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                    Ctrl.ComBoxItem_Index = j;
                                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                    {
                                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                    }
                                                }
                                            }

                                        }
                                        catch
                                        {

                                        }
                                        // This default is outside any inner try. An error here
                                        // jumps to the outer catch and ends the whole fill.
                                        if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                            Ctrl.ComBoxItem_Index = 0;
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                    continue;
                                }
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "职员类别":
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {

                                    // This branch works like the one above: no permission filter,
                                    // and match and default run on every fill.
                                    if (Ctrl.ComBoxDataTable == null)
                                    {
                                        string SqlSelect = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["查找信息"].ToString(), false, SelectRow);
                                        Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlSelect, null, true, false);
                                        Ctrl.ComBox_Items = new string[1];
                                        if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                        }
                                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                        try
                                        {
                                            String ID_ = "";
                                            ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                            for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                                .ToString().Trim().ToUpper())
                                                {
                                                    Ctrl.ReturnID = ID_;
                                                    Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                    Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                    Ctrl.ComBoxItem_Index = j;
                                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                    {
                                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                    }
                                                }
                                            }

                                        }
                                        catch
                                        {

                                        }
                                        if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                            Ctrl.ComBoxItem_Index = 0;
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                    continue;
                                }
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "单位名称":
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {
                                    if (Ctrl.ComBoxDataTable == null)
                                    {

                                        // The unit list is built from the goods ID in SelectRow at
                                        // the first load. It stays cached if the goods item
                                        // changes later.
                                        Ctrl.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        Ctrl.ComBox_Items = new string[1];
                                        if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                        }
                                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        String ID_ = "";
                                        ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                            .ToString().Trim().ToUpper())
                                            {
                                                Ctrl.ReturnID = ID_;
                                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                Ctrl.ComBoxItem_Index = j;
                                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                {
                                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                }
                                            }
                                        }

                                    }
                                    catch
                                    {

                                    }
                                    try
                                    {
                                        if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                            Ctrl.ComBoxItem_Index = 0;
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    // The conversion rate is read from the selected unit row. It
                                    // stays 1 if no row was selected or the value is not numeric.
                                    try
                                    {
                                        _FUnitRate = Convert.ToDouble(Ctrl.Ctrl_SelectDataRow[URate_ColumnName]);
                                    }
                                    catch
                                    {

                                    }
                                    continue;
                                }
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "规格型号":
                                if (Ctrl.CtrlType.ToUpper() == "SEARCH".ToUpper() || Ctrl.CtrlType.ToUpper() == "COMMON".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH2_MAINTAIN".ToUpper() || Ctrl.CtrlType.ToUpper() == "SEARCH3_MAINTAIN".ToUpper())
                                {
                                    // The specification list is used only when IsBatchonType
                                    // returns true. Otherwise the control is left untouched, with
                                    // no raw-text fallback.
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl))
                                    {
                                        if (Ctrl.ComBoxDataTable == null)
                                        {

                                            // This list is also keyed on SelectRow's goods ID and
                                            // cached after the first load.
                                            Ctrl.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            Ctrl.ComBox_Items = new string[1];
                                            if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Convert.ToString(Ctrl.Ctrl_DataRow["查找列"]).Split(',')[1]].ToString();
                                            }
                                            Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                        }

                                        try
                                        {
                                            String ID_ = "";
                                            ID_ = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                            for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (ID_.Trim().ToUpper() == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]]
                                                .ToString().Trim().ToUpper())
                                                {
                                                    Ctrl.ReturnID = ID_;
                                                    Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString();
                                                    Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                                    Ctrl.ComBoxItem_Index = j;
                                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                    {
                                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                    }
                                                }
                                            }

                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (Ctrl.ShowText == "" && Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[0]].ToString();
                                                Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["查找列"].ToString().Split(',')[1]].ToString();
                                                Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                                                Ctrl.ComBoxItem_Index = 0;
                                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                                {
                                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    continue;
                                }
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "数量":
                                try
                                {
                                    Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                    // The quantity is formatted through DecmailToString. A missing
                                    // column or a formatting error shows "控件默认值" instead.
                                    Ctrl.ShowText = FunctionSet.DecmailToString(Ctrl.ShowText.Trim());
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                    }
                                }
                                catch
                                {
                                    Ctrl.ShowText = Ctrl.Ctrl_DataRow["控件默认值"].ToString();
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                    }


                                }
                                continue;
                            case "单价":
                                // This branch has no inner try. A missing column or a formatting
                                // error goes to the outer catch, which skips all remaining
                                // controls and the IBase hook.
                                Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                Ctrl.ShowText = FunctionSet.DecmailToString(Ctrl.ShowText.Trim());
                                if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                {
                                    Ctrl.CtrlName.Text = Ctrl.ShowText;
                                }
                                continue;
                            case "备注":
                                try
                                {
                                    // A missing remark column leaves an empty text instead of
                                    // raising an error.
                                    Ctrl.ShowText = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                    }
                                }
                                catch
                                {
                                    Ctrl.ShowText = "";
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                    }
                                }
                                continue;
                            default:
                                try
                                {
                                    // The return value is ignored here; the call is made only for
                                    // what it does to Ctrl through ref.
                                    User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl);
                                    if (Convert.ToString(Ctrl.ColumnType).Trim() == "日期" || Convert.ToString(Ctrl.ColumnType).Trim() == "时间")
                                    {
                                        // An empty date leaves the current text as it is, rather
                                        // than clearing it.
                                        if (dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString() != "")
                                        {

                                            // Only the date part is shown, so any time part,
                                            // including for "时间" columns, is dropped.
                                            Ctrl.ShowText = Convert.ToDateTime(dr[Ctrl.Ctrl_DataRow["显示列"].ToString()].ToString()).ToString("yyyy-MM-dd");
                                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                                            }
                                        }
                                        continue;
                                    }

                                    //整数，浮点数的赋值方式
                                    String ColumnName_ = Ctrl.Ctrl_DataRow["显示列"].ToString();
                                    // LabelView reads the "控件ID" column instead of "显示列".
                                    if (Ctrl.CtrlType == "LabelView")
                                    {
                                        ColumnName_ = Ctrl.Ctrl_DataRow["控件ID"].ToString();
                                    }
                                    // This throws when the column is missing from dr. The catch
                                    // below then shows "控件默认值".
                                    var type = dr.Table.Columns[ColumnName_].DataType.Name;
                                    // Only these four type names get numeric formatting. Other
                                    // numeric types, such as Int64, are shown through plain
                                    // ToString.
                                    if (type == "Double" || type == "Decimal" || type == "Single" || type == "Int32")
                                    {
                                        Ctrl.ShowText = FunctionSet.DecmailToString(dr[ColumnName_].ToString());
                                        if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                        {
                                            Ctrl.CtrlName.Text = Ctrl.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        Ctrl.ShowText = dr[ColumnName_].ToString();
                                        if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                        {
                                            Ctrl.CtrlName.Text = Ctrl.ShowText;
                                        }
                                    }

                                    // These CtrlType checks are exact and case-sensitive, unlike
                                    // the upper-cased comparisons in the branches above.
                                    if (Ctrl.CtrlType == "HpSearchMaintain" || Ctrl.CtrlType == "Search")
                                    {
                                        try
                                        {
                                            // ReturnID keeps its previous value if the "控件ID"
                                            // column is missing.
                                            Ctrl.ReturnID = dr[Ctrl.Ctrl_DataRow["控件ID"].ToString()].ToString();
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                catch
                                {

                                    // Any error in this branch, including in IsBatchonType, falls
                                    // back to the configured default value.
                                    Ctrl.ShowText = Ctrl.Ctrl_DataRow["控件默认值"].ToString();
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;

                                    }
                                }
                                continue;
                        }
                    }
                    // The hook runs only after every control was filled without an uncaught error.
                    // It receives dr by ref and may replace it.
                    if (IBase != null)
                    {
                        IBase.Change_Fill_D_Ctrl_After(this, ref dr);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors not caught above stop the fill and are reported. Controls already filled
                // keep their new values.
                FunctionSet.MessgeError(this, ex, "", "界面赋值", BillName ?? "", true);
            }

        }
    }
}
