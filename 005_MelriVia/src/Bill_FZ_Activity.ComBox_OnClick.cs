/*
 * Handles a tap on one of the bill form's input fields and opens the matching picker for it. The
 * field's Tag selects a control descriptor, either from M_CtrlList when the Tag is zero or more,
 * or from D_CtrlList when it is negative. For a dropdown control in M_CtrlList with no cached
 * rows, the code builds a query, fills ComBoxDataTable, and when Store_Jurisdiction has entries it
 * filters those rows to the listed values. From that table it builds the ComBox_Items strings,
 * which then fill a searchable list dialog. Date and time controls get a DatePicker or TimePicker
 * dialog instead. The shared System_IsDialogState flag keeps a second picker from opening on a
 * repeat tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Database.Sqlite;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

using Mono.Data.Sqlite;

using FentaRix;

using XH_Bill;

using Java.Util;


namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        #region 下拉框点击事件
        /// <summary>
        /// Entry point wired to the click of each picker-style EditText. The sender must be an
        /// EditText whose Tag converts to a short. Every exception, including the ones the debug
        /// checks rethrow, ends in the outer catch, which reports it through MessgeError, so
        /// nothing propagates to the caller.
        /// </summary>
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            // Reset first so that, if reading the Tag fails below, SelectedItemIndex stays at -1
            // and does not keep the previous field's index.
            SelectedItemIndex = -1;
            try
            {
                // The ComboContext carries the activity and the chosen control descriptor into
                // whichever dialog handler is created below.
                ComboContext Combo = new ComboContext();
                Combo.Owner = this;
                EditText EditText1 = (EditText)sender;
                // Convert.ToInt16 handles a Tag stored as a string or a boxed number. A Tag
                // outside the short range throws and goes to the outer catch.
                int Tag = Convert.ToInt16(EditText1.Tag);
                SelectedItemIndex = Tag;
                // The looked-up service name is cast to InputMethodManager. The keyboard is hidden
                // before any dialog opens, so it does not cover the picker.
                InputMethodManager manager = (InputMethodManager)GetSystemService(StringTable.StringLookup.NG7y7jFGA9(4752));
                manager.HideSoftInputFromWindow(EditText1.WindowToken, 0);
                manager.Dispose();
                // Non-negative Tags index the M_CtrlList descriptors directly. Only this branch
                // loads dropdown data. Negative Tags are handled in the else branch further down.
                if (Tag >= 0)
                {
                    Combo._Ctrl = M_CtrlList[Tag];
                    // Read-only controls end the tap here, before any query runs or any dialog
                    // opens.
                    if (Combo._Ctrl.IsReadOnly) return;
                    // This string compare, uppercased on both sides, is the same test used later
                    // to open the dropdown list dialog. Only that control type loads data here.
                    if (Combo._Ctrl.CtrlType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(7598).ToUpper())
                    {
                        // The configuration checks run only in debug state. They throw on the
                        // first problem, and the catch shows the message and rethrows it wrapped.
                        if (Global_Variables.IsDebugState)
                        {
                            try
                            {
                                // Three fields of the control's configuration row. ElementName
                                // must hold two comma-separated column names: part [1] is the
                                // column shown in the list and used for filtering, and part [0] is
                                // also checked against the loaded table.
                                string ElementName = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5992)].ToString();
                                string ControlName = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(7514)].ToString();
                                string Column_Name = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(10764)].ToString();
                                // Except for four specific column types, the configuration field
                                // passed to Bill_Select_Before_Judge as the query source must not
                                // be blank.
                                if (Combo._Ctrl.ColumnType != StringTable.StringLookup.NG7y7jFGA9(9626) && (Combo._Ctrl.ColumnType != StringTable.StringLookup.NG7y7jFGA9(9744) && (Combo._Ctrl.ColumnType != StringTable.StringLookup.NG7y7jFGA9(9728) && (Combo._Ctrl.ColumnType != StringTable.StringLookup.NG7y7jFGA9(9736)))))
                                {
                                    if (string.IsNullOrWhiteSpace(Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5970)].ToString()))
                                    {
                                        Exception exObj = new Exception(StringTable.StringLookup.NG7y7jFGA9(10788)
                                                + String.Format("{0}", ControlName) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                                + StringTable.StringLookup.NG7y7jFGA9(10798) + String.Format("{0}", Column_Name) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                                + StringTable.StringLookup.NG7y7jFGA9(10812));
                                        throw exObj;
                                    }
                                }
                                if (string.IsNullOrWhiteSpace(ElementName))
                                {
                                    Exception exObj = new Exception(StringTable.StringLookup.NG7y7jFGA9(10788)
                                        + String.Format("{0}", ControlName) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                        + StringTable.StringLookup.NG7y7jFGA9(10798) + String.Format("{0}", Column_Name) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                        + StringTable.StringLookup.NG7y7jFGA9(10900));
                                    throw exObj;
                                }
                                // Exactly one comma is required. For example "A,B" splits into 2
                                // parts and passes, while "A" (1 part) or "A,B,C" (3 parts)
                                // throws.
                                if (ElementName.Split(new char[] { ',' }).Length != 2)
                                {
                                    Exception exObj = new Exception(StringTable.StringLookup.NG7y7jFGA9(10788)
                                        + String.Format("{0}", ControlName) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                        + StringTable.StringLookup.NG7y7jFGA9(10798) + String.Format("{0}", Column_Name) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                        + StringTable.StringLookup.NG7y7jFGA9(10926) + System.Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(10954)
                                        + System.Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(10986) + String.Format("{0}", ElementName) + StringTable.StringLookup.NG7y7jFGA9(4628));
                                    throw exObj;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error is shown right here, then rethrown as a wrapped
                                // exception. The outer catch receives it and reports it a second
                                // time.
                                Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, StringTable.StringLookup.NG7y7jFGA9(2400), BillName + StringTable.StringLookup.NG7y7jFGA9(12682), true);
                                Exception exObj = new Exception(ex.Message, ex);
                                throw exObj;
                            }
                        }
                        // Rows are cached on the descriptor. They are reloaded only when the table
                        // is null or empty, so later taps on the same control reuse the earlier
                        // query result.
                        Boolean _IsComboxDataTableIsNull = true;
                        if (Combo._Ctrl.ComBoxDataTable != null && Combo._Ctrl.ComBoxDataTable.Rows.Count > 0) _IsComboxDataTableIsNull = false;
                        if (_IsComboxDataTableIsNull)
                        {
                            // Only these four column types go through the Store_Jurisdiction
                            // filtering. Any other dropdown type loads its query result unfiltered
                            // in the else branch below.
                            if (Combo._Ctrl.ColumnType == StringTable.StringLookup.NG7y7jFGA9(6174) || Combo._Ctrl.ColumnType == StringTable.StringLookup.NG7y7jFGA9(9678) || Combo._Ctrl.ColumnType == StringTable.StringLookup.NG7y7jFGA9(7714) || Combo._Ctrl.ColumnType == StringTable.StringLookup.NG7y7jFGA9(9700))
                            {
                                // Bill_Select_Before_Judge gets the control lists and the current
                                // descriptor by ref, plus the configured query source field, and
                                // returns the SQL text to run.
                                string SqlText = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Combo._Ctrl, Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5970)].ToString(), false, SelectRow);
                                // An empty Store_Jurisdiction list means no restriction, so the
                                // full query result is kept.
                                if (Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    Combo._Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, SqlText, null, true, false);
                                    string getSaleOutTyprOrId = "";
                                    // Builds the list of allowed values. The first entry is
                                    // wrapped in the 3792 string on both sides. Each later entry
                                    // is prefixed with the 13164 string and closed with 3792. For
                                    // two entries the result is 3792+v0+3792+13164+v1+3792.
                                    for (int cccIndex = 0; cccIndex < Global_Variables.CommonVariable.Store_Jurisdiction.Count; cccIndex++)
                                    {
                                        if (cccIndex == 0)
                                        {
                                            getSaleOutTyprOrId = StringTable.StringLookup.NG7y7jFGA9(3792) + Global_Variables.CommonVariable.Store_Jurisdiction[cccIndex].ToString() + StringTable.StringLookup.NG7y7jFGA9(3792);
                                        }
                                        else
                                        {
                                            getSaleOutTyprOrId += StringTable.StringLookup.NG7y7jFGA9(13164) + Global_Variables.CommonVariable.Store_Jurisdiction[cccIndex].ToString() + StringTable.StringLookup.NG7y7jFGA9(3792);
                                        }
                                    }
                                    // The DataView RowFilter expression combines the display
                                    // column (part [1] of ElementName) with the joined value list,
                                    // enclosed by the looked-up opening and closing pieces.
                                    Combo._Ctrl.ComBoxDataTable.DefaultView.RowFilter = StringTable.StringLookup.NG7y7jFGA9(2514) + Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1].ToString() + StringTable.StringLookup.NG7y7jFGA9(12630) + getSaleOutTyprOrId + StringTable.StringLookup.NG7y7jFGA9(8616);
                                    // ToTable copies only the rows that pass the filter. The
                                    // Rows.Count checks and row indexing that follow therefore see
                                    // only the allowed rows, not the full query result.
                                    Combo._Ctrl.ComBoxDataTable = Combo._Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                }
                                else
                                {
                                    Combo._Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, SqlText, null, true, false);
                                }
                                // Both ElementName columns must exist in the loaded table. A
                                // missing one would otherwise fail later, when items are read by
                                // column name.
                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string ElementName = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5992)].ToString();
                                        string ControlName = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(7514)].ToString();
                                        string Column_Name = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(10764)].ToString();
                                        if (!(Combo._Ctrl.ComBoxDataTable.Columns.Contains(ElementName.Split(new char[] { ',' })[0])))
                                        {
                                            Exception exObj = new Exception(StringTable.StringLookup.NG7y7jFGA9(10788)
                                            + String.Format("{0}", ControlName) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(10798) + String.Format("{0}", Column_Name) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(11602) + String.Format("{0}", ElementName.Split(new char[] { ',' })[0]) + StringTable.StringLookup.NG7y7jFGA9(4628));
                                            throw exObj;
                                        }
                                        if (!(Combo._Ctrl.ComBoxDataTable.Columns.Contains(ElementName.Split(new char[] { ',' })[1])))
                                        {
                                            Exception exObj = new Exception(StringTable.StringLookup.NG7y7jFGA9(10788)
                                            + String.Format("{0}", ControlName) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(10798) + String.Format("{0}", Column_Name) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(11602) + String.Format("{0}", ElementName.Split(new char[] { ',' })[1]) + StringTable.StringLookup.NG7y7jFGA9(4628));
                                            throw exObj;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, StringTable.StringLookup.NG7y7jFGA9(2400), BillName + StringTable.StringLookup.NG7y7jFGA9(12682), true);
                                        Exception exObj = new Exception(ex.Message, ex);
                                        throw exObj;
                                    }
                                }
                                // The item array has one slot per row plus a final empty string,
                                // which gives a blank choice at the end. For example, 3 rows
                                // produce 4 items with index 3 set to "". An empty table gives the
                                // single-slot array holding "".
                                Combo._Ctrl.ComBox_Items = new string[1];
                                if (Combo._Ctrl.ComBoxDataTable.Rows.Count > 0) Combo._Ctrl.ComBox_Items = new string[Combo._Ctrl.ComBoxDataTable.Rows.Count + 1];
                                for (int i = 0; i < Combo._Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    Combo._Ctrl.ComBox_Items[i] = Combo._Ctrl.ComBoxDataTable.Rows[i][Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1].ToString()].ToString();
                                }
                                Combo._Ctrl.ComBox_Items[Combo._Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                            else
                            {
                                // Same load as above, without the Store_Jurisdiction filter, for
                                // all other dropdown column types.
                                string SqlText = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Combo._Ctrl, Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5970)].ToString(), false, SelectRow);
                                Combo._Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, SqlText, null, true, false);
                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string ElementName = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5992)].ToString();
                                        string ControlName = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(7514)].ToString();
                                        string Column_Name = Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(10764)].ToString();
                                        if (!(Combo._Ctrl.ComBoxDataTable.Columns.Contains(ElementName.Split(new char[] { ',' })[0])))
                                        {
                                            Exception exObj = new Exception(StringTable.StringLookup.NG7y7jFGA9(10788)
                                            + String.Format("{0}", ControlName) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(10798) + String.Format("{0}", Column_Name) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(11602) + String.Format("{0}", ElementName.Split(new char[] { ',' })[0]) + StringTable.StringLookup.NG7y7jFGA9(4628));
                                            throw exObj;
                                        }
                                        if (!(Combo._Ctrl.ComBoxDataTable.Columns.Contains(ElementName.Split(new char[] { ',' })[1])))
                                        {
                                            Exception exObj = new Exception(StringTable.StringLookup.NG7y7jFGA9(10788)
                                            + String.Format("{0}", ControlName) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(10798) + String.Format("{0}", Column_Name) + StringTable.StringLookup.NG7y7jFGA9(4628) + System.Environment.NewLine
                                            + StringTable.StringLookup.NG7y7jFGA9(11602) + String.Format("{0}", ElementName.Split(new char[] { ',' })[1]) + StringTable.StringLookup.NG7y7jFGA9(4628));
                                            throw exObj;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, StringTable.StringLookup.NG7y7jFGA9(2400), BillName + StringTable.StringLookup.NG7y7jFGA9(12682), true);
                                        Exception exObj = new Exception(ex.Message, ex);
                                        throw exObj;
                                    }
                                }
                                Combo._Ctrl.ComBox_Items = new string[1];
                                if (Combo._Ctrl.ComBoxDataTable.Rows.Count > 0) Combo._Ctrl.ComBox_Items = new string[Combo._Ctrl.ComBoxDataTable.Rows.Count + 1];
                                for (int i = 0; i < Combo._Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    Combo._Ctrl.ComBox_Items[i] = Combo._Ctrl.ComBoxDataTable.Rows[i][Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1].ToString()].ToString();
                                }
                                Combo._Ctrl.ComBox_Items[Combo._Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                        }
                        // An empty table, whether freshly loaded or cached, shows a message naming
                        // the control (trimmed, with one looked-up substring removed) and returns
                        // without opening a dialog.
                        if (Combo._Ctrl.ComBoxDataTable.Rows.Count == 0)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, StringTable.StringLookup.NG7y7jFGA9(13172) + Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(7514)].ToString().Trim().Replace(StringTable.StringLookup.NG7y7jFGA9(7656), "") + StringTable.StringLookup.NG7y7jFGA9(13182), "", "", true);
                            return;
                        }
                        else { if (Combo._Ctrl.ComBox_Items == null) { Combo._Ctrl.ComBox_Items = new string[1]; if (Combo._Ctrl.ComBoxDataTable.Rows.Count > 0) Combo._Ctrl.ComBox_Items = new string[Combo._Ctrl.ComBoxDataTable.Rows.Count + 1]; for (int i = 0; i < Combo._Ctrl.ComBoxDataTable.Rows.Count; i++) { Combo._Ctrl.ComBox_Items[i] = Combo._Ctrl.ComBoxDataTable.Rows[i][Combo._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1].ToString()].ToString(); } Combo._Ctrl.ComBox_Items[Combo._Ctrl.ComBoxDataTable.Rows.Count] = ""; } }
                    }
                }
                else
                {
                    // Negative Tags encode indexes into D_CtrlList as -(100 + index). For example,
                    // Tag -105 gives Math.Abs(-105) - 100 = 5. This path loads no data, so it
                    // relies on ComBox_Items already being set on that descriptor.
                    Tag = Math.Abs(Tag) - 100;
                    Combo._Ctrl = D_CtrlList[Tag];
                }
                // This repeats the read-only check for both branches, so detail-list controls are
                // also blocked here.
                if (Combo._Ctrl.IsReadOnly) return;
                if (Combo._Ctrl.CtrlType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(7598).ToUpper())
                {
                    //下拉框对话框
                    ComboDropdownDialog ComboDialog = new ComboDropdownDialog();
                    // The dialog object keeps the context, so its FilterItems and SelectItem
                    // handlers know which control to work on.
                    ComboDialog.ComboState = Combo;
                    // Shared guard across the dropdown, date and time dialogs. If it is already
                    // set, this tap only clears it and shows nothing. Otherwise it is set before
                    // the dialog is built. Nothing in this method clears it when a dialog closes.
                    if (Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        Global_Variables.CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    Global_Variables.CommonVariable.System_IsDialogState = true;
                    LinearLayout linearLayout4 = new LinearLayout(this);
                    // The Dialog_NameSelect layout provides the search text box, the button and
                    // the list. Passing false means the inflated view is not attached to
                    // linearLayout4; that layout is only a parent for layout parameters.
                    var view2 = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, linearLayout4, false);
                    var btnOk = view2.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);

                    ComboDialog.Dialog_Text = view2.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                    ComboDialog.Dialog_ListView = view2.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                    TextView SearchTel = view2.FindViewById<TextView>(Resource.Id.textView4);
                    ((View)SearchTel.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                    ((View)SearchTel.Parent).LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(40);

                    linearLayout4.SetBackgroundColor(Android.Graphics.Color.White);
                    btnOk.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    btnOk.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(120);
                    ComboDialog.Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    ComboDialog.Dialog_Text.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                    SearchTel.SetTextColor(Global_Variables.CommonVariable.LabTextColor);

                    // Each text size is converted with TextSize_PX_TO_DB, then the global
                    // System_TextSize offset is added, so all three widgets follow the user's
                    // text-size setting.
                    ComboDialog.Dialog_Text.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(ComboDialog.Dialog_Text.TextSize) + Global_Variables.CommonVariable.System_TextSize;
                    btnOk.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(btnOk.TextSize) + Global_Variables.CommonVariable.System_TextSize;
                    SearchTel.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(SearchTel.TextSize) + Global_Variables.CommonVariable.System_TextSize;
                    //视图
                    ComboDialog.ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    // The title is the looked-up prefix, then the control name trimmed with two
                    // looked-up substrings removed, then a looked-up suffix. The date and time
                    // dialogs below build their titles the same way.
                    ComboDialog.ShowList.SetTitle(StringTable.StringLookup.NG7y7jFGA9(10706) + ComboDialog.ComboState._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(7514)].ToString().Trim().Replace(StringTable.StringLookup.NG7y7jFGA9(7656), "").Replace(StringTable.StringLookup.NG7y7jFGA9(7662), "")
                                       + StringTable.StringLookup.NG7y7jFGA9(7668));
                    ComboDialog.ShowList.SetMessageView(view2);
                    // Button1 gets an empty handler, so pressing it runs no code from this method.
                    ComboDialog.ShowList.SetButton1(StringTable.StringLookup.NG7y7jFGA9(1010), new EventHandler((obj, args) =>
                    {
                        return;
                    }));
                    ComboDialog.ShowList.Show();
                    // These are applied after Show. The fixed size 12 replaces the scaled button
                    // text size set above, and the margins are set in raw pixel values.
                    btnOk.TextSize = 12f;
                    ((ViewGroup.MarginLayoutParams)btnOk.LayoutParameters).SetMargins(5, 5, 5, 8);
                    // The button runs the dialog object's FilterItems, which is wired to the
                    // search box and list captured above.
                    btnOk.Click += new EventHandler(ComboDialog.FilterItems);
                    //填充数据
                    try
                    {
                        // Items are copied in order, so the trailing "" entry becomes the last row
                        // of the list.
                        List<string> DataList = new List<string>();
                        for (int i = 0; i < ComboDialog.ComboState._Ctrl.ComBox_Items.Length; i++)
                        {
                            DataList.Add(ComboDialog.ComboState._Ctrl.ComBox_Items[i].ToString());
                        }
                        //填充ListView
                        List<ComBoxItemData> ItemDataList = new List<ComBoxItemData>();
                        for (int i = 0; i < DataList.Count; i++)
                        {
                            ComBoxItemData Data = new ComBoxItemData();
                            // Each row's display text and tag are the same string, so the
                            // selection handler gets back the text of the chosen item.
                            Data.ItemText = DataList[i].ToString();
                            Data.TagString = DataList[i].ToString();
                            ItemDataList.Add(Data);
                        }
                        // The adapter's default text size gets the same System_TextSize offset as
                        // the other widgets.
                        ComboxItemAdapter _ComboxItem_Adapter = new ComboxItemAdapter(this, ItemDataList);
                        _ComboxItem_Adapter.Text_Size = _ComboxItem_Adapter.Text_Size + Global_Variables.CommonVariable.System_TextSize;
                        ComboDialog.Dialog_ListView.Adapter = _ComboxItem_Adapter;
                    }
                    catch
                    {

                    }
                    // Picking a row calls SelectItem on the same dialog object, which holds the
                    // ComboContext for this control.
                    ComboDialog.Dialog_ListView.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(ComboDialog.SelectItem);
                }
                // A second, independent control-type check for date and time fields. It uses the
                // same descriptor that was picked by Tag above.
                if (Combo._Ctrl.CtrlType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(7618).ToUpper())
                {
                    //日期选择框
                    ClearTextHandler TextHandler = new ClearTextHandler();
                    TextHandler.ComboContext = Combo;
                    // CtrlName holds the descriptor's widget and is cast to EditText. This is
                    // where the chosen date or time is written.
                    TextHandler.EditText1 = (EditText)TextHandler.ComboContext._Ctrl.CtrlName;

                    DateTime NewDataTiem;
                    // Existing text is parsed with Convert.ToDateTime using the current culture,
                    // and text that cannot be parsed throws to the outer catch. An empty field
                    // starts the picker at Bill_StartDate.
                    if (TextHandler.EditText1.Text != "")
                    {
                        NewDataTiem = Convert.ToDateTime(TextHandler.EditText1.Text);
                    }
                    else
                    {
                        NewDataTiem = Global_Variables.CommonVariable.Bill_StartDate;
                    }
                    // The format field of the configuration row chooses the picker. A blank value
                    // or either of two looked-up values gives the date picker. A separate value,
                    // checked below, gives the time picker.
                    if (TextHandler.ComboContext._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5800)].ToString() == "" || TextHandler.ComboContext._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5800)].ToString().ToUpper() == StringTable.StringLookup.NG7y7jFGA9(13192).ToUpper() || TextHandler.ComboContext._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5800)].ToString().ToUpper() == StringTable.StringLookup.NG7y7jFGA9(5828).ToUpper())
                    {
                        DatePickerChangeHandler DateHandler = new DatePickerChangeHandler();
                        DateHandler.TextUpdater = TextHandler;
                        if (Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        Global_Variables.CommonVariable.System_IsDialogState = true;
                        DateHandler.NewDataPicker = new DatePicker(this);
                        DateHandler.NewDataPicker.DrawingCacheBackgroundColor = Android.Graphics.Color.Black;
                        // Hiding the calendar view leaves only the spinner-style date fields, and
                        // the picker starts at the date worked out above.
                        DateHandler.NewDataPicker.CalendarViewShown = false;
                        DateHandler.NewDataPicker.DateTime = NewDataTiem;
                        var NewDialogs = new User_Dialog(this, Resource.Style.MyDialog);
                        NewDialogs.SetTitle(StringTable.StringLookup.NG7y7jFGA9(13206) + DateHandler.TextUpdater.ComboContext._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(7514)].ToString().Trim().Replace(StringTable.StringLookup.NG7y7jFGA9(7656), "").Replace(StringTable.StringLookup.NG7y7jFGA9(7662), "")
                                           + StringTable.StringLookup.NG7y7jFGA9(7668));
                        NewDialogs.SetMessageView(DateHandler.NewDataPicker);
                        // Three buttons share TextHandler: Button1 calls ClearShowText, Button2
                        // calls UpdateDateText, and Button3 is wired to the date handler's
                        // OnDateChanged.
                        NewDialogs.SetButton1(StringTable.StringLookup.NG7y7jFGA9(13218), new EventHandler(DateHandler.TextUpdater.ClearShowText));
                        NewDialogs.SetButton2(StringTable.StringLookup.NG7y7jFGA9(13226), new EventHandler(DateHandler.TextUpdater.UpdateDateText));
                        NewDialogs.SetButton3(StringTable.StringLookup.NG7y7jFGA9(2678), new EventHandler(DateHandler.OnDateChanged));
                        NewDialogs.Show();
                    }
                    if (TextHandler.ComboContext._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(5800)].ToString().ToUpper() == StringTable.StringLookup.NG7y7jFGA9(5892).ToUpper())
                    {
                        //时间选择框
                        TimePickerChangeHandler TimeHandler = new TimePickerChangeHandler();
                        TimeHandler.TextUpdater = TextHandler;
                        // The time picker uses the same global dialog guard as the other two
                        // dialogs.
                        if (Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        Global_Variables.CommonVariable.System_IsDialogState = true;
                        DateTime NewTime;
                        // The start time comes from the field's text when present, otherwise from
                        // the current clock. Only the hour and minute are passed to the picker.
                        if (TimeHandler.TextUpdater.EditText1.Text != "")
                        {
                            NewTime = Convert.ToDateTime(TimeHandler.TextUpdater.EditText1.Text);
                        }
                        else
                        {
                            NewTime = DateTime.Now;
                        }
                        TimeHandler.NewTimePicker = new TimePicker(this);
                        // The picker uses 24-hour mode, and its CurrentHour and CurrentMinute take
                        // Java Integer objects, so the .NET ints are wrapped.
                        TimeHandler.NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
                        TimeHandler.NewTimePicker.CurrentHour = new Java.Lang.Integer(NewTime.Hour);
                        TimeHandler.NewTimePicker.CurrentMinute = new Java.Lang.Integer(NewTime.Minute);
                        //对话框
                        var NewDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        NewDialog.SetTitle(StringTable.StringLookup.NG7y7jFGA9(13206) + TimeHandler.TextUpdater.ComboContext._Ctrl.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(7514)].ToString().Trim().Replace(StringTable.StringLookup.NG7y7jFGA9(7656), "").Replace(StringTable.StringLookup.NG7y7jFGA9(7662), "")
                            + StringTable.StringLookup.NG7y7jFGA9(7668));
                        NewDialog.SetMessageView(TimeHandler.NewTimePicker);
                        NewDialog.SetButton1(StringTable.StringLookup.NG7y7jFGA9(1010), new EventHandler((obj, args) =>
                        {
                            return;
                        }));
                        // Button2 writes the picked time to the field through UpdateTimeText.
                        // Button3 calls OnTimeChanged, and Button1 has an empty handler.
                        NewDialog.SetButton2(StringTable.StringLookup.NG7y7jFGA9(13234), new EventHandler(TimeHandler.TextUpdater.UpdateTimeText));
                        NewDialog.SetButton3(StringTable.StringLookup.NG7y7jFGA9(2678), new EventHandler(TimeHandler.OnTimeChanged));
                        NewDialog.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Final report for every failure in this method. BillName ?? "" keeps a null bill
                // name from breaking the report.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", StringTable.StringLookup.NG7y7jFGA9(13242), BillName ?? "", true);
            }
        }
        #endregion
    }
}
