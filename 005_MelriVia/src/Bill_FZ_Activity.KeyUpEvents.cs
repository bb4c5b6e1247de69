using System;
using System.Collections.Generic;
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
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.Hardware;

namespace MelriVia
{
    //------ 活动注解所需参数
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_FZ_Activity : Activity
    {
        public bool SelectText_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode key = Keycode.Enter;
                if (e != null)
                    key = e.KeyCode;

                if (key == Keycode.Enter)
                {
                    bool IsM = false;
                    BarCodeReturnValue = null;

                    EditText ctrl = (EditText)v;
                    int v_tag = Convert.ToInt16(ctrl.Tag);
                    SelectedItemIndex = v_tag;

                    CtrlMessage CurrentCtrl;
                    if (v_tag >= 0)
                    {
                        IsM = true;
                        CurrentCtrl = M_CtrlList[v_tag];
                    }
                    else
                    {
                        v_tag = Math.Abs(v_tag) - 100;
                        CurrentCtrl = D_CtrlList[v_tag];
                    }

                    if (ctrl.Text.Trim() != "")
                    {
                        //------ 隐藏键盘
                        InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(ctrl.WindowToken, 0);
                        imm.Dispose();
                        string SeCol = CurrentCtrl.Ctrl_DataRow["Enter_SelectCol"].ToString().Split(',')[1];
                        string Col = CurrentCtrl.Ctrl_DataRow["Enter_ShowColumn"].ToString();
                        string[] ColList = Col.Split(',');

                        string sFindText = ctrl.Text.Trim().Replace("'", "''");
                        string ChangeWhere = "";
                        string Enter_Other = "and ISNULL(BillType,0) = 99 ";
                        if (Global_Variables.CommonVariable.System_IsPDA)
                        {
                            Enter_Other = "";
                        }
                        
                        //--------- HelpCode
                        if (Convert.ToBoolean(CurrentCtrl.Ctrl_DataRow["Enter_IsHelpCode"]) && Col != "")
                        {
                            for (int ColIndex = 0; ColIndex < ColList.Length; ColIndex++)
                            {
                                if (ColList[ColIndex] != "")
                                {
                                    if (ColIndex == 0)
                                    {
                                        if (Global_Variables.CommonVariable.System_IsPDA)
                                        {
                                            ChangeWhere = "where " + ColList[ColIndex] + " = '" + sFindText + "'" + Enter_Other + "";
                                        }
                                        else
                                        {
                                            ChangeWhere = global::FentaRix.Global_Variables.FunctionSet.HelpCode_FindStr(ColList[ColIndex], ctrl.Text.Trim());
                                        }
                                    }
                                    else
                                    {
                                        ChangeWhere = ChangeWhere + " or " + ColList[ColIndex] + " = '" + sFindText + "'" + Enter_Other + "";
                                    }
                                }
                            }
                        }

                        //--------- 录入控件启用模糊方式
                        if (Convert.ToBoolean(CurrentCtrl.Ctrl_DataRow["Enter_IsFuzzy"]))
                        {
                            if (ChangeWhere == "")
                                ChangeWhere = "where " + SeCol + " like '%" + sFindText + "%'" + Enter_Other + "";
                            else
                                ChangeWhere = @"where (" + (ChangeWhere.TrimStart().StartsWith("where ", StringComparison.OrdinalIgnoreCase) ? ChangeWhere.TrimStart().Substring(6) : ChangeWhere) + ") and " + SeCol + " like '%" + sFindText + "%'" + Enter_Other + "";
                        }

                        //------ 已禁用的控件不查询
                        if (CurrentCtrl.IsReadOnly)
                            return false;

                        List<string> Show_Col_List = new List<string>();
                        Show_Col_List = global::FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, CurrentCtrl.Ctrl_DataRow["Data_TableColumn"].ToString(), false);

                        global::FentaRix.Global_Variables.Struct_SelectData.FilerList = CurrentCtrl.Ctrl_DataRow["Data_TableColumn"].ToString();
                        global::FentaRix.Global_Variables.Struct_SelectData.SqlString = CurrentCtrl.Ctrl_DataRow["Enter_ShowTable_SQL"].ToString();
                        global::FentaRix.Global_Variables.Struct_SelectData.SqlString = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrentCtrl, CurrentCtrl.Ctrl_DataRow["Enter_ShowTable_SQL"].ToString(), false, SelectRow);
                         
                        global::FentaRix.Global_Variables.Struct_SelectData.OtherFiler = ChangeWhere;
                        global::FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                        global::FentaRix.Global_Variables.Struct_SelectData.ShowColumnList = Show_Col_List;
                        global::FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = "";

                        try
                        {
                            global::FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = CurrentCtrl.Ctrl_DataRow["Enter_ShowColumn2"].ToString();
                        }
                        catch
                        {
                        }

                        if (global::FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
                        {
                            try
                            {
                                (global::FentaRix.Global_Variables.Struct_SelectData.Select_DataRow).Table.Dispose();
                            }
                            catch
                            {
                                ;
                            }
                        }
                        global::FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                        try
                        {
                            global::FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(CurrentCtrl.Ctrl_DataRow["Mstb_IsMultiselect"]);
                        }
                        catch { };
                        global::FentaRix.Global_Variables.Struct_SelectData.IsSelect = false;
                        Intent intent = new Intent(this, typeof(XH_Bill.Select_Activity));
                        Bundle bundl = new Bundle();
                        bundl.PutInt("v_tag", Convert.ToInt16(ctrl.Tag));
                        bundl.PutString("FindCtrlName", CurrentCtrl.Ctrl_DataRow["Contrl_Column"].ToString().Trim().Replace("[", "").Replace("]", ""));
                        bundl.PutString("FindText", ((EditText)CurrentCtrl.CtrlName).Text);
                        bundl.PutBoolean("NoSelect", true);
                        try
                        {
                            bundl.PutString("NowSelect_ReturnID", CurrentCtrl.Ctrl_DataRow["Data_ColumnName"].ToString().Trim());
                        }
                        catch { };
                        try
                        {
                            bundl.PutBoolean("IsM", IsM);
                            bundl.PutString("AutoLink", CurrentCtrl.Ctrl_DataRow["Enter_AutoLink"].ToString());
                            bundl.PutString("DB_Name", this.Bill_XMLID);
                        }
                        catch { };

                        intent.PutExtras(bundl);

                        StartActivityForResult(intent, 0);
                    }

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + "-(扫描查找)", true);
                return false;
            }
        }

        public bool GoodsNumber_KeyUpEvent(View v, KeyEvent  e)
        {
            try
            {
                Keycode key = Keycode.Enter;
                if (e != null)
                    key = e.KeyCode;

                if (key == Keycode.Enter)
                {
                    if (global::FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "-录入数量设置", "").ToString() != "继续输入单号")
                    {
                        Add_Goods_Enter_Click(null, null);
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private bool DispatchEnterKey(View e, KeyEvent i)
        {
            try
            {
                Keycode key = Keycode.Enter;
                if (i != null)
                    key = i.KeyCode;

                if (key == Keycode.Enter)
                {
                    bool IsM = false;
                    CtrlMessage CurrentCtrl = null;
                    foreach (CtrlMessage m1 in M_CtrlList)
                    {
                        if (m1.CtrlName == e)
                        {
                            CurrentCtrl = m1;
                            IsM = true;
                            break;
                        }
                    }
                    if (!IsM)
                    {
                        foreach (CtrlMessage m2 in D_CtrlList)
                        {
                            if (m2.CtrlName == e)
                            {
                                CurrentCtrl = m2;
                                IsM = false;
                                break;
                            }
                        }
                    }
                    return this.EditText_EnterEvent(this, e, i, CurrentCtrl, IsM);
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 录入框的回车事件 - 特殊情况必须重写此方法
        /// </summary>
        /// <param name="context">活动</param>
        /// <param name="CurrentCtrl">控件</param>
        public virtual bool EditText_EnterEvent(Context context, View v, KeyEvent e, CtrlMessage CurrentCtrl, bool IsM)
        {
            return false;
        }

        //---------------- 扫码选择条码
        public void Select_BarCode(Context context)
        {
            try
            {
                if (!Is_FastBarcode)
                {
                    UShowDialog = new User_ProgressBarDialog(context, Resource.Style.MyDialog);
                    IsThreadGO = true;
                    UShowDialog.SetTitle("请稍等");
                    UShowDialog.SetMessage("正在扫描数据，请稍等......");
                    UShowDialog.SetButton("取消", new EventHandler((o, s) => { IsThreadGO = false; }));
                    UShowDialog.SetCancelable(false);
                    UShowDialog.Show();
                }
                //-----------
                Task.Factory.StartNew(() =>
                {
                    //------- 开启线程取扫码结果
                    Get_Barcode_Message(context);
                });
            }
            catch
            {
            }
        }
        //---------------- 扫码选择条码
        //------------------------------- 查找并转入货号的维度
        public void Select_GoodsID(Context context, string GoodsID = "", string GoodsName = "")
        {
            try
            {
                if (GoodsID != "" && Ctrl_D_GoodsName != null)
                    Ctrl_D_GoodsName.ReturnID = GoodsID;
                if (GoodsName != "" && Ctrl_D_GoodsName != null)
                    Ctrl_D_GoodsName.ShowText = GoodsName;

                UShowDialog = new User_ProgressBarDialog(context, Resource.Style.MyDialog);
                IsThreadGO = true;
                UShowDialog.SetTitle("请稍等");
                UShowDialog.SetMessage("正在扫描数据，请稍等......");
                UShowDialog.SetButton("取消", new EventHandler((o, s) => { IsThreadGO = false; }));
                UShowDialog.SetCancelable(false);
                UShowDialog.Show();
                //-------
                Task.Factory.StartNew(() =>
                {

                    Get_GoodsID_Message(context);

                });
            }
            catch
            {
            }
        }
        //------------------------------- 查找并转入货号的维度
    
        /// <summary>
        /// 条码录入事件
        /// </summary>
        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode key = Keycode.Enter;
                if (e != null)
                    key = e.KeyCode;

                if (key == Keycode.Enter)
                {
                    //----- 是否录入了单据号
                    if (Ctrl_Bill_Number != null && Ctrl_Bill_Number.ShowText == "")
                    {
                        global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "请先输入单据号！", "", "", true);
                        EText_Barcode.SetSelectAllOnFocus(true);
                        return true;
                    }
                    //-------
                    BarCodeReturnValue = null;
                    SelectRow = null;
                    Clear_D_CtrlListText_Value(false, 1);
                    Clear_D_CtrlListText_UI(false, 1);

                    //------ 在此判断条码是否合法！！！
                    if (EText_Barcode.Text.Trim() != "")
                    {
                        currentBarcode = EText_Barcode.Text.Trim();
                        //--------
                        if (User_Privilege.IsBarCodeOnly)
                        {
                            if (Add_BarCodeList.Contains(currentBarcode))
                            {
                                global::FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, "");
                                global::FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);

                                global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "此条码已录入，不要重复录入！", "", "", true);
                                EText_Barcode.SetSelectAllOnFocus(true);
                                return true;
                            }
                        }
                        //--------
                        //------ 隐藏键盘
                        InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(EText_Barcode.WindowToken, 0);
                        imm.Dispose();

                        //--------
                        if (billExtension != null)
                        {
                            string R_Message = "";
                            bool IsRun = billExtension.Select_BarCode_Before(this, true, EText_Barcode.Text, ref R_Message);
                            if (IsRun)
                            {
                                UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                IsThreadGO = true;
                                UShowDialog.SetTitle("请稍等");
                                UShowDialog.SetMessage("正在扫描数据，请稍等......");
                                UShowDialog.SetButton("取消", new EventHandler((o, s) => { IsThreadGO = false; }));
                                UShowDialog.SetCancelable(false);
                                UShowDialog.Show();
                                //-------
                                Task.Factory.StartNew(() =>
                                {
                                    //------- 开启线程取扫码结果
                                    Get_Barcode_Message(this);
                                });
                            }
                            else if (R_Message != "")
                            {
                                global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, R_Message, "", "", true);
                            }
                        }
                        else
                        {
                            //--------
                            UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                            IsThreadGO = true;
                            UShowDialog.SetTitle("请稍等");
                            UShowDialog.SetMessage("正在扫描数据，请稍等......");
                            UShowDialog.SetButton("取消", new EventHandler((o, s) => { IsThreadGO = false; }));
                            UShowDialog.SetCancelable(false);
                            UShowDialog.Show();
                            //-------
                            Task.Factory.StartNew(() =>
                            {
                                //------- 开启线程取扫码结果
                                Get_Barcode_Message(this);
                            });
                        }
                    }

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "系统采取回车触发模式，您可以单击回车录入条码！", BillName ?? "", true);
                return false;
            }
        }
    }
}
