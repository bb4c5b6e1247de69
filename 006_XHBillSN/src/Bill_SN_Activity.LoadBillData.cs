/*
 * LoadBillData reads the configuration for the bill named BillName from the shared
 * CommonVariable.DataSet_XML_Message and copies it into activity fields. It finds the bill's XML
 * id, then uses that id to fetch the master and detail SQL definition rows and the master and
 * detail control rows. It also sets the User_Privilege flags from BillMessage_Table and the
 * serial-number settings in SN_Privilege. Only after all of these fields are assigned does it call
 * Fill_Ctrl_M, Fill_Ctrl_D and Create_DataTable. Any exception that an inner try does not catch
 * stops the sequence and is reported through MessgeError.
 */
using System;
using System.Data;
using Android.App;
using static FentaRix.Global_Variables;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Needs BillName, ItemList and DataSet_XML_Message to be ready first; a null ItemList or a
        /// missing table throws, and the outer catch ends the load before any controls are built.
        /// </summary>
        private void LoadBillData()
        {
            try
            {
                // Builds the filter by putting BillName between two stored strings; indexing [0x0]
                // throws when no row matches, and that aborts the whole load.
                Bill_XMLID = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x0)].Select(ResourceStrings.ReadStoredString(0x18EC) + BillName + ResourceStrings.ReadStoredString(0x24))[0x0][ResourceStrings.ReadStoredString(0x12D2)].ToString();

                M_SqlRow = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x1918)].Select(ResourceStrings.ReadStoredString(0x6C) + Bill_XMLID)[0x0];
                D_SqlRow = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x4F4)].Select(ResourceStrings.ReadStoredString(0x6C) + Bill_XMLID)[0x0];

                DataTable PDMessageTable = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x192E)];
                DataTable PDColumnTable = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x194E)];

                // Select returns an empty array rather than throwing when nothing matches, so the
                // loop over D_CtrlRows further down may simply not run.
                M_CtrlRows = PDMessageTable.Select(ResourceStrings.ReadStoredString(0x6C) + Bill_XMLID);
                D_CtrlRows = PDColumnTable.Select(ResourceStrings.ReadStoredString(0x6C) + Bill_XMLID);

                //读取用户权限
                DataRow[] userRows = null;
                // If this lookup fails, userRows stays null and every privilege flag keeps the
                // value it already had.
                try
                {
                    userRows = CommonVariable.BillMessage_Table.Select(ResourceStrings.ReadStoredString(0x196C) + BillName + ResourceStrings.ReadStoredString(0x24));
                }
                catch { userRows = null; }
                if (userRows != null && userRows.Length > 0)
                {

                    // Each flag is true when its column holds any non-blank text: "0" gives true,
                    // while " " or DBNull (ToString gives "") gives false.
                    Bill_SN_Activity.User_Privilege.IsBarCodeOnly = (userRows[0x0][ResourceStrings.ReadStoredString(0x1988)].ToString().Trim() != "");
                    Bill_SN_Activity.User_Privilege.IsBarCodes_Select = (userRows[0x0][ResourceStrings.ReadStoredString(0x19A6)].ToString().Trim() != "");
                    Bill_SN_Activity.User_Privilege.IsBill_AddNew = (userRows[0x0][ResourceStrings.ReadStoredString(0x19CC)].ToString().Trim() != "");
                    Bill_SN_Activity.User_Privilege.IsBill_Change = (userRows[0x0][ResourceStrings.ReadStoredString(0x19EA)].ToString().Trim() != "");
                    Bill_SN_Activity.User_Privilege.IsBill_Check = (userRows[0x0][ResourceStrings.ReadStoredString(0x1A08)].ToString().Trim() != "");
                    Bill_SN_Activity.User_Privilege.IsNumberReadOnly = (userRows[0x0][ResourceStrings.ReadStoredString(0x1A24)].ToString().Trim() != "");

                    Bill_SN_Activity.User_Privilege.IsPriceReadOnly = (userRows[0x0][ResourceStrings.ReadStoredString(0x1A48)].ToString().Trim() != "");
                    Bill_SN_Activity.User_Privilege.IsPriceSelect = (userRows[0x0][ResourceStrings.ReadStoredString(0x1A6A)].ToString().Trim() != "");
                    Bill_SN_Activity.User_Privilege.IsPrint = (userRows[0x0][ResourceStrings.ReadStoredString(0x1A88)].ToString().Trim() != "");
                    // This has its own try, so a missing column leaves IsNotShowPrice unchanged
                    // without skipping the settings that follow.
                    try
                    {
                        Bill_SN_Activity.User_Privilege.IsNotShowPrice = (userRows[0x0][ResourceStrings.ReadStoredString(0x1A9A)].ToString().Trim() != "");
                    }
                    catch
                    {

                    }
                }

                // This column is optional; if it is missing, BillData_Column keeps its earlier
                // value.
                try
                {
                    BillData_Column = M_SqlRow[ResourceStrings.ReadStoredString(0x1ABA)].ToString();
                }
                catch { }


                // The reads from here on are unguarded, so if the definition row lacks any of
                // these columns, an ArgumentException ends the load.
                MasterExtraColumn = M_SqlRow[ResourceStrings.ReadStoredString(0x1ADA)].ToString();

                M_Insert_ColumnList = M_SqlRow[ResourceStrings.ReadStoredString(0x1AF8)].ToString();
                D_Insert_ColumnList = D_SqlRow[ResourceStrings.ReadStoredString(0x1AF8)].ToString();
                M_Update_ColumnList = M_SqlRow[ResourceStrings.ReadStoredString(0x1B16)].ToString();
                M_TableName = M_SqlRow[ResourceStrings.ReadStoredString(0x7E)].ToString();
                D_TableName = D_SqlRow[ResourceStrings.ReadStoredString(0x7E)].ToString();
                M_ID_ColumnName = M_SqlRow[ResourceStrings.ReadStoredString(0x16A)].ToString();
                D_Index_ColumnName = D_SqlRow[ResourceStrings.ReadStoredString(0xFC)].ToString();
                Bill_TypeColumnName = M_SqlRow[ResourceStrings.ReadStoredString(0x1B34)].ToString();
                D_Qty_ColumnName = D_SqlRow[ResourceStrings.ReadStoredString(0x138)].ToString();
                D_Price_ColumnName = D_SqlRow[ResourceStrings.ReadStoredString(0x1B54)].ToString();
                M_Checker_ColumnName = M_SqlRow[ResourceStrings.ReadStoredString(0x1B6E)].ToString();
                M_BillNo_ColumnName = M_SqlRow[ResourceStrings.ReadStoredString(0x1B8A)].ToString();
                D_GoodsID_ColumnName = D_SqlRow[ResourceStrings.ReadStoredString(0x14E)].ToString();

                D_ID_ColumnName = D_SqlRow[ResourceStrings.ReadStoredString(0x16A)].ToString();

                D_M_ID_ColumnName = D_SqlRow[ResourceStrings.ReadStoredString(0x1BA6)].ToString();
                M_Creater_ColumnName = M_SqlRow[ResourceStrings.ReadStoredString(0x1B6E)].ToString();

                // Bill_TypeID becomes the last part of the default CE table names built below.
                Bill_TypeID = M_SqlRow[ResourceStrings.ReadStoredString(0x1BC8)].ToString();


                // Strips LF and CR without inserting spaces, so "SELECT a\r\nFROM b" becomes
                // "SELECT aFROM b".
                string strSql2 = D_SqlRow[ResourceStrings.ReadStoredString(0x1BDC)].ToString();
                strSql2 = strSql2.Replace(FentaRix.Global_Variables.FunctionSet.Chr(10), "");
                ShowGoodsList = strSql2.Replace(FentaRix.Global_Variables.FunctionSet.Chr(13), "");



                // If the column is missing, M_TableName_CE keeps its earlier value.
                try
                {
                    M_TableName_CE = M_SqlRow[ResourceStrings.ReadStoredString(0x9C)].ToString();
                }
                catch { }

                // The fallback is used only for an exact empty string; a null value is left as it
                // is.
                if (M_TableName_CE == "")
                {
                    M_TableName_CE = M_TableName + ResourceStrings.ReadStoredString(0x4B8) + Bill_TypeID;
                }

                // Finds the master control row for the ID column by combining the XML id and the
                // column name in one filter, then reads its type; any failure leaves
                // M_ID_ColumnType unchanged.
                DataRow[] tempRows;
                try
                {
                    tempRows = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x192E)].Select(ResourceStrings.ReadStoredString(0x6C) + Bill_XMLID + ResourceStrings.ReadStoredString(0x1BFC) + M_ID_ColumnName + ResourceStrings.ReadStoredString(0x24));
                    M_ID_ColumnType = tempRows[0x0][ResourceStrings.ReadStoredString(0x1C22)].ToString();
                }
                catch { }


                // The type lookup for the bill-type column is skipped when the bill has no such
                // column.
                if (Bill_TypeColumnName != "")
                {
                    try
                    {
                        tempRows = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x192E)].Select(ResourceStrings.ReadStoredString(0x6C) + Bill_XMLID + ResourceStrings.ReadStoredString(0x1BFC) + Bill_TypeColumnName + ResourceStrings.ReadStoredString(0x24));
                        Bill_TypeID_Type = tempRows[0x0][ResourceStrings.ReadStoredString(0x1C22)].ToString();
                    }
                    catch { }
                }


                // Convert.ToBoolean throws on DBNull or text it cannot parse, which aborts the
                // load.
                MasterActive = Convert.ToBoolean(M_SqlRow[ResourceStrings.ReadStoredString(0x1C36)]);
                DetailActive = Convert.ToBoolean(D_SqlRow[ResourceStrings.ReadStoredString(0x1C36)]);



                try
                {
                    D_TableName_CE = D_SqlRow[ResourceStrings.ReadStoredString(0x9C)].ToString();
                }
                catch { }

                // This is the same fallback rule as for the master table, applied to the detail CE
                // name.
                if (D_TableName_CE == "")
                {
                    D_TableName_CE = D_TableName + ResourceStrings.ReadStoredString(0x4B8) + Bill_TypeID;
                }


                // Entries are added to whatever UpperItemNames already holds; an empty ItemList
                // adds one empty string, and "a,b" adds "A" and "B".
                string[] Fixed_Rows = ItemList.Split(',');
                for (int i = 0; i < Fixed_Rows.Length; i++)
                {
                    UpperItemNames.Add(Fixed_Rows[i].ToUpper());
                }

                // Both reads share one try, so if the master read fails, D_GuidColumns is not
                // assigned either.
                try
                {
                    M_GuidColumns = M_SqlRow[ResourceStrings.ReadStoredString(0x1C5C)].ToString();
                    D_GuidColumns = D_SqlRow[ResourceStrings.ReadStoredString(0x1C5C)].ToString();
                }
                catch { }


                DataRow[] billRow = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x0)].Select(ResourceStrings.ReadStoredString(0x14) + BillName + ResourceStrings.ReadStoredString(0x24));
                if (billRow.Length > 0)
                {
                    // Is_Out is 0 when the column is blank or equals the stored value, and 1 for
                    // anything else.
                    if (billRow[0x0][ResourceStrings.ReadStoredString(0x2A)].ToString().Trim() == "" || billRow[0x0][ResourceStrings.ReadStoredString(0x2A)].ToString().Trim() == ResourceStrings.ReadStoredString(0x3A))
                    {
                        SN_Privilege.Is_Out = 0;
                    }
                    else
                    {
                        SN_Privilege.Is_Out = 1;
                    }

                    // The stored number is shifted down by one: raw 1 gives 0 and raw 3 gives 2,
                    // and raw 0 gives -1, which is then set to 0. A raw -1 gives -2, which is not
                    // adjusted here.
                    SN_Privilege.SN_Type = (Convert.ToInt32(billRow[0x0][ResourceStrings.ReadStoredString(0x40)]) - 0x1);
                    if (SN_Privilege.SN_Type == -0x1)
                    {
                        SN_Privilege.SN_Type = 0x0;
                    }

                    // Serial-number details are loaded only for a non-zero type; a missing
                    // serial-number row then throws at [0x0] and aborts the load.
                    if (SN_Privilege.SN_Type != 0x0)
                    {
                        SN_Privilege.SN_DataRow = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.ReadStoredString(0x50)].Select(ResourceStrings.ReadStoredString(0x6C) + Bill_XMLID)[0x0];

                        SN_Privilege.SN_TableName = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0x7E)].ToString();
                        SN_Privilege.SN_TableName_CE = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0x9C)].ToString();
                        SN_Privilege.Sn_SerialNumberColumn = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0xBE)].ToString();
                        SN_Privilege.SN_SelectSql = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0xE6)].ToString();

                        SN_Privilege.SN_SNColumn = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0xFC)].ToString();
                        SN_Privilege.MID_Column = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0x118)].ToString();
                        SN_Privilege.QtyColumn = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0x138)].ToString();
                        SN_Privilege.GoodIDColumn = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0x14E)].ToString();
                        SN_Privilege.KeyColumn = SN_Privilege.SN_DataRow[ResourceStrings.ReadStoredString(0x16A)].ToString();
                    }



                }

                try
                {
                    // DataTable.Select returns the table's own rows, so the assignment below
                    // changes the shared control table for every later reader.
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        if ((D_CtrlRows[i][ResourceStrings.ReadStoredString(0x1C76)].ToString().Trim() != ""))
                        {
                            // The empty check trims the value but this comparison does not, so a
                            // matching value with spaces around it does not match; both sides are
                            // upper-cased, so letter case is ignored.
                            if (D_CtrlRows[i][ResourceStrings.ReadStoredString(0x1C76)].ToString().ToUpper() == ResourceStrings.ReadStoredString(0x1C90).ToUpper())
                            {
                                try
                                {
                                    // Matching detail columns have this field set to false only
                                    // when the user has IsNotShowPrice.
                                    if (Bill_SN_Activity.User_Privilege.IsNotShowPrice)
                                    {
                                        D_CtrlRows[i][ResourceStrings.ReadStoredString(0x1CB8)] = false;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }





                // These calls come last because they use the fields assigned above; master
                // controls are filled first, then detail controls, then the data table.
                Fill_Ctrl_M();
                Fill_Ctrl_D(ref DetailLayout, false);
                Create_DataTable();
            }
            catch (Exception erro)
            {

                // The message names BillName followed by a stored suffix.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, erro, "", "", BillName + ResourceStrings.ReadStoredString(0x1CCA), true);

            }
        }
    }
}
