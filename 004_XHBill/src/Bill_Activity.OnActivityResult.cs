/*
 * Handles what child screens hand back to the bill screen and fills its controls from the result.
 * requestCode 0 writes a query pick into one control (single pick) or into all main controls
 * (multi pick), and 88 does the multi pick for detail controls. requestCode 1 loads an existing
 * bill for preview, and 11 stores a new detail-column layout. Show_M_CtrlList_Data copies a data
 * row into the main controls, and ComBox_TextChanged copies typed text back into the control's
 * CtrlMessage and calls the User_Change hook. Both the "SelectInput" extra and the EditText Tag
 * use one scheme: n >= 0 means M_CtrlList[n], and -(100+n) means D_CtrlList[n].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;


namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 查询关闭后回调
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // This runs before the request code is checked, so every return from a child screen
            // lowers the key panel, including those that return early below.
            CommonVariable.System_IsDialogState = false; //收起按键板
            try
            {
                if (requestCode == 0)
                {
                    //判断是否有带回数据
                    if (Struct_SelectData.IsSelect == false)
                    {
                        // Struct_SelectData is shared static state filled in by the query screen;
                        // when IsSelect is false nothing was picked, so no control is touched.
                        return;
                    }
                   
                    // Example: 3 gives M_CtrlList[3] (main list); -105 gives Math.Abs(-105) - 100
                    // = 5, which is D_CtrlList[5] (detail list).
                    int Select_CtrlID = data.GetIntExtra("SelectInput", -1);
                    CtrlMessage NewCtrlMessage;
                    List<CtrlMessage> NewCtrlList;
                    // This flag and NewCtrlList record which list the control came from;
                    // Btn_Select_After gets the flag and M_Ctrl_SetValue gets the list.
                    Boolean IsM_Ctrl = true;// 是否是主表
                    if (Select_CtrlID >= 0)
                    {
                        NewCtrlMessage = M_CtrlList[Select_CtrlID];
                        NewCtrlList = M_CtrlList;

                    }
                    else
                    {
                        Select_CtrlID = Math.Abs(Select_CtrlID) - 100;
                        NewCtrlMessage = D_CtrlList[Select_CtrlID];
                        NewCtrlList = D_CtrlList;
                        IsM_Ctrl = false;
                    }
            
                    //判断是否为单选查询
                    if (!Struct_SelectData.IsShowCheckBox)
                    {
                        // Single-pick mode: a null row means nothing was chosen, so the control
                        // keeps its old values.
                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            NewCtrlMessage.Ctrl_SelectDataRow = Struct_SelectData.Select_DataRow;
                            #region 检测SQL返回值引用与赋值情况
                            // These checks run only in debug state. Save_DefaultText holds two
                            // column names separated by a comma, e.g. "GoodsID,GoodsName": index 0
                            // is the ID column and index 1 is the text column. Both must exist in
                            // the table of the picked row. Any failure is shown and then rethrown,
                            // so the outer catch ends the whole callback before any value is set.
                            if(FentaRix.Global_Variables.IsDebugState){
                           try
                           {
                               string S1 = NewCtrlMessage.Ctrl_DataRow["Save_DefaultText"].ToString(); //->保存列
                               string S2 = NewCtrlMessage.Ctrl_DataRow["Ctrl_Lable"].ToString(); //->名称
                               string S3 = NewCtrlMessage.Ctrl_DataRow["Ctrl_Sql"].ToString(); //->查询SQL

                               if (!NewCtrlMessage.Ctrl_SelectDataRow.Table.Columns.Contains(S1.Split(',')[0].ToString()))
                               {
                                   throw new Exception("控件“" + S2 + "”保存ID列名错误!" + System.Environment.NewLine + "查询SQL语句：" + S3 + System.Environment.NewLine + "检测到保存ID列不存在：" + S1.Split(',')[0].ToString());
                               }

                               if (!NewCtrlMessage.Ctrl_SelectDataRow.Table.Columns.Contains(S1.Split(',')[1].ToString()))
                               {
                                   throw new Exception("控件“" + S2 + "”保存Text列名错误!" + System.Environment.NewLine + "查询SQL语句：" + S3 + System.Environment.NewLine + "检测到保存Text列不存在：" + S1.Split(',')[1].ToString());
                               }
                           }
                           catch (Exception ex)
                           {
                               FunctionSet.MessgeError(this, ex, ex.Message, "异常提示", this.BillName + " 错误，请刷新单据重新解析，并检测XML表单Sql查询！", true);
                               throw new Exception(ex.Message, ex);
                           }
                            }
                            #endregion
                            //赋值ID
                            try
                            {
                                // If the ID column is missing from the picked row, an error is
                                // shown and ReturnID keeps its previous value; the flow goes on.
                                NewCtrlMessage.ReturnID = NewCtrlMessage.Ctrl_SelectDataRow[NewCtrlMessage.Ctrl_DataRow["Save_DefaultText"].ToString().Split(',')[0].ToString()].ToString();
                            }
                            catch
                            {
                                FunctionSet.MessgeError(this, null, "查询SQL未返回“" + NewCtrlMessage.Ctrl_DataRow["Save_DefaultText"].ToString().Split(',')[0].ToString() + "”列，请检测XML表单该项Sql查询！", "", "", true);
                                
                            }

                            try
                            {
                                // Same lookup with the second name from Save_DefaultText; a
                                // missing column leaves ShowText as it was.
                                NewCtrlMessage.ShowText = NewCtrlMessage.Ctrl_SelectDataRow[NewCtrlMessage.Ctrl_DataRow["Save_DefaultText"].ToString().Split(',')[1].ToString()].ToString();
                            }
                            catch
                            {
                                FunctionSet.MessgeError(this, null, "查询SQL未返回“" + NewCtrlMessage.Ctrl_DataRow["Save_DefaultText"].ToString().Split(',')[1].ToString() + "”列，请检测XML表单该项Sql查询！", "", "", true);
                                
                            }

                            // CtrlName holds the control's view object, not a name; every select
                            // control here is treated as an EditText.
                            EditText NewCtrlEdit = (EditText)NewCtrlMessage.CtrlName;

                            //避免事件重复执行，加个判断
                            if (NewCtrlEdit.Text != NewCtrlMessage.ShowText)
                            {
                                NewCtrlEdit.Text = NewCtrlMessage.ShowText;
                            }

                            try
                            {
                               // The message is passed by ref, so the hook may replace it. Its
                               // errors are wrapped and rethrown to the outer catch, which skips
                               // the goods lookup and M_Ctrl_SetValue.
                               Btn_Select_After(ref NewCtrlMessage, IsM_Ctrl);
                            }
                            catch (Exception ex)
                            {

                                throw new Exception("【Btn_Select_After】执行错误！" + System.Environment.NewLine + ex.Message,ex);
                            }

                            
                            try{
                                 // This runs only when the picked control is the detail goods-name
                                 // control: detail values and UI are cleared with the same (true,
                                 // 2) arguments, then the goods are loaded. Any error in this
                                 // block is swallowed.
                                 if(NewCtrlMessage.Equals(Ctrl_D_GoodsName))
                                {
                                   Clear_D_CtrlListText_Value(true, 2);
                                      Clear_D_CtrlListText_UI(true, 2);

                                    // Column-name default: the picked row's "明细列编号" wins unless it
                                    // is missing, null, "" or "0". For example, "0" or a missing
                                    // column (the exception is swallowed) both leave "BarCode".
                                    String NewColumnValue_Text = "BarCode";
                                    try
                                    {
                                        NewColumnValue_Text = Struct_SelectData.Select_DataRow["明细列编号"].ToString();
                                    }
                                    catch { }
                                    if (NewColumnValue_Text == null)
                                    {
                                        NewColumnValue_Text = "";
                                    }
                                    if (NewColumnValue_Text == "" || NewColumnValue_Text == "0")
                                    {
                                        NewColumnValue_Text = "BarCode";
                                    }


                                    // When a User_Change hook exists, it can veto the lookup by
                                    // returning false; its message is shown only if it set one.
                                    if (User_Change != null)
                                    {
                                        String e_ReturnMess = "";
                                        if(User_Change.Select_BarCode_Before(this, false, NewCtrlMessage.ReturnID, ref e_ReturnMess))
                                        {
                                        Select_GoodsID(this, "", "", NewColumnValue_Text, NewCtrlMessage.Ctrl_SelectDataRow);
                                        }else{
                                            if(e_ReturnMess!=""){
                                                FunctionSet.MessgeError(this, null, e_ReturnMess, "", "", true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Select_GoodsID(this, "", "", NewColumnValue_Text, NewCtrlMessage.Ctrl_SelectDataRow);
                                    }
                                        

                                }
                            }catch
                            {    
                            }


                            // Only controls in the main list go on to M_Ctrl_SetValue; a detail
                            // pick stops here.
                            if (!M_CtrlList.Contains(NewCtrlMessage))
                            {
                                return;
                            }

                            // The list the control came from is passed by ref, so M_Ctrl_SetValue
                            // may change it in place.
                            M_Ctrl_SetValue(NewCtrlMessage, ref NewCtrlList);
                        }
                    }
                    else
                    {

                        try
                        {

                            // Multi-pick mode needs a non-empty table of checked rows; otherwise
                            // nothing happens.
                            if (Struct_SelectData.SelectDataTable != null && Struct_SelectData.SelectDataTable.Rows.Count > 0)
                            {
                               
                                    // The dialog cannot be dismissed by back or outside taps; only
                                    // its button (CancelM) closes it. IsThreadGO is raised before
                                    // the work is started.
                                    User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                                   IsThreadGO = true;
                                    NewShowDialog.SetTitle("说明");
                                    NewShowDialog.SetMessage(@"正在写入原列名数据");
                                    NewShowDialog.SetButton("关闭", CancelM);
                                    NewShowDialog.SetCancelable(false);
                                    NewShowDialog.Show();

                                    // The task only calls Run_UISafe. The actual writing is done
                                    // by CtrlList_CheckList_ReturnID_Show, and only if MustNext()
                                    // allows it. Errors in this setup are ignored by the empty
                                    // catch.
                                    Task.Factory.StartNew(() =>
                                    {

                                        FunctionSet.Run_UISafe(this, delegate
                                        {
                                           if (MustNext())
                                                {
                                                // requestCode 0 writes the checked rows into
                                                // M_CtrlList; the 88 branch below does the same for
                                                // D_CtrlList, with CancelMN.
                                                CtrlList_CheckList_ReturnID_Show(M_CtrlList, Struct_SelectData.SelectDataTable, NewShowDialog, this);
                                                } 
                                        });

                                    });
                                   
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (requestCode == 1)
                {

                    #region //从【列表】中选择
                    try
                    {

                       // requestCode 1 comes from the bill list and opens the chosen bill as a
                       // read-only preview.
                       Intent NewData = data;

                        String ReturnID = "";
                        try { 
                           ReturnID = NewData.GetStringExtra("选中ID");
                        }catch{}

                        // Only an exactly empty ID stops the load; any other value continues.
                        if (ReturnID == "")
                        {
                            return;
                        }

                        // All main and detail controls are cleared before the chosen bill's data
                        // is loaded, so no values from the previous bill are left.
                        Clear_M_CtrlListText(true);
                        Clear_D_CtrlListText_Value(false, 0);
                        Clear_D_CtrlListText_UI(false, 0);

                        // Setting M_Main_ID and IsNewBill = false marks the screen as showing an
                        // existing bill; "受理" defaults to false when the extra is absent.
                        M_Main_ID = ReturnID;
                        IsCheck_IsPDA = NewData.GetBooleanExtra("受理", false);
                        IsNewBill = false;


                        // With GroupState2 on, the group toggle handler is run once with null
                        // sender and args to switch the layout before loading.
                        if (GroupState2 == true)
                        {

                            GroupLeftRight_Event(null, null);

                        }


                        // The title suffix depends only on the PDA flag.
                        if (CommonVariable.System_IsPDA)
                        {
                            this.Title = BillName + "－预览";
                        }
                        else
                        {
                            this.Title = BillName + "－单据预览";
                        }

                        // The work is split into a background step (Event_RunInBackground) and a
                        // completion step (Event_PostExecute_Event) that acts only when
                        // _task.Result is true.
                        Generic_Int_Task _task = new Generic_Int_Task(this, true, false, "");
                        _task.Event_RunInBackground += delegate
                        {
                            //主表查询
                            D_SqlRow = FunctionSet.Sqlite_FindDataRow(this, DataBaseConnection.SqliteConnXML, "MIS_DataTable_Detail", Bill_XMLID); //查询存储的SQL语句表
                            String m_SqlList = D_SqlRow["Save_TableSqlRow"].ToString();
                            // Save_TableSqlRow is split on ';'. Entries 1 and 2 are drawn in order
                            // and entry 0 is not used here. Example: "a;b;c" calls
                            // DrawViewThread("b") and then DrawViewThread("c"). Fewer than three
                            // entries throws inside the task.
                            String[] m_SqlList_Array = m_SqlList.Split(new char[] { ';' });


                            
                                String S1 = m_SqlList_Array[1];
                                DrawViewThread(S1);

                                String S2 = m_SqlList_Array[2];
                                DrawViewThread(S2);
                            
                            //抓取数据、赋值、刷新界面
                            FunctionSet.Run_UISafe(this, delegate
                            {
                                // The first row of M_CtrlList_Data is pushed into the main
                                // controls on the UI thread after both draws.
                                Show_M_CtrlList_Data(M_CtrlList_Data.Rows[0]);
                            });
                        };

                        _task.Event_PostExecute_Event += delegate(Object xt, EventArgs xy) {
                            if (_task.Result == true)
                            {
                                //如果开启了新扩展
                                if (IsNewUI == true)
                                {
                                    // When IsNewUI is on, both control lists are bound again so
                                    // the bound views reflect the newly loaded controls.
                                    M_CtrlListBind.DataSource = M_CtrlList;
                                    M_CtrlListBind.DataBind();

                                    D_CtrlListBind.DataSource = D_CtrlList;
                                    D_CtrlListBind.DataBind();
                                }
                                // LineCount sets how many columns the detail adapter shows;
                                // Convert.ToInt16 throws if the value is not numeric.
                                NewAdapter.ColumnCount = Convert.ToInt16(D_SqlRow["LineCount"]);
                                NewAdapter.NotifyDataSetChanged();

                                if (GroupState2 == true)
                                {
                                    //判断拥有列表
                                    if (MyView.GetChildCount() == 2)
                                    {
                                       

                                        // When the group view has exactly two children, it gets
                                        // the list background and its width is narrowed to 2 dp.
                                        MyView.SetBackgroundResource(Resource.Layout.ListDrawable);
                                        ViewGroup.LayoutParams viewGroup = MyView.LayoutParameters;
                                        viewGroup.Width = FunctionSet.DipToPx(this, 2);
                                        MyView.LayoutParameters = viewGroup;


                                      
                                    }

                                }
                            }

                        };
                        _task.Execute();

                    }
                    catch (Exception ex)
                    {
                        // Errors from setting up the preview land here; errors inside the task are
                        // handled by Generic_Int_Task.
                        FunctionSet.MessgeError(this, ex, "", "预览时出错！请检查单据是否存在解析连接警告", BillName ?? "", true);
                    }
                    #endregion

                }
                else if (requestCode == 11)
                {
                    #region --> 明细列解析
                    try
                    {
                        // requestCode 11 brings back a new detail-column layout string; an empty
                        // string means no change.
                        string NewShowCSS = data.GetStringExtra("解析");
                        if (NewShowCSS == "")
                            return;

                        // The in-memory row is updated first. A copy with all its columns then
                        // goes through FDataEncrypt, so D_SqlRow itself is never passed to
                        // Encrypt, and the copy is saved.
                        D_SqlRow.BeginEdit();
                        D_SqlRow["ShowSql"] = NewShowCSS;
                        D_SqlRow.EndEdit();

                        DataRow newdr = D_SqlRow.Table.NewRow();
                        for (int j = 0; j < D_SqlRow.Table.Columns.Count; j++)
                        {
                            newdr[j] = D_SqlRow[j];
                        }
                        FDataEncrypt.Encrypt(newdr, FDataEncrypt.IsNewSqlite_PWType, "");

                        // Single quotes in the ID are doubled before the ID is put into the WHERE
                        // text; for example, a'b becomes 'a''b'.
                        FunctionSet.Sqlite_UpdateDataRow(this, DataBaseConnection.SqliteConnXML, newdr, "MIS_DataTable_Detail", "SqliteID='" + (Bill_XMLID ?? "").Replace("'", "''") + "'");


                        try
                        {
                            // When the price control's "可用" flag is false, the columns "价格" and
                            // "售价" are passed through Bill_IsNotShowPrice_Format for display only.
                            // The saved layout above keeps them, and any error leaves the layout
                            // unfiltered.
                            if (Ctrl_D_Price != null)
                            {
                                if (!Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow["可用"])) //不可用
                                {
                                    NewShowCSS = FunctionSet.Bill_IsNotShowPrice_Format(NewShowCSS, "价格");
                                    NewShowCSS = FunctionSet.Bill_IsNotShowPrice_Format(NewShowCSS, "售价");
                                }
                            }
                        }
                        catch
                        {
                        }

                        // The layout string is parsed into the column list, given to the adapter
                        // and redrawn; the confirmation message is shown only if every step above
                        // succeeded.
                        GoodsShowCSS = FunctionSet.Get_ShowColumnList(this, NewShowCSS, false);
                        NewAdapter.ShowColumnCSS = GoodsShowCSS;
                        NewAdapter.NotifyDataSetChanged();


                        FunctionSet.MessgeError(this, null, "修改列已保存", "", "", true);
                    }
                    catch { }
                    #endregion
                }
               

                #region //最后执行的原列名加载----->ReturnID赋值多方起CtrlList列表赋值

                // This is a separate if, not part of the else-if chain, but request codes are
                // distinct, so at most one branch runs per callback.
                if (requestCode == 88)
                {
                    try
                    {

                        if (Struct_SelectData.SelectDataTable != null && Struct_SelectData.SelectDataTable.Rows.Count > 0)
                        {

                            User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                            IsThreadGO = true;
                            NewShowDialog.SetTitle("说明");
                            NewShowDialog.SetMessage(@"正在写入原列名数据");
                            NewShowDialog.SetButton("关闭", CancelMN);
                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();

                            Task.Factory.StartNew(() =>
                            {

                                FunctionSet.Run_UISafe(this, delegate
                                {
                                    if (MustNext())
                                    {
                                        CtrlList_CheckList_ReturnID_Show(D_CtrlList, Struct_SelectData.SelectDataTable, NewShowDialog, this);
                                    }
                                });

                            });

                        }
                    }
                    catch
                    {
                    }

                }

                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions rethrown above (debug column check, Btn_Select_After) and any other
                // unhandled errors end here with one message.
                FunctionSet.MessgeError(this, ex, "", "操作出错！请检查单据是否启用解析警告", BillName ?? "", true);
            }
        }
        /// <summary>
        /// 界面数据赋值
        /// </summary>
        /// <param name="myrow"></param>
        private void Show_M_CtrlList_Data(DataRow myrow)
        {
            try
            {
                //获取主单据信息
                if (myrow != null)
                {
                    // Each main control is filled from its SaveColumn according to CtrlType. A
                    // null row changes nothing. Each case has its own empty catch, so one bad
                    // column does not stop the others.
                    for (int i = 0; i < M_CtrlList.Count; i++)
                    {
                        switch (M_CtrlList[i].CtrlType.ToString().Trim())
                        {
                            case "DateTimePicker":
                                try
                                {

                                    // A date control whose SaveColumn is not in the row is left
                                    // unchanged.
                                    if (myrow.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow["SaveColumn"].ToString()))
                                    {
                                        object MyObj = myrow[M_CtrlList[i].Ctrl_DataRow["SaveColumn"].ToString()];
                                        string MyObj_Type = myrow.Table.Columns[M_CtrlList[i].Ctrl_DataRow["SaveColumn"].ToString()].DataType.Name.ToLower();

                                        // For a column that is not DateTime, text of length 8 is
                                        // read as yyyyMMdd, length 6 as yyyyMM with day 1, and
                                        // length 4 as a year with January 1. Other lengths go to
                                        // Convert.ToDateTime as they are, and a failure is
                                        // swallowed.
                                        if (MyObj_Type != "datetime")
                                        {
                                            if (MyObj.ToString().Length == 8)
                                            {
                                                MyObj = new DateTime(Convert.ToInt32(MyObj.ToString().Substring(0, 4)), Convert.ToInt32(MyObj.ToString().Substring(4, 2)), Convert.ToInt32(MyObj.ToString().Substring(6, 2)));
                                            }
                                            else if (MyObj.ToString().Length == 6)
                                            {
                                                MyObj = new DateTime(Convert.ToInt32(MyObj.ToString().Substring(0, 4)), Convert.ToInt32(MyObj.ToString().Substring(4, 2)), 1);
                                            }
                                            else if (MyObj.ToString().Length == 4)
                                            {
                                                MyObj = new DateTime(Convert.ToInt32(MyObj), 1, 1);
                                            }
                                        }

                                        // Dates are always shown as yyyy-MM-dd.
                                        M_CtrlList[i].ShowText = Convert.ToDateTime(MyObj).ToString("yyyy-MM-dd");
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }

                                    }


                                }
                                catch
                                {

                                }
                                break;
                            case "SelectSingle":
                            case "DataBox":

                                try
                                {
                                    // Select-type controls keep two values: the ID from SaveColumn
                                    // in ReturnID and the display text from ShowColumn.
                                    M_CtrlList[i].ReturnID = myrow[M_CtrlList[i].Ctrl_DataRow["SaveColumn"].ToString()].ToString();
                                    M_CtrlList[i].ShowText = myrow[M_CtrlList[i].Ctrl_DataRow["ShowColumn"].ToString()].ToString();

                                    if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                    {
                                        ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                    }
                                }
                                catch
                                {

                                }
                                break;
                            case "TextLink":
                            default:
                                try
                                {
                                    // Only columns whose type name matches one of the listed
                                    // strings are formatted through DecmailToString; all others
                                    // are shown with ToString().
                                    string NewColumnType = myrow.Table.Columns[M_CtrlList[i].Ctrl_DataRow["SaveColumn"].ToString()].DataType.Name;
                                    if ((NewColumnType == "double") || (NewColumnType == "float") || (NewColumnType == "decimal") || (NewColumnType == "single"))
                                    {
                                        M_CtrlList[i].ShowText = FunctionSet.DecmailToString(myrow[M_CtrlList[i].Ctrl_DataRow["SaveColumn"].ToString()].ToString());
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                    else
                                    {
                                        M_CtrlList[i].ShowText = myrow[M_CtrlList[i].Ctrl_DataRow["SaveColumn"].ToString()].ToString();
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                }
                                catch { }
                                break;

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "单据预览临时出错！请联系管理员", BillName ?? "", true);
            }

        }

        public void ComBox_TextChanged(Object sender, EventArgs e)
        {
            try
            {
                EditText myEditText = (EditText)sender;
                // The Tag uses the same index scheme as "SelectInput"; for example, Tag -103
                // selects D_CtrlList[3].
                int CtrlID = Convert.ToInt16(myEditText.Tag);
                CtrlMessage NewCtrlMessage;

                if (CtrlID >= 0)
                {
                    NewCtrlMessage = M_CtrlList[CtrlID];
                }
                else
                {
                    CtrlID = Math.Abs(CtrlID) - 100;
                    NewCtrlMessage = D_CtrlList[CtrlID];
                }

                // Typed text is copied into ShowText before the hook runs, so the hook sees the
                // new value.
                NewCtrlMessage.ShowText = myEditText.Text;

               if(User_Change!=null && IsChangeState==true)
               {

                   // The flag is cleared before the hook is called. A text change raised again
                   // while the hook runs therefore skips the hook, and the hook gets the flag by
                   // ref so it can set it back.
                   IsChangeState = false;
                    try
                    {
                        // The boolean tells the hook whether the control belongs to the main list
                        // (true) or the detail list (false).
                        if (!M_CtrlList.Contains(NewCtrlMessage))
                        {
                            User_Change.ComBoxText_Change(this, false, ref NewCtrlMessage, ref M_CtrlList, ref D_CtrlList, ref IsChangeState);
                        }
                        else
                        {
                            User_Change.ComBoxText_Change(this, true, ref NewCtrlMessage, ref M_CtrlList, ref D_CtrlList, ref IsChangeState);
                        }
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "逻辑判断出错" + System.Environment.NewLine + ex.Message, "异常提示", BillName ?? "", true);
                        // On a hook error, the method returns without resetting IsChangeState, so
                        // the flag stays false unless the hook had already set it back.
                        return;
                    }


               }


                // When the text equals the shared checkbox reset value and the InputType string is
                // "ClassText", the control is cleared to empty; any error in this handler is
                // swallowed.
                if (CommonVariable.CommonCheckBoxList.CheckBoxValue_ReliveList.Equals(myEditText.Text))
                {
                    if ("ClassText".Equals(myEditText.InputType.ToString()))
                    {
                        NewCtrlMessage.ShowText = "";

                        if (myEditText.Text != NewCtrlMessage.ShowText)
                        {
                            myEditText.Text = NewCtrlMessage.ShowText;
                        }
                    }
                }




            }
            catch
            {

            }
        }


    }
}
