/*
 * Handles taps on drop-down list entries for a price-type field and a batch-number field of a bill
 * screen. Each handler finds the active control record from SelectedItemIndex, which points into
 * either the master or the detail control list. It maps the tapped entry to a row of that
 * control's DataTable, then writes the row's value into the record and its EditText. The batch
 * handler also copies stock and date values into sibling detail controls and runs the optional
 * extension hook. It then hides the keyboard and, when the bill is editable, refreshes a quantity
 * label.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database;
using Android.Webkit;
using Android.Graphics;
using Android.Graphics.Drawables;
using static FentaRix.Global_Variables;
using Android.Content.Res;
using System.Data;
using static FentaRix.Struct_Class;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
     public partial class Bill_FZ_Activity : Activity
     {
	/// <summary>
	/// Applies a tapped price list entry to the active control: it stores the matching DataTable
	/// row, its index and the price-type column value as both ReturnID and ShowText.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public virtual void Price_ItemSelected(Object sender, AdapterView.ItemClickEventArgs e)
          {
               // Without click arguments there is no position to resolve, so nothing is changed.
               if (e == null) return;
               try
               {
			// A non-negative value indexes M_CtrlList directly; a negative value encodes a
			// D_CtrlList index offset by 100.
			int v=SelectedItemIndex;
			CtrlMessage CMl;
			if (v >= 0)
			{
				CMl = M_CtrlList[v];
			}
			else
			{
				// Decodes the detail index, for example -103 gives Math.Abs(-103) - 100 = 3, so
				// D_CtrlList[3] is used.
				v =Math.Abs(v)-100; CMl = D_CtrlList[v];
			}
			

               		// The adapter position is the fallback row index if the text lookup below
               		// fails or finds nothing.
               		int index = e.Position;
				try
				{
                         if (sender != null)
                         {
                              // The displayed list may be ordered or filtered differently from the
                              // DataTable, so the entry's text is used to locate the real row.
                              String txt = (((ListView)sender).Adapter as ComboxItemAdapter).ListItem[index].ItemText.ToString();
                              if (txt != "")
                              {
                                   // Single quotes are doubled so that text such as O'Neil stays a
                                   // valid DataTable.Select literal; only the first match is used.
                                   DataRow[] rows = CMl.ComBoxDataTable.Select("ItemText='" + txt.Replace("'", "''") + "'");
                                   if (rows.Length > 0) index = CMl.ComBoxDataTable.Rows.IndexOf(rows[0]);
                              }
                         }
                    }catch{}
               	
               	// Guards against a position past the end of the table, which would otherwise throw
               	// on Rows[index].
               	if (index >= CMl.ComBoxDataTable.Rows.Count) return;
               	EditText txtBox = (CMl.CtrlName as EditText);
               	CMl.Ctrl_SelectDataRow = CMl.ComBoxDataTable.Rows[index];
               	CMl.ComBoxItem_Index =index;
			CMl.ReturnID = CMl.Ctrl_SelectDataRow["价格类型"].ToString();
			CMl.ShowText = CMl.ReturnID;
			// Only writes when the text differs, so no text change is raised when the value is
			// already shown.
			if (txtBox.Text != CMl.ShowText) txtBox.Text = CMl.ShowText;
               }
                catch (Exception ex)
               {
               	// Any failure while resolving or applying the selection is reported under the
               	// handler's name instead of propagating.
               	FunctionSet.MessgeError(this, ex, "", "ComBox_Price_ItemSelected", BillName ?? "",true);
               }
          }
	/// <summary>
	/// Applies a tapped batch entry, filling dependent stock and date fields from the same row.
	/// With null arguments it selects the first row, so it can be called from code as well as from
	/// a tap.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public virtual void BatchNo_ItemSelected(Object sender, AdapterView.ItemClickEventArgs e)
          {
               Int32 index = -1;
               if (sender == null && e == null)
               {
                    index = 0;
               }
               else if (e == null)
               {
                    index = 0;
               }
               else
               {
                    index = e.Position;
               }
               try
               {
			int v=SelectedItemIndex;
			CtrlMessage CM;
			if (v >= 0)
			{
				CM = M_CtrlList[v];
			}
			else
			{
				// Same negative encoding as in the price handler: -100 - n selects D_CtrlList[n].
				v =Math.Abs(v)-100; CM = D_CtrlList[v];
			}
			

				// Remaps the position to the DataTable row by item text; when sender is null the
				// fallback index 0 is kept.
				try
                         {
                              if (sender != null)
                              {
                                   String txt = (((ListView)sender).Adapter as ComboxItemAdapter).ListItem[index].ItemText.ToString();
                                   if (txt != "")
                                   {
                                        DataRow[] rows = CM.ComBoxDataTable.Select("ItemText='" + txt.Replace("'", "''") + "'");
                                        if (rows.Length > 0) index = CM.ComBoxDataTable.Rows.IndexOf(rows[0]);
                                   }
                              }
                         }
                         catch { }
               	if (index >= CM.ComBoxDataTable.Rows.Count) return;
               	EditText _txt = (CM.CtrlName as EditText);
               	CM.Ctrl_SelectDataRow = CM.ComBoxDataTable.Rows[index];
               	CM.ComBoxItem_Index =index;
			// The batch control returns and shows the row's Column_ID value.
			CM.ReturnID = CM.Ctrl_SelectDataRow["Column_ID"].ToString();
			CM.ShowText = CM.ReturnID;
			if (_txt.Text != CM.ShowText) _txt.Text = CM.ShowText;

                    // Each dependent field sits in its own try block, so a missing column or an
                    // unparsable value skips only that field.
                    try
                    {
                         if (Ctrl_D_StockNumber != null)
                         {
                              // The stock number is passed through FunctionSet.DecmailToString
                              // before it is stored and displayed.
                              String sV = FunctionSet.DecmailToString(CM.Ctrl_SelectDataRow["StockNumber"].ToString());
                              Ctrl_D_StockNumber.ShowText = sV;
                              Ctrl_D_StockNumber.ReturnID = sV;
                              if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText) ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                         }
                    }
                    catch { }
                    try
                    {
                         if (Ctrl_D_BatchNo_ProductDate != null)
                         {
                              // The date is parsed and re-formatted as yyyy-MM-dd; an unparsable
                              // value leaves this control unchanged.
                              Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(CM.Ctrl_SelectDataRow["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                              Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;
                              if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                   ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                         }
                    }
                    catch { }
                    try
                    {
                         if (Ctrl_D_BatchNo_ValidDate != null)
                         {
                              Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(CM.Ctrl_SelectDataRow["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                              Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                              if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                   ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                         }
                    }
                    catch { }

                    // The extension receives the control record by reference along with the
                    // resolved row index, after the built-in fields are filled.
                    if (billExtension != null)
                         billExtension.BatchNo_Select_After(this, ref CM, index);

                    // The keyboard is hidden after a choice, using the batch EditText's window
                    // token.
                    InputMethodManager inputManger = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    inputManger.HideSoftInputFromWindow(_txt.WindowToken, HideSoftInputFlags.None);
                    inputManger.Dispose();

                    // Read-only bills stop here, leaving the quantity label below untouched.
                    if (IsReadOnlyMode) return;
                    
                    try
                    {
                         if (SelectRow != null)
                         {
                              try
                              {
                                   // The label shows the quantity column of the row returned by
                                   // FindGoodsList, or zero with six decimals when it returns no
                                   // row.
                                   if (extraTextView != null)
                                   {
                                        DataRow drQty = FindGoodsList();
                                        if (drQty != null)
                                        {
                                             extraTextView.Text = FunctionSet.DecmailToString(drQty[D_Qty_ColumnName].ToString()) ?? "";
                                        }
                                        else
                                        {
                                             extraTextView.Text = "0.000000";
                                        }
                                   }
                              }
                              catch { }
                         }

                    }
                    catch { }
               }
                catch (Exception ex)
               {
               	// Unhandled errors are reported with this handler's tag rather than crashing the
               	// activity.
               	FunctionSet.MessgeError(this, ex, "", "Ctrl_D_BatchNo_ITEMSELECTED", BillName ?? "",true);
               }
          }
     }
}
