/*
 * Builds the detail (line-item) input area of a bill screen from configuration rows. It clears the
 * layout and the shared D_CtrlList, orders D_CtrlRows by their CtrlMin value, and for each row
 * looks up the matching column definitions in the StructColumns table for the current Bill_XMLID.
 * One matching definition becomes a single labelled editor. A Digit/Sign barcode definition is
 * instead bound to the existing EText_Barcode field. Two matching definitions become a
 * side-by-side pair. Every created CtrlMessage is added to D_CtrlList, which the delete handlers
 * later edit; when isChangeGoodsMessage is false a read-only red totals row is appended, and any
 * exception aborts the build and is reported through FunctionSet.MessgeError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Database.Sqlite;
using Android.Text;
using Android.Net;

using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Java.IO;
using Android.Locations;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 界面显示主从1单据明细布局
        /// </summary>
        protected virtual void Fill_Ctrl_D(ref LinearLayout New_D_Layout, bool isChangeGoodsMessage)
        {
            try
            {
                // Clearing both the views and D_CtrlList lets this method be called again to
                // rebuild the detail area without duplicating rows; the list must mirror exactly
                // what this pass creates.
                New_D_Layout.RemoveAllViews();

                D_CtrlList.Clear();
                // Label width in pixels: the configured label width plus four times the system
                // text size, converted by FunctionSet.GetAndroid_Width. It also sets the editors'
                // left padding (SetWidth + 5), so typed text starts to the right of the label.
                int SetWidth = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                int SetHight = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);
                // Each editor gets a negative tag, -ViewID, and ViewID is incremented per editor.
                // The first editor is tagged -100, the next -101, and so on; a Digit/Sign barcode
                // editor also consumes a number.
                int ViewID = 100;
                // Holds the CtrlRow values already rendered. A configuration row whose column was
                // consumed earlier, for example as half of a pair, is skipped instead of drawn
                // twice.
                List<string> NumColumn = new List<string>();

                #region -->控件行号排序<--

                // Parallel arrays of CtrlMin and CtrlRow values, filled in D_CtrlRows order, so
                // they can be sorted together below.
                int[] Ctrlmin = new int[D_CtrlRows.Length];
                int[] Ctrl_row = new int[D_CtrlRows.Length];
                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    Ctrlmin[i] = Convert.ToInt32(D_CtrlRows[i][StaticVar.CtrlMin]);
                    Ctrl_row[i] = Convert.ToInt32(D_CtrlRows[i][StaticVar.CtrlRow]);
                }
                // Bubble sort on CtrlMin that swaps Ctrl_row in step. For example, CtrlMin {3,1,2}
                // with rows {A,B,C} becomes {1,2,3} with {B,C,A}. It swaps only on strictly
                // greater, so rows with equal CtrlMin keep their original order.
                for (int nn = 0; nn < Ctrlmin.Length - 1; nn++)
                {
                    for (int mm = 0; mm < Ctrlmin.Length - 1 - nn; mm++)
                    {
                        if (Ctrlmin[mm] > Ctrlmin[mm + 1])
                        {
                            int k = Ctrlmin[mm];
                            Ctrlmin[mm] = Ctrlmin[mm + 1];
                            Ctrlmin[mm + 1] = k;

                            k = Ctrl_row[mm];
                            Ctrl_row[mm] = Ctrl_row[mm + 1];
                            Ctrl_row[mm + 1] = k;
                        }
                    }
                }
                // Walks the rows in CtrlMin order. For each sorted CtrlRow it finds the first
                // D_CtrlRows entry with that CtrlRow, so duplicated CtrlRow values always resolve
                // to the first entry.
                for (int i = 0; i < Ctrl_row.Length; i++)
                {

                    int InsertIndex = -1;
                    for (int j = 0; j < D_CtrlRows.Length; j++)
                    {
                        if (Convert.ToInt32(D_CtrlRows[j][StaticVar.CtrlRow]) == Ctrl_row[i])
                        {
                            InsertIndex = j;
                            break;
                        }
                    }
                    if (InsertIndex != -1)
                    {
                        #endregion

                        // The CtrlRow value of this configuration row, checked against NumColumn
                        // to avoid rendering it a second time.
                        string NumCtrlName = D_CtrlRows[InsertIndex][StaticVar.CtrlRow].ToString();
                        // A configuration row with a blank control type produces no control at
                        // all.
                        if (D_CtrlRows[InsertIndex][StaticVar.CtrlType].ToString().Trim() == "")
                        {
                            continue;
                        }

                        #region 隐藏数量、单价、含（税）单价、单价_P、数量_P、含（税）单价_P
                        if (NumColumn.Contains(NumCtrlName))
                        {
                            continue;
                        }
                        else
                        {
                            try
                            {
                                // Users with IsNotShowPrice have every row whose ShowText contains
                                // one of the price, money, tax, gift or material-cost markers
                                // flagged CanShow = false. Any exception here, such as a missing
                                // column, is swallowed and the row is left as it was.
                                if (User_Privilege.IsNotShowPrice)
                                {
                                    if (D_CtrlRows[InsertIndex][StaticVar.ShowText].ToString().Contains(StaticVar.NotShowUnitPrice) ||
                                        D_CtrlRows[InsertIndex][StaticVar.ShowText].ToString().Contains(StaticVar.NotShowTaxPrice) ||
                                        D_CtrlRows[InsertIndex][StaticVar.ShowText].ToString().Contains(StaticVar.NotShowMoney) ||
                                        D_CtrlRows[InsertIndex][StaticVar.ShowText].ToString().Contains(StaticVar.NotShowTaxMoney) ||
                                        D_CtrlRows[InsertIndex][StaticVar.ShowText].ToString().Contains(StaticVar.NotShowGift) ||
                                        D_CtrlRows[InsertIndex][StaticVar.ShowText].ToString().Contains(StaticVar.NotShowMaterialCost))
                                    {
                                        D_CtrlRows[InsertIndex][StaticVar.CanShow] = false;
                                    }
                                }
                            }
                            catch { }
                        }
                        #endregion

                        #region 遍历输入控制列，逐条添加控制层面的控件——普通输入类型控件
                        // The value taken here is CtrlMin, and it is matched against the CtrlRow
                        // column of StructColumns for this template. Definitions sharing that
                        // CtrlRow value are drawn on one line; one match gives a single editor,
                        // two give a pair, and zero or more than two give nothing.
                        string Ctrl_Row = D_CtrlRows[InsertIndex][StaticVar.CtrlMin].ToString();
                        DataRow[] Rows = CommonVariable.DataSet_XML_Message.Tables[StaticVar.StructColumns].Select("" + StaticVar.CtrlRow + "='" + Ctrl_Row + "' and " + StaticVar.TemplateXMLID + "=" + Bill_XMLID + "");
                        if (Rows.Length == 1)
                        {
                            // Marks this column as rendered so a later configuration row with the
                            // same CtrlRow is skipped.
                            NumColumn.Add(Rows[0][StaticVar.CtrlRow].ToString());
                            NewControl nControl = new NewControl();
                            nControl.NewCtrl = new CtrlMessage();
                            #region 检查类型赋值

                            // Serial-number column types are forced to the text control type. This
                            // writes into the shared DataSet row, so the change persists for later
                            // rebuilds.
                            if (Rows[0][StaticVar.ColumnType].ToString() == StaticVar.Str_Snumber || Rows[0][StaticVar.ColumnType].ToString() == StaticVar.Str_SnumberD)
                            {
                                Rows[0][StaticVar.CtrlType] = StaticVar.StrText;
                            }

                            // A U_BarCode type (compared case-insensitively) becomes a plain text
                            // control with Is_U_Button set. Every other value is copied as-is.
                            if (Rows[0][StaticVar.CtrlType].ToString().ToUpper() == StaticVar.U_BarCode.ToUpper())
                            {
                                nControl.NewCtrl.CtrlType = StaticVar.StrText;
                                nControl.NewCtrl.Is_U_Button = true;
                            }
                            else
                            {
                                nControl.NewCtrl.CtrlType = Rows[0][StaticVar.CtrlType].ToString();
                            }
                            #endregion

                            nControl.NewCtrl.Ctrl_DataRow = Rows[0];
                            nControl.NewCtrl.DataType = Rows[0][StaticVar.DataType].ToString();//数据类型 如Int32、Double等
                            nControl.NewCtrl.ColumnType = Rows[0][StaticVar.ColumnType].ToString();//单据方法ID
                            nControl.NewCtrl.ShowText = "";
                            nControl.NewCtrl.ReturnID = "";
                            // Obj5 = DefaultObjValue marks a single-line control; the two halves
                            // of a pair get NotObjValue and NotObjValue2 instead.
                            nControl.NewCtrl.Obj5 = StaticVar.DefaultObjValue;

                            // A BarCode definition whose column type is Digit or Sign gets no new
                            // view. It reuses the EText_Barcode field, and the loop then moves on.
                            // A BarCode definition with any other column type falls through and is
                            // built as an ordinary editor.
                            if (Rows[0][StaticVar.CtrlType].ToString().ToUpper() == StaticVar.BarCode.ToUpper())
                            {
                                if (nControl.NewCtrl.ColumnType == StaticVar.Str_Digit || nControl.NewCtrl.ColumnType == StaticVar.Str_Sign)
                                {
                                    EText_Barcode.Tag = -ViewID;
                                    nControl.NewCtrl.CtrlName = EText_Barcode;
                                    EText_Barcode.SetSingleLine(true);
                                    // A new key listener is attached on each rebuild.
                                    // SetOnKeyListener replaces the previous one, so key-up events
                                    // reach BarCode_KeyUpEvent once.
                                    EditTextKeyListener TextKey = new EditTextKeyListener();
                                    TextKey.KeyUpEvent += new KeyEventHander(BarCode_KeyUpEvent);
                                    EText_Barcode.SetOnKeyListener(TextKey);
                                    EText_Barcode.SetTextColor(Android.Graphics.Color.Blue);
                                    // Ctrl_D_BarCode keeps a direct reference to the barcode
                                    // control in addition to its entry in D_CtrlList.
                                    Ctrl_D_BarCode = nControl.NewCtrl;
                                    D_CtrlList.Add(nControl.NewCtrl);
                                    ViewID++;
                                    try
                                    {
                                        // Multi-input mode is read from the login settings under
                                        // BillName + IsCanMul; only the stored value "1" enables
                                        // it.
                                        _isCanMul = FunctionSet.ReadLoginSetValue(this, BillName + StaticVar.IsCanMul, "").ToString() == "1" ? true : false;
                                        // The hint text is split on '/': the part before is the
                                        // single-scan hint and the part after is the multi-input
                                        // hint. For example, "Scan/Scan many" gives "Scan" and
                                        // "Scan many". Without the separator, the whole text is
                                        // the single hint and MultiInputHint is the multi hint. An
                                        // empty value leaves both hint fields as they were.
                                        string dh = nControl.NewCtrl.Ctrl_DataRow[StaticVar.CtrlDMaxHint].ToString();
                                        if (dh != "")
                                        {
                                            if (dh.Contains(StaticVar.Slash))
                                            {
                                                _CtrlDMinHint = dh.Split('/')[0] + "";//Hint
                                                _CtrlDMaxHint = dh.Split('/')[1] + "";//MultiHint
                                            }
                                            else
                                            {
                                                _CtrlDMinHint = dh;
                                                _CtrlDMaxHint = StaticVar.MultiInputHint;
                                            }
                                        }
                                        // The barcode hint and the multi-input hint label are
                                        // changed only in multi-input mode; otherwise
                                        // EText_Barcode keeps its existing hint.
                                        if (_isCanMul)
                                        {
                                            EText_Barcode.Hint = CtrlHintText + _CtrlDMaxHint;
                                            tvMultiInputHint.Text = _CtrlDMaxHint + StaticVar.HintWarn_AutoSubmit;
                                        }
                                        // Both the normal path and the catch continue, so a
                                        // Digit/Sign barcode definition never also gets a row from
                                        // the generic code below.
                                        continue;
                                    }
                                    catch { continue; }
                                }
                            }

                            //新增明细控件
                            #region 新增明细控件
                            NewControl NewC = nControl;
                            // The control is registered before its view is built. Definitions
                            // hidden by CanShow are still added to D_CtrlList even though their
                            // view is never placed in the layout.
                            D_CtrlList.Add(NewC.NewCtrl);
                            View NewControl_View = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                            TableRow tableRow1 = (TableRow)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                            TextView Text = (TextView)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Text);
                            EditText N_Edit = (EditText)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                            Button Btn_Del = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Del);
                            Button Button_Enter = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                            Button BtnSelect = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                            // The enter, select and delete buttons start hidden. Set_D_Ctrl_Edit
                            // receives the enter and select buttons and configures them for the
                            // column.
                            Button_Enter.Visibility = ViewStates.Gone;
                            BtnSelect.Visibility = ViewStates.Gone;
                            Btn_Del.Visibility = ViewStates.Gone;
                            N_Edit.SetHintTextColor(HintTextColor);
                            N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            // Left padding makes room for the label, which is SetWidth wide, plus
                            // 5; the right padding is 43. Single editors may wrap (multi-line),
                            // unlike the two halves of a pair.
                            N_Edit.SetPadding(SetWidth + 5, 0, 43, 0);
                            N_Edit.SetSingleLine(false);
                            N_Edit.SetMinHeight(SetHight);
                            Text.LayoutParameters.Width = SetWidth;
                            Text.Text = Rows[0][StaticVar.ShowText].ToString();
                            Text.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            Button_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            BtnSelect.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            // When CanShow is false the view is created and wired but never added,
                            // so it stays off screen while its CtrlMessage remains in D_CtrlList.
                            if (Convert.ToBoolean(Rows[0][StaticVar.CanShow]))
                            {
                                New_D_Layout.AddView(NewControl_View);
                            }
                            // The editor and its buttons share the same negative tag, which ties a
                            // button back to its editor.
                            N_Edit.Tag = -ViewID;
                            Button_Enter.Tag = -ViewID;
                            BtnSelect.Tag = -ViewID;
                            NewC.NewCtrl.CtrlName = N_Edit;
                            NewC.NewCtrl.Ctrl_Button_Del = Btn_Del;
                            NewC.NewCtrl.Ctrl_Button = BtnSelect;
                            NewC.NewCtrl.Ctrl_Button_Enter = Button_Enter;
                            // Called only after the CtrlMessage has its editor and buttons
                            // assigned. The message is passed by ref so the callee works on NewC's
                            // own field.
                            Set_D_Ctrl_Edit(Rows[0], N_Edit, Text, Button_Enter, BtnSelect, ref NewC.NewCtrl);
                            ViewID++;
                            N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);
                            // Removes the first D_CtrlList entry whose CtrlName is this exact
                            // editor instance. The break right after Remove ends the enumeration.
                            // The view itself stays in the layout.
                            Btn_Del.Click += delegate
                            {
                                foreach (CtrlMessage CM in D_CtrlList)
                                {
                                    if (CM.CtrlName == N_Edit)
                                    {
                                        D_CtrlList.Remove(CM);
                                        break;
                                    }
                                }
                            };
                            #endregion
                        }
                        #endregion
                        #region 同一行 流水号_Dx和 流水号
                        else if (Rows.Length == 2)
                        {
                            // Two definitions share one line, per the region title the serial
                            // number and its Dx variant. Both CtrlRow values are recorded in
                            // NumColumn.
                            NewControl nControl_One = new NewControl();
                            NewControl nControl_Two = new NewControl();
                            NumColumn.Add(Rows[0][StaticVar.CtrlRow].ToString());
                            NumColumn.Add(Rows[1][StaticVar.CtrlRow].ToString());
                            View NewControl_View = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Double_Layout, null);
                            TableLayout tableLayout_First = (TableLayout)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout1);
                            TableLayout tableLayout_Second = (TableLayout)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout2);
                            TableRow tableRow_First = (TableRow)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow1);
                            TableRow tableRow_Second = (TableRow)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow2);
                            TextView Text_First = (TextView)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Text1);
                            TextView Text_Second = (TextView)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Text2);
                            EditText N_Edit_First = (EditText)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit1);
                            EditText N_Edit_Second = (EditText)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit2);
                            Button Btn_Del_First = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Del1);
                            Button Btn_Del_Second = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Del2);
                            Button BtnSelect_First = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select1);
                            Button BtnSelect_Second = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select2);
                            Btn_Del_First.Visibility = ViewStates.Gone;
                            Btn_Del_Second.Visibility = ViewStates.Gone;
                            BtnSelect_First.Visibility = ViewStates.Gone;
                            BtnSelect_Second.Visibility = ViewStates.Gone;
                            N_Edit_First.SetHintTextColor(HintTextColor);
                            N_Edit_Second.SetHintTextColor(HintTextColor);
                            N_Edit_First.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            N_Edit_Second.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            N_Edit_First.SetPadding(SetWidth + 5, 0, 43, 0);
                            // The second label is 40 pixels narrower than the first, and its
                            // padding shrinks to match. With SetWidth 200, the first label is 200
                            // wide with padding 205, and the second is 160 wide with padding 165.
                            N_Edit_Second.SetPadding(SetWidth - 40 + 5, 0, 43, 0);
                            N_Edit_First.SetSingleLine(true);
                            N_Edit_Second.SetSingleLine(true);
                            N_Edit_First.SetMinHeight(SetHight);
                            N_Edit_Second.SetMinHeight(SetHight);
                            Text_First.LayoutParameters.Width = SetWidth;
                            Text_Second.LayoutParameters.Width = SetWidth - 40;
                            Text_First.Text = Rows[0][StaticVar.ShowText].ToString();
                            Text_Second.Text = Rows[1][StaticVar.ShowText].ToString();
                            Text_First.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            Text_Second.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            BtnSelect_First.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            BtnSelect_Second.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                            // Visibility cases. Both shown: the line is added and "(" plus the
                            // same-line warning are stripped from the second label. Only the
                            // first: it takes the full width and the second half is gone. Only the
                            // second: it takes the full width with the full SetWidth label and
                            // padding. Neither: the view is not added, but both controls are still
                            // registered.
                            if (Convert.ToBoolean(Rows[0][StaticVar.CanShow]) || Convert.ToBoolean(Rows[1][StaticVar.CanShow]))
                            {
                                if (Convert.ToBoolean(Rows[0][StaticVar.CanShow]) && Convert.ToBoolean(Rows[1][StaticVar.CanShow]))
                                {
                                    New_D_Layout.AddView(NewControl_View);
                                    Text_Second.Text = Text_Second.Text.Trim().Replace("(", "").Replace(StaticVar.HintWarn_SameLine, "");
                                }
                                else if (Convert.ToBoolean(Rows[0][StaticVar.CanShow]))
                                {
                                    New_D_Layout.AddView(NewControl_View);
                                    tableLayout_First.LayoutParameters.Width = LinearLayout.LayoutParams.MatchParent;
                                    tableLayout_Second.Visibility = ViewStates.Gone;
                                }
                                else if (Convert.ToBoolean(Rows[1][StaticVar.CanShow]))
                                {
                                    New_D_Layout.AddView(NewControl_View);
                                    tableLayout_Second.LayoutParameters.Width = LinearLayout.LayoutParams.MatchParent;
                                    tableLayout_First.Visibility = ViewStates.Gone;
                                    N_Edit_Second.SetPadding(SetWidth + 5, 0, 43, 0);
                                    Text_Second.LayoutParameters.Width = SetWidth;
                                }
                            }
                            // Halves get consecutive tags. With ViewID 105, the first half's
                            // editor and select button are tagged -105 and the second half's are
                            // tagged -106.
                            N_Edit_First.Tag = -ViewID;
                            BtnSelect_First.Tag = -ViewID;
                            ViewID++;
                            N_Edit_Second.Tag = -ViewID;
                            BtnSelect_Second.Tag = -ViewID;
                            ViewID++;

                            #region nControl_One


                            nControl_One.NewCtrl = new CtrlMessage();
                            #region 检查类型赋值

                            if (Rows[0][StaticVar.ColumnType].ToString() == StaticVar.Str_Snumber || Rows[0][StaticVar.ColumnType].ToString() == StaticVar.Str_SnumberD)
                            {
                                Rows[0][StaticVar.CtrlType] = StaticVar.StrText;
                            }

                            if (Rows[0][StaticVar.CtrlType].ToString().ToUpper() == StaticVar.U_BarCode.ToUpper())
                            {
                                nControl_One.NewCtrl.CtrlType = StaticVar.StrText;
                                nControl_One.NewCtrl.Is_U_Button = true;
                            }
                            else
                            {
                                nControl_One.NewCtrl.CtrlType = Rows[0][StaticVar.CtrlType].ToString();
                            }
                            #endregion

                            nControl_One.NewCtrl.Ctrl_DataRow = Rows[0];
                            nControl_One.NewCtrl.DataType = Rows[0][StaticVar.DataType].ToString();//数据类型 如Int32、Double等
                            nControl_One.NewCtrl.ColumnType = Rows[0][StaticVar.ColumnType].ToString();//单据方法ID
                            nControl_One.NewCtrl.ShowText = "";
                            nControl_One.NewCtrl.ReturnID = "";
                            nControl_One.NewCtrl.CtrlName = N_Edit_First;
                            D_CtrlList.Add(nControl_One.NewCtrl);
                            nControl_One.NewCtrl.Ctrl_Button_Del = Btn_Del_First;
                            nControl_One.NewCtrl.Ctrl_Button = BtnSelect_First;
                            // Null is passed for the enter button because the double layout has
                            // none; only the select button is handed over.
                            Set_D_Ctrl_Edit(Rows[0], N_Edit_First, Text_First, null, BtnSelect_First, ref nControl_One.NewCtrl);
                            #endregion

                            #region nControl_Two…


                            nControl_Two.NewCtrl = new CtrlMessage();
                            #region 检查类型赋值

                            if (Rows[1][StaticVar.ColumnType].ToString() == StaticVar.Str_Snumber || Rows[1][StaticVar.ColumnType].ToString() == StaticVar.Str_SnumberD)
                            {
                                Rows[1][StaticVar.CtrlType] = StaticVar.StrText;
                            }

                            if (Rows[1][StaticVar.CtrlType].ToString().ToUpper() == StaticVar.U_BarCode.ToUpper())
                            {
                                nControl_Two.NewCtrl.CtrlType = StaticVar.StrText;
                                nControl_Two.NewCtrl.Is_U_Button = true;
                            }
                            else
                            {
                                nControl_Two.NewCtrl.CtrlType = Rows[1][StaticVar.CtrlType].ToString();
                            }
                            #endregion

                            nControl_Two.NewCtrl.Ctrl_DataRow = Rows[1];
                            nControl_Two.NewCtrl.DataType = Rows[1][StaticVar.DataType].ToString();//数据类型 如Int32、Double等
                            nControl_Two.NewCtrl.ColumnType = Rows[1][StaticVar.ColumnType].ToString();//单据方法ID
                            nControl_Two.NewCtrl.ShowText = "";
                            nControl_Two.NewCtrl.ReturnID = "";
                            nControl_Two.NewCtrl.CtrlName = N_Edit_Second;
                            D_CtrlList.Add(nControl_Two.NewCtrl);
                            nControl_Two.NewCtrl.Ctrl_Button_Del = Btn_Del_Second;
                            nControl_Two.NewCtrl.Ctrl_Button = BtnSelect_Second;
                            Set_D_Ctrl_Edit(Rows[1], N_Edit_Second, Text_Second, null, BtnSelect_Second, ref nControl_Two.NewCtrl);
                            #endregion

                            N_Edit_First.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);
                            N_Edit_Second.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);
                            // Obj5 identifies which half of the pair each control is.
                            nControl_One.NewCtrl.Obj5 = StaticVar.NotObjValue;
                            nControl_Two.NewCtrl.Obj5 = StaticVar.NotObjValue2;
                            // If either half is hidden, both store DefaultObjValue in Obj4.
                            // Otherwise both store the first table layout's configured
                            // layout-parameter width, not a measured size. When neither half is
                            // shown, both tables stay visible, so this else branch is taken.
                            if (tableLayout_First.Visibility == ViewStates.Gone || tableLayout_Second.Visibility == ViewStates.Gone)
                            {
                                nControl_One.NewCtrl.Obj4 = StaticVar.DefaultObjValue;
                                nControl_Two.NewCtrl.Obj4 = StaticVar.DefaultObjValue;
                            }
                            else
                            {
                                nControl_One.NewCtrl.Obj4 = tableLayout_First.LayoutParameters.Width;
                                nControl_Two.NewCtrl.Obj4 = tableLayout_First.LayoutParameters.Width;
                            }

                            // Deleting the first half also removes the second half's entry when
                            // the second label reads Sn_Dx, bare or wrapped in parentheses.
                            // Otherwise only the first entry is removed.
                            Btn_Del_First.Click += delegate
                            {
                                foreach (CtrlMessage CM in D_CtrlList)
                                {
                                    if (CM.CtrlName == N_Edit_First)
                                    {
                                        D_CtrlList.Remove(CM);
                                        break;
                                    }
                                }

                                if (Text_Second.Text == StaticVar.Sn_Dx || Text_Second.Text == "(" + StaticVar.Sn_Dx + ")")
                                {
                                    D_CtrlList.Remove(nControl_Two.NewCtrl);
                                }
                            };

                            // Deleting the second half also removes the first half's entry unless
                            // the second label, with parentheses removed, equals Sn_Dx. For
                            // example, a label "(Sn_Dx)" removes only the second entry.
                            Btn_Del_Second.Click += delegate
                            {
                                foreach (CtrlMessage CM in D_CtrlList)
                                {
                                    if (CM.CtrlName == N_Edit_Second)
                                    {
                                        D_CtrlList.Remove(CM);
                                        break;
                                    }
                                }
                                if (Text_Second.Text != StaticVar.Sn_Dx && Text_Second.Text.Replace("(", "").Replace(")", "") != StaticVar.Sn_Dx)
                                {
                                    D_CtrlList.Remove(nControl_One.NewCtrl);
                                }
                            };
                        }
                        #endregion
                    }
                }

                #region 数量统计
                // The totals row is built only when isChangeGoodsMessage is false. It is never
                // added to D_CtrlList, so the delete handlers and anything iterating that list do
                // not see it.
                if (!isChangeGoodsMessage)
                {
                    View NewControl_View = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                    TableRow tableRow1 = (TableRow)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView Text = (TextView)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Text);
                    EditText N_Edit = (EditText)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                    Button Btn_Del = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Del);
                    Button Button_Enter = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                    Button BtnSelect = (Button)NewControl_View.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                    Btn_Del.Visibility = ViewStates.Gone;
                    N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_Edit.SetPadding(SetWidth + 5, 0, 43, 0);
                    N_Edit.SetSingleLine(false);
                    // InputTypes.Null blocks keyboard entry, so the field only displays the total
                    // that other code writes into it.
                    N_Edit.InputType = InputTypes.Null;
                    N_Edit.SetMinHeight(SetHight);
                    Text.LayoutParameters.Width = SetWidth;
                    Text.Text = StaticVar.VoucherTotalStr;
                    Text.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    Button_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    BtnSelect.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    Text.SetTextColor(Android.Graphics.Color.Red);
                    N_Edit.SetTextColor(Android.Graphics.Color.Red);
                    New_D_Layout.AddView(NewControl_View);

                    // These fields are overwritten on every rebuild. Code that updates the total
                    // or handles the buttons always reaches the newest row.
                    N_Edit_Number = N_Edit;
                    btn_Number = Button_Enter;
                    Btn_Number_Select = BtnSelect;

                    // The enter button becomes a visible toggle labelled Open, and the select
                    // button starts at Zero. Both are wired to their handlers on the new button
                    // instances.
                    btn_Number.Text = StaticVar.Open;
                    btn_Number.Visibility = ViewStates.Visible;
                    Btn_Number_Select.Visibility = ViewStates.Visible;
                    Btn_Number_Select.Text = StaticVar.Zero;
                    btn_Number.Click += new EventHandler(btn_Number_Click);
                    Btn_Number_Select.Click += new EventHandler(Btn_Number_Select_Click);
                    N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception stops the build wherever it occurred, so the layout and D_CtrlList
                // may be only partly filled. The error is passed to FunctionSet.MessgeError with
                // the bill name, or an empty string when BillName is null.
                FunctionSet.MessgeError(this, ex, "", StaticVar.Dis_DetailedMessageInLayout, BillName ?? "", true);
            }
        }


    }
}
