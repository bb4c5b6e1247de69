using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Content;
using System.Drawing;
using Android.Content.PM;
using System.Diagnostics;
using System.Configuration;
using Activity = Android.App.Activity;
using static FentaRix.Global_Variables;
namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 拆单向左滑动则调用此事件
        /// </summary>
        /// <param name="e"></param>
        private void DataGridView_ChildItemClickEvent_Del_clicked_Right(AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // Both handlers look up the source line by the ID column named in AppSettings, so
                // that setting must name a column present in both D_DataTable and
                // D_DataTable_Source. Here the ID is parsed as an integer, while the split handler
                // compares it as quoted text.
                int SourceID = Convert.ToInt32(D_DataTable.Rows[e.Position][ConfigurationManager.AppSettings["Greate_ID_ColumnName"]]);
                //从D_DataTable_Source中进行移除
                DataRow[] FRow = D_DataTable_Source.Select(ConfigurationManager.AppSettings["Greate_ID_ColumnName"] + "=" + SourceID.ToString());
                if (FRow.Length > 0)
                {
                    // SourceID changes meaning here: it was the row's ID and from now on it is the
                    // row's index in D_DataTable_Source. The backup calls below key
                    // "Temporary_GoodsData" by this index, not by the ID.
                    SourceID = D_DataTable_Source.Rows.IndexOf(FRow[0]);
                    // The checked quantity is handed back to the source line. For example, a
                    // source of 10 with 4 checked leaves 6 in the source once this line is
                    // removed.
                    double FQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
                    D_DataTable_Source.Rows[SourceID][D_Qty_ColumnName] = Convert.ToDouble(D_DataTable_Source.Rows[SourceID][D_Qty_ColumnName]) - FQty;
                    //更新数据源
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        GridView1_Old.Set_SourceDataTable(D_DataTable_Source);
                    }
                    else
                    {
                        // The subtracted value is read back from the adapter's SourceRow, so the
                        // backup saved below and the visible list hold the same quantity.
                        FRow[0][D_Qty_ColumnName] = NewAdapter_Source[SourceID].SourceRow[D_Qty_ColumnName];
                        NewAdapter_Source.NotifyDataSetChanged();
                    }

                }

                // The row is copied before it is removed, so Bill_Event gets a detached row whose
                // values stay readable after RemoveAt.
                DataRow rowRURegMaster = D_DataTable.Copy().Rows[e.Position];
                //删除本地缓存的数据
                try
                {
                    if (CommonVariable.Temporary_Check_BackUp == true)
                    {
                        // The backup row for the checked line is keyed by its PDA_RowNum value,
                        // not by its position in the grid.
                        FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(rowRURegMaster[CommonVariable.PDA_RowNum]), "Temporary_BillData");
                        if (FRow.Length > 0)
                        {
                            // The goods backup is deleted and then saved again, so it now holds
                            // the reduced quantity. Backup failures are swallowed so they never
                            // stop the on-screen removal.
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, SourceID, "Temporary_GoodsData");
                            FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, SourceID, FRow[0], "Temporary_GoodsData");
                        }
                    }
                }
                catch
                {
                }
                //从D_DataTable中进行移除
                D_DataTable.Rows.RemoveAt(e.Position);
                //更新GRID数据源
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).ListItem.RemoveAt(e.Position);
                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                }
                else
                {
                    //从GoodsList中进行移除
                    NewAdapter.GoodsList.RemoveAt(e.Position);
                    //刷新listView
                    NewAdapter.NotifyDataSetChanged();
                }

                //调用外部方法
                if (Bill_Event != null)
                {
                    // This runs after the row has left D_DataTable, so the handler sees the table
                    // without it, and the copied row is its only record of the line.
                    Bill_Event.Del_GoodsRow_Last(this, BillName, rowRURegMaster);
                }

                //合计
                GoodsNumTextView.Text = D_DataTable.Rows.Count + "\n" + GoodsSumValue(D_Qty_ColumnName, "数量") + "\n" + GoodsSumValue(M_SqlRow["M_BillNo"].ToString(), "单号");
                //删除后判断已验数据是否还有数据，若没有则给出并单提示
                Update_UnCheckGridData();
            }
            catch (Exception er)
            {
                // Any failure after RemoveAt can leave D_DataTable, the adapter list and the
                // totals out of step, because nothing is rolled back.
                FunctionSet.MessgeError(this, er, "", "拆单", "加载" + this.BillName);
            }
        }
        /// <summary>
        /// 拆单向右滑动则调用此事件===推荐拆单调用
        /// </summary>
        /// <param name="e"></param>
        private void DataGridView_ChildItemClickEvent_Del_clicked_Left(AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // The ID is compared as a quoted string, which differs from the integer compare
                // used in the remove handler.
                DataRow[] FRow = D_DataTable_Source.Select(ConfigurationManager.AppSettings["Greate_ID_ColumnName"] + " ='" + D_DataTable.Rows[e.Position][ConfigurationManager.AppSettings["Greate_ID_ColumnName"]].ToString() + "'");
                // This is -1 when there is no source match, and that -1 is still passed to the
                // goods backup delete below.
                int PDA_OldRowIndex = FRow.Length > 0 ? D_DataTable_Source.Rows.IndexOf(FRow[0]) : -1;
                if (FentaRix.Global_Variables.Is_DataGridView == false)
                {
                    //更新数据源
                    if (FRow.Length > 0)
                    {
                        double FQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
                        // The quantity is subtracted on the DataRow only. In the grid branch the
                        // adapter's SourceRow is updated first and then copied back.
                        FRow[0][D_Qty_ColumnName] = Convert.ToDouble(FRow[0][D_Qty_ColumnName]) - FQty;
                    }
                    

                    //添加到D_DataTable_Source
                    this.D_DataTable_Source_CutList.Add(D_DataTable.Copy().Rows[e.Position]);
                    //删除本地缓存
                    try
                    {
                        // Unlike the remove handler, the goods backup is only deleted here and not
                        // saved again with the new quantity.
                        if (CommonVariable.Temporary_Check_BackUp == true)
                        {
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]), "Temporary_BillData");
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, PDA_OldRowIndex, "Temporary_GoodsData");
                        }
                    }
                    catch
                    {
                    }
                    //从D_DataTable中进行移除
                    try
                    {
                        // EndEdit commits any pending edit before RemoveAt. Its failure is ignored
                        // on purpose so the removal still happens.
                        this.D_DataTable.Rows[e.Position].EndEdit();
                    }
                    catch
                    {

                    }
                    // D_DataTable and GoodsList must be removed at the same position, or the
                    // indexes stop matching the rows they show.
                    D_DataTable.Rows.RemoveAt(e.Position);
                    //从GoodsList中进行移除
                    NewAdapter.GoodsList.RemoveAt(e.Position);
                    //刷新listView
                    NewAdapter.NotifyDataSetChanged();
                    //从D_DataTable_Source中进行移除及绑定-推荐拆单
                    AddGoodsList(this, true, true);
                }
                else
                {

                    //更新数据源
                    if (FRow.Length > 0)
                    {
                        //从D_DataTable中进行移除
                        int TempID = D_DataTable_Source.Rows.IndexOf(FRow[0]);
                        // TempID is the source row's index, and it is used to address the old
                        // grid's adapter. This assumes the adapter items are in the same order as
                        // D_DataTable_Source.
                        double FQty = Convert.ToDouble(D_DataTable.Rows[e.Position][D_Qty_ColumnName]);
                        (GridView1_Old.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[TempID].SourceRow[D_Qty_ColumnName] = Convert.ToDouble((GridView1_Old.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[TempID].SourceRow[D_Qty_ColumnName]) - FQty;
                        FRow[0][D_Qty_ColumnName] = (GridView1_Old.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[TempID].SourceRow[D_Qty_ColumnName];
                        (GridView1_Old.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                    }
                    

                    //添加到D_DataTable_Source
                    this.D_DataTable_Source_CutList.Add(D_DataTable.Copy().Rows[e.Position]);
                    //删除本地缓存
                    try
                    {
                        if (CommonVariable.Temporary_Check_BackUp == true)
                        {
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]), "Temporary_BillData");
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, PDA_OldRowIndex, "Temporary_GoodsData");
                        }
                    }
                    catch
                    {
                    }
                    //从D_DataTable中进行移除
                    try
                    {
                        this.D_DataTable.Rows[e.Position].EndEdit();
                    }
                    catch
                    {

                    }
                    D_DataTable.Rows.RemoveAt(e.Position);
                    //变动GRID数据
                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Grid_DataTable = D_DataTable;
                    //从D_DataTable_Source中进行移除及绑定-推荐拆单
                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).ListItem.RemoveAt(e.Position);
                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                    // AddGoodsList rebuilds the source list after the removal. The split-off copy
                    // stays in D_DataTable_Source_CutList.
                    AddGoodsList(this, true, true);
                }
            }
            catch (Exception er)
            {
                // As in the remove handler, a failure midway leaves the changes already made in
                // place.
                FunctionSet.MessgeError(this, er, "", "拆单不发起", this.BillName + "");
            }
        }
#if REPEATED_MEMBER // Left_Menu_Set() in Bill_Check_Activity.MenuSave.cs is the one the screen's flow uses (XML BillSet menu, Left_Menu_Button_Add/Left_Btn_Click, as in Bill_Activity.Right_Menu_CheckBox_Save.cs)
        private EventHandler Left_Menu_Save_Handler;
        /// <summary>
        /// 加载本地菜单
        /// </summary>
        public void Left_Menu_Set()
        {


            // These are three menu groups for purchasing, sales and inventory. Each gets its own
            // check adapter, but all share one click handler.
            ListView Menu_Add_ListView1;
            ListView Menu_Add_ListView2;
            ListView Menu_Add_ListView3;
            Menu_Add_ListView1 = FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
            Menu_Add_ListView2 = FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
            Menu_Add_ListView3 = FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);

            Menu_Add_ListView1.ItemsCanFocus = true;
            Menu_Add_ListView1.Focusable = true;
            Menu_Add_ListView1.Adapter = new FentaRix.ListCheckAdapter(this);
            Menu_Add_ListView1.ItemClick += Menu_Item_Click; ;


            Menu_Add_ListView2.ItemsCanFocus = true;
            Menu_Add_ListView2.Focusable = true;
            Menu_Add_ListView2.Adapter = new FentaRix.ListCheckAdapter(this);
            Menu_Add_ListView2.ItemClick += Menu_Item_Click; ;


            Menu_Add_ListView3.ItemsCanFocus = true;
            Menu_Add_ListView3.Focusable = true;
            Menu_Add_ListView3.Adapter = new FentaRix.ListCheckAdapter(this);
            Menu_Add_ListView3.ItemClick += Menu_Item_Click; ;



            // BindList holds the candidate items, and ListCheck, filled at the end, holds what is
            // shown and checked.
            List<FentaRix.ListCheckData> FMenu = (Menu_Add_ListView1.Adapter as FentaRix.ListCheckAdapter).BindList;
            List<FentaRix.ListCheckData> FMenu1 = (Menu_Add_ListView2.Adapter as FentaRix.ListCheckAdapter).BindList;
            List<FentaRix.ListCheckData> FMenu2 = (Menu_Add_ListView3.Adapter as FentaRix.ListCheckAdapter).BindList;

            FMenu.Clear();
            FMenu1.Clear();
            FMenu2.Clear();

            Button Btn_Save = FindViewById<Button>(Resource.Id.Btn_Save);
            // This runs again on every save, so the previous Click handler is detached from
            // Btn_Save before the new one is attached.
            if (Left_Menu_Save_Handler != null)
            {
                Btn_Save.Click -= Left_Menu_Save_Handler;
            }
            Left_Menu_Save_Handler = delegate
            {
                try
                {
                    DataTable FT = new DataTable();
                    FT.Columns.Add("CtrlName");
                    FT.Columns.Add("CtrlLabelText");
                    FT.Columns.Add("CtrlTag");
                    FT.TableName = "LeftMenu";
                    List<ListCheckData> FL = (Menu_Add_ListView1.Adapter as FentaRix.ListCheckAdapter).ListCheck;
                    for (int i = 0; i < FL.Count; i++)
                    {
                        if (FL[i].CheckedValue)
                        {
                            // The icon path is written into CtrlLabelText while the shown text
                            // goes into CtrlName. The saved layout depends on this column order.
                            FT.Rows.Add(FL[i].CheckText, "/Images/Left_Menu/Comment.gif", FL[i].TagString);
                        }
                    }

                    List<ListCheckData> FL1 = (Menu_Add_ListView2.Adapter as FentaRix.ListCheckAdapter).ListCheck;
                    for (int i = 0; i < FL1.Count; i++)
                    {
                        if (FL1[i].CheckedValue)
                        {
                            FT.Rows.Add(FL1[i].CheckText, "/Images/Left_Menu/Com_square.png", FL1[i].TagString);
                        }
                    }
                    List<ListCheckData> FL2 = (Menu_Add_ListView3.Adapter as FentaRix.ListCheckAdapter).ListCheck;
                    for (int i = 0; i < FL2.Count; i++)
                    {
                        if (FL2[i].CheckedValue)
                        {
                            FT.Rows.Add(FL2[i].CheckText, "/Images/Left_Menu/logo.png", FL2[i].TagString);
                        }
                    }
                    // This replaces the first table of DS with the chosen items. It assumes DS
                    // holds at least one table.
                    DS.Tables.RemoveAt(0);
                    DS.Tables.Add(FT);
                    FunctionSet.SaveXML(DS, "AndroidMenu", "");
                    Toast.MakeText(this, "保存成功！", ToastLength.Short).Show();
                    Slide_Layout.leftOpened = false;
                    Slide_Layout.contentX = 0;
                    // The menu is rebuilt so that it matches the XML just saved.
                    Left_Menu_Set();//再次初始化菜单
                }
                catch
                {

                }
            };
            Btn_Save.Click += Left_Menu_Save_Handler;





            // The configured menu rows are filtered per group by MenuType. Each copy keeps
            // DS.Tables[0] unchanged.
            DataTable FDataTable = DS.Tables[0].Copy();

            // The first entry of each group is a header with no tag.
            FMenu.Add(new FentaRix.ListCheckData { CheckText = "采购管理" });
            // FunctionType is parsed as a decimal and checked with IsHaveBit against each row's
            // values, so only items allowed for this function type are listed.
            decimal FM = Convert.ToDecimal(ConfigurationManager.AppSettings["FunctionType"]);
            using (DataView dataView = new DataView(FDataTable))
            {
                dataView.RowFilter = "MenuType='1'";
                FDataTable = dataView.ToTable();
            }
            List<string> FBindList = new List<string>();
            if (FDataTable.Rows.Count > 0)
            {
                for (int i = 0; i < FDataTable.Rows.Count; i++)
                {
                    // The list is cleared for each row, so IsHaveBit sees only the values of the
                    // current row, in column order.
                    FBindList.Clear();
                    foreach (DataColumn dc in FDataTable.Columns)
                    {
                        FBindList.Add(FDataTable.Rows[i][dc.ColumnName].ToString());
                    }
                    if (FunctionSet.IsHaveBit(FBindList, FM))
                    {
                        FMenu.Add(new FentaRix.ListCheckData { CheckText = FDataTable.Rows[i]["CtrlLabelText"].ToString(), TagString = FDataTable.Rows[i]["CtrlTag"].ToString(), CheckedValue = false, Enabled = true });
                    }
                }
            }

            FMenu1.Add(new FentaRix.ListCheckData { CheckText = "销售管理" });
            FDataTable = DS.Tables[0].Copy();
            using (DataView dataView = new DataView(FDataTable))
            {
                dataView.RowFilter = "MenuType='2'";

                FDataTable = dataView.ToTable();
            }
            if (FDataTable.Rows.Count > 0)
            {
                for (int i = 0; i < FDataTable.Rows.Count; i++)
                {
                    FBindList.Clear();
                    foreach (DataColumn dc in FDataTable.Columns)
                    {
                        FBindList.Add(FDataTable.Rows[i][dc.ColumnName].ToString());
                    }
                    if (FunctionSet.IsHaveBit(FBindList, FM))
                    {
                        FMenu1.Add(new FentaRix.ListCheckData { CheckText = FDataTable.Rows[i]["CtrlLabelText"].ToString(), TagString = FDataTable.Rows[i]["CtrlTag"].ToString(), CheckedValue = false, Enabled = true });
                    }
                }
            }

            FMenu2.Add(new FentaRix.ListCheckData { CheckText = "库存管理" });
            FDataTable = DS.Tables[0].Copy();
            using (DataView dataView = new DataView(FDataTable))
            {
                dataView.RowFilter = "MenuType='3'";
                FDataTable = dataView.ToTable();
            }
            if (FDataTable.Rows.Count > 0)
            {
                for (int i = 0; i < FDataTable.Rows.Count; i++)
                {
                    FBindList.Clear();
                    foreach (DataColumn dc in FDataTable.Columns)
                    {
                        FBindList.Add(FDataTable.Rows[i][dc.ColumnName].ToString());
                    }
                    if (FunctionSet.IsHaveBit(FBindList, FM))
                    {
                        FMenu2.Add(new FentaRix.ListCheckData { CheckText = FDataTable.Rows[i]["CtrlLabelText"].ToString(), TagString = FDataTable.Rows[i]["CtrlTag"].ToString(), CheckedValue = false, Enabled = true });
                    }
                }
            }
            // ListCheck is copied from BindList with every item unchecked, so the previous ticks
            // are not kept.
            ListCheckAdapter Fcheck_Adapter = (Menu_Add_ListView1.Adapter as ListCheckAdapter);
            for (int i = 0; i < FMenu.Count; i++)
            {
                FentaRix.ListCheckData FD = FMenu[i];
                Fcheck_Adapter.ListCheck.Add(new FentaRix.ListCheckData { CheckText = FD.CheckText, TagString = FD.TagString, CheckedValue = false, Enabled = FD.Enabled });
            }
            Fcheck_Adapter.NotifyDataSetChanged();

            (Menu_Add_ListView2.Adapter as ListCheckAdapter).ListCheck.Clear();
            for (int i = 0; i < FMenu1.Count; i++)
            {
                FentaRix.ListCheckData FD = FMenu1[i];
                (Menu_Add_ListView2.Adapter as ListCheckAdapter).ListCheck.Add(new FentaRix.ListCheckData { CheckText = FD.CheckText, TagString = FD.TagString, CheckedValue = false, Enabled = FD.Enabled });
            }
            (Menu_Add_ListView2.Adapter as ListCheckAdapter).NotifyDataSetChanged();

            (Menu_Add_ListView3.Adapter as ListCheckAdapter).ListCheck.Clear();
            for (int i = 0; i < FMenu2.Count; i++)
            {
                FentaRix.ListCheckData FD = FMenu2[i];
                (Menu_Add_ListView3.Adapter as ListCheckAdapter).ListCheck.Add(new FentaRix.ListCheckData { CheckText = FD.CheckText, TagString = FD.TagString, CheckedValue = false, Enabled = FD.Enabled });
            }
            (Menu_Add_ListView3.Adapter as ListCheckAdapter).NotifyDataSetChanged();
        }
#endif
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PClick_Btn_Print(object sender, EventArgs e)
        {


            User_Dialog ShowList_P = FunctionSet.Get_Print_ShowList(this);
            string PC_Number_List = "";
            // PC_Number_List is declared outside the click handler, so pressing the button again
            // adds to the list from the last press. For example, 1,2 would become 1,2,1,2.
            ShowList_P.Button1.Click += delegate
            {
                try
                {
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            if (PC_Number_List == "")
                            {
                                // The index of a checked item in the dialog must line up with the
                                // same index in PrintNumberList.
                                PC_Number_List = CommonVariable.PrintNumberList[i] + "";
                            }
                            else
                            {
                                PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                            }
                        }
                    }
                    // When nothing is ticked, the printer list set earlier stays in place.
                    if (PC_Number_List != "")
                    {
                        FentaRix.Global_Variables.Struct_Print_Data.Bill_Print_SN = PC_Number_List;

                    }
                    string M_BillNo = "";
                    try
                    {
                        if (this.M_BillNo_ColumnName != "")
                        {
                            // The bill number is optional. It stays empty if no column is
                            // configured or the master table has no rows.
                            M_BillNo = this.M_DataTable.Rows[0][this.M_BillNo_ColumnName].ToString();
                        }
                    }
                    catch { }
                    bool FIsSend = true;
                    // The customisation hook may clear FIsSend to stop the default send. The same
                    // M_SeedID is passed for both the master ID and the detail ID.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(this, this.BillName, this.M_ID_ColumnName, M_SeedID, this.D_M_ID_ColumnName, M_SeedID, this.Bill_XMLID, M_BillNo, ref FIsSend);

                    if (FIsSend == true)
                    {
                        FunctionSet.Andriod_To_PC_Print(this, this.BillName, this.M_ID_ColumnName, M_SeedID, this.D_M_ID_ColumnName, M_SeedID, this.Bill_XMLID, M_BillNo);
                    }
                }
                catch { }
            };
        }

        /// <summary>
        /// LinearLayout布局生成方法
        /// </summary>
        /// <param name="CtrlList"></param>
        /// <param name="LCtrlListChild"></param>
        /// <param name="CXML_Config"></param>
        /// <param name="ColumnNumber">LinearLayout布局默认只列4列，可配置后读取自身列的</param>
        /// <returns></returns>
        public LinearLayout UserLinearLayout(List<List<CtrlMessage>> CtrlList, List<List<CtrlMessage>> LCtrlListChild, XML_Configuration CXML_Config, int ColumnNumber)
        {
            // The layout is built in code: each group j gives a row of fields followed by a "+"
            // and "-" button row.
            LinearLayout llayout = new LinearLayout(this);
            //线性布局 从右往左  从左往右
            llayout.Orientation = Orientation.Horizontal;

            //布局填充属性 水平和垂直都填充满---
            llayout.LayoutParameters = new LinearLayout.LayoutParams(CommonVariable.Android_ScreenWidth, CommonVariable.Android_ScreenHight - 230);

            //根据设备原点置布局
            llayout.SetGravity(GravityFlags.CenterHorizontal);
            //声明一个TableLayout类
            TableLayout tablelayout = new TableLayout(this);
            //设置TableLayout的布局属性

            tablelayout.LayoutParameters = new TableLayout.LayoutParams(CommonVariable.Android_ScreenWidth, TableLayout.LayoutParams.WrapContent);
            tablelayout.SetPadding(15, 10, 0, 0);
            tablelayout.SetBackgroundResource(Resource.Drawable.Ctrl_Frame);
            //在LinearLayout基础上添加TableLayout布局。相当于在LinearLayout布局上添加了一个TableLayout布局;
            llayout.AddView(tablelayout);



            //开始绑定数据
            for (int j = 0; j < CtrlList.Count; j++)
            {
                TableRow tableRow1 = new TableRow(this);



                LinearLayout buttonLayout = new LinearLayout(this);
                buttonLayout.SetPadding(5, 10, 5, 10);
                //将TableLayout背景颜色设置为白色;
                buttonLayout.SetBackgroundColor(Android.Graphics.Color.White);
                buttonLayout.LayoutParameters = new LinearLayout.LayoutParams(CommonVariable.Android_ScreenWidth - 5 - 5, CommonVariable.Android_ScreenHight / 12);

                Button but_child_add = new Button(this);
                but_child_add.Text = "+";
                but_child_add.TextSize = 25;
                // The tags are offset by 10000 for add and 20000 for delete, so a shared handler
                // can tell them apart and recover j. This works while there are fewer than 10000
                // groups.
                but_child_add.Tag = j + 10000;
                but_child_add.Enabled = true;
                but_child_add.Gravity = GravityFlags.Center;
                but_child_add.SetPadding(0, 0, 0, 0);
                but_child_add.SetBackgroundResource(Resource.Drawable.Btn_FixBack);
                but_child_add.SetTextColor(Android.Graphics.Color.White);
                but_child_add.Visibility = ViewStates.Visible;
                but_child_add.Click += new EventHandler(btn_first_add_Click);


                // At this point the button has no LayoutParameters yet, because it has not been
                // added to a parent.
                buttonLayout.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - ((but_child_add.LayoutParameters?.Width ?? 0) + but_child_add.PaddingLeft + but_child_add.PaddingRight) - buttonLayout.PaddingLeft - buttonLayout.PaddingRight;
                buttonLayout.LayoutParameters.Height = CommonVariable.Android_ScreenHight / 9;



                Button but_child_del = new Button(this);
                but_child_del.Text = "-";
                but_child_del.TextSize = 25;
                but_child_del.Tag = j + 20000;
                but_child_del.Enabled = true;
                but_child_del.Gravity = GravityFlags.Center;
                but_child_del.SetBackgroundColor(Android.Graphics.Color.Blue);
                // The background resource replaces the blue colour set on the line before.
                but_child_del.SetBackgroundResource(Resource.Drawable.Btn_FixBack);
                but_child_del.SetTextColor(Android.Graphics.Color.White);
                but_child_del.SetPadding(0, 0, 0, 0);
                but_child_del.Click += new EventHandler(btn_first_del_Click);




                //行内列
                TableRow tableRow2 = new TableRow(this);
                //每行的内边距
                tableRow2.SetPadding(0, 10, 5, 10);
                //集合
                for (int i = 0; i < CtrlList[j].Count; i++)
                {
                    //控件
                    CtrlMessage ctrlmessage = CtrlList[j][i];
                    //单元列
                    TableRow tableRow = new TableRow(this);
                    TableRow.LayoutParams tableRowParams = new TableRow.LayoutParams();
                    tableRow.LayoutParameters = tableRowParams;
                    //Label
                    TextView t_lab = new TextView(this);
                    TextView N_Lab = t_lab;
                    t_lab.Text = ctrlmessage.Ctrl_DataRow[ConfigurationManager.AppSettings["CtrlLabelText"]].ToString();
                    t_lab.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                    t_lab.SetTextColor(Android.Graphics.Color.Violet);
                    //TextLabel内边距
                    t_lab.SetPadding(0, 0, 0, 0);
                    //TextLabel长度
                    t_lab.Width = 160;
                    //将label添加入单元列
                    tableRow.AddView(t_lab);
                    //Edit
                    EditText t_edit = new EditText(this);
                    EditText N_Edit = t_edit;
                    t_edit.Text = ctrlmessage.ShowText;
                    t_edit.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                    t_edit.SetTextColor(Android.Graphics.Color.Black);
                    t_edit.SetPadding(10, 0, 0, 0);

                    //确认键
                    Button N_btn_Enter = new Button(this);
                    N_btn_Enter.Text = "确认";
                    N_btn_Enter.TextSize = 12;
                    N_btn_Enter.Enabled = true;
                    //按钮添加点击事件
                    N_btn_Enter.SetBackgroundResource(Resource.Drawable.HandEntry);
                    N_btn_Enter.Visibility = ViewStates.Gone;
                    // Enter and select act on the edit box through N_Edit, the same object as
                    // t_edit.
                    N_btn_Enter.Click += delegate
                    {
                        GoodsNumber_KeyUpEvent(N_Edit, null);
                    };
                    //按钮添加选择事件
                    Button N_btn_Select = new Button(this);
                    N_btn_Select.Text = "选择";
                    N_btn_Select.TextSize = 12;
                    N_btn_Select.Enabled = true;
                    //按钮添加点击事件
                    N_btn_Select.SetBackgroundResource(Resource.Drawable.SelectEntry);
                    N_btn_Select.Visibility = ViewStates.Gone;
                    N_btn_Select.Click += delegate
                    {
                        SelectText_KeyUpEvent(N_Edit, null);
                    };


                    //清空
                    Button N_btn_del = new Button(this);
                    N_btn_del.Text = "清空";
                    N_btn_del.TextSize = 12;
                    N_btn_del.Visibility = ViewStates.Gone;
                    //按钮清空添加点击事件
                    N_btn_del.SetBackgroundResource(Resource.Drawable.DelEntry);
                    // Clearing resets the shown text and ReturnID together, so a stale ID is not
                    // kept.
                    N_btn_del.Click += delegate
                    {
                        try
                        {
                            N_Edit.Text = "";
                            ctrlmessage.ShowText = "";
                            ctrlmessage.ReturnID = "";
                        }
                        catch { }
                    };
                    // The group index is stored in the edit's Tag and read back as an int when
                    // focus changes.
                    N_Edit.Tag = j;
                    if (ctrlmessage.Ctrl_DataRow != null)
                    {
                        // When Can_Edit is "true", the soft keyboard is suppressed and a different
                        // key handler is used.
                        if (ctrlmessage.Ctrl_DataRow[ConfigurationManager.AppSettings["Can_Edit"]].ToString().ToLower() == "true")
                        {
                            t_edit.KeyPress += new EventHandler<View.KeyEventArgs>(ctrlmessage.editText_KeyPress_ZZ);
                            t_edit.ShowSoftInputOnFocus = false;
                        }
                        else
                        {
                            t_edit.KeyPress += new EventHandler<View.KeyEventArgs>(ctrlmessage.editText_KeyPress);
                        }
                    }
                    else
                    {
                        t_edit.KeyPress += new EventHandler<View.KeyEventArgs>(ctrlmessage.editText_KeyPress);
                    }

                    //获取焦点事件
                    t_edit.FocusChange += delegate (object tab_sender, View.FocusChangeEventArgs e)
                    {
                        try
                        {
                            int xx = (int)N_Edit.Tag;
                            if (N_Edit.IsFocused)
                            {
                                tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                                //没有经过锁控状态才显示按钮
                                if (Convert.ToBoolean(ctrlmessage.Ctrl_DataRow[ConfigurationManager.AppSettings["GetLock"]]) == false)
                                {
                                    if (ctrlmessage.CtrlType.ToUpper() == "BUTTON")
                                    {
                                        N_btn_Enter.Visibility = ViewStates.Visible;
                                        N_btn_Select.Visibility = ViewStates.Visible;
                                        N_btn_del.Visibility = ViewStates.Visible;
                                        //edittext长度
                                        N_Edit.LayoutParameters.Width = (CommonVariable.Android_ScreenWidth - LinearLayoutLeft.Width - LinearLayoutRight.Width - N_Lab.Width - N_btn_Enter.Width - N_btn_Select.Width) - 5;
                                    }
                                    else
                                    {
                                        N_btn_del.Visibility = ViewStates.Visible;
                                        N_Edit.LayoutParameters.Width = (CommonVariable.Android_ScreenWidth - LinearLayoutLeft.Width - LinearLayoutRight.Width - N_Lab.Width);
                                    }
                                }
                            }
                            else
                            {
                                tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_Select.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Gone;

                                t_edit.LayoutParameters.Width = (CommonVariable.Android_ScreenWidth - LinearLayoutLeft.Width - LinearLayoutRight.Width - N_Lab.Width);
                            }
                        }
                        catch
                        {

                        }
                    };

                    InputMethodManager imm;
                    LinearLayout lin_Layout = new LinearLayout(this);
                    lin_Layout.LayoutParameters = new ViewGroup.LayoutParams(CommonVariable.Android_ScreenWidth / 2, ViewGroup.LayoutParams.WrapContent);
                    imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    lin_Layout.RequestFocus();//将布局焦点设为当前焦点
                    imm.HideSoftInputFromWindow(t_lab.WindowToken, 0);//把键盘藏起来

                    //页面发展控件如果定义了GetLock等于1就有功能为锁定，锁定后不允许再编辑
                    if (ctrlmessage.Ctrl_DataRow != null)
                    {
                        // Locked fields get only the clear button, with no edit box.
                        if (Convert.ToBoolean(ctrlmessage.Ctrl_DataRow["GetLock"]) == false)
                        {
                            tableRow.AddView(t_edit);

                            tableRow.AddView(N_btn_Enter);
                            tableRow.AddView(N_btn_Select);
                        }
                    }
                    else
                    {
                        tableRow.AddView(t_edit);
                        tableRow.AddView(N_btn_Enter);
                        tableRow.AddView(N_btn_Select);
                    }
                    tableRow.AddView(N_btn_del);

                    tableRow.SetPadding(0, 20, 5, 10);

                    //将行内的列添加到动态窗里
                    tableRow2.AddView(tableRow);
                    //将列添加到布局框
                    if (i == 0)
                    {
                        tablelayout.AddView(tableRow2);
                    }
                    ctrlmessage.Bind_View = tableRow;

                    //显示下一行
                    if (j == 0 && i == 0)
                    {
                        tablelayout.AddView(tableRow1);
                    }



                }
                tableRow1.AddView(but_child_add);
                tableRow1.AddView(but_child_del);

            }
            return llayout;
        }

        /// <summary>
        /// 金额网络回传
        /// </summary>
        /// <param name="Payobj"></param>
        /// <param name="pay_e"></param>
        private void KeyAbNumber_NoBin_Complete_Pay(object Payobj, EventArgs pay_e)
        {
            try
            {
                string Pay_obj = Payobj.ToString();

                // Only the result "71" goes on to settle the bill. Every other result is ignored
                // here.
                if (Pay_obj == "71")
                {
                    bool IsComplete_Bill = true;
                    User_ChangeClass.IsSave_Bill_PayComplete(this, ref IsComplete_Bill, this.BillName, Money_Edit.Text.Trim(), Pay_obj, ref this.M_CtrlList, false);
                    // The customisation hook may veto completion, and the bill is only completed
                    // when there are detail rows.
                    if (IsComplete_Bill == true)
                    {
                        if (this.D_DataTable.Rows.Count > 0)
                        {
                            //更新数据
                            AdjustTransfer_ClickBtn_Complete(null, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// 选择付款方式 KeyAbNumber
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void KeyAbNumber_NoBin(object sender, EventArgs e)
        {
            try
            {
                User_Dialog Pay_Dialog = new User_Dialog(this, Resource.Style.MyDialog);

                Pay_Dialog.Button1.Click += delegate
                {
                    Pay_Dialog.IsColse = true;
                };
                Pay_Dialog.Button2.Click += delegate
                {

                    Pay_Dialog.IsColse = false;
                    // Returning here leaves IsColse false, so the dialog stays open for correcting
                    // the input.
                    if (Money_Edit.Text.Trim() == "" || PayCode_Edit.Text.Trim() == "")
                    {
                        Toast.MakeText(this, "主题金额或付款码不能为空", ToastLength.Short).Show();
                        return;
                    }
                    User_ProgressBarDialog wat = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                    wat.IsShowBtn = false;
                    wat.SetMessage("请输入付款码……");
                    wat.Show();
                    WX_Pay_Task wx_pay_task = new WX_Pay_Task();

                    // The task raises Pay_CloseEvent with its result as the sender object, which
                    // is handled above.
                    wx_pay_task.Pay_CloseEvent += new EventHandler(KeyAbNumber_NoBin_Complete_Pay);
                    wx_pay_task.Wat_Dialog = wat;
                    wx_pay_task.context = this;
                    wx_pay_task.Pay_BarCode = PayCode_Edit.Text.Trim();
                    wx_pay_task.Pay_total = Money_Edit.Text.Trim();
                    wx_pay_task.Execute(new string[] { });
                    // The dialog closes as soon as the task starts. It does not wait for the
                    // payment to finish.
                    Pay_Dialog.IsColse = true;

                };
                Pay_Dialog.Show();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 修改标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ChangeTitleClick(object sender, EventArgs e)
        {
            try
            {
                // The right slide menu is closed first so the dialog is not covered by it.
                this.Slide_Layout.rightOpened = false;
                this.Slide_Layout.contentX = 0;
                User_Dialog Edit_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Edit_Dialog.SetDialogType(1);
                Edit_Dialog.IsPassWordType = false;
                Edit_Dialog.SetTitle(this.Lab_Text + "修改");

                Edit_Dialog.SetButton1("取消", Button1_Click);
                Edit_Dialog.SetButton2("确定", (T_sender, T_e) =>
                {
                    ((TextView)sender).Text = Edit_Dialog.InputEdit.Text;
                    try
                    {
                        ((InputMethodManager)this.GetSystemService(Context.InputMethodService)).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                    }
                    catch
                    {

                    }
                });
                Edit_Dialog.SetCancelable(false);
                Edit_Dialog.Show();
            }
            catch { }

        }
        /// <summary>
        /// 异常
        /// </summary>
        /// <param name="e"></param>
        private void notifi_Have_Err(Exception e)
        {
            try
            {
                // The dialog may already be dismissed or never have been shown, so that failure is
                // ignored and the error is still reported.
                UShowDialog.Dismiss();
            }
            catch
            {

            }
            FunctionSet.MessgeError(this, e, "", "加载", "加载" + this.BillName);
        }
    }
}
