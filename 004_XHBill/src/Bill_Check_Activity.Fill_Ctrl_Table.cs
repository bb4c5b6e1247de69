/*
 * Reads one bill's configuration from the shared XML message dataset and the bill message table,
 * fills the activity's table names, column names, identity flags and user privilege flags, and
 * then builds the master and detail controls. Fill_Ctrl_Table chains its lookups: the bill
 * settings row, found by BillName, gives Bill_XMLID, and that id selects the master and detail
 * definition rows and their control field rows. Only after all those fields are set does it call
 * Fill_Ctrl_M, Fill_Ctrl_D and Create_DataTable. New_Edit_FocusChange handles focus changes on the
 * generated EditText boxes. It decodes each box's Tag into an entry of M_CtrlList or D_CtrlList,
 * switches the row background, shows or hides the enter, delete and more buttons by control type,
 * privilege and IsChange, and resizes the box so the visible buttons fit.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using System;
using Android.Content;
using Android.Content.Res;
using Android.Views;

using System.Data;
using System.Runtime.CompilerServices;

using Android.Views.InputMethods;
using static FentaRix.Global_Variables;
using Mono.Data.Sqlite;
using FentaRix;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        #region 增删改查   取得控件并显示
        /// <summary>
        /// Loads the bill definition for BillName into the activity's fields. The first three
        /// lookups take [0] of a Select result, so a bill name or XML id with no matching row
        /// throws to the outer catch, which reports the error and skips control building. Lookups
        /// with their own empty catch are optional: when they fail, the field keeps the value it
        /// had before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Fill_Ctrl_Table()
        {
            // One outer handler covers every step. A failure anywhere stops the rest, including
            // Fill_Ctrl_M, Fill_Ctrl_D and Create_DataTable at the end.
            try
            {
                //加载单据设置
                Bill_XMLID = CommonVariable.DataSet_XML_Message.Tables[共用类.StringTable.Get(184)].Select
                    (共用类.StringTable.Get(20420) + BillName + 共用类.StringTable.Get(262))[0][共用类.StringTable.Get(268)].ToString();
                //主表
                M_SqlRow = CommonVariable.DataSet_XML_Message.Tables[共用类.StringTable.Get(276)].Select
                    (共用类.StringTable.Get(360) + Bill_XMLID)[0];
                //明细表(多用一个查询语句)
                D_SqlRow = CommonVariable.DataSet_XML_Message.Tables[共用类.StringTable.Get(316)].Select
                    (共用类.StringTable.Get(360) + Bill_XMLID)[0];

                // These are the field tables for master and detail. Both are filtered by
                // Bill_XMLID just below, and the master one is searched again later for the types
                // of the ID and bill type columns.
                DataTable M_Field_Table = CommonVariable.DataSet_XML_Message.Tables[共用类.StringTable.Get(702)];
                DataTable D_Field_Table = CommonVariable.DataSet_XML_Message.Tables[共用类.StringTable.Get(10138)];

                //主表控件字段
                M_CtrlRows = M_Field_Table.Select(共用类.StringTable.Get(360) + Bill_XMLID);

                //明细表控件字段
                D_CtrlRows = D_Field_Table.Select(共用类.StringTable.Get(360) + Bill_XMLID);


                //取得界面权限
                DataRow[] FormRows = new DataRow[0];
                // A Select that throws, for example on a filter the table cannot evaluate, is
                // turned into null. Privilege loading is then skipped instead of aborting the
                // whole method.
                try
                {
                    FormRows = CommonVariable.BillMessage_Table.Select(共用类.StringTable.Get(4284) + BillName + 共用类.StringTable.Get(262));
                }
                catch
                {
                    FormRows = null;
                }
                // With no matching row, or a failed lookup, every User_Privilege flag keeps
                // whatever value it held before this call.
                if (FormRows != null && FormRows.Length > 0)
                {
                    // Each flag is true when the cell's trimmed text is non-empty and false when
                    // it is blank. For example, "1" and "Y" both give true, while "  " gives
                    // false. These eight columns are read without a guard, so a missing one throws
                    // to the outer catch.
                    User_Privilege.IsBarCodeOnly = FormRows[0][共用类.StringTable.Get(10168)].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBarCodes_Select = FormRows[0][共用类.StringTable.Get(10198)].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBill_Change = FormRows[0][共用类.StringTable.Get(10266)].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBill_Check = FormRows[0][共用类.StringTable.Get(10296)].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsNumberReadOnly = FormRows[0][共用类.StringTable.Get(10324)].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPriceReadOnly = FormRows[0][共用类.StringTable.Get(10360)].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPriceSelect = FormRows[0][共用类.StringTable.Get(10394)].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPrint = FormRows[0][共用类.StringTable.Get(4312)].ToString().Trim() == "" ? false : true;
                    // This column and the next are each read in their own try block. A bill
                    // message table that lacks them leaves IsBill_AddNew and IsNotShowPrice
                    // unchanged instead of failing.
                    try
                    {
                        User_Privilege.IsBill_AddNew = FormRows[0][共用类.StringTable.Get(1950)].ToString().Trim() == "" ? false : true;
                    }
                    catch
                    {
                    }
                    try
                    {
                        User_Privilege.IsNotShowPrice = FormRows[0][共用类.StringTable.Get(5958)].ToString().Trim() == "" ? false : true;
                    }
                    catch
                    {
                    }
                }

                // BillData_Column is optional. If its column is missing from the master definition
                // row, the field keeps its previous value.
                try
                {
                    BillData_Column = M_SqlRow[共用类.StringTable.Get(546)].ToString();
                }
                catch
                {
                }

                // The reads from here to Bill_TypeID are unguarded. A column absent from M_SqlRow
                // or D_SqlRow throws to the outer catch before any control is built.
                CheckerColumnName = M_SqlRow[共用类.StringTable.Get(10424)].ToString();

                // Both insert column lists are read with the same key, one from the master
                // definition row and one from the detail definition row.
                M_Insert_ColumnList = M_SqlRow[共用类.StringTable.Get(852)].ToString();
                D_Insert_ColumnList = D_SqlRow[共用类.StringTable.Get(852)].ToString();

                M_Update_ColumnList = M_SqlRow[共用类.StringTable.Get(10454)].ToString();
                // The table names read here are also the base for the _CE names composed below
                // when no explicit name is configured.
                M_TableName = M_SqlRow[共用类.StringTable.Get(432)].ToString();
                D_TableName = D_SqlRow[共用类.StringTable.Get(432)].ToString();

                M_ID_ColumnName = M_SqlRow[共用类.StringTable.Get(830)].ToString();

                D_Index_ColumnName = D_SqlRow[共用类.StringTable.Get(882)].ToString();

                Bill_TypeColumnName = M_SqlRow[共用类.StringTable.Get(926)].ToString();

                D_Qty_ColumnName = D_SqlRow[共用类.StringTable.Get(2164)].ToString();
                D_Price_ColumnName = D_SqlRow[共用类.StringTable.Get(10484)].ToString();
                M_Checker_ColumnName = M_SqlRow[共用类.StringTable.Get(2218)].ToString();

                M_BillNo_ColumnName = M_SqlRow[共用类.StringTable.Get(496)].ToString();
                D_GoodsID_ColumnName = D_SqlRow[共用类.StringTable.Get(468)].ToString();
                D_ID_ColumnName = D_SqlRow[共用类.StringTable.Get(830)].ToString();
                D_M_ID_ColumnName = D_SqlRow[共用类.StringTable.Get(668)].ToString();
                M_Creater_ColumnName = M_SqlRow[共用类.StringTable.Get(2218)].ToString();

                // Bill_TypeID must be read before the _CE fallbacks below, because both of them
                // append it to the table name.
                Bill_TypeID = M_SqlRow[共用类.StringTable.Get(412)].ToString();

                // Strips the characters that FunctionSet.Chr returns for 10 and 13 from the goods
                // list text. The two Replace calls are independent, so their order does not change
                // the result.
                ShowGoodsList = D_SqlRow[共用类.StringTable.Get(10510)].ToString().Replace(FunctionSet.Chr(10), "");
                ShowGoodsList = ShowGoodsList.Replace(FunctionSet.Chr(13), "");

                // An explicit master _CE name is optional. A missing column leaves the current
                // value, which is then checked for empty.
                try
                {
                    M_TableName_CE = M_SqlRow[共用类.StringTable.Get(378)].ToString();
                }
                catch
                {
                }
                // When no name was configured, the name is composed from M_TableName, a fixed
                // separator string and Bill_TypeID. D_TableName_CE gets the same rule below.
                if (M_TableName_CE == "")
                {
                    M_TableName_CE = M_TableName + 共用类.StringTable.Get(462) + Bill_TypeID;
                }

                // Finds the master field row whose filter combines Bill_XMLID with the ID column
                // name, and keeps that row's type column. If no row matches, the [0] throws, and
                // M_ID_ColumnType stays as it was.
                try
                {
                    DataRow M_ID_ColumnRow = CommonVariable.DataSet_XML_Message.Tables[共用类.StringTable.Get(702)].Select(共用类.StringTable.Get(360) + Bill_XMLID + 共用类.StringTable.Get(734) + M_ID_ColumnName + 共用类.StringTable.Get(262))[0];
                    M_ID_ColumnType = M_ID_ColumnRow[共用类.StringTable.Get(772)].ToString();
                }
                catch
                {
                }

                // The bill type column is optional. When its name is blank, the type lookup is
                // skipped, and Bill_TypeID_Type keeps its earlier value.
                if (Bill_TypeColumnName != "")
                {
                    try
                    {
                        DataRow Bill_TypeColumnRow = CommonVariable.DataSet_XML_Message.Tables[共用类.StringTable.Get(702)].Select(共用类.StringTable.Get(360) + Bill_XMLID + 共用类.StringTable.Get(734) + Bill_TypeColumnName + 共用类.StringTable.Get(262))[0];
                        Bill_TypeID_Type = Bill_TypeColumnRow[共用类.StringTable.Get(772)].ToString();
                    }
                    catch
                    {
                    }
                }

                // Both identity flags go through Convert.ToBoolean. A cell it cannot convert, such
                // as DBNull or text that is not a boolean, throws to the outer catch.
                M_Identity = Convert.ToBoolean(M_SqlRow[共用类.StringTable.Get(792)]);
                D_Identity = Convert.ToBoolean(D_SqlRow[共用类.StringTable.Get(792)]);
                try
                {
                    D_TableName_CE = D_SqlRow[共用类.StringTable.Get(378)].ToString();
                }
                catch
                {
                }
                // Same fallback as the master name: D_TableName, the separator string, then
                // Bill_TypeID.
                if (D_TableName_CE == "")
                {
                    D_TableName_CE = D_TableName + 共用类.StringTable.Get(462) + Bill_TypeID;
                }


                // Relation_Column_List is split on commas, and each part is appended upper-cased
                // to Relation_Arr. For example, "a,b" adds "A" and "B". A null list throws inside
                // the try and adds nothing. Existing entries in Relation_Arr are not cleared
                // first.
                try
                {
                    string[] Relation_List = Relation_Column_List.Split(new char[] { ',' });
                    for (int i = 0; i < Relation_List.Length; i++)
                    {
                        Relation_Arr.Add(Relation_List[i].ToUpper());
                    }
                }
                catch
                {
                }

                // Both guid column lists share one try. If the master read fails, the detail read
                // is skipped too and keeps its previous value.
                try
                {
                    M_GuidColumns = M_SqlRow[共用类.StringTable.Get(10542)].ToString();
                    D_GuidColumns = D_SqlRow[共用类.StringTable.Get(10542)].ToString();
                }
                catch
                {
                }

                // When User_Privilege.IsNotShowPrice is set, each detail control row whose type
                // matches, case-insensitively, the type New_Edit_FocusChange treats as price gets
                // its flag column written to false. DataTable.Select returns the table's own rows,
                // so this change lands in the shared field table before Fill_Ctrl_D reads
                // D_CtrlRows.
                try
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        // The blank check runs before the comparison, so rows with an empty type
                        // are never changed.
                        if (D_CtrlRows[i][共用类.StringTable.Get(2296)].ToString().Trim() != "" && D_CtrlRows[i][共用类.StringTable.Get(2296)].ToString().ToUpper() == 共用类.StringTable.Get(10568).ToUpper())
                        {
                            try
                            {
                                // The privilege is tested inside the loop. With IsNotShowPrice
                                // false the loop visits every row but writes nothing.
                                if (User_Privilege.IsNotShowPrice)
                                {
                                    D_CtrlRows[i][共用类.StringTable.Get(1950)] = false;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }

                // Control building runs last, once every field above is filled. Fill_Ctrl_D
                // receives D_Layout by reference along with false, and Create_DataTable follows
                // it.
                Fill_Ctrl_M();
                Fill_Ctrl_D(ref D_Layout, false);

                Create_DataTable();


            }
            catch (Exception ex)
            {
                // Shows the failure through FunctionSet.MessgeError, passing this activity, the
                // exception and BillName with a fixed suffix.
                FunctionSet.MessgeError(this, ex, "", 共用类.StringTable.Get(20462), BillName + 共用类.StringTable.Get(20006), true);
            }
        }
        #endregion

        #region  构造根据控件类别变形的二级页面

        /// <summary>
        /// Focus handler for the generated EditText boxes. The Tag encodes the list: a non-negative
        /// Tag is an index into M_CtrlList, and a negative Tag stores -(index + 100) for
        /// D_CtrlList. On gaining focus it highlights the row, hides all three buttons, then, if
        /// the control is not read-only, shows the buttons its type allows and narrows the box by
        /// their widths. On losing focus it restores the normal look and widens the box back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
                return;

            // Any failure is swallowed, such as a sender that is not an EditText, a Tag outside
            // Int16 range or list bounds, or a grandparent that is not a TableRow. The layout is
            // left as far as the handler got.
            try
            {
                EditText ctrlText = (EditText)sender;

                int Tag = Convert.ToInt16(ctrlText.Tag);
                FentaRix.Struct_Class.CtrlMessage ctrlMsgValue;

                //主表为正
                if (Tag >= 0)
                {
                    ctrlMsgValue = M_CtrlList[Tag];
                }
                else
                {
                    // For example, Tag -103 gives 103 - 100 = 3, which selects D_CtrlList[3],
                    // while Tag 5 selects M_CtrlList[5].
                    Tag = Math.Abs(Tag) - 100;
                    ctrlMsgValue = D_CtrlList[Tag];
                }

                //得到父容器的左右边距
                int Main_Width = ((ViewGroup.MarginLayoutParams)Main_Layout.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)Main_Layout.LayoutParameters).RightMargin;
                // Obj6 is compared through ToString below, so a null is first replaced with an
                // empty string. Main_Width, the sum of Main_Layout's left and right margins (e.g.
                // 10 + 10 = 20), is subtracted in every width below.
                if (ctrlMsgValue.Obj6 == null)
                {
                    ctrlMsgValue.Obj6 = "";
                }
                // The EditText sits two levels inside a TableRow, and that row's background shows
                // the focus state.
                TableRow TaleLay = (TableRow)ctrlText.Parent.Parent;
                if (ctrlText.IsFocused)
                {
                    TaleLay.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);

                    //enter按钮宽度
                    int Ctrl_Button_Enter_Width = 0;
                    // Each button's space is its left and right margins plus its layout width. For
                    // example, margins of 5 and 5 with a width of 90 give 100. An absent button
                    // counts as 0.
                    if (ctrlMsgValue.Ctrl_Button_Enter != null)
                    {
                        Ctrl_Button_Enter_Width = ((ViewGroup.MarginLayoutParams)ctrlMsgValue.Ctrl_Button_Enter.LayoutParameters).LeftMargin +
                            ((ViewGroup.MarginLayoutParams)ctrlMsgValue.Ctrl_Button_Enter.LayoutParameters).RightMargin +
                            ctrlMsgValue.Ctrl_Button_Enter.LayoutParameters.Width;
                    }

                    //编辑按钮宽度
                    int Ctrl_Button_Width = 0;
                    if (ctrlMsgValue.Ctrl_Button != null)
                    {
                        Ctrl_Button_Width = ((ViewGroup.MarginLayoutParams)ctrlMsgValue.Ctrl_Button.LayoutParameters).LeftMargin +
                            ((ViewGroup.MarginLayoutParams)ctrlMsgValue.Ctrl_Button.LayoutParameters).RightMargin +
                            ctrlMsgValue.Ctrl_Button.LayoutParameters.Width;
                    }


                    // All buttons are hidden first. A read-only control therefore ends with none
                    // shown and keeps its width, and the branches below only have to turn buttons
                    // on.
                    if (ctrlMsgValue.Ctrl_Button_Enter != null)
                    {
                        ctrlMsgValue.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    }
                    if (ctrlMsgValue.Ctrl_Button_Del != null)
                    {
                        ctrlMsgValue.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    }
                    if (ctrlMsgValue.Ctrl_Button != null)
                    {
                        ctrlMsgValue.Ctrl_Button.Visibility = ViewStates.Gone;
                    }

                    //只读
                    if (!Convert.ToBoolean(ctrlMsgValue.Ctrl_DataRow[共用类.StringTable.Get(10784)]))
                    {
                        // Goods-type controls may show all three buttons. The delete button stays
                        // hidden while IsChange is set.
                        if (ctrlMsgValue.CtrlType.ToUpper() == 共用类.StringTable.Get(2966).ToUpper())//说明是商品
                        {
                            if (ctrlMsgValue.Ctrl_Button_Enter != null)
                            {
                                ctrlMsgValue.Ctrl_Button_Enter.Visibility = ViewStates.Visible;
                            }
                            if (!IsChange && ctrlMsgValue.Ctrl_Button_Del != null)
                            {
                                ctrlMsgValue.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }
                            if (ctrlMsgValue.Ctrl_Button != null)
                            {
                                ctrlMsgValue.Ctrl_Button.Visibility = ViewStates.Visible;
                            }
                            // When Obj5 equals the first marker string, the box takes the screen
                            // width minus Main_Width, both button widths and 5. If
                            // IsDCtrl_ShowImage is on and Obj6 equals the second marker,
                            // GetAndroid_Width(350) is used in place of the screen width. Example:
                            // screen 1080, Main_Width 20, enter 100 and more 80 give 1080 - 20 -
                            // 100 - 80 - 5 = 875.
                            if ((string)ctrlMsgValue.Obj5 == 共用类.StringTable.Get(5830))
                            {
                                //需要显示图片
                                if (IsDCtrl_ShowImage && ctrlMsgValue.Obj6.ToString() == 共用类.StringTable.Get(6136))
                                {
                                    ctrlText.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Main_Width - Ctrl_Button_Enter_Width - Ctrl_Button_Width - 5;
                                }
                                else
                                {
                                    ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Ctrl_Button_Enter_Width - Ctrl_Button_Width - 5;
                                }
                            }
                            else
                            {
                                // A null Obj4 is given the first marker string before the
                                // comparison. In this branch that means no resizing.
                                if (ctrlMsgValue.Obj4 == null)
                                {
                                    ctrlMsgValue.Obj4 = 共用类.StringTable.Get(5830);
                                }
                                // Otherwise Obj4 is converted with Convert.ToInt32. If Obj5 equals
                                // the second marker, Obj4 is an absolute width less the buttons
                                // and 5, e.g. 600 - 100 - 80 - 5 = 415. Otherwise it is an extra
                                // amount taken off the screen width together with half of
                                // Main_Width, e.g. 1080 - 20 - 180 - 5 - 10 - 200 = 665.
                                if (ctrlMsgValue.Obj4 != 共用类.StringTable.Get(5830))
                                {
                                    if ((string)ctrlMsgValue.Obj5 == 共用类.StringTable.Get(6136))
                                    {
                                        ctrlText.LayoutParameters.Width = Convert.ToInt32(ctrlMsgValue.Obj4) - Ctrl_Button_Enter_Width - Ctrl_Button_Width - 5;
                                    }
                                    else
                                    {
                                        ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Ctrl_Button_Enter_Width - Ctrl_Button_Width - 5 - Main_Width / 2 - Convert.ToInt32(ctrlMsgValue.Obj4);
                                    }
                                }
                            }
                        }
                        else if (ctrlMsgValue.CtrlType.ToUpper() == 共用类.StringTable.Get(10568).ToUpper() ||//说明是价格
                                                                                                                           ctrlMsgValue.CtrlType.ToUpper() == 共用类.StringTable.Get(11202).ToUpper()//说明是小数
                            )
                        {
                            //添加删除按钮
                            if (!IsChange && ctrlMsgValue.Ctrl_Button_Del != null)
                            {
                                ctrlMsgValue.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }

                            //更多按钮
                            if (ctrlMsgValue.Ctrl_Button != null)
                            {
                                ctrlMsgValue.Ctrl_Button.Visibility = ViewStates.Visible;
                            }
                            // Price and decimal controls use the same width rules as goods, but
                            // only the more button's width is subtracted, since their enter button
                            // is not shown. For example, 1080 - 20 - 80 - 5 = 975.
                            if ((string)ctrlMsgValue.Obj5 == 共用类.StringTable.Get(5830))
                            {
                                //需要显示图片
                                if (IsDCtrl_ShowImage && ctrlMsgValue.Obj6.ToString() == 共用类.StringTable.Get(6136))
                                {
                                    ctrlText.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Main_Width - Ctrl_Button_Width - 5;
                                }
                                else
                                {
                                    ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Ctrl_Button_Width - 5;
                                }
                            }
                            else
                            {
                                if (ctrlMsgValue.Obj4 == null)
                                {
                                    ctrlMsgValue.Obj4 = 共用类.StringTable.Get(5830);
                                }
                                if (ctrlMsgValue.Obj4 != 共用类.StringTable.Get(5830))
                                {
                                    if ((string)ctrlMsgValue.Obj5 == 共用类.StringTable.Get(6136))
                                    {
                                        ctrlText.LayoutParameters.Width = Convert.ToInt32(ctrlMsgValue.Obj4) - Ctrl_Button_Width - 5;
                                    }
                                    else
                                    {
                                        ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Ctrl_Button_Width - 5 - Main_Width / 2 - Convert.ToInt32(ctrlMsgValue.Obj4);
                                    }
                                }
                            }

                        }
                        else
                        {
                            //添加删除按钮
                            if (!IsChange && ctrlMsgValue.Ctrl_Button_Del != null)
                            {
                                ctrlMsgValue.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }

                            // Other control types show at most the delete button, so their widths
                            // ignore button space. A null Obj5 is defaulted to the first marker,
                            // which selects the screen-width rule.
                            if (ctrlMsgValue.Obj5 == null)
                            {
                                ctrlMsgValue.Obj5 = 共用类.StringTable.Get(5830);
                            }
                            if (ctrlMsgValue.Obj5.ToString() == 共用类.StringTable.Get(5830))
                            {
                                //需要显示图片
                                if (IsDCtrl_ShowImage && ctrlMsgValue.Obj6.ToString() == 共用类.StringTable.Get(6136))
                                {
                                    ctrlText.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Main_Width;
                                }
                                else
                                {
                                    ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width;
                                }
                            }
                            else
                            {
                                if (ctrlMsgValue.Obj4 == null)
                                {
                                    ctrlMsgValue.Obj4 = 共用类.StringTable.Get(5830);
                                }
                                if (ctrlMsgValue.Obj4.ToString() != 共用类.StringTable.Get(5830))
                                {
                                    if (ctrlMsgValue.Obj5.ToString() == 共用类.StringTable.Get(6136))
                                    {
                                        // Here Obj4 is taken as the box width as it stands, with
                                        // nothing subtracted.
                                        ctrlText.LayoutParameters.Width = (Convert.ToInt32(ctrlMsgValue.Obj4));
                                    }
                                    else
                                    {
                                        // Screen width less Main_Width, half of Main_Width and
                                        // Obj4. For example, 1080 - 20 - 10 - 200 = 850.
                                        ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Main_Width / 2 - Convert.ToInt32(ctrlMsgValue.Obj4);
                                    }
                                }
                                else
                                {
                                    ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Main_Width / 2 - Convert.ToInt32(ctrlMsgValue.Obj4);
                                }
                            }

                        }

                        // In change mode the goods-name control loses all three buttons,
                        // overriding what its type branch just showed.
                        if (ctrlMsgValue.Equals(Ctrl_D_GoodsName) && IsChange)
                        {
                            ctrlMsgValue.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                            ctrlMsgValue.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                            ctrlMsgValue.Ctrl_Button.Visibility = ViewStates.Gone;
                        }
                        // The price control never shows the delete button. It keeps the more
                        // button only while User_Privilege.IsPriceSelect is true.
                        if (ctrlMsgValue.Equals(Ctrl_D_Price) && Ctrl_D_Price != null)
                        {
                            ctrlMsgValue.Ctrl_Button_Del.Visibility = ViewStates.Gone;

                            //修改价格或禁用调价
                            if (User_Privilege.IsPriceSelect == false)
                            {
                                ctrlMsgValue.Ctrl_Button.Visibility = ViewStates.Gone;
                            }
                        }

                    }

                }
                else
                {
                    // On losing focus the normal background returns and all buttons are hidden.
                    // The width is recomputed without button deductions, so the box gets back the
                    // space the buttons took.
                    TaleLay.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);

                    if (ctrlMsgValue.Ctrl_Button_Enter != null)
                    {
                        ctrlMsgValue.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    }
                    if (ctrlMsgValue.Ctrl_Button_Del != null)
                    {
                        ctrlMsgValue.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    }
                    if (ctrlMsgValue.Ctrl_Button != null)
                    {
                        ctrlMsgValue.Ctrl_Button.Visibility = ViewStates.Gone;
                    }

                    // Same defaulting as the focused branch: a null Obj5 becomes the first marker,
                    // so the screen-width rule applies.
                    if (ctrlMsgValue.Obj5 == null)
                    {
                        ctrlMsgValue.Obj5 = 共用类.StringTable.Get(5830);
                    }
                    if ((string)ctrlMsgValue.Obj5 == 共用类.StringTable.Get(5830))
                    {
                        //需要显示图片
                        if (IsDCtrl_ShowImage && ctrlMsgValue.Obj6.ToString() == 共用类.StringTable.Get(6136))
                        {
                            ctrlText.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Main_Width;
                        }
                        else
                        {
                            ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width;
                        }
                    }
                    else
                    {
                        if (ctrlMsgValue.Obj4 == null)
                        {
                            ctrlMsgValue.Obj4 = 共用类.StringTable.Get(5830);
                        }
                        // Same Obj4 rules as for other types in the focused branch, with no button
                        // widths subtracted. For example, 1080 - 20 - 10 - 200 = 850.
                        if (ctrlMsgValue.Obj4 != 共用类.StringTable.Get(5830))
                        {
                            if ((string)ctrlMsgValue.Obj5 == 共用类.StringTable.Get(6136))
                            {
                                ctrlText.LayoutParameters.Width = (Convert.ToInt32(ctrlMsgValue.Obj4));
                            }
                            else
                            {
                                ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Main_Width / 2 - Convert.ToInt32(ctrlMsgValue.Obj4);
                            }
                        }
                        else
                        {
                            ctrlText.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Main_Width - Main_Width / 2 - Convert.ToInt32(ctrlMsgValue.Obj4);
                        }
                    }

                }
            }
            catch
            {
            }
        }

        //改变数量
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void StockNumber_OnClick(object sender, EventArgs e)
        {

        }

        #endregion


    }
}
