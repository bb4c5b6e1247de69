/*
 * Reads and edits the custom home-page XML file through a DataSet kept in the shared
 * CommonVariable.DataSet_XML_MainFun, so every instance and every screen works on the same data.
 * Set_MainFun must run first: it records the path, loads the file (or starts empty) and makes sure
 * the R_S table exists. The node setters ensure a table with the four string columns, grow it to
 * the needed row and write only Tag. Save writes the whole dataset back to the recorded path.
 */
using System;
using System.Data;
using System.IO;
using FentaRix;

namespace XH_Login
{
    /// <summary>
    /// 自定义首页文件 MainFun_User.xml：根 MainFun 下两张表，
    /// R_S（销售/采购类单据）与 BaseNode_In（已发消息与打印），每行 Tag、Value、Checked、Description。
    /// 文件读入 CommonVariable.DataSet_XML_MainFun，勾选结果写在其中，Save 写回文件。
    /// </summary>
    public class XmlDocumentSet
    {
        /// <summary>
        /// 销售/采购类表名
        /// </summary>
        public const string _R_S_TableName = "R_S";
        /// <summary>
        /// 消息与打印表名
        /// </summary>
        public const string _BaseNode_InTable = "BaseNode_In";

        /// <summary>
        /// R_S 表的行（节点）
        /// </summary>
        public class R_S_NodeList_Set
        {
            public DataTable NodeTable;

            public int Count
            {
                get { return NodeTable == null ? 0 : NodeTable.Rows.Count; }
            }
        }

        private string FilePath = "";
        /// <summary>
        /// Number of message rows set since the last Set_BaseNode; print rows are placed after
        /// them.
        /// </summary>
        private int MessageNodeCount = 0;

        private static DataSet MainFun
        {
            get { return Global_Variables.CommonVariable.DataSet_XML_MainFun; }
            set { Global_Variables.CommonVariable.DataSet_XML_MainFun = value; }
        }

        /// <summary>
        /// 读入自定义首页文件
        /// </summary>
        public void Set_MainFun(string _FilePath)
        {
            FilePath = _FilePath;
            DataSet ds = new DataSet("MainFun");
            // A missing or zero-length file leaves an empty dataset, which avoids the XmlException
            // that ReadXml raises on empty content.
            if (File.Exists(FilePath) && new FileInfo(FilePath).Length > 0)
            {
                ds.ReadXml(FilePath);
            }
            MainFun = ds;
            CheckTable(_R_S_TableName);
        }

        /// <summary>
        /// Missing columns are added as strings, so a file that lacked some of them still has all
        /// four before rows are written; existing columns keep their type.
        /// </summary>
        private static DataTable CheckTable(string TableName)
        {
            if (!MainFun.Tables.Contains(TableName))
            {
                MainFun.Tables.Add(TableName);
            }
            DataTable table = MainFun.Tables[TableName];
            foreach (string column in new string[] { "Tag", "Value", "Checked", "Description" })
            {
                if (!table.Columns.Contains(column))
                {
                    table.Columns.Add(column, typeof(string));
                }
            }
            return table;
        }

        /// <summary>
        /// 确保表中第 Index 行存在（不足时追加空行）
        /// </summary>
        private static DataRow CheckRow(DataTable table, int Index, bool IsNew)
        {
            // Example: with 2 rows and Index 4, rows 2 to 4 are appended and row 4 is returned.
            // With IsNew, one row is always appended even when Index already exists, and the new
            // last row is returned rather than row Index.
            if (IsNew || Index >= table.Rows.Count)
            {
                while (table.Rows.Count <= Index || IsNew)
                {
                    table.Rows.Add(table.NewRow());
                    IsNew = false;
                }
                return table.Rows[table.Rows.Count - 1];
            }
            return table.Rows[Index];
        }

        public R_S_NodeList_Set Get_R_S_NodeList()
        {
            R_S_NodeList_Set nlist = new R_S_NodeList_Set();
            nlist.NodeTable = CheckTable(_R_S_TableName);
            return nlist;
        }

        /// <summary>
        /// 设置销售/采购类第 Index 个节点（IsNew 为 true 时追加新节点）
        /// </summary>
        public void Set_R_S_Node(ref R_S_NodeList_Set nlist, int Index, bool IsPurchase, bool IsNew, string Tag)
        {
            DataRow row = CheckRow(nlist.NodeTable, Index, IsNew);
            // Only Tag is written; Value, Checked and Description keep their old content, or stay
            // empty on a new row.
            row["Tag"] = string.IsNullOrEmpty(Tag) ? (IsPurchase ? "S" : "R") : Tag;
        }

        /// <summary>
        /// 准备消息与打印表
        /// </summary>
        public void Set_BaseNode()
        {
            CheckTable(_BaseNode_InTable);
            // Resetting here means print nodes set before any message node start at row 0.
            MessageNodeCount = 0;
        }

        /// <summary>
        /// 准备打印节点（排在消息节点之后）
        /// </summary>
        public void Set_PrintMessageNode()
        {
            CheckTable(_BaseNode_InTable);
        }

        /// <summary>
        /// 设置第 Index 个消息节点
        /// </summary>
        public void Set_Message_Node(int Index, string Tag)
        {
            DataRow row = CheckRow(CheckTable(_BaseNode_InTable), Index, false);
            row["Tag"] = Tag;
            // Example: setting message nodes 0 and 2 makes the count 3, so print node 0 then goes
            // to row 3.
            MessageNodeCount = Math.Max(MessageNodeCount, Index + 1);
        }

        /// <summary>
        /// 设置第 Index 个打印节点
        /// </summary>
        public void Set_Print_Node(int Index, string Tag)
        {
            DataRow row = CheckRow(CheckTable(_BaseNode_InTable), MessageNodeCount + Index, false);
            row["Tag"] = Tag;
        }

        /// <summary>
        /// 写回文件
        /// </summary>
        public void Save()
        {
            // Nothing is written until Set_MainFun has recorded a path.
            if (FilePath != "")
            {
                MainFun.WriteXml(FilePath);
            }
        }
    }
}
