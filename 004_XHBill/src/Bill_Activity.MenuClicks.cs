/*
 * Menu handlers for a bill screen that move bill data between a local SQLite temporary detail
 * table, SQL Server and the activity's shared fields. Two handlers archive the temporary detail
 * rows to a file and then delete them. One rebuilds the on-screen bill from those rows, and two
 * send the open bill to a printer. The rebuild handler fills M_DataTable and D_DataTable and sets
 * M_Main_ID and IsCheck_IsPDA, which the print handlers read; they refuse to print while M_Main_ID
 * is empty. Every handler reports errors through MessgeError.
 */
#pragma warning disable 1591

namespace XH_Bill
{
	public partial class Bill_Activity : global::Android.App.Activity
	{
		#region 消息函数
		/// <summary>
		/// Archives the temporary detail rows to "&lt;detail table&gt;.xml", deletes them from the
		/// local table, then passes true to User_Change.Bill_TemporaryDel_Last when User_Change is
		/// set.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Bill_ADD_MClick(object sender, global::System.EventArgs e)
		{
			// Before clearing, the current temporary detail rows are written to an XML file named
			// after the detail table, so they can be restored later. The XML save must run first,
			// because the DELETE below removes the same rows.
			global::FentaRix.Global_Variables.FunctionSet.SaveXML(
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
					this,
					global::FentaRix.ConnectionType.LocalHost,
					("SELECT * FROM " + D_TableName_CE + " Where " + global::FentaRix.Global_Variables.CommonVariable.PDA_RowNum),
					true),
				(D_TableName_CE + ".xml"), "");
			//
			global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(
				this,
				global::FentaRix.ConnectionType.LocalHost,
				("DELETE FROM " + D_TableName_CE + " WHERE " + global::FentaRix.Global_Variables.CommonVariable.PDA_RowNum));
			//
			User_Change?.Bill_TemporaryDel_Last(this, BillName, true);
		}
		/// <summary>
		/// Restores a bill from the local temporary detail table. The first detail row carries the
		/// bill key and a 0/1 source flag, and the master row is loaded from local SQLite or SQL
		/// Server according to that flag. Both tables are then pushed into the screen, the list and
		/// the totals line.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Bill_Set_MClick(object sender, global::System.EventArgs e)
		{
			try
			{
				// The key and the flag are read only from row 0; an empty temp table makes Rows[0]
				// throw, which lands in the catch below and is shown as a fill error.
				D_DataTable =
					global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
						this,
						global::FentaRix.ConnectionType.LocalHost,
						("SELECT * FROM " + D_TableName_CE + " Where " + global::FentaRix.Global_Variables.CommonVariable.PDA_RowNum),
						true);
				string BillGuid = D_DataTable.Rows[0][global::FentaRix.Global_Variables.CommonVariable.PDA_BillGuid].ToString();
				int IsPDA = System.Convert.ToInt32(D_DataTable.Rows[0][global::FentaRix.Global_Variables.CommonVariable.PDA_IsPDA].ToString());
				// The two bookkeeping columns are removed right after being read, so they do not
				// travel on into Set_Select_M_Table, the grid or the list.
				D_DataTable.Columns.Remove(global::FentaRix.Global_Variables.CommonVariable.PDA_BillGuid);
				D_DataTable.Columns.Remove(global::FentaRix.Global_Variables.CommonVariable.PDA_IsPDA);
				//获取单据
				if (IsPDA == 1)
				{
					// Flag 1: the master row is read from the local master table by the key, which
					// SetSqliteValue formats for the key column type.
					M_DataTable =
						global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
							this,
							global::FentaRix.ConnectionType.LocalHost,
							("SELECT * FROM " + M_TableName_CE + " WHERE " + M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(BillGuid, M_ID_ColumnType)),
							true);
				}
				else
				{
					// Any other flag value: the master comes from SQL Server through the stored
					// procedure named in the "表名称" column. It is called with the current
					// connection id (@@SPID) as the session argument, the key column name, and the
					// formatted key.
					M_DataTable =
						global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(
							this,
							null,
							"DECLARE @SESSIONID VARCHAR(50)\n" +
							"SELECT @SESSIONID= @@SPID\n" +
							"EXEC " + M_SqlRow["表名称"].ToString().Trim() + " @SESSIONID,'" + M_ID_ColumnName + "'," + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(BillGuid, M_ID_ColumnType) + "",
							true);
					// Null and empty results both throw the same message, which the outer catch
					// shows, so nothing below runs without a master row.
					if (M_DataTable == null) { throw new System.Exception("读取主表信息失败！"); }
					if (M_DataTable.Rows.Count == 0) { throw new System.Exception("读取主表信息失败！"); }
					//M_DataTable：为发送时的DataTable(里面的DataColumn发送数据时进行了转换，例如：bit类型会变更为char),将单据网络下载变更为写入本地临时表，需要修复M_DataTable的DataColumn类型
					if ((!string.IsNullOrWhiteSpace(M_GuidColumns)) || (!string.IsNullOrWhiteSpace(D_GuidColumns)))
					{
						// Only M_GuidColumns is acted on here; the list is split on ';', and names
						// that the table lacks are skipped.
						if (!string.IsNullOrWhiteSpace(M_GuidColumns))
						{
							string[] GuidColumnsArray = M_GuidColumns.Split(';');
							// A column's DataType can only be changed while the table holds no
							// rows, so the schema is cloned empty, Char columns are retyped to
							// string, and the rows are copied in afterwards. Example: with "A;B"
							// where only A is Char, the clone has A as string and B unchanged.
							var M_DataTableDismantling = M_DataTable.Clone();
							bool IsAdd = false;
							foreach (string ColumnsName in GuidColumnsArray)
							{
								if (M_DataTableDismantling.Columns.Contains(ColumnsName))
								{
									global::System.Data.DataColumn dr = M_DataTableDismantling.Columns[ColumnsName];
									if (dr.DataType.Name.ToUpper() == "Char".ToUpper())
									{
										IsAdd = true;
										dr.DataType = typeof(string);
									}
								}
							}
							// The rebuilt table replaces M_DataTable only when at least one column
							// was retyped; ItemArray copies each row's values into the new schema.
							if (IsAdd)
							{
								foreach (global::System.Data.DataRow dr in M_DataTable.Rows) { M_DataTableDismantling.Rows.Add(dr.ItemArray); }
								M_DataTable = M_DataTableDismantling;
							}
						}
					}
					// Both tables and both control lists are passed by ref, so this call can
					// replace any of them before the lines below read the fields.
					User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
				}
				// Only the first master row is displayed. From here on the screen holds an
				// existing bill, so IsNewBill is cleared.
				DisplayInfo_M(M_DataTable.Rows[0]);
				IsNewBill = false;
				//字段处理
				if (IsPDA == 0) { M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString(); }
				else
				{
					// For a locally stored bill, a PDA device takes the key as M_Main_ID. A PC
					// device instead leaves M_Main_ID as it was and sets IsCheck_IsPDA, which the
					// PC print routes use to refuse printing or to print from memory.
					if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
					{
						M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
					}
					else
					{
						IsCheck_IsPDA = true;
					}
				}
				// The title suffix reflects the device kind (System_IsPDA), not where this bill
				// was loaded from.
				if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
				{
					Title = (BillName + "(PDA)");
				}
				else
				{
					Title = (BillName + "(PC)");
				}
				//设置明细表
				if (global::FentaRix.Global_Variables.Is_DataGridView)
				{
					// Either the detail table is bound to the grid, or the adapter and list view
					// are cleared, one unchecked item is added per detail row, and the adapter is
					// refreshed once at the end.
					GridView1.Set_SourceDataTable(D_DataTable, false);
				}
				else
				{
					NewAdapter.GoodsList.Clear();
					GoodsListView.Clear();
					for (int i = 0; i < D_DataTable.Rows.Count; i++)
					{
						global::FentaRix.GridViewType GT = new global::FentaRix.GridViewType();
						GT.SourceRow = D_DataTable.Rows[i];
						GT.CheckedValue = false;
						NewAdapter.AddItem(GT);
					}
					NewAdapter.NotifyDataSetChanged();
				}
				// Status line with the detail row count, the quantity total formatted "0" and the
				// amount total formatted "0.00"; the amount column's name comes from
				// M_SqlRow["金额合计"]. With three rows the text starts "3, 数量合计：".
				GoodsNumTextView.Text =
					(D_DataTable.Rows.Count.ToString() +
					", 数量合计：" + GoodsSumValue(D_Qty_ColumnName, "0") +
					", 金额合计：" + GoodsSumValue(M_SqlRow["金额合计"].ToString(), "0.00"));
				//Temporary
				User_Change?.Bill_TemporaryFill_Last(this, BillName, false);
			}
			catch (System.Exception ex)
			{
				global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", (BillName + "-->填充单据临时数据错误！"));
			}
		}
		/// <summary>
		/// Same archive-then-delete sequence as Bill_ADD_MClick, but the rows go to "&lt;detail
		/// table&gt;.trr" and Bill_TemporaryDel_Last receives false.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Bill_BackLast_MClick(object sender, global::System.EventArgs e)
		{
			global::FentaRix.Global_Variables.FunctionSet.SaveXML(
				global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
					this,
					global::FentaRix.ConnectionType.LocalHost,
					("SELECT * FROM " + D_TableName_CE + " Where " + global::FentaRix.Global_Variables.CommonVariable.PDA_RowNum),
					true),
				(D_TableName_CE + ".trr"), "");
			//
			global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(
				this,
				global::FentaRix.ConnectionType.LocalHost,
				("DELETE FROM " + D_TableName_CE + " WHERE " + global::FentaRix.Global_Variables.CommonVariable.PDA_RowNum));
			//
			User_Change?.Bill_TemporaryDel_Last(this, BillName, false);
		}
		/// <summary>
		/// Bluetooth print of the open bill. It re-reads master and detail rows by M_Main_ID
		/// instead of using the in-memory tables, then hands both to Bluetooth_Bill_Print with an
		/// empty button text.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Bill_PrintBluetooth_MClick(object sender, global::System.EventArgs e)
		{
			try
			{
				// Both guards show a message and return before any query runs.
				if (M_Main_ID == "") { global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "未读取单据信息，请打开单据后再试！", "", ""); return; }
				if (!User_Privilege.IsPrint) { global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有蓝牙打印权限！", "", ""); return; }
				global::System.Data.DataTable M_Print = new global::System.Data.DataTable();
				global::System.Data.DataTable D_Print = new global::System.Data.DataTable();
				// A PDA device reads the tables named in the "表名称" columns from local SQLite;
				// otherwise the "保存表名" tables are read from SQL Server. The master is filtered on
				// M_ID_ColumnName and the detail on D_M_ID_ColumnName, both against the same key
				// formatted by M_ID_ColumnType.
				if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
				{
					string MSqlcmdText = ("SELECT * FROM " + M_SqlRow["表名称"].ToString() + " WHERE " + M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
					string DSqlcmdText = ("SELECT * FROM " + D_SqlRow["表名称"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
					M_Print =
						global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
							this,
							global::FentaRix.ConnectionType.LocalHost,
							MSqlcmdText,
							false);
					D_Print =
						global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
							this,
							global::FentaRix.ConnectionType.LocalHost,
							DSqlcmdText,
							false);
				}
				else
				{
					string MSqlcmdText = ("SELECT * FROM " + M_SqlRow["保存表名"].ToString() + " WHERE " + M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
					string DSqlcmdText = ("SELECT * FROM " + D_SqlRow["保存表名"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
					M_Print =
						global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(
							this,
							null,
							MSqlcmdText,
							true);
					D_Print =
						global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(
							this,
							null,
							DSqlcmdText,
							true);
				}
				global::FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(
					this,
					BillName,
					Bill_XMLID,
					M_Print,
					D_Print,
					D_GoodsID_ColumnName,
					"");
			}
			catch (System.Exception ex)
			{
				global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", (BillName + "-->单据蓝牙打印异常"));
			}
		}
		/// <summary>
		/// Dispatches among three print routes. When IsPC_BillPrint is false, it does a Bluetooth
		/// print like Bill_PrintBluetooth_MClick but passes PC_Print_BtnText. When it is true, it
		/// uploads by socket if a settings file holds the upload-printer value, and otherwise
		/// offers a PC printer choice with optional lock printing.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Bill_PrintSocket_MClick(object sender, global::System.EventArgs e)
		{
			try
			{
				//PC场景
				if (IsPC_BillPrint)
				{
					// The file name combines SettingTime and LoginGuid, so the setting is kept per
					// login. Any content other than exactly "系统配置-->上传打印机" falls through to the PC
					// printer branch.
					if (global::FentaRix.Global_Variables.FunctionSet.ReadFileTxt(this, "系统配置-->DB" + global::FentaRix.Global_Variables.CommonVariable.SettingTime + "_Set_ID_54" + global::FentaRix.Global_Variables.CommonVariable.LoginGuid + ".txt", "", "") == "系统配置-->上传打印机")
					{
						try
						{
							if (M_Main_ID == "") { global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "未读取单据信息，请打开单据后再试！", "", ""); return; }
							if (!User_Privilege.IsPrint) { global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有蓝牙打印权限！", "", ""); return; }
							global::System.Data.DataTable M_Print = new global::System.Data.DataTable();
							global::System.Data.DataTable D_Print = new global::System.Data.DataTable();
							// A bill held on this device (PDA device, or a local bill opened on
							// PC) prints from copies of the in-memory tables. Whatever
							// Update_MTable_RowsValue writes into them stays out of M_DataTable
							// and D_DataTable, and printing stops if it returns false.
							if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA || IsCheck_IsPDA)
							{
								M_Print = M_DataTable.Copy();
								D_Print = D_DataTable.Copy();
								if (!global::FentaRix.Global_Variables.FunctionSet.Update_MTable_RowsValue(this, IsExistingBill, BillName, ref M_CtrlList, ref M_Print, ref D_Print, ref M_CtrlRows, "")) { return; }
							}
							else
							{
								// Otherwise the saved bill is re-read from the "保存表名" tables on
								// SQL Server.
								string MSqlcmdText = ("SELECT * FROM " + M_SqlRow["保存表名"].ToString() + " WHERE " + M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
								string DSqlcmdText = ("SELECT * FROM " + D_SqlRow["保存表名"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
								M_Print =
									global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(
										this,
										null,
										MSqlcmdText,
										true);
								D_Print =
									global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(
										this,
										null,
										DSqlcmdText,
										true);
							}
							// Copy count: an unparseable Bill_Print_Number keeps 1 and values
							// below 1 are raised to 1. So "0" or "abc" pass "1", and "3" passes
							// "3".
							int PrintNum = 1;
							try { PrintNum = System.Convert.ToInt32(global::FentaRix.Global_Variables.Struct_Print_Data.Bill_Print_Number); }
							catch { }
							if (PrintNum < 1) { PrintNum = 1; }
							global::FentaRix.Global_Variables.FunctionSet.Socket_Print(this, BillName, M_Print, D_Print, PrintNum.ToString());
						}
						catch (System.Exception ex)
						{
							global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", (BillName + "-->上传打印单据错误！"));
						}
					}
					else
					{
						// PC printing is refused on a PDA device, when no bill is open, or when
						// the open bill is a local one viewed on PC (IsCheck_IsPDA).
						if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
						{
							global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "PDA端不支持PC打印！", "", "");
							return;
						}
						if ((M_Main_ID == "") || (IsCheck_IsPDA))
						{
							global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "PC端PDA单据,不支持PC打印！", "", "");
							return;
						}
						if (!User_Privilege.IsPrint) { global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有PC打印权限！", "", ""); return; }
						// The formatted key and the printer selection array are taken once here
						// and captured by the dialog callbacks below, which run after this method
						// has returned.
						string SeedID = global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
						bool[] Bill_PrintNumberSelect = global::FentaRix.Global_Variables.FunctionSet.Get_Printer_Select();
						//锁单打印
						bool IsConsignmentPrint = false;
						try
						{
							// Lock printing is on only when the row from Open_Bill holds "是" in
							// its "商品ID" column; a null row or any exception leaves it off.
							global::System.Data.DataRow dr = global::FentaRix.Global_Variables.FunctionSet.Open_Bill("Uclass_COLLECTION_Gq_SmsForm");
							if (dr != null && dr["商品ID"].ToString() == "是") { IsConsignmentPrint = true; }
						}
						catch { }
						// With lock printing, a yes/no dialog comes first: "否" does nothing, and
						// "是" opens the printer choice.
						if (IsConsignmentPrint)
						{
							global::FentaRix.User_Dialog IsLockShowDialog = new global::FentaRix.User_Dialog(this, Resource.Style.MyDialog);
							IsLockShowDialog.SetTitle("提示信息");
							IsLockShowDialog.SetMessage("是否勾选锁单，进行单据打印？【锁单打印后单据将进行锁定】");
							IsLockShowDialog.SetButton1(
								"否",
								(a, s) =>
								{
								});
							IsLockShowDialog.SetButton2(
								"是",
								(a, s) =>
								{
									global::FentaRix.User_Dialog ShowList_P = new global::FentaRix.User_Dialog(this, Resource.Style.MyDialog);
									ShowList_P.SetTitle("请选择要打印的打印机：");
									// Printing happens in the list's selection callback, not in
									// the "取消"/"确定" buttons, whose handlers are empty.
									ShowList_P.SetListView_Multiselect(
										global::FentaRix.Global_Variables.CommonVariable.PrintNumberList,
										Bill_PrintNumberSelect,
										(A, S) =>
										{
											try
											{
												// Copies are printed so that the lock columns added
												// below do not alter M_DataTable.
												global::System.Data.DataTable M_Print = M_DataTable.Copy();
												global::System.Data.DataTable D_Print = D_DataTable.Copy();
												ShowList_P.Cancel();
												//锁单打印
												string UpdateText =
													"UPDATE " + M_SqlRow["保存表名"].ToString() +
													" SET " + M_SqlRow["锁单人名称"].ToString() + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue((global::FentaRix.Global_Variables.CommonVariable.LoginName + "-->锁单"), "NVarChar") + "," +
													" " + M_SqlRow["锁单人ID"].ToString() + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(global::FentaRix.Global_Variables.CommonVariable.LoginGuid, "NVarChar") + "" +
													" WHERE " + M_ID_ColumnName + " = " + SeedID;
												// The UPDATE writes the login name plus "-->锁单" and
												// the LoginGuid into the lock columns named by
												// M_SqlRow, for the row whose key equals SeedID.
												int cmdNumber =
													global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(
														this,
														null,
														UpdateText, true);
												// The print copy was taken before the UPDATE, so the
												// same lock values are added to it here. Otherwise
												// the printout would lack them.
												if (M_Print.Columns.Contains("锁单人名称") == false) { M_Print.Columns.Add("锁单人名称", typeof(string)); }
												foreach (global::System.Data.DataRow RowX in M_Print.Rows) { RowX["锁单人名称"] = (global::FentaRix.Global_Variables.CommonVariable.LoginName + "-->锁单"); }
												if (M_Print.Columns.Contains("锁单人ID") == false) { M_Print.Columns.Add("锁单人ID", typeof(string)); }
												foreach (global::System.Data.DataRow RowX in M_Print.Rows) { RowX["锁单人ID"] = global::FentaRix.Global_Variables.CommonVariable.LoginGuid; }

												//继续打印【商品ID为配货商品ID 采购商品ID】
												global::FentaRix.Global_Variables.FunctionSet.Socket_Print_PC_Login(this, BillName, M_Print, D_Print, PC_Print_BtnText, Bill_PrintNumberSelect);
											}
											catch (System.Exception ex)
											{
												global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", (BillName + "-->打印失败，请尝试刷新数据重试-2！"));
											}
										});
									ShowList_P.SetButton1(
										"取消",
										(b, t) =>
										{
										});
									ShowList_P.SetButton2(
										"确定",
										(b, t) =>
										{
										});
									ShowList_P.Show();
								});
							IsLockShowDialog.Show();
						}
						else
						{
							// Without lock printing, the in-memory tables are printed directly.
							// The dialog is cancelled only after Socket_Print_PC_Login returns, so
							// if it throws, the dialog stays open and the message is shown.
							global::FentaRix.User_Dialog ShowList_P = new global::FentaRix.User_Dialog(this, Resource.Style.MyDialog);
							ShowList_P.SetTitle("请选择要打印的打印机：");
							ShowList_P.SetListView_Multiselect(
								global::FentaRix.Global_Variables.CommonVariable.PrintNumberList,
								Bill_PrintNumberSelect,
								(A, S) =>
								{
									try
									{
										//继续打印【商品ID为配货商品ID 采购商品ID】
										global::FentaRix.Global_Variables.FunctionSet.Socket_Print_PC_Login(this, BillName, M_DataTable, D_DataTable, PC_Print_BtnText, Bill_PrintNumberSelect);
										ShowList_P.Cancel();
									}
									catch (System.Exception ex)
									{
										global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", (BillName + "-->打印失败，请尝试刷新数据重试-2！"));
									}
								});
							ShowList_P.SetButton1(
								"取消",
								(a, s) =>
								{
								});
							ShowList_P.SetButton2(
								"确定",
								(a, s) =>
								{
								});
							ShowList_P.Show();
						}
					}
				}
				//PDA场景
				else
				{
					// Bluetooth route used when IsPC_BillPrint is false; it re-reads rows exactly
					// as Bill_PrintBluetooth_MClick does.
					try
					{
						if (M_Main_ID == "") { global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "未读取单据信息，请打开单据后再试！", "", ""); return; }
						if (!User_Privilege.IsPrint) { global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有蓝牙打印权限！", "", ""); return; }
						global::System.Data.DataTable M_Print = new global::System.Data.DataTable();
						global::System.Data.DataTable D_Print = new global::System.Data.DataTable();
						if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
						{
							string MSqlcmdText = ("SELECT * FROM " + M_SqlRow["表名称"].ToString() + " WHERE " + M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
							string DSqlcmdText = ("SELECT * FROM " + D_SqlRow["表名称"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
							M_Print =
								global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
									this,
									global::FentaRix.ConnectionType.LocalHost,
									MSqlcmdText,
									false);
							D_Print =
								global::FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(
									this,
									global::FentaRix.ConnectionType.LocalHost,
									DSqlcmdText,
									false);
						}
						else
						{
							string MSqlcmdText = ("SELECT * FROM " + M_SqlRow["保存表名"].ToString() + " WHERE " + M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
							string DSqlcmdText = ("SELECT * FROM " + D_SqlRow["保存表名"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + global::FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
							M_Print =
								global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(
									this,
									null,
									MSqlcmdText,
									true);
							D_Print =
								global::FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(
									this,
									null,
									DSqlcmdText,
									true);
						}
						//继续打印【商品ID为配货商品ID 采购商品ID】
						global::FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(
							this,
							BillName,
							Bill_XMLID,
							M_Print,
							D_Print,
							D_GoodsID_ColumnName,
							PC_Print_BtnText);
					}
					catch (System.Exception ex)
					{
						global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", (BillName + "-->单据打印异常！"));
					}
				}
			}
			catch (System.Exception ex)
			{
				// Catches what escapes the branches before any dialog opens, such as a failing
				// settings-file read. Errors inside dialog callbacks are handled by their own
				// catch blocks, because those callbacks run after this method returns.
				global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", (BillName + "-->PC打印失败，请尝试刷新数据重试-1！"));
			}
		}
		#endregion 消息函数
	}
}
#pragma warning restore 1591
