/*
 * A screen for choosing an earlier bill to reference, with size/colour-specific hooks layered over
 * the shared selection activity. When a listed source bill is picked in colour/size mode,
 * Goto_Goods_Deatil builds a detail query filtered by that bill's id. It then opens
 * BillSelect_FZ_Check_Activity, passing the query, display column settings and an extra
 * size/colour query in a Bundle. The query-building hooks delegate to SizeColor_ChangeClass, and
 * the state-check and post-create hooks do nothing. The inherited fields and the
 * DD_Check_SelectSql member are read and rewritten here.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
    [Activity(Label = "引用上级单据", Icon = "@drawable/ReturnMain")]
    public class FZ_Check_SelectFrm_Activity : Check_SelectFrm_Activity, ICheck_SelectFrm_Activity
    {
        /// <summary>
        /// Index selects a row of Select_DataTable, so it must be within that table's row range.
        /// The returned flag is false when colour/size mode or SN mode is on, and true otherwise.
        /// </summary>
        public bool Goto_Goods_Deatil(Context context, string BillName, int Index)
        {
            if (Global_Variables.Is_ColorSize)
            {
                if (IsGrid)
                {
                    // The master id and bill number are read from the chosen row using the
                    // inherited column-name settings.
                    string M_ID = Select_DataTable.Rows[Index][M_ID_ColumnName].ToString();
                    string M_BillNo = Select_DataTable.Rows[Index][M_BillNo_ColumnName].ToString();

                    // The detail query is SqlStr2 with a WHERE on the detail's master-id column.
                    // The id is formatted by SetSqliteValue according to M_ID_ColumnType.
                    string SqlStr_Cur = SqlStr2 + " Where " + D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_ID, M_ID_ColumnType);

                    Intent intent = new Intent(this, typeof(BillSelect_FZ_Check_Activity));
                    Bundle bundle1 = new Bundle();

                    bundle1.PutString("SelectSql", SqlStr_Cur);
                    bundle1.PutString("M_OrderNumber", M_BillNo);
                    bundle1.PutString("ShowColumnList", BillShowCSS_S);
                    bundle1.PutBoolean("Select_IsPDA", false);
                    bundle1.PutString("Bill_XMLID", Bill_XMLID);

                    bundle1.PutString("Check_Name", Edit_BillType.Text.Trim());
                    bundle1.PutString("ShowColumnList2", BillShowCSS_S_2);
                    // When ICheckFZ_Select is null, DD_Check_SelectSql is not recomputed, and
                    // whatever value the member already holds goes into the bundle.
                    if (ICheckFZ_Select != null)
                    {
                        // The source document type comes from the untrimmed box text here, while
                        // the "Check_Name" extra stores the trimmed text.
                        DD_Check_SelectSql = SizeColor_ChangeClass.Check_Select_SizeColor_Str(this, BillName, Edit_BillType.Text, M_ID);
                    }
                    bundle1.PutString("DD_Check_SelectSql", DD_Check_SelectSql);

                    intent.PutExtras(bundle1);

                    StartActivity(intent);
                }
                else
                {
                    // The non-grid branch builds exactly the same extras as the grid branch.
                    string M_ID = Select_DataTable.Rows[Index][M_ID_ColumnName].ToString();
                    string M_BillNo = Select_DataTable.Rows[Index][M_BillNo_ColumnName].ToString();

                    string SqlStr_Cur = SqlStr2 + " Where " + D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_ID, M_ID_ColumnType);

                    Intent intent = new Intent(this, typeof(BillSelect_FZ_Check_Activity));
                    Bundle bundle1 = new Bundle();

                    bundle1.PutString("SelectSql", SqlStr_Cur);
                    bundle1.PutString("M_OrderNumber", M_BillNo);
                    bundle1.PutString("ShowColumnList", BillShowCSS_S);
                    bundle1.PutBoolean("Select_IsPDA", false);
                    bundle1.PutString("Bill_XMLID", Bill_XMLID);

                    bundle1.PutString("Check_Name", Edit_BillType.Text.Trim());
                    bundle1.PutString("ShowColumnList2", BillShowCSS_S_2);
                    if (ICheckFZ_Select != null)
                    {
                        DD_Check_SelectSql = SizeColor_ChangeClass.Check_Select_SizeColor_Str(this, BillName, Edit_BillType.Text, M_ID);
                    }
                    bundle1.PutString("DD_Check_SelectSql", DD_Check_SelectSql);


                    intent.PutExtras(bundle1);

                    StartActivity(intent);
                }

                // After the detail screen has been started, false is returned.
                return false;
            }
            else if (Global_Variables.Is_OpenSN == true)
            {
                // In SN mode nothing is started, and false is returned.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the size/colour query for the given source bill id to the caller's bundle. If
        /// building the query throws, the exception is swallowed and the key is not added.
        /// </summary>
        public void Goto_Return_Bill_PutString(Context context, string BillName, string SourceBill, ref Bundle bundle1, string MID)
        {
            try
            {
                DD_Check_SelectSql = SizeColor_ChangeClass.Check_Select_SizeColor_Str(this, BillName, Edit_BillType.Text, MID);
                bundle1.PutString("DD_Check_SelectSql", DD_Check_SelectSql);
            }
            catch { }
        }

        /// <summary>
        /// No extra setup after creation.
        /// </summary>
        public void OnCreate_after(Context context, string BillName) { }


        /// <summary>
        /// The full query building, including the Filters dictionary, is left to
        /// SizeColor_ChangeClass.
        /// </summary>
        public string SetSelectSql_Master(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, System.Collections.Generic.Dictionary<string, string> Filters)
        {
            return SizeColor_ChangeClass.SetSelectSql_Master(context, BIllName, SourceBill, Sql, ID_ColumnName, MID, Filters);
        }


        /// <summary>
        /// 生成引用的SQL查询语句
        /// </summary>
        /// <param name="BIllName">当前单据</param>
        /// <param name="SourceBill">原单据（被引用单据）</param>
        /// <param name="Sql">已经生成的Sql查询语句</param>
        /// <param name="ID_ColumnName">原单据（被引用单据）的ID 字段名</param>
        /// <param name="MID">原单据（被引用单据）对应的值</param>
        /// <param name="MID_List">原单据（被引用单据）对应的值串的集合</param>
        public string SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, string MID_List)
        {
            // MID_List is accepted but not passed on; only the single MID reaches
            // SizeColor_ChangeClass.
            return SizeColor_ChangeClass.SetSelectSql_Deatil(context, BIllName, SourceBill, Sql, ID_ColumnName, MID);
        }

        /// <summary>
        /// Always reports the bill state as acceptable, and CompleteEvent is never invoked.
        /// </summary>
        public bool CheckBillState(Context context, string BillName, string SourceBill, DataTable MTable, DataRow SelectRow, string ID_ColumnName, CompleteHandlers CompleteEvent)
        {
            return true;
        }
    }
}
