/*
 * Implements ISystem by handing each call to an I_User_Change handler that the constructor stores
 * in a static field. Each method checks that the handler exists, forwards all arguments as
 * received, including ref ones, and swallows any exception it throws. Without a handler or after a
 * failure, the string methods return their input unchanged, the two bool print methods return
 * false, and the void methods leave ref arguments as they stood, keeping any changes the handler
 * made before throwing. Because the field is static, the most recently constructed instance
 * decides the handler used by every instance.
 */
using System.Data;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Database;
using Android.Content;

using FentaRix;
using static FentaRix.Struct_Class;

using IOPath = System.IO.Path;
using System.IO;
using Mono.Data.Sqlite;

namespace XH_Bill
{
    public partial class XH_ISystemClass : ISystem
    {
        /// <summary>
        /// Shared by all instances; constructing another XH_ISystemClass replaces it, and a null
        /// value turns every call below into its fallback.
        /// </summary>
        public static I_User_Change I_Cnange;

        /// <summary>
        /// Stores the handler statically rather than per instance, so earlier instances also start
        /// forwarding to this one.
        /// </summary>
        public XH_ISystemClass(I_User_Change ICnange)
        {
            I_Cnange = ICnange;
        }

        /// <summary>
        /// 类加载时自动调用,获取主表字段/从表字段
        /// </summary>
        /// <param name="context">上下文，必须是当前界面的上下文</param>
        /// <param name="IsPDA_Bill">当前界面是否是生成单据界面,true表示在生成界面，false表示不在生成界面</param>
        /// <param name="BillName">当前界面是否是生成单据界面,当IsPDA_Bill=true时，BillName是单据名称</param>
        /// <param name="MTable">主表字段表</param>
        /// <param name="DTable">从表字段表</param>
        /// <param name="M_CtrlList">主表字段控件集合</param>
        /// <param name="D_CtrlList">从表字段控件集合</param>
        /// <param name="IsCheck">已保存的单据，单据是否已审核</param>
        /// <param name="M_BillID">已保存的单据，主表ID</param>
        public void Set_Select_D_Table(Android.Content.Context context
           , bool IsPDA_Bill, string BillName
           , ref DataTable MTable, ref DataTable DTable
           , ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList
           , bool IsCheck, string M_BillID)
        {
            // Any exception from the handler is discarded here, so the calling screen carries on
            // with whatever state the ref tables and lists reached.
            try
            {
                // Tables and control lists pass by ref, so the handler may fill or replace them;
                // with no handler the caller's objects come back untouched.
                if (I_Cnange != null)
                {
                    I_Cnange.Set_Select_D_Table(context, IsPDA_Bill, BillName, ref MTable, ref DTable, ref M_CtrlList, ref D_CtrlList, IsCheck, M_BillID);
                }
            }
            catch
            { }
        }


        /// <summary>
        /// 转换数据库名称,
        /// </summary>
        /// <param name="DBName">要转换的数据库名称</param>
        /// <param name="IsBook">是否是账套查询数据库名称</param>
        /// <returns></returns>
        public string SqlServer_DB_NameChange(string DBName,bool IsBook=false)
        {
            try
            {
                // A null handler skips the call, and the final return supplies DBName instead.
                if (I_Cnange != null)
                {
                    return I_Cnange.SqlServer_DB_NameChange(DBName,IsBook);
                }
            }
            catch
            { }
            // Reached when no handler exists or it threw: a name such as "DB1" comes back as
            // "DB1", and IsBook has no effect.
            return DBName;
        }
        /// <summary>
        /// 当网络连接中断，断开服务器时调用，可以无法重新连接服务器
        /// </summary>
        /// <param name="context">界面上下文对象</param>
        /// <param name="Result">是否重新连接服务器</param>
        public void SQLExecForConnectionError(Context context, ref bool Result)
        {
            try
            {
                if (I_Cnange != null)
                {
                    // Result arrives with the caller's value and only the handler may overwrite
                    // it; with no handler the caller's default stands.
                    I_Cnange.SQLExecForConnectionError(context, ref Result);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 插入蓝牙条码打印数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="returnValue"></param>
        /// <param name="BillName"></param>
        /// <param name="M_ID_ColumnName"></param>
        /// <param name="M_ID_Value"></param>
        /// <param name="D_ID_ColumnName"></param>
        /// <param name="D_ID_Value"></param>
        /// <param name="Xml_ID"></param>
        /// <param name="Order_Number"></param>
        /// <param name="Print_SN"></param>
        /// <param name="Print_DB"></param>
        public void Andriod_To_PC_Print_Last(Context context, ref bool returnValue, ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName, ref string D_ID_Value, ref string Xml_ID, ref string Order_Number, ref string Print_SN, ref string Print_DB)
        {
            try
            {
                if (I_Cnange != null)
                {
                    // Every ref value passes straight through, so returnValue and the print
                    // identifiers keep their incoming values when no handler exists.
                    I_Cnange.Andriod_To_PC_Print_Last(context, ref returnValue, ref BillName, ref M_ID_ColumnName, ref M_ID_Value, ref D_ID_ColumnName, ref D_ID_Value, ref Xml_ID, ref Order_Number, ref Print_SN, ref Print_DB);
                }
            }
            catch
            { }
        }


        /// <summary>
        /// 蓝牙打印:设置判断打印开始分割线
        /// </summary>
        /// <param name="PrintName">打印机名称</param>
        /// <param name="LineString">判断名称</param>
        public void Bluetooth_Separation_Line(string PrintName, ref string LineString)
        {
            try
            {
                if (I_Cnange != null)
                {
                    // LineString is changed only by the handler; otherwise the caller's string is
                    // kept as given.
                    I_Cnange.Bluetooth_Separation_Line(PrintName, ref LineString);
                }
            }
            catch
            { }
        }


        /// <summary>
        /// 更新或者插入蓝牙条码打印数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="M_ID_ColumnName"></param>
        /// <param name="M_ID_Value"></param>
        /// <param name="D_ID_ColumnName"></param>
        /// <param name="D_ID_Value"></param>
        /// <param name="Xml_ID"></param>
        /// <param name="Order_Number"></param>
        /// <param name="Print_SN"></param>
        /// <param name="Print_DB"></param>
        public void Andriod_To_PC_Print_ReSetSelect(Context context
            , ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName
            , ref string D_ID_Value, ref string Xml_ID, ref string Order_Number, ref string Print_SN
            , ref string Print_DB, ref string M_SelectStr, ref string D_SelectStr, ref string Print_Master
            , bool IsCheck)
        {
            // A throw from the handler may leave some ref strings already changed and others not,
            // since the catch restores nothing.
            try
            {
                if (I_Cnange != null)
                {
                    // Besides the print identifiers, M_SelectStr, D_SelectStr and Print_Master
                    // pass by ref so the handler can rewrite them, while IsCheck goes by value as
                    // an input only.
                    I_Cnange.Andriod_To_PC_Print_ReSetSelect(context, ref BillName, ref M_ID_ColumnName, ref M_ID_Value, ref D_ID_ColumnName
            , ref D_ID_Value, ref Xml_ID, ref Order_Number, ref Print_SN
            , ref Print_DB, ref M_SelectStr, ref D_SelectStr, ref Print_Master
            , IsCheck);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// SQLite数据库加密
        /// </summary>
        /// <param name="StrValue">要加密的值</param>
        /// <returns>返回要加密后的值</returns>
        public string SqliteData_Encrypt(string StrValue)
        {
            try
            {
                if (I_Cnange != null)
                {
                    // The handler's output is returned as the value to store.
                    return I_Cnange.SqliteData_Encrypt(StrValue);
                }
            }
            catch
            { }
            // This fallback and the one in SqliteData_ReEncrypt both return the input, so without
            // a handler values are stored as given and read back the same.
            return StrValue;
        }

        /// <summary>
        /// SQLite数据库解密
        /// </summary>
        /// <param name="StrValue">要解密的值</param>
        /// <returns>返回要解密后的值</returns>
        public string SqliteData_ReEncrypt(string StrValue)
        {
            try
            {
                if (I_Cnange != null)
                {
                    return I_Cnange.SqliteData_ReEncrypt(StrValue);
                }
            }
            catch
            { }
            // Same pass-through fallback as the encrypt path, which keeps the two methods
            // consistent when no handler is set.
            return StrValue;
        }

        /// <summary>
        /// 蓝牙打印
        /// </summary>
        /// <param name="context">上下文对象,当前界面的上下文对象</param>
        /// <param name="IsDef_Print">是否执行下面条码打印,true执行系统打印，false不执行</param>
        /// <param name="XML_BillID">打印模板</param>
        /// <param name="M_Table">表身表</param>
        /// <param name="D_Table">表体表</param>
        /// <param name="GoodsID_Column">商品编码字段名称</param>
        /// <param name="PrinterType">打印机类型</param>
        /// <param name="Print_BillName">打印单据名称</param>
        /// <param name="OtherType">其它类型</param>
        /// <returns>返回true执行下推条码命令,返回false不执行后面代码</returns>
        public bool Bluetooth_Print_Other(Context context, ref bool IsDef_Print
            , string XML_BillID, ref DataTable M_Table, ref DataTable D_Table, string GoodsID_Column
            , string PrinterType, string Print_BillName, string OtherType = "")
        {
            try
            {
                if (I_Cnange != null)
                {
                    // IsDef_Print, M_Table and D_Table go by ref, so the handler can change the
                    // print flag and alter or replace both tables; OtherType is forwarded as
                    // received, empty when callers omit it.
                    return I_Cnange.Bluetooth_Print_Other(context, ref IsDef_Print
                        , XML_BillID, ref M_Table, ref D_Table, GoodsID_Column
                        , PrinterType, Print_BillName, OtherType);
                }
            }
            catch
            { }
            // Without a handler or after it throws, false is returned and IsDef_Print keeps
            // whatever value it last held.
            return false;
        }

        /// <summary>
        /// 蓝牙打印:价签打印
        /// </summary>
        /// <param name="context">上下文对象,当前界面的上下文对象</param>
        /// <param name="IsDef_Print">是否执行下面条码打印,true执行下面打印，false不执行下面打印</param>
        /// <param name="Goods_DataRow">商品信息数据</param>
        /// <param name="BarCode_Value">扫描值</param>
        /// <param name="GoodsCode_Value">商品信息</param>
        /// <param name="GoodsMessageTable">商品信息</param>
        /// <param name="PriceTable">商品价格表</param>
        /// <param name="StockTable">商品库存表</param>
        /// <param name="Goods_LabColumn">商品名称</param>
        /// <param name="Goods_ValueColumn">编码</param>
        /// <param name="Price_LabColumn">价格名称</param>
        /// <param name="Price_ValueColumn">零售价名称</param>
        /// <param name="Stock_LabColumn"></param>
        /// <param name="Stock_ValueColumn"></param>
        /// <returns>返回true执行下推命令,返回false不执行后面代码</returns>
        public bool Price_Tag_Print_Other(Context context, ref bool IsDef_Print, DataRow Goods_DataRow, string BarCode_Value, string GoodsCode_Value
            , DataTable GoodsMessageTable, DataTable PriceTable, DataTable StockTable, string Goods_LabColumn, string Goods_ValueColumn
            , string Price_LabColumn, string Price_ValueColumn, string Stock_LabColumn, string Stock_ValueColumn)
        {
            try
            {
                if (I_Cnange != null)
                {
                    // Only IsDef_Print is by ref here; the goods row, the three tables and the
                    // column names are plain inputs for the handler.
                    return I_Cnange.Price_Tag_Print_Other(context, ref IsDef_Print, Goods_DataRow, BarCode_Value, GoodsCode_Value
            , GoodsMessageTable, PriceTable, StockTable, Goods_LabColumn, Goods_ValueColumn
            , Price_LabColumn, Price_ValueColumn, Stock_LabColumn, Stock_ValueColumn);
                }
            }
            catch
            { }
            // Same false fallback as Bluetooth_Print_Other, reached on a null handler or a
            // swallowed exception.
            return false;
        }
        /// <summary>
        /// 蓝牙打印:设置分割线
        /// </summary>
        /// <param name="PrintName">打印机名称</param>
        /// <param name="LineString">分割线字符串</param>
        /// <param name="IsLine">是否需要显示分割线</param>
        public void Bluetooth_DataRow_Line(string PrintName, ref string LineString, ref bool IsLine)
        {
            try
            {
                if (I_Cnange != null)
                {
                    // LineString and IsLine both go by ref, so with no handler the caller's
                    // separator text and display flag stay as they were.
                    I_Cnange.Bluetooth_DataRow_Line(PrintName, ref LineString, ref IsLine);
                }
            }
            catch
            {  }
        }
    }
}
