/*
 * Extends the bill query screen with serial-number and colour-size handling: opening a selected
 * bill's detail, deleting a bill's serial-number rows, and saving with upload. Each method reads
 * its settings from tables in CommonVariable.DataSet_XML_Message (ColorSizeTable, SNTable,
 * InOutType) by matching the bill's XML ID, and the inherited flags Is_ColorSize and Is_OpenSN
 * choose the path, with colour-size checked first. Opening a detail hands the selected row's keys,
 * table names and SQL to BillSelect_Goods_SN_Activity as Intent extras. Saving builds an SN_Class
 * from the configuration, asks User_ChangeClass whether the business check allows the save, and
 * only then passes everything to Save_Bill_SN_Class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using Android.Views;
using Android.Webkit;
using Android.Widget;

using System.Data;
using XH_Bill_SN;
using XH_Bill;
using Android.Util;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
    /// <summary>
    /// 单据查询
    /// </summary>
    [Activity(Label = "单据查询", Icon = "@drawable/Select")]
    public class BillSelect_SN_Activity : BillSelect_Activity,IBillSelect_Activity
    {
        /// <summary>
        /// Only forwards to the base OnCreate, so any setup the screen needs comes from
        /// BillSelect_Activity.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }


        /// <summary>
        /// 是否跳转到明细窗体
        /// </summary>
        /// <returns></returns>
        public bool Goto_Goods_Deatil(Context context, string BillName, int Index)
        {
            // Colour-size takes precedence over serial numbers: when both flags are set, this
            // returns false before any serial-number screen is opened.
            if (Is_ColorSize)
            {
                //如果启用了颜色尺码,跳转到这里,那么只会在这里执行单据框显示,资料框和序列号还在父类的方法的最前面,子类的方法被屏蔽,那么序列号就不会执行了
                return false;
            }
            // Both the grid and the list branch below start BillSelect_Goods_SN_Activity for the
            // row at Index and then return false; the method returns true only when neither
            // colour-size nor serial numbers are enabled.
            if (Is_OpenSN)
            {
                //展开
                if (Is_DataGridView)
                {
                    //表格模式
                    string index = Select_DataTable.Rows[Index][M_ID_ColumnName].ToString();//选择的序号
                    string bill_no_Index = "";
                    // An empty M_BillNo_ColumnName means no bill-number column is configured, so
                    // M_OrderNumber is sent as an empty string instead of reading a missing
                    // column.
                    if (M_BillNo_ColumnName != "")
                    {
                        bill_no_Index = Select_DataTable.Rows[Index][M_BillNo_ColumnName].ToString();//选择的单号
                    }
                    Intent intent = new Intent(this, typeof(BillSelect_Goods_SN_Activity));//创建Activity对象 
                    Bundle bundle = new Bundle();
                    // The extra keys must match the names that BillSelect_Goods_SN_Activity reads
                    // back (in its base BillSelect_Goods_Activity).
                    bundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);//单据商品的外键
                    bundle.PutString("Bill_TypeID", Bill_TypeID);//单据普通的关键字段
                    bundle.PutString("Bill_XMLID", Bill_XMLID);//单据标识
                    bundle.PutString("M_Main_ID", index);//选择的序号
                    bundle.PutString("D_TableName", D_TableName);//单据明细表名
                    bundle.PutString("D_TableName_CE", D_TableName_CE);//非ADO的单据明细表名
                    bundle.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);//主从表ID
                    bundle.PutString("M_ID_ColumnType", M_ID_ColumnType);//单据关键字段的类型
                    bundle.PutString("M_OrderNumber", bill_no_Index);//选择的单号
                    bundle.PutString("D_OnLine_SelectSql", D_SelectSql);//子表查询语句
                    // The PDA radio button's state is captured at the moment of the tap; later
                    // changes to it do not reach the opened screen.
                    bundle.PutBoolean("Select_IsPDA", RadioBtn_PDA.Checked);//PDA模式
                    //先判断客户是否有弹窗,如果有,在判断是否有规则。在无碼下执行，如果有碼，跳轉到Goods_SN窗口
                    string goodsSNShowClass = "";
                    // Reading 作业类 is wrapped so that a missing column or null row only leaves
                    // goodsSNShowClass empty and lets the fallback below run.
                    try
                    {
                        goodsSNShowClass = D_SlaveSQLRows["作业类"].ToString();//客户弹窗的类
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Falls back to gSNShowClass only when 作业类 gave nothing, normalising both
                        // '&' and ',' to '|'; for example "A&B,C" becomes "A|B|C".
                        if (goodsSNShowClass == "")
                        {
                            goodsSNShowClass = D_SlaveSQLRows["gSNShowClass"].ToString().Replace('&', '|').Replace(',', '|');
                        }
                    }
                    catch
                    {

                    }
                    bundle.PutString("D_ShowColumnList", GoodsShowCSS);//商品序列号展示类
                    bundle.PutString("D_ShowColumnList2", goodsSNShowClass);//物料指定的弹窗
                    bundle.PutString("D_Qty_ColumnName", D_Qty_ColumnName);//数量
                    bundle.PutString("S_AmountColumn", S_AmountColumn);//总金额
                    #region 是否使用检测
                    bundle.PutString("BillName", BillName);//单据名
                    // Extras must be attached before StartActivity, since the intent is handed
                    // over at that call.
                    intent.PutExtras(bundle);
                    this.StartActivity(intent);
                    #endregion
                }
                else
                { 
                    // List mode sends the same extras as grid mode except D_ShowColumnList2, which
                    // is always empty here, so no per-material popup class is passed.
                    string index = Select_DataTable.Rows[Index][M_ID_ColumnName].ToString();//选择的序号
                    string bill_no_Index = "";
                    if (M_BillNo_ColumnName != "")
                    {
                        bill_no_Index = Select_DataTable.Rows[Index][M_BillNo_ColumnName].ToString();//选择的单号
                    }
                    Intent intent = new Intent(this, typeof(BillSelect_Goods_SN_Activity));//创建Activity对象 
                    Bundle bundle = new Bundle();
                    bundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);//单据商品的外键
                    bundle.PutString("Bill_TypeID", Bill_TypeID);//单据普通的关键字段
                    bundle.PutString("Bill_XMLID", Bill_XMLID);//单据标识
                    bundle.PutString("M_Main_ID", index);//选择的序号
                    bundle.PutString("D_TableName", D_TableName);//单据明细表名
                    bundle.PutString("D_TableName_CE", D_TableName_CE);//非ADO的单据明细表名
                    bundle.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);//主从表ID
                    bundle.PutString("M_ID_ColumnType", M_ID_ColumnType);//单据关键字段的类型
                    bundle.PutString("M_OrderNumber", bill_no_Index);//选择的单号
                    bundle.PutString("D_OnLine_SelectSql", D_SelectSql);//子表查询语句
                    bundle.PutBoolean("Select_IsPDA", RadioBtn_PDA.Checked);//PDA模式
                    //先判断客户是否有弹窗,如果有,在判断是否有规则。在无碼下执行，如果有碼，跳轉到Goods_SN窗口
                    bundle.PutString("D_ShowColumnList", GoodsShowCSS);//商品序列号展示类
                    bundle.PutString("D_ShowColumnList2", "");//物料指定的弹窗
                    bundle.PutString("D_Qty_ColumnName", D_Qty_ColumnName);//数量
                    bundle.PutString("S_AmountColumn", S_AmountColumn);//总金额
                    #region 是否使用检测
                    bundle.PutString("BillName", BillName);//单据名
                    intent.PutExtras(bundle);
                    this.StartActivity(intent);
                    #endregion               
                }
                // Reached by both branches after StartActivity, so serial-number mode reports
                // false whether or not the grid is shown.
                return false;//跳转直接就屏蔽掉
            }
            else
            {
                //自走程序            
                return true;
            }

        }


        /// <summary>
        /// 删除明细,Lis_Item_Long
        /// </summary>
        public void Delete_Goods_Deatil(Context context, string Bill_XMLID, string ID_Column, string ID_Value, string ID_Type)
        {
            #region 序列号删除

            // TableName_CE stays empty unless a configuration row is found; an empty name skips
            // the delete entirely, so with neither flag set, or with no matching row, nothing is
            // removed.
            string TableName_CE = "";//序列号删除表
            try
            {
                // Colour-size configuration wins over serial-number configuration, in the same
                // order as Goto_Goods_Deatil.
                if (Is_ColorSize)
                {
                    DataRow[] drs = CommonVariable.DataSet_XML_Message.Tables["ColorSizeTable"].Select("ID='" + Bill_XMLID + "'");
                    if (drs.Length > 0)
                    {
                        // ID_Column is a by-value parameter, so replacing it with MIDColumn
                        // changes only the WHERE clause built below, not the caller's variable.
                        ID_Column = drs[0]["MIDColumn"].ToString();//启用颜色尺码时，修正主表ID的Column
                        try
                        {
                            // A missing TableName_CE column is swallowed here so the fallback name
                            // below can still be built.
                            TableName_CE = drs[0]["TableName_CE"].ToString();
                        }
                        catch
                        {
                        }
                        // The fallback joins the row's base table name with this screen's
                        // Bill_TypeID field (not a parameter); for example TableName "T" and
                        // Bill_TypeID "5" give "T_5".
                        if (TableName_CE == "")
                        {
                            //如果序列号表为空，那么按照表名+单据类型来执行
                            TableName_CE = drs[0]["TableName"].ToString() + "_" + Bill_TypeID;
                        }
                    }
                }
                else if (Is_OpenSN)
                {
                    // Serial-number mode keeps the caller's ID_Column and only looks up the table
                    // name.
                    TableName_CE = "";
                    //找到序列号表
                    DataRow[] drs = CommonVariable.DataSet_XML_Message.Tables["SNTable"].Select("ID='" + Bill_XMLID + "'");
                    if (drs.Length > 0)
                    {
                        TableName_CE = drs[0]["TableName_CE"].ToString();
                    }
                }

             }
            catch
            {

            }
            // The value is formatted by FunctionSet.SetSqliteValue according to ID_Type, and every
            // row whose ID_Column equals it is deleted from that table.
            if (TableName_CE != "")
            {
                //最终删除表是否存在数据，存在则删除
                FunctionSet.Sqlite_ExecuteNonQuery(context,ConnectionType.Type_AllDatabaseType, "delete from " + TableName_CE + " where " + ID_Column + "=" + FunctionSet.SetSqliteValue(ID_Value, ID_Type), true, 60,false, true);
            }

            #endregion
        }


        /// <summary>
        /// 表单转订单保存上传序列号版本（同订单执行时调用）
        /// </summary>
        /// <param name="UDialog"></param>
        /// <param name="context"></param>
        /// <param name="Bill_XMLID"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_TypeID"></param>
        /// <param name="Bill_Type_Type"></param>
        /// <param name="NumberName"></param>
        /// <param name="M_TableName"></param>
        /// <param name="D_TableName"></param>
        /// <param name="M_TableName_CE"></param>
        /// <param name="D_TableName_CE"></param>
        /// <param name="MID"></param>
        /// <param name="MID_ColumnName"></param>
        /// <param name="MID_Type"></param>
        /// <param name="D_MID_ColumnName"></param>
        /// <param name="DID_ColumnName"></param>
        /// <param name="D_Index_Column"></param>
        /// <param name="M_InsertStr"></param>
        /// <param name="D_InsertStr"></param>
        /// <param name="M_IsIdentity"></param>
        /// <param name="D_IsIdentity"></param>
        /// <param name="IsMsg"></param>
        /// <returns>返回空列表</returns>
        public List<string> FZ_Save_Order_UpData(User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false, CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null)
        {
            // Returns a new empty list on every call; nothing is saved or uploaded on this path.
            List<string> VID = new List<string>();

            return VID;
        }



        /// <summary>
        /// 保存并上传方法
        /// </summary>
        /// <param name="UDialog"></param>
        /// <param name="context"></param>
        /// <param name="Bill_XMLID"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_TypeID"></param>
        /// <param name="Bill_Type_Type"></param>
        /// <param name="NumberName"></param>
        /// <param name="M_TableName"></param>
        /// <param name="D_TableName"></param>
        /// <param name="M_TableName_CE"></param>
        /// <param name="D_TableName_CE"></param>
        /// <param name="MID"></param>
        /// <param name="MID_ColumnName"></param>
        /// <param name="MID_Type"></param>
        /// <param name="D_MID_ColumnName"></param>
        /// <param name="DID_ColumnName"></param>
        /// <param name="D_Index_Column"></param>
        /// <param name="M_InsertStr"></param>
        /// <param name="D_InsertStr"></param>
        /// <param name="M_IsIdentity"></param>
        /// <param name="D_IsIdentity"></param>
        /// <param name="IsMsg"></param>
        /// <param name="BillData_Column">单号定位列</param>
        /// <param name="IsAutoUpData">要求自动上传</param>
        /// <param name="CompleteEvent">进度执行完后要执行的方法</param>
        /// <param name="CancelEvent">取消事件要执行的方法，还会关闭进度和对话框</param>
        /// <returns></returns>
        public List<string> SN_Save_Order_UpData(User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false, CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null)
        {
            // SN_Privilege starts with SN_Class defaults and is filled only as far as the lookups
            // below succeed; an exception keeps whatever was set before it.
            SN_Class SN_Privilege = new SN_Class();//序列号变量
            try
            {
                // Select(...)[0] throws when ColorSizeTable has no row for Bill_XMLID, which jumps
                // to the catch and skips all serial-number configuration below.
                DataRow colorSizeRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["ColorSizeTable"].Select("ID='" + Bill_XMLID + "'")[0];


                // InOutType rows are matched on their Bill_XMLID column against BillName, not
                // against the Bill_XMLID parameter.
                DataRow[] drs = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["InOutType"].Select("Bill_XMLID='" + BillName + "'");
                if (drs.Length > 0)
                {
                    // Blank or "0" in InOut gives Is_Out = 0; any other text, for example "1",
                    // gives Is_Out = 1.
                    if (drs[0]["InOut"].ToString().Trim() == "" || drs[0]["InOut"].ToString().Trim() == "0")
                    {
                        SN_Privilege.Is_Out = 0;
                    }
                    else
                    {
                        SN_Privilege.Is_Out = 1;
                    }
                    //获取序列号变量
                    SN_Privilege.SN_Type = Convert.ToInt32(drs[0]["Bill_SN_Privilege"]) - 1;
                    // Bill_SN_Privilege is stored one higher than SN_Type: 2 becomes 1, while 1
                    // and 0 both end up as 0 after this clamp.
                    if (SN_Privilege.SN_Type == -1)
                    {
                        SN_Privilege.SN_Type = 0;
                    }
                    // Serial-number table settings are loaded only when SN_Type is non-zero; with
                    // SN_Type 0 the SN_DataRow and column names stay at their defaults.
                    if (SN_Privilege.SN_Type != 0)
                    {
                        // This [0] also throws if SNTable lacks a row for Bill_XMLID, leaving
                        // Is_Out and SN_Type set but the table fields unset.
                        SN_Privilege.SN_DataRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SNTable"].Select("ID='" + Bill_XMLID + "'")[0];
                        SN_Privilege.SN_TableName = SN_Privilege.SN_DataRow["TableName"].ToString();
                        SN_Privilege.SN_TableName_CE = SN_Privilege.SN_DataRow["TableName_CE"].ToString();
                        SN_Privilege.Sn_SerialNumberColumn = SN_Privilege.SN_DataRow["SerialNumberColumn"].ToString();
                        SN_Privilege.SN_SelectSql = SN_Privilege.SN_DataRow["SelectSql"].ToString();
                        SN_Privilege.SN_SNColumn = SN_Privilege.SN_DataRow["SNColumn"].ToString();
                        SN_Privilege.MID_Column = SN_Privilege.SN_DataRow["MIDColumn"].ToString();
                        SN_Privilege.QtyColumn = SN_Privilege.SN_DataRow["QtyColumn"].ToString();
                        SN_Privilege.GoodIDColumn = SN_Privilege.SN_DataRow["GoodIDColumn"].ToString();
                        SN_Privilege.KeyColumn = SN_Privilege.SN_DataRow["KeyColumn"].ToString();
                    }
                }

            }
            catch
            {

            }
            // is_Business starts true and is passed by ref, so the business hook can veto the save
            // by setting it to false.
            bool is_Business = true;
            User_ChangeClass.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, "", "", null, null, true, ref is_Business, false);
            // When vetoed, an empty list is returned and Save_Order_UpData_SN is never called.
            if (is_Business)
            {
                // All arguments are forwarded unchanged together with the SN_Privilege built
                // above, and its result becomes this method's result.
                return Save_Bill_SN_Class.Save_Order_UpData_SN(UDialog, context, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, SN_Privilege,false, BillData_Column, IsAutoUpData, CompleteEvent, CancelEvent);
            }
            else
            {
                return new List<string>();
            }
        }
    }
}
