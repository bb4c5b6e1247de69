/*
 * Two click handlers for dropdown lists on a bill form copy the chosen row of a control's
 * ComBoxDataTable into that control's CtrlMessage. Both find the active control from
 * selectedIndex: a non-negative value indexes M_CtrlList, and a negative one maps into D_CtrlList.
 * The clicked list position is remapped to the table row whose Choise_ColName value equals the
 * clicked item's text, because the shown list need not line up with the table rows. The batch
 * handler then fills the stock, production-date and valid-date fields from that row, calls
 * checkHandler, and hides the keyboard. Unless IsChange is set, it also writes quantity text into
 * priceTextView.
 */
#region 引入系统库
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Data;
using System.Data.SqlClient;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using Android.Graphics;
using XH_Bill;
#endregion

namespace MelriVia
{
	#region 首-引用出入库单
	public partial class Bill_FZ_Check_Activity : Activity
	{
		#region 基础方法/函数/事件 
		/// <summary>
		/// 单据价格联动
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Price_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Without click args there is no position to use, so the price handler does nothing.
			if (e == null) return;
			try
			{
				int TagIndex = selectedIndex;
				CtrlMessage ctr;
				if (TagIndex >= 0)
				{
					ctr = M_CtrlList[TagIndex];
				}
				else
				{
					// Example: a selectedIndex of -103 gives Math.Abs(-103) - 100 = 3, so
					// D_CtrlList[3] is used.
					TagIndex = Math.Abs(TagIndex) - 100;
					ctr = D_CtrlList[TagIndex];
				}
				var pos = e.Position;
				try
				{
					if (sender != null)
					{
						// The item at the clicked position gives the text used to find the
						// matching table row.
						string Item_Text = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[pos].ItemText.ToString();
						if (Item_Text != "")
						{
							// Single quotes are doubled so the text can sit inside the Select
							// filter literal, e.g. a'b becomes 'a''b'.
							DataRow[] Find = ctr.ComBoxDataTable.Select(ctr.Choise_ColName + "='" + Item_Text.Replace("'", "''") + "'");
							if (Find.Length > 0)
							{
								// If no row matches, or the lookup throws and the empty catch
								// swallows it, pos keeps the clicked position.
								pos = ctr.ComBoxDataTable.Rows.IndexOf(Find[0]);
							}
						}
					}
				}
				catch { }
				// Only the upper bound is checked, so a position past the last row leaves the
				// control unchanged.
				if (pos < ctr.ComBoxDataTable.Rows.Count)
				{
					EditText cs = (EditText)ctr.CtrlName;
					ctr.Ctrl_SelectDataRow = ctr.ComBoxDataTable.Rows[pos];
					ctr.ComBoxItem_Index = pos;
					// ReturnID and ShowText both take the row's Choise_ColName value, and the
					// EditText is written only when its text differs.
					ctr.ReturnID = ctr.Ctrl_SelectDataRow[ctr.Choise_ColName].ToString();
					ctr.ShowText = ctr.ReturnID;
					if (cs.Text != ctr.ShowText) cs.Text = ctr.ShowText;
                    
				}
			}
			catch (Exception ee) { FunctionSet.MessgeError(this, ee, "", "获取选择的量价系数出错！", "获得[" + BillName, true); }
		}
		/// <summary>
		/// 根据选取的批次号写入相应的库存量、日期及可引入数量
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void BatchNo_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
		{
            // When e is null, whether or not sender is null, the first row (pos 0) is used, so the
            // handler can be called directly to pick a default batch.
            int pos = -1;
            if (sender == null && e == null)
            {
                pos = 0;
            }
            else if (e == null)
            {
                pos = 0;
            }
            else
            {
                pos = e.Position;
            }
			try
			{
				int TagIndex = selectedIndex;
				CtrlMessage ctr;
				if (TagIndex >= 0)
				{
					ctr = M_CtrlList[TagIndex];
				}
				else
				{
					TagIndex = Math.Abs(TagIndex) - 100;
					ctr = D_CtrlList[TagIndex];
				}
                try
                {
                    if (sender != null)
                    {
                        // If sender is set but e is null, the list item at position 0 supplies the
                        // lookup text.
                        string Item_Text = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[pos].ItemText.ToString();
                        if (Item_Text != "")
                        {
                            DataRow[] Find = ctr.ComBoxDataTable.Select(ctr.Choise_ColName + "='" + Item_Text.Replace("'", "''") + "'");
                            if (Find.Length > 0)
                            {
                                pos = ctr.ComBoxDataTable.Rows.IndexOf(Find[0]);
                            }
                        }
                    }
                }
                catch { }
                if (pos < ctr.ComBoxDataTable.Rows.Count)
				{
					EditText cs = (EditText)ctr.CtrlName;
					ctr.Ctrl_SelectDataRow = ctr.ComBoxDataTable.Rows[pos];
					ctr.ComBoxItem_Index = pos;
					// Unlike the price handler, this reads the fixed BatchNo column rather than
					// Choise_ColName.
					ctr.ReturnID = ctr.Ctrl_SelectDataRow["BatchNo"].ToString();
					ctr.ShowText = ctr.ReturnID;
					if (cs.Text != ctr.ShowText) cs.Text = ctr.ShowText;
                    if (Ctrl_D_StockNumber != null)//如果表列中存在本地库存量
                    {
                        try
                        {
                            // The row's BillAmount becomes both the text and the ReturnID of the
                            // stock field. A missing column or a conversion error is ignored and
                            // leaves the field as it was.
                            string strAmount = FunctionSet.DecmailToString(ctr.Ctrl_SelectDataRow["BillAmount"].ToString());
                            Ctrl_D_StockNumber.ShowText = strAmount;
                            Ctrl_D_StockNumber.ReturnID = strAmount;
                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText) ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                        }
                        catch { }
                    }
                    try
                    {
                        if (Ctrl_D_BatchNo_ProductDate != null)
                        {
                            // Each date is parsed and rewritten as yyyy-MM-dd inside its own try
                            // block, so a bad production date does not stop the valid date from
                            // being filled.
                            Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(ctr.Ctrl_SelectDataRow["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                            Ctrl_D_BatchNo_ProductDate.ShowText =Ctrl_D_BatchNo_ProductDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText) ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                        }
                    }
                    catch { }
                    try
                    {
                        if (Ctrl_D_BatchNo_ValidDate != null)
                        {
                            Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(ctr.Ctrl_SelectDataRow["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                            Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText) ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                        }
                    }
                    catch { }
                    // checkHandler receives ctr by ref, together with the remapped pos, after all
                    // the linked fields have been filled.
                    if (checkHandler != null) checkHandler.BatchNo_Select_After(this, ref ctr, pos);
					InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
					// This hides the keyboard for the batch EditText's window, and the manager is
					// disposed right after.
					inputManager.HideSoftInputFromWindow(cs.WindowToken, HideSoftInputFlags.None);
                    inputManager.Dispose();//释放
                    // When IsChange is true, the handler returns before the quantity text is
                    // written.
                    if (IsChange) return;//若是只修改的时候，则直接返回
                    #region 写入发货数量
                    try
                    {
                        if (SelectRow != null)
                        {
                            try
                            {
                                if (priceTextView != null)
                                {
                                    // The D_Qty_ColumnName value of the row found by
                                    // FindGoodsList("") forms the first part of the text. If no
                                    // row is found, a not-found message is shown instead.
                                    DataRow DR = FindGoodsList("");//查找可用库存量
                                    if (DR != null)
                                    {
                                        priceTextView.Text = FunctionSet.DecmailToString(DR[D_Qty_ColumnName].ToString()) ?? "";
                                    }
                                    else
                                    {
                                        priceTextView.Text = "未能根据单号，找到对应的可引入的单据明细";
                                    }
                                    Double OldAmount = 0;
                                    // FindGoodsList_Old fills OldAmount through ref, so the text
                                    // becomes "<first part>/<OldAmount>", or "<first part>/0" when
                                    // no old row is found.
                                    DataRow DROld = FindGoodsList_Old(ref OldAmount);
                                    if (DROld != null)
                                    {
                                        priceTextView.Text += "/" + OldAmount.ToString();
                                    }
                                    else
                                    {
                                        priceTextView.Text += "/0";
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                    #endregion
                }
            }
			catch (Exception ee) { FunctionSet.MessgeError(this, ee, "", "选择批次号时发生错误", BillName ?? "", true); }
		}
		#endregion
	}
	#endregion
}
