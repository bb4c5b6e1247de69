/*
 * Prepares the activity for entering a new bill, and toggles the goods list layout.
 * Enter_NewOrderBill clears the header and detail controls and stops with an error message if the
 * user may not add bills. Otherwise it fills the bill number, date and creator, then four lookup
 * controls, before handing the control lists to Bill_New_After_Judge. Each lookup keeps its
 * current ID or falls back to a stored default, checks it against the lookup's own query, and
 * pushes a surviving value into M_CtrlList through M_Ctrl_SetValue. GroupClick2 flips GroupState2
 * to switch between a collapsed and an expanded detail area.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Android.Text;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Text.Style;
using Android.Text.Method;
using Android.App;
using static FentaRix.Struct_Class;
using FentaRix;
using Android.Graphics;
using XH_Bill;

namespace MelriVia
{
	public partial class Bill_FZ_Activity : Activity
	{
		/// <summary>
		/// Order matters here: clearing runs before the privilege check, so a denied user is left
		/// with an empty form. Fields are filled before Bill_New_After_Judge, so that hook receives
		/// the populated M_CtrlList and D_CtrlList. AutoBillNumber is read last, so it holds
		/// ShowText as it stands after the hook. Any exception inside is reported through
		/// MessgeError and not rethrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Enter_NewOrderBill()
		{
			try
			{
				//清空数据
				Clear_M_CtrlListText(true);
				Clear_D_CtrlListText_Value();
				Clear_D_CtrlListText_UI();
				//用户权限：禁止新增
				if (!User_Privilege.IsBill_AddNew)
				{
					// The message text comes from the string lookup. The form stays cleared, and
					// IsNewBill and the title are not set.
					FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.GetString(5734), "", "", true);
					return;
				}
				// These flags are set only after the privilege check has passed.
				IsCheck_IsPDA = false;
				IsNewBill = true;
				// The title suffix depends on whether the global PDA flag is set.
				if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
				{
					this.Title = BillName + LookupStrings.StringLookup.GetString(5752);
				}
				else
				{
					this.Title = BillName + LookupStrings.StringLookup.GetString(5776);
				}
				if (Ctrl_Bill_Number != null)
				{
					// NewOrderNo builds the number from the bill name, the type ID and the master
					// table and column names. The EditText is written only when it differs, which
					// avoids re-raising text-change events for a value already in place.
					Ctrl_Bill_Number.ShowText = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE);
					((EditText)Ctrl_Bill_Number.CtrlName).Selected = true;
					if (((EditText)Ctrl_Bill_Number.CtrlName).Text != Ctrl_Bill_Number.ShowText)
					{
						((EditText)Ctrl_Bill_Number.CtrlName).Text = Ctrl_Bill_Number.ShowText;
					}
				}
				if (Ctrl_Bill_DateTime != null)
				{
					// The "asd" column of the control's config row picks the format, compared
					// case-insensitively. One lookup value gives a date only, another gives the
					// date with the current time, and anything else falls to the last branch.
					if (Ctrl_Bill_DateTime.Ctrl_DataRow["asd"].ToString().ToUpper() == LookupStrings.StringLookup.GetString(5828).ToUpper())
					{
						Ctrl_Bill_DateTime.ShowText = DateTime.Now.ToString("yyyy-MM-dd");
						if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != Ctrl_Bill_DateTime.ShowText)
						{
							((EditText)Ctrl_Bill_DateTime.CtrlName).Text = Ctrl_Bill_DateTime.ShowText;
						}
					}
					else if (Ctrl_Bill_DateTime.Ctrl_DataRow["asd"].ToString().ToUpper() == LookupStrings.StringLookup.GetString(5892).ToUpper())
					{
						Ctrl_Bill_DateTime.ShowText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
						if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != Ctrl_Bill_DateTime.ShowText)
						{
							((EditText)Ctrl_Bill_DateTime.CtrlName).Text = Ctrl_Bill_DateTime.ShowText;
						}
					}
					else
					{
						// DateTime.Today carries a midnight time, so this branch always shows a
						// time part of 00:00:00.
						Ctrl_Bill_DateTime.ShowText = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
						if (((EditText)Ctrl_Bill_DateTime.CtrlName).Text != Ctrl_Bill_DateTime.ShowText)
						{
							((EditText)Ctrl_Bill_DateTime.CtrlName).Text = Ctrl_Bill_DateTime.ShowText;
						}
					}
				}
				if (Ctrl_Bill_Creater != null)
				{
					// The creator is always taken from the global OpenName, whatever the control
					// held before.
					Ctrl_Bill_Creater.ShowText = FentaRix.Global_Variables.CommonVariable.OpenName;
					if (((EditText)Ctrl_Bill_Creater.CtrlName).Text != Ctrl_Bill_Creater.ShowText)
					{
						((EditText)Ctrl_Bill_Creater.CtrlName).Text = Ctrl_Bill_Creater.ShowText;
					}
				}
				if ((Ctrl_Bill_Supplier != null))
				{
					string selId = Ctrl_Bill_Supplier.ReturnID;
					string selName = Ctrl_Bill_Supplier.ShowText;
					// A current ID equal to this lookup value, in any case, is treated as empty.
					// ReturnID must be non-null here, or ToUpper throws and the outer catch
					// reports it.
					if (selId.ToUpper() == LookupStrings.StringLookup.GetString(5948).ToUpper())
					{
						selId = "";
					}
					if (string.IsNullOrWhiteSpace(selId))
					{
						// With no usable ID, the stored default ID and name under the
						// "Base_Supplier" key are used. Both may come back blank, which skips the
						// query below.
						selId = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Base_Supplier");
						selName = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Base_Supplier");
					}
					if (!string.IsNullOrWhiteSpace(selId))
					{
						string Sql = "";
						// The config row holds the lookup source and a comma-separated id,name
						// column pair. A value without a comma makes index [1] throw, which the
						// outer catch reports.
						Sql = Ctrl_Bill_Supplier.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5970)].ToString();
						string IdColumnName = Ctrl_Bill_Supplier.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[0].ToString();
						string NameColumnName = Ctrl_Bill_Supplier.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[1].ToString();

						// The source string passes through Bill_Select_Before_Judge, which gets
						// both control lists by ref, before it is wrapped in the query.
						Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Supplier, Sql, false, SelectRow);
						// The row must match on both ID and name, each escaped by EscapeSqlText.
						// The joining fragments come from the string lookup.
						Sql = "SELECT * FROM " + Sql + " WHERE " + IdColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selId) + LookupStrings.StringLookup.GetString(6090) + NameColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selName) + LookupStrings.StringLookup.GetString(3792);
						DataTable dtTemp = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, Sql);
						// A match stores the ID, the name and the first returned row as the
						// selection, while no match clears all three. A null table leaves the
						// control unchanged with selId still set, so the write-back below still
						// runs.
						if (dtTemp != null)
						{
							if (dtTemp.Rows.Count > 0)
							{
								Ctrl_Bill_Supplier.ReturnID = selId;
								Ctrl_Bill_Supplier.ShowText = selName;
								Ctrl_Bill_Supplier.Ctrl_SelectDataRow = dtTemp.Rows[0];

								if (((EditText)Ctrl_Bill_Supplier.CtrlName).Text != selName)
								{
									((EditText)Ctrl_Bill_Supplier.CtrlName).Text = selName;
								}
							}
							else
							{
								selId = "";
								selName = "";
								Ctrl_Bill_Supplier.ShowText = selName;
								Ctrl_Bill_Supplier.ReturnID = selId;
								Ctrl_Bill_Supplier.Ctrl_SelectDataRow = null;

								if (((EditText)Ctrl_Bill_Supplier.CtrlName).Text != selName)
								{
									((EditText)Ctrl_Bill_Supplier.CtrlName).Text = selName;
								}
							}
						}
					}
					// Only a surviving ID is written into M_CtrlList, so a cleared lookup leaves
					// the list entry as it was.
					if (!string.IsNullOrWhiteSpace(selId))
					{
						M_Ctrl_SetValue(Ctrl_Bill_Supplier, ref M_CtrlList);
					}
				}

				// The second lookup repeats the same steps with the "Base_Client" default key.
				if ((Ctrl_Bill_Client != null))
				{
					string selId = Ctrl_Bill_Client.ReturnID;
					string selName = Ctrl_Bill_Client.ShowText;
					if (selId.ToUpper() == LookupStrings.StringLookup.GetString(5948).ToUpper())
					{
						selId = "";
					}
					if (string.IsNullOrWhiteSpace(selId))
					{
						selId = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Base_Client");
						selName = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Base_Client");
					}
					if (!string.IsNullOrWhiteSpace(selId))
					{
						string Sql = "";
						Sql = Ctrl_Bill_Client.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5970)].ToString();
						string IdColumnName = Ctrl_Bill_Client.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[0].ToString();
						string NameColumnName = Ctrl_Bill_Client.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[1].ToString();
						Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Client, Sql, false, SelectRow);
						Sql = "SELECT * FROM " + Sql + " WHERE " + IdColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selId) + LookupStrings.StringLookup.GetString(6090) + NameColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selName) + LookupStrings.StringLookup.GetString(3792);
						DataTable dtTemp = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, Sql);
						if (dtTemp != null)
						{
							if (dtTemp.Rows.Count > 0)
							{
								Ctrl_Bill_Client.ReturnID = selId;
								Ctrl_Bill_Client.ShowText = selName;
								Ctrl_Bill_Client.Ctrl_SelectDataRow = dtTemp.Rows[0];

								if (((EditText)Ctrl_Bill_Client.CtrlName).Text != selName)
								{
									((EditText)Ctrl_Bill_Client.CtrlName).Text = selName;
								}
							}
							else
							{
								selId = "";
								selName = "";
								Ctrl_Bill_Client.ReturnID = selId;
								Ctrl_Bill_Client.ShowText = selName;
								Ctrl_Bill_Client.Ctrl_SelectDataRow = null;

								if (((EditText)Ctrl_Bill_Client.CtrlName).Text != selName)
								{
									((EditText)Ctrl_Bill_Client.CtrlName).Text = selName;
								}
							}
						}
					}
					if (!string.IsNullOrWhiteSpace(selId))
					{
						M_Ctrl_SetValue(Ctrl_Bill_Client, ref M_CtrlList);
					}
				}

				if ((Ctrl_Bill_Emp != null))
				{
					string selId = Ctrl_Bill_Emp.ReturnID;
					string selName = Ctrl_Bill_Emp.ShowText;
					if (selId.ToUpper() == LookupStrings.StringLookup.GetString(5948).ToUpper())
					{
						selId = "";
					}
					if (string.IsNullOrWhiteSpace(selId))
					{
						selId = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Base_Emp");
						selName = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Base_Emp");
					}
					// This lookup has one more fallback: with no stored default, it uses the
					// global OpenID and OpenName.
					if (string.IsNullOrWhiteSpace(selId))
					{
						selId = FentaRix.Global_Variables.CommonVariable.OpenID;
						selName = FentaRix.Global_Variables.CommonVariable.OpenName;
					}
					if (!string.IsNullOrWhiteSpace(selId))
					{
						string Sql = "";
						Sql = Ctrl_Bill_Emp.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5970)].ToString();
						string IdColumnName = Ctrl_Bill_Emp.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[0].ToString();
						string NameColumnName = Ctrl_Bill_Emp.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[1].ToString();

						Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Emp, Sql, false, SelectRow);
						// Unlike the first two lookups, this uses a lookup-string prefix with
						// ExecuteScalar, and any result above zero counts as found. A null scalar
						// converts to 0, so it counts as not found. No selected row is stored, and
						// the EditText is set without a difference check.
						Sql = LookupStrings.StringLookup.GetString(6126) + Sql + " WHERE " + IdColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selId) + LookupStrings.StringLookup.GetString(6090) + NameColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selName) + LookupStrings.StringLookup.GetString(3792);
						if (System.Convert.ToInt64(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, Sql)) > 0)
						{
							Ctrl_Bill_Emp.ShowText = selName;
							Ctrl_Bill_Emp.ReturnID = selId;
							((EditText)Ctrl_Bill_Emp.CtrlName).Text = selName;
						}
						else
						{
							selId = "";
							selName = "";
							Ctrl_Bill_Emp.ShowText = selName;
							Ctrl_Bill_Emp.ReturnID = selId;
							((EditText)Ctrl_Bill_Emp.CtrlName).Text = selName;
						}
					}
					if (!string.IsNullOrWhiteSpace(selId))
					{
						M_Ctrl_SetValue(Ctrl_Bill_Emp, ref M_CtrlList);
					}
				}

				// The fourth lookup follows the scalar-count pattern with the "Base_Stock" default
				// and no operator fallback.
				if ((Ctrl_Bill_Stock != null))
				{
					string selId = Ctrl_Bill_Stock.ReturnID;
					string selName = Ctrl_Bill_Stock.ShowText;
					if (selId.ToUpper() == LookupStrings.StringLookup.GetString(5948).ToUpper())
					{
						selId = "";
					}
					if (string.IsNullOrWhiteSpace(selId))
					{
						selId = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Base_Stock");
						selName = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Base_Stock");
					}
					if (!string.IsNullOrWhiteSpace(selId))
					{
						string Sql = "";
						Sql = Ctrl_Bill_Stock.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5970)].ToString();
						string IdColumnName = Ctrl_Bill_Stock.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[0].ToString();
						string NameColumnName = Ctrl_Bill_Stock.Ctrl_DataRow[LookupStrings.StringLookup.GetString(5992)].ToString().Split(',')[1].ToString();
						Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Bill_Stock, Sql, false, SelectRow);
						Sql = LookupStrings.StringLookup.GetString(6126) + Sql + " WHERE " + IdColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selId) + LookupStrings.StringLookup.GetString(6090) + NameColumnName + LookupStrings.StringLookup.GetString(6080) + EscapeSqlText(selName) + LookupStrings.StringLookup.GetString(3792);
						if (System.Convert.ToInt64(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, Sql)) > 0)
						{
							Ctrl_Bill_Stock.ShowText = selName;
							Ctrl_Bill_Stock.ReturnID = selId;
							((EditText)Ctrl_Bill_Stock.CtrlName).Text = selName;
						}
						else
						{
							selId = "";
							selName = "";
							Ctrl_Bill_Stock.ShowText = selName;
							Ctrl_Bill_Stock.ReturnID = selId;
							((EditText)Ctrl_Bill_Stock.CtrlName).Text = selName;
						}
					}
					if (!string.IsNullOrWhiteSpace(selId))
					{
						M_Ctrl_SetValue(Ctrl_Bill_Stock, ref M_CtrlList);
					}
				}
				// Errors from the hook are wrapped with a prefixed message that keeps the inner
				// exception, then reach the outer catch.
				try
				{
					User_ChangeClass.Bill_New_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, false);
				}
				catch (Exception ex)
				{
					throw new Exception("新增单号后继续执行出现错误：" + ex.Message, ex);
				}
				if (Ctrl_Bill_Number != null)
				{
					// AutoBillNumber is read after the hook, so it reflects the number shown at
					// the very end of initialisation.
					AutoBillNumber = Ctrl_Bill_Number.ShowText;
				}
			}
			catch (Exception ex)
			{
				// Any failure in the steps above is shown once, with a message prefixed by
				// BillName, and the method returns.
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "单据初始化发生错误!", true);
				return;
			}
		}

		/// <summary>
		/// Doubles each single quote, so it's becomes it''s, keeping the value inside a quoted SQL
		/// literal. Null stays null.
		/// </summary>
		private static string EscapeSqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Each click alternates the layout. When GroupState2 is true, the barcode box is checked,
		/// the detail area is hidden and the list is given height 545. Otherwise the box is
		/// unchecked, the detail area is shown and the list is set to 450. The flag flips at the
		/// end, so the next click does the opposite.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GroupClick2(Object sender, EventArgs e)
		{
			if (GroupState2)
			{
				Check_Barcode.Checked = true;
				this.GroupToggleImage.SetImageResource(Resource.Drawable.Group1);
				this.detailLayout.Visibility = ViewStates.Gone;
				// Is_DataGridView decides whether the grid or the list view receives the new
				// height. The other view keeps its current height.
				if (FentaRix.Global_Variables.Is_DataGridView)
				{
					this.GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(545);
				}
				else
				{
					Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(545);
				}
			}
			else
			{
				Check_Barcode.Checked = false;
				this.GroupToggleImage.SetImageResource(Resource.Drawable.Group2);
				this.detailLayout.Visibility = ViewStates.Visible;
				if (FentaRix.Global_Variables.Is_DataGridView)
				{
					this.GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
				}
				else
				{
					Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
				}
			}
			GroupState2 = !GroupState2;
		}
	}
}
