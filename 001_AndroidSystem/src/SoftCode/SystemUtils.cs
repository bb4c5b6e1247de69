/*
 * Reads bill configuration from the shared CommonVariable.DataSet_XML_Message data set, where each
 * bill is a BillForm row found by its Name. Each lookup first turns the bill name into its
 * BillForm ID. It then filters a master or slave table on Billid, and IsMaster chooses which
 * table. GetXmlSQLValue builds on GetXmlSQLRow to read one setting column as a string, and
 * XmlSqlEnum holds column names that can be passed to it. The data set must already be loaded
 * before any of these methods is called.
 */
using Android.Content;
using System;
using static FentaRix.Global_Variables;
using System.Data;

namespace AndroidSystem.SoftCode
{
    class SystemUtils
    {
        /// <summary>
        /// 获取单据配置表的记录
        /// </summary>
        public static DataRow GetXmlSQLRow(Context context, string BillName, bool IsMaster)
        {
            // Stays null when the chosen SQL table is absent or has no row for this bill, which
            // GetXmlSQLValue checks for.
            DataRow row = null;

            // Takes the ID of the first BillForm row whose Name matches. If no row matches,
            // indexing the empty result with [0] throws rather than giving null.
            string billId = CommonVariable.DataSet_XML_Message.Tables["BillForm"]
                                                                .Select("Name='" + BillName + "'")[0]["ID"].ToString();
            string tableName = "";
            // IsMaster true reads the MasterSql table, and false reads SlaveSQL.
            if (IsMaster)
                tableName = "MasterSql";
            else
                tableName = "SlaveSQL";

            // This Contains check lets a data set without the table yield null instead of failing.
            if (CommonVariable.DataSet_XML_Message.Tables.Contains(tableName))
            {
                // The ID goes into the filter without quotes, so a BillForm ID of 7 gives the
                // expression "Billid=7". Only the first matching row is kept.
                DataRow[] rows = CommonVariable.DataSet_XML_Message.Tables[tableName].Select("Billid=" + billId);
                if (rows.Length > 0)
                    row = rows[0];
            }

            return row;
        }

        /// <summary>
        /// 获取控件行
        /// </summary>
        public static DataRow[] GetXmlCtrlRow(Context context, string BillName, bool IsMaster)
        {
            DataRow[] rows = null;
            //bill id
            string billId = CommonVariable.DataSet_XML_Message.Tables["BillForm"]
                                                                .Select("Name='" + BillName + "'")[0]["ID"].ToString();
            // There is no Contains check here, so the controls table for the chosen side must
            // exist in the data set. Select returns an empty array, not null, when the bill has no
            // controls.
            if (IsMaster)
                rows = CommonVariable.DataSet_XML_Message.Tables["MasterControls"].Select("Billid=" + billId);
            else
                rows = CommonVariable.DataSet_XML_Message.Tables["SlaveControls"].Select("Billid=" + billId);
            return rows;
        }

        /// <summary>
        /// 获取单据配置项的值
        /// </summary>
        public static string GetXmlSQLValue(Context context, string BillName, bool IsMaster, string ValueName)
        {
            string str = "";

            DataRow row = GetXmlSQLRow(context,BillName,IsMaster);

            // Both checks make a missing row or an unknown ValueName return the empty string
            // rather than throw.
            if (row != null && row.Table.Columns.Contains(ValueName))
            {
                // For example, passing XmlSqlEnum.KeyColumn reads the KeyColumn column of the
                // bill's MasterSql or SlaveSQL row. A DBNull value here also becomes the empty
                // string.
                str = row[ValueName].ToString();
            }
            return str;
        }

        #region XmlSqlEnum
        /// <summary>
        /// Each constant's value equals its own name and serves as the ValueName column name given
        /// to GetXmlSQLValue.
        /// </summary>
        public class XmlSqlEnum
        {
            /// <summary>
            /// 日期列
            /// </summary>
            public const string BillDateColumn = "BillDateColumn";
            /// <summary>
            /// 审核列
            /// </summary>
            public const string ApproveColumn = "ApproveColumn";
            /// <summary>
            /// 新增列
            /// </summary>
            public const string InsertColumns = "InsertColumns";
            /// <summary>
            /// 修改列
            /// </summary>
            public const string UpdateColumns = "UpdateColumns";
            /// <summary>
            /// 单据表格
            /// </summary>
            public const string BillTableName = "BillTableName";
            /// <summary>
            /// 离线单据表格
            /// </summary>
            public const string BillTableNameCE = "BillTableNameCE";
            /// <summary>
            /// 查询语句
            /// </summary>
            public const string SelectStr = "SelectStr";
            /// <summary>
            /// 单据键列
            /// </summary>
            public const string KeyColumn = "KeyColumn";
            /// <summary>
            /// 是否键列为自增字段
            /// </summary>
            public const string KeyColumnIdentity = "KeyColumnIdentity";
            /// <summary>
            /// 单据类型列
            /// </summary>
            public const string BillTypeColumn = "BillTypeColumn";

            /// <summary>
            /// 单据类型
            /// </summary>
            public const string BillType = "BillType";

            /// <summary>
            /// 单据编号
            /// </summary>
            public const string BillNoColumn = "BillNoColumn";
            /// <summary>
            /// 操作员
            /// </summary>
            public const string BillerColumn = "BillerColumn";
            /// <summary>
            /// 金额
            /// </summary>
            public const string AmountColumn = "AmountColumn";
            /// <summary>
            /// 我的客户金额
            /// </summary>
            public const string S_AmountColumn = "S_AmountColumn";
            /// <summary>
            /// 单序
            /// </summary>
            public const string SerialColumn = "SerialColumn";
            /// <summary>
            /// 主表引用字段
            /// </summary>
            public const string MasterKeyColumn = "MasterKeyColumn";
            /// <summary>
            /// 商品
            /// </summary>
            public const string GoodIDColumn = "GoodIDColumn";
            /// <summary>
            /// 数量
            /// </summary>
            public const string QtyColumn = "QtyColumn";
            /// <summary>
            /// P价
            /// </summary>
            public const string PriceColumn = "PriceColumn";
        }
        #endregion
    }
}
