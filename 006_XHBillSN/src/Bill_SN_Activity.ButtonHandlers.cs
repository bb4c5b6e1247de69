/*
 * Fills and displays the header values of a new bill, and holds the click handlers of the
 * Bill_SN_Activity screen. BillHandlers works in two steps. ResolveControlValues generates a bill
 * number and picks an ID and text for the supplier, client, employee and stock pickers. Each
 * candidate is checked against the picker's select view. RefreshControlDisplay then copies those
 * values into the EditText widgets, stamps the date and creator, and pushes each non-blank picker
 * into M_CtrlList. It then runs the after-new hook and records AutoBillNumber. Because the refresh
 * only reads ShowText and ReturnID, it shows resolved values only when it runs after the resolve
 * step. ButtonHandlers keeps one shared instance and static delegate slots; two of its handlers
 * reset the SQL Server connection and raise the auto-bill stop flag.
 */
using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using XH_Bill;

using FentaRix;

using static FentaRix.Global_Variables.FunctionSet;
using static FentaRix.Global_Variables.CommonVariable;

using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 自定义事件

        private sealed partial class BillHandlers
        {
            /// <summary>
            /// Doubles every apostrophe so the value can sit inside a single-quoted literal in the
            /// query text, for example ab'c becomes ab''c. A null input comes back as null rather
            /// than an empty string.
            /// </summary>
            private static string SqlText(string value)
            {
                return value == null ? null : value.Replace("'", "''");
            }

            /// <summary>
            /// Handles each header control that exists, in a fixed order: number, supplier, client,
            /// employee, stock. Each picker follows the same chain: current value, configured
            /// default, query check, then keep or clear. A control that is null is skipped
            /// entirely.
            /// </summary>
            internal void ResolveControlValues(object e, EventArgs i)
            {
                if (Owner.Ctrl_Bill_Number != null)
                {
                    // Always replaces the number text with a newly generated order number, built
                    // from the bill name, type, number column and the two table names. Any earlier
                    // text is discarded.
                    Owner.Ctrl_Bill_Number.ShowText = User_ChangeClass.NewOrderNo(
                        _task.context, Owner.BillName, Owner.Bill_TypeID, Owner.M_BillNo_ColumnName,
                        Owner.M_TableName, Owner.M_TableName_CE);
                }
                if (Owner.Ctrl_Bill_Supplier != null)
                {
                    // Works on local copies, so the control is written only once the query below
                    // has answered.
                    string tempID = Owner.Ctrl_Bill_Supplier.ReturnID;
                    string tempStr = Owner.Ctrl_Bill_Supplier.ShowText;
                    // An ID equal to stored string 6122, compared without case, counts as no
                    // selection and falls through to the default.
                    if (tempID.ToUpper() == ResourceStrings.ReadStoredString(6122).ToUpper())
                    {
                        tempID = "";
                    }
                    // The fallback takes both the ID and the display text from the same setting
                    // key. The text is replaced only when the ID was blank, so typed text without
                    // an ID is dropped along with it.
                    if (string.IsNullOrWhiteSpace(tempID))
                    {
                        tempID = Get_DefValue_ID("DefSupplierID");
                        tempStr = Get_DefValue("DefSupplierID");
                    }
                    // If no ID was found even after the default, the control is left exactly as it
                    // was.
                    if (!string.IsNullOrWhiteSpace(tempID))
                    {
                        string ColName = Owner.Ctrl_Bill_Supplier.Ctrl_DataRow["ColName"].ToString();
                        // SelectViewName holds two comma-separated parts. The part before the
                        // first comma is the view and the next part is the column. For example,
                        // "V_A,ColB" gives view V_A and column ColB. The value must therefore
                        // contain at least one comma.
                        string SelectViewName = Owner.Ctrl_Bill_Supplier.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[0].ToString();
                        string SelectViewCol = Owner.Ctrl_Bill_Supplier.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[1].ToString();
                        // The hook receives the control lists and the picker by ref, so it may
                        // replace them. Its return value becomes the column part of the query. It
                        // has to run before the query text is assembled.
                        ColName = User_ChangeClass.Bill_Select_Before_Judge(_task.context,
                            Owner.BillName, Owner.Bill_TypeID,
                            ref Owner.M_CtrlList, ref Owner.D_CtrlList, ref Owner.Ctrl_Bill_Supplier,
                            ColName, false, Owner.SelectRow);

                        // Assembles the lookup query from stored fragments, placing the column
                        // expression, view name, ID and select column between them. The ID and
                        // display text are both escaped by SqlText before insertion.
                        ColName = ResourceStrings.ReadStoredString(6192) + ColName + ResourceStrings.ReadStoredString(6226) + SelectViewName +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempID) + ResourceStrings.ReadStoredString(6264) + SelectViewCol +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempStr) + ResourceStrings.ReadStoredString(36);

                        // A null table leaves the control untouched, keeping its original values
                        // rather than the default that was tried.
                        DataTable tempdt = ExecuteFill(_task.context, ColName);
                        if (tempdt != null)
                        {
                            // With one or more rows, the first row becomes the selection and the
                            // candidate ID and text are committed. With zero rows, the control is
                            // cleared to empty strings and a null row, so an ID the view no longer
                            // returns is not kept.
                            if (tempdt.Rows.Count > 0)
                            {
                                Owner.Ctrl_Bill_Supplier.ReturnID = tempID;
                                Owner.Ctrl_Bill_Supplier.ShowText = tempStr;
                                Owner.Ctrl_Bill_Supplier.Ctrl_SelectDataRow = tempdt.Rows[0];
                            }
                            else
                            {
                                tempID = "";
                                tempStr = "";
                                Owner.Ctrl_Bill_Supplier.ShowText = tempStr;
                                Owner.Ctrl_Bill_Supplier.ReturnID = tempID;
                                Owner.Ctrl_Bill_Supplier.Ctrl_SelectDataRow = null;
                            }
                        }
                    }
                }
                // The client picker runs the same chain as the supplier, using the DefClientID
                // setting for its default.
                if (Owner.Ctrl_Bill_Client != null)
                {
                    string tempID = Owner.Ctrl_Bill_Client.ReturnID;
                    string tempStr = Owner.Ctrl_Bill_Client.ShowText;
                    if (tempID.ToUpper() == ResourceStrings.ReadStoredString(6122).ToUpper())
                    {
                        tempID = "";
                    }
                    if (string.IsNullOrWhiteSpace(tempID))
                    {
                        tempID = Get_DefValue_ID("DefClientID");
                        tempStr = Get_DefValue("DefClientID");
                    }
                    if (!string.IsNullOrWhiteSpace(tempID))
                    {
                        string ColName = Owner.Ctrl_Bill_Client.Ctrl_DataRow["ColName"].ToString();
                        string SelectViewName = Owner.Ctrl_Bill_Client.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[0].ToString();
                        string SelectViewCol = Owner.Ctrl_Bill_Client.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[1].ToString();
                        ColName = User_ChangeClass.Bill_Select_Before_Judge(_task.context,
                            Owner.BillName, Owner.Bill_TypeID,
                            ref Owner.M_CtrlList, ref Owner.D_CtrlList, ref Owner.Ctrl_Bill_Client,
                            ColName, false, Owner.SelectRow);

                        ColName = ResourceStrings.ReadStoredString(6192) + ColName + ResourceStrings.ReadStoredString(6226) + SelectViewName +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempID) + ResourceStrings.ReadStoredString(6264) + SelectViewCol +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempStr) + ResourceStrings.ReadStoredString(36);

                        DataTable tempdt = ExecuteFill(_task.context, ColName);
                        if (tempdt != null)
                        {
                            if (tempdt.Rows.Count > 0)
                            {
                                Owner.Ctrl_Bill_Client.ReturnID = tempID;
                                Owner.Ctrl_Bill_Client.ShowText = tempStr;
                                Owner.Ctrl_Bill_Client.Ctrl_SelectDataRow = tempdt.Rows[0];
                            }
                            else
                            {
                                tempID = "";
                                tempStr = "";
                                Owner.Ctrl_Bill_Client.ReturnID = tempID;
                                Owner.Ctrl_Bill_Client.ShowText = tempStr;
                                Owner.Ctrl_Bill_Client.Ctrl_SelectDataRow = null;
                            }
                        }
                    }
                }
                // The employee picker uses the same chain but with one extra step. If both the
                // current value and DefEmpID are blank, it falls back to OpenID and OpenName.
                if (Owner.Ctrl_Bill_Emp != null)
                {
                    string tempID = Owner.Ctrl_Bill_Emp.ReturnID;
                    string tempStr = Owner.Ctrl_Bill_Emp.ShowText;
                    if (tempID.ToUpper() == ResourceStrings.ReadStoredString(6122).ToUpper())
                    {
                        tempID = "";
                    }
                    if (string.IsNullOrWhiteSpace(tempID))
                    {
                        tempID = Get_DefValue_ID("DefEmpID");
                        tempStr = Get_DefValue("DefEmpID");
                    }
                    // Runs only when the configured default is also blank. The order is therefore
                    // current value, then setting, then OpenID.
                    if (string.IsNullOrWhiteSpace(tempID))
                    {
                        tempID = OpenID;
                        tempStr = OpenName;
                    }
                    if (!string.IsNullOrWhiteSpace(tempID))
                    {
                        string ColName = Owner.Ctrl_Bill_Emp.Ctrl_DataRow["ColName"].ToString();
                        string SelectViewName = Owner.Ctrl_Bill_Emp.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[0].ToString();
                        string SelectViewCol = Owner.Ctrl_Bill_Emp.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[1].ToString();
                        ColName = User_ChangeClass.Bill_Select_Before_Judge(_task.context,
                            Owner.BillName, Owner.Bill_TypeID,
                            ref Owner.M_CtrlList, ref Owner.D_CtrlList, ref Owner.Ctrl_Bill_Emp,
                            ColName, false, Owner.SelectRow);

                        ColName = ResourceStrings.ReadStoredString(6192) + ColName + ResourceStrings.ReadStoredString(6226) + SelectViewName +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempID) + ResourceStrings.ReadStoredString(6264) + SelectViewCol +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempStr) + ResourceStrings.ReadStoredString(36);

                        DataTable tempdt = ExecuteFill(_task.context, ColName);
                        if (tempdt != null)
                        {
                            if (tempdt.Rows.Count > 0)
                            {
                                Owner.Ctrl_Bill_Emp.ReturnID = tempID;
                                Owner.Ctrl_Bill_Emp.ShowText = tempStr;
                                Owner.Ctrl_Bill_Emp.Ctrl_SelectDataRow = tempdt.Rows[0];
                            }
                            else
                            {
                                tempID = "";
                                tempStr = "";
                                Owner.Ctrl_Bill_Emp.ShowText = tempStr;
                                Owner.Ctrl_Bill_Emp.ReturnID = tempID;
                                Owner.Ctrl_Bill_Emp.Ctrl_SelectDataRow = null;
                            }
                        }
                    }
                }
                // The stock picker repeats the chain with the DefStockID setting.
                if (Owner.Ctrl_Bill_Stock != null)
                {
                    string tempID = Owner.Ctrl_Bill_Stock.ReturnID;
                    string tempStr = Owner.Ctrl_Bill_Stock.ShowText;
                    if (tempID.ToUpper() == ResourceStrings.ReadStoredString(6122).ToUpper())
                    {
                        tempID = "";
                    }
                    if (string.IsNullOrWhiteSpace(tempID))
                    {
                        tempID = Get_DefValue_ID("DefStockID");
                        tempStr = Get_DefValue("DefStockID");
                    }
                    if (!string.IsNullOrWhiteSpace(tempID))
                    {
                        string ColName = Owner.Ctrl_Bill_Stock.Ctrl_DataRow["ColName"].ToString();
                        string SelectViewName = Owner.Ctrl_Bill_Stock.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[0].ToString();
                        string SelectViewCol = Owner.Ctrl_Bill_Stock.Ctrl_DataRow["SelectViewName"].ToString().Split(new char[] { ',' })[1].ToString();
                        ColName = User_ChangeClass.Bill_Select_Before_Judge(_task.context,
                            Owner.BillName, Owner.Bill_TypeID,
                            ref Owner.M_CtrlList, ref Owner.D_CtrlList, ref Owner.Ctrl_Bill_Stock,
                            ColName, false, Owner.SelectRow);

                        ColName = ResourceStrings.ReadStoredString(6192) + ColName + ResourceStrings.ReadStoredString(6226) + SelectViewName +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempID) + ResourceStrings.ReadStoredString(6264) + SelectViewCol +
                            ResourceStrings.ReadStoredString(6254) + SqlText(tempStr) + ResourceStrings.ReadStoredString(36);

                        DataTable tempdt = ExecuteFill(_task.context, ColName);
                        if (tempdt != null)
                        {
                            if (tempdt.Rows.Count > 0)
                            {
                                // On a match, the method returns here; since stock is the last
                                // block, nothing else follows.
                                Owner.Ctrl_Bill_Stock.ReturnID = tempID;
                                Owner.Ctrl_Bill_Stock.ShowText = tempStr;
                                Owner.Ctrl_Bill_Stock.Ctrl_SelectDataRow = tempdt.Rows[0];
                                return;
                            }
                            else
                            {
                                tempID = "";
                                tempStr = "";
                                Owner.Ctrl_Bill_Stock.ShowText = tempStr;
                                Owner.Ctrl_Bill_Stock.ReturnID = tempID;
                                Owner.Ctrl_Bill_Stock.Ctrl_SelectDataRow = null;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Pushes the resolved values into the widgets only when ErrorStr is exactly the empty
            /// string. A null or non-empty ErrorStr takes the error branch, which shows a message
            /// and updates no control.
            /// </summary>
            internal void RefreshControlDisplay(object e, EventArgs i)
            {
                if (_task.ErrorStr == "")
                {
                    // Each widget is written only when its text differs from ShowText, so
                    // unchanged fields are not reassigned.
                    if (Owner.Ctrl_Bill_Number != null)
                    {
                        ((EditText)Owner.Ctrl_Bill_Number.CtrlName).Selected = true;
                        if (((EditText)Owner.Ctrl_Bill_Number.CtrlName).Text != Owner.Ctrl_Bill_Number.ShowText)
                        {
                            ((EditText)Owner.Ctrl_Bill_Number.CtrlName).Text = Owner.Ctrl_Bill_Number.ShowText;
                        }
                    }
                    if (Owner.Ctrl_Bill_DateTime != null)
                    {
                        // The date mode comes from a column of the control's config row, matched
                        // without case against two stored values. Both matching modes format
                        // DateTime.Now with their own format. Any other value uses DateTime.Today,
                        // whose time part is midnight. Any earlier date text is always
                        // overwritten.
                        if (Owner.Ctrl_Bill_DateTime.Ctrl_DataRow[ResourceStrings.ReadStoredString(5974)].ToString().ToUpper() ==
                            ResourceStrings.ReadStoredString(6002).ToUpper())
                        {
                            Owner.Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString(ResourceStrings.ReadStoredString(6024));

                            if (((EditText)Owner.Ctrl_Bill_DateTime.CtrlName).Text != Owner.Ctrl_Bill_DateTime.ShowText)
                            {
                                ((EditText)Owner.Ctrl_Bill_DateTime.CtrlName).Text = Owner.Ctrl_Bill_DateTime.ShowText;
                            }
                        }
                        else if (Owner.Ctrl_Bill_DateTime.Ctrl_DataRow[ResourceStrings.ReadStoredString(5974)].ToString().ToUpper() ==
                           ResourceStrings.ReadStoredString(6066).ToUpper())
                        {
                            Owner.Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString(ResourceStrings.ReadStoredString(6078));

                            if (((EditText)Owner.Ctrl_Bill_DateTime.CtrlName).Text != Owner.Ctrl_Bill_DateTime.ShowText)
                            {
                                ((EditText)Owner.Ctrl_Bill_DateTime.CtrlName).Text = Owner.Ctrl_Bill_DateTime.ShowText;
                            }
                        }
                        else
                        {
                            Owner.Ctrl_Bill_DateTime.ShowText = System.DateTime.Today.ToString(ResourceStrings.ReadStoredString(6098));

                            if (((EditText)Owner.Ctrl_Bill_DateTime.CtrlName).Text != Owner.Ctrl_Bill_DateTime.ShowText)
                            {
                                ((EditText)Owner.Ctrl_Bill_DateTime.CtrlName).Text = Owner.Ctrl_Bill_DateTime.ShowText;
                            }
                        }
                    }
                    if (Owner.Ctrl_Bill_Creater != null)
                    {
                        // The creator is always set to OpenName, whatever the control held before.
                        Owner.Ctrl_Bill_Creater.ShowText = OpenName;
                        if (((EditText)Owner.Ctrl_Bill_Creater.CtrlName).Text != Owner.Ctrl_Bill_Creater.ShowText)
                        {
                            ((EditText)Owner.Ctrl_Bill_Creater.CtrlName).Text = Owner.Ctrl_Bill_Creater.ShowText;
                        }
                    }

                    // Each picker first shows its text. It is then pushed into M_CtrlList only if
                    // its ReturnID is non-blank, so a picker cleared during resolution adds
                    // nothing to the list.
                    if (Owner.Ctrl_Bill_Client != null)
                    {
                        if (((EditText)Owner.Ctrl_Bill_Client.CtrlName).Text != Owner.Ctrl_Bill_Client.ShowText)
                        {
                            ((EditText)Owner.Ctrl_Bill_Client.CtrlName).Text = Owner.Ctrl_Bill_Client.ShowText;
                        }
                        if (!string.IsNullOrWhiteSpace(Owner.Ctrl_Bill_Client.ReturnID))
                        {
                            Owner.M_Ctrl_SetValue(Owner.Ctrl_Bill_Client, ref Owner.M_CtrlList);
                        }
                    }
                    if (Owner.Ctrl_Bill_Supplier != null)
                    {
                        if (((EditText)Owner.Ctrl_Bill_Supplier.CtrlName).Text != Owner.Ctrl_Bill_Supplier.ShowText)
                        {
                            ((EditText)Owner.Ctrl_Bill_Supplier.CtrlName).Text = Owner.Ctrl_Bill_Supplier.ShowText;
                        }
                        if (!string.IsNullOrWhiteSpace(Owner.Ctrl_Bill_Supplier.ReturnID))
                        {
                            Owner.M_Ctrl_SetValue(Owner.Ctrl_Bill_Supplier, ref Owner.M_CtrlList);
                        }
                    }
                    if (Owner.Ctrl_Bill_Emp != null)
                    {
                        if (((EditText)Owner.Ctrl_Bill_Emp.CtrlName).Text != Owner.Ctrl_Bill_Emp.ShowText)
                        {
                            ((EditText)Owner.Ctrl_Bill_Emp.CtrlName).Text = Owner.Ctrl_Bill_Emp.ShowText;
                        }
                        if (!string.IsNullOrWhiteSpace(Owner.Ctrl_Bill_Emp.ReturnID))
                        {
                            Owner.M_Ctrl_SetValue(Owner.Ctrl_Bill_Emp, ref Owner.M_CtrlList);
                        }
                    }
                    if (Owner.Ctrl_Bill_Stock != null)
                    {
                        if (((EditText)Owner.Ctrl_Bill_Stock.CtrlName).Text != Owner.Ctrl_Bill_Stock.ShowText)
                        {
                            ((EditText)Owner.Ctrl_Bill_Stock.CtrlName).Text = Owner.Ctrl_Bill_Stock.ShowText;
                        }
                        if (!string.IsNullOrWhiteSpace(Owner.Ctrl_Bill_Stock.ReturnID))
                        {
                            Owner.M_Ctrl_SetValue(Owner.Ctrl_Bill_Stock, ref Owner.M_CtrlList);
                        }
                    }

                    // Runs after every picker has been pushed, so the hook sees the filled
                    // M_CtrlList. The lists are passed by ref and may be replaced.
                    try
                    {
                        User_ChangeClass.Bill_New_After_Judge(_task.context, Owner.BillName, Owner.Bill_TypeID,
                                ref Owner.M_CtrlList, ref Owner.D_CtrlList, false);
                    }
                    catch (Exception)
                    {
                        // A failing hook is reported to the user instead of being rethrown. The
                        // method then carries on and still records AutoBillNumber.
                        MessgeError(_task.context, null, "窗体初始化后方法有误", "", Owner.BillName + "作***业失败", true);
                    }

                    if (Owner.Ctrl_Bill_Number != null)
                    {
                        // Records the bill number as it stands at the end of the refresh, after
                        // the hook has run.
                        Owner.AutoBillNumber = Owner.Ctrl_Bill_Number.ShowText;
                    }
                }
                else
                {
                    // Shows the pending ErrorStr as the error message together with the bill name.
                    MessgeError(_task.context, null, _task.ErrorStr, "", Owner.BillName + "作***业失败", true);
                }

            }
        }

        /// <summary>
        /// Every field is static, so the delegate slots are shared by every activity instance
        /// rather than held per screen.
        /// </summary>
        [Serializable]
        private sealed class ButtonHandlers
        {
            /// <summary>
            /// A single instance is created when the type is first initialised. Handlers can be
            /// bound as methods of this instance.
            /// </summary>
            public static readonly ButtonHandlers Instance = new ButtonHandlers();

            /// <summary>
            /// The list and dialog slots use the generic EventHandler with their specific argument
            /// types. The numbered slots take plain EventArgs handlers.
            /// </summary>
            public static EventHandler<AdapterView.ItemClickEventArgs> ListItemClickHandler;
            public static EventHandler ClickEvent1;
            public static EventHandler ClickEvent2;
            public static EventHandler ClickEvent3;
            public static EventHandler ClickEvent4;
            public static EventHandler ClickEvent5;
            public static EventHandler ClickEvent6;
            public static EventHandler ClickEvent7;
            public static EventHandler ClickEvent8;
            public static EventHandler ClickEvent9;
            public static EventHandler ClickEvent10;
            public static EventHandler ClickEvent11;
            public static EventHandler ClickEvent12;
            public static EventHandler ClickEvent13;
            public static EventHandler ClickEvent14;
            public static EventHandler ClickEvent15;
            public static EventHandler ClickEvent16;
            public static EventHandler ClickEvent17;
            public static EventHandler ClickEvent18;
            public static EventHandler ClickEvent19;
            public static EventHandler ClickEvent20;
            public static EventHandler ClickEvent21;
            public static EventHandler ClickEvent22;
            public static EventHandler ClickEvent23;
            public static EventHandler ClickEvent24;
            public static EventHandler ClickEvent25;
            public static EventHandler<DialogClickEventArgs> DialogClickHandler;
            public static EventHandler ClickEvent26;
            public static EventHandler ClickEvent27;
            public static EventHandler ClickEvent28;
            public static EventHandler ClickEvent29;

            /// <summary>
            /// The signature matches ListItemClickHandler's delegate type, so this method can be
            /// assigned to that slot.
            /// </summary>
            internal void OnListItemClick(object s5, AdapterView.ItemClickEventArgs e5)
            {
            }

            internal void OnAction1(object e, EventArgs i)
            {
            }

            internal void OnAction2(object e, EventArgs i)
            {
            }

            internal void OnAction3(object e, EventArgs i)
            {
            }

            internal void OnAction4(object e, EventArgs i)
            {
            }

            /// <summary>
            /// Delegates directly to ReSet_SqlServer_Connection, ignoring both the sender and the
            /// arguments.
            /// </summary>
            internal void ResetSqlServerConnection(object e, EventArgs i)
            {
                ReSet_SqlServer_Connection();
            }

            internal void OnAction5(object e, EventArgs i)
            {
            }

            internal void OnAction6(object e, EventArgs i)
            {
            }

            internal void OnAction7(object e, EventArgs i)
            {
            }

            internal void OnAction8(object e, EventArgs i)
            {
            }

            /// <summary>
            /// Sets the static IsAuto_Bill_Row_IsStop flag to true. Nothing here sets it back, so
            /// it stays raised until other code clears it.
            /// </summary>
            internal void StopAutoBill(object e, EventArgs i)
            {
                Auto_Bill_Class.IsAuto_Bill_Row_IsStop = true;
            }

            internal void OnAction9(object e, EventArgs i)
            {
            }

            internal void OnAction10(object e, EventArgs i)
            {
            }

            internal void OnAction11(object e, EventArgs i)
            {
            }

            internal void OnAction12(object e, EventArgs i)
            {
            }

            internal void OnAction13(object e, EventArgs i)
            {
            }

            internal void OnAction14(object e, EventArgs i)
            {
            }

            internal void OnAction15(object e, EventArgs i)
            {
            }

            internal void OnAction16(object e, EventArgs i)
            {
            }

            internal void OnAction17(object e, EventArgs i)
            {
            }

            internal void OnAction18(object e, EventArgs i)
            {
            }

            internal void OnAction19(object e, EventArgs i)
            {
            }

            internal void OnAction20(object e, EventArgs i)
            {
            }

            internal void OnAction21(object e, EventArgs i)
            {
            }

            internal void OnAction22(object e, EventArgs i)
            {
            }

            internal void OnAction23(object e, EventArgs i)
            {
            }

            /// <summary>
            /// The signature matches DialogClickHandler, which takes DialogClickEventArgs rather
            /// than plain EventArgs.
            /// </summary>
            internal void OnDialogClick(object e, DialogClickEventArgs i)
            {
            }

            internal void OnAction24(object e, EventArgs i)
            {
            }

            internal void OnAction25(object e, EventArgs i)
            {
            }

            internal void OnAction26(object e, EventArgs i)
            {
            }

            internal void OnAction27(object e, EventArgs i)
            {
            }
        }

        private sealed partial class PrintSelectionHandler
        {
            /// <summary>
            /// Public fields carry the print selection state. ActivityRef points back to the owning
            /// activity so the handler can reach its members.
            /// </summary>
            public bool[] ListSelect;
            public string PC_Number_List;
            public string SeedID;
            public Bill_SN_Activity ActivityRef;
        }

        #endregion
    }
}
