/*
 * Builds a portrait, untitled screen that lists the bills to compare, each as a row with a
 * progress bar. OnCreate finds the controls, shows a progress dialog that cannot be cancelled, and
 * starts one of two loader threads depending on whether a file exists under CE_FileAddress_Path.
 * LoadDiffList reads configuration tables from the shared DataSet_XML_Message and builds one
 * DiffData per bill, with its table names, SQL from DiffSelectSQL and its row's progress bar. It
 * hands each row to the UI thread, then dismisses the dialog, attaches the diff button handler
 * and, if IsAutoDiff is set, starts AutoDiffStart on another thread.
 */
#pragma warning disable 1591

namespace XH_Bill
{
	[global::Android.App.Activity (Label = "版本差异处理")]
	public partial class Diff_Activity : global::Android.App.Activity
	{
		/// <summary>
		/// One TableRow per bill is added here. Rows are added only inside RunOnUiThread callbacks,
		/// because the loader builds them on a worker thread.
		/// </summary>
		private global::Android.Widget.TableLayout tableMain;
		/// <summary>
		/// Created in OnCreate before the loader thread starts, since the loader appends to it at
		/// once. Each entry is added just before its row is queued for tableMain, so list order
		/// matches row order.
		/// </summary>
		private System.Collections.Generic.List<FentaRix.DiffData> diffDataList;
		/// <summary>
		/// Set to DiffStat.None in OnCreate, before any loading starts.
		/// </summary>
		private DiffStat diffState;
		/// <summary>
		/// On the LoadDiffList path, this gets its Click handler only after every row has been
		/// built.
		/// </summary>
		private global::Android.Widget.Button btnDiff;
		private global::Android.Widget.Button btnCancel;
		private bool isBusy;
		private System.Threading.Thread workThread;
		/// <summary>
		/// Shown in OnCreate before the loader thread starts, and dismissed at the end of
		/// LoadDiffList whether or not loading threw.
		/// </summary>
		private FentaRix.User_ProgressBarDialog progressDialog;
		private System.Nullable<System.DateTime> startTime;
		/// <summary>
		/// Reset to 0 in OnCreate, before the list is loaded.
		/// </summary>
		private int currentIndex;
		private System.Data.DataSet diffDataSet;
		private bool isDone;

		/// <summary>
		/// Sets up the screen on the UI thread and hands list building to a worker thread, so the
		/// dialog can show while the tables are read. Any exception in the outer block is swallowed
		/// without a report.
		/// </summary>
		protected override void OnCreate (global::Android.OS.Bundle bundle)
		{
			GCLJJsFRypNQtt3fjt.cPAqR8S5uoJskt8FdK.mdhYR9JuiBmmN(this);

			base.OnCreate (bundle);
			
			// Android requires window features to be requested before SetContentView adds content;
			// it throws if they are requested afterwards.
			base.RequestWindowFeature (global::Android.Views.WindowFeatures.NoTitle);
			SetContentView (global::XH_Bill.Resource.Layout.DiffFrm);
			diffState = global::XH_Bill.DiffStat.None;
			RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
			try
			{
				//获取布局控件
				global::Android.Widget.Button btn_back = base.FindViewById<global::Android.Widget.Button> (Resource.Id.DiffFrm_BtnLeft);
				// Invisible hides the button but keeps its space in the layout, so the header
				// keeps its arrangement.
				btn_back.Visibility = global::Android.Views.ViewStates.Invisible;
				// This read has its own try block, so a failure here leaves IsAutoDiff at its
				// prior value and setup continues. A missing extra yields the default false.
				try
				{
					//标记是否自动开始比较
					IsAutoDiff = Intent.GetBooleanExtra(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32640), false);
				}
				catch
				{
                }
				currentIndex = 0;
				btnDiff = base.FindViewById<global::Android.Widget.Button> (Resource.Id.DiffFrm_Btn_Diff);
				btnCancel = base.FindViewById<global::Android.Widget.Button> (Resource.Id.DiffFrm_Btn_Cancel);
				tableMain = base.FindViewById<global::Android.Widget.TableLayout> (Resource.Id.DiffFrm_gv_Main);
				// All columns stretch to fill the width, and column index 2 is also marked
				// stretchable explicitly.
				tableMain.StretchAllColumns = true;
				tableMain.SetColumnStretchable (2, true);
				// The list must exist before either loader thread starts, because both write into
				// it from the worker thread.
				diffDataList = new System.Collections.Generic.List<FentaRix.DiffData> ();
				((global::Android.Views.View)tableMain.Parent).SetBackgroundColor (global::Android.Graphics.Color.White);
                //取消
				btnCancel.Click += Btn_Cancel_Click;
				//声明进度对话框
				progressDialog = new FentaRix.User_ProgressBarDialog (this, Resource.Style.MyDialog) { IsShowBtn = false };
				
				progressDialog.SetMessage(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32656));
				// With cancel turned off, the back key cannot close the dialog. It closes only
				// through the Dismiss queued at the end of loading.
				progressDialog.SetCancelable (false);
				progressDialog.Show ();
				// The cloud loader is chosen only if a file exists at that path. Otherwise
				// LoadDiffList builds the list from the local tables.
				bool bol_useCloud = false;
				if (System.IO.File.Exists (FentaRix.Global_Variables.CommonVariable.CE_FileAddress_Path + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32674)))
				{
					bol_useCloud = true;
				}
				if (bol_useCloud)
				{
					//启动线程异步加载列表
					new System.Threading.Thread (new System.Threading.ThreadStart (LoadDiffList_Cloud)).Start ();
				}
				else
				{
					//启动线程异步加载列表
					new System.Threading.Thread (new System.Threading.ThreadStart (LoadDiffList)).Start ();
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Runs on a worker thread. It builds the list in three steps: two fixed entries from one
		/// configuration table, one from a second table, then one entry per bill in the
		/// table-structure table that passes Diff_IsBill_GO. Every step reads only row 0 of its
		/// lookup results. A throw anywhere stops the remaining rows from being built and is
		/// reported in the catch, but the closing steps below it still run.
		/// </summary>
		void LoadDiffList()
		{
			//整理单据差异表
			try
			{
				//销售订单
				System.Data.DataTable dt_temp = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(29748)];
				// A missing table is skipped. An existing table with no rows makes Rows[0] throw,
				// which ends the whole list build in the catch.
				if (dt_temp != null)
				{
					// Both entries built from this table share this trimmed, upper-cased ID. They
					// differ only in the name and key columns they read.
					string strID = dt_temp.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(268)].ToString().Trim().ToUpper();
					string ZbName = dt_temp.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(29772)].ToString().Trim();
					string strKEY = dt_temp.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(29824)].ToString().Trim();
					string strT6Name = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32696);
					// Without a key value, no entry or row is created for this configuration.
					if (!string.IsNullOrWhiteSpace(strKEY))//只处理填写了关键字的
					{
						// A blank table name falls back to the same string used as the bill name
						// below.
						if (string.IsNullOrWhiteSpace(ZbName))
						{
							ZbName = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32696);
						}

						FentaRix.DiffData dfData = new FentaRix.DiffData();
						dfData.BillID = strID;
						dfData.BillName = strT6Name;
						dfData.State = "";
						// The font size is the screen's own Ctrl_TextSize plus the global
						// System_TextSize. For example, 2 and 14 give 16.
						dfData.FontSize = Ctrl_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
						dfData.M_TableName = ZbName;
						// The key text has one substring replaced with another before
						// DiffSelectSQL builds the main-table query for this bill.
						dfData.M_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName, dfData.M_TableName,eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32696), strKEY.Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));

						//添加进度行记录
						global::Android.Views.View itemLayout_k = LayoutInflater.Inflate(Resource.Layout.DiffItem, null, false);
						// The label and progress bar come from a freshly inflated DiffItem layout.
						// Each bill therefore gets its own controls.
						global::Android.Widget.TextView labDiffItem_BillName = itemLayout_k.FindViewById<Android.Widget.TextView>(Resource.Id.DiffItem_BillName);
						global::Android.Widget.ProgressBar diffItemPB = itemLayout_k.FindViewById<Android.Widget.ProgressBar>(Resource.Id.DiffItem_ProgressBar);

						// The sizes go through GetAndroid_Width and GetAndroid_Height rather than
						// being set as raw pixels: 200 wide and 50 high for the label, and 40 high
						// for the bar.
						labDiffItem_BillName.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(200);
						labDiffItem_BillName.Gravity = global::Android.Views.GravityFlags.CenterVertical;
						diffItemPB.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(40);
						labDiffItem_BillName.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(50);
						labDiffItem_BillName.SetText(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3536) + dfData.BillName, global::Android.Widget.TextView.BufferType.Normal);
						labDiffItem_BillName.TextSize = dfData.FontSize;
						labDiffItem_BillName.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);

						itemLayout_k.SetBackgroundResource(Resource.Drawable.Layout_ALL);
						global::Android.Widget.TableRow row_k = new Android.Widget.TableRow(this);
						row_k.AddView(itemLayout_k);

						// The bar is kept on the data object so later work can update it for this
						// bill without searching the table.
						dfData.ProgressBar = diffItemPB;
						diffDataList.Add(dfData);

						// Android lets only the UI thread change the view tree, so the row is
						// added there. Each block has its own row local, so each callback adds its
						// own row.
						RunOnUiThread(() =>
						{
							//添加线程行记录		
							tableMain.AddView(row_k);
						});
					}
					// The second configuration reads the same row 0 but takes its name and key
					// from different columns and uses a different bill name.
					strID = dt_temp.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(268)].ToString().Trim().ToUpper();
					ZbName = dt_temp.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(29874)].ToString().Trim();
					strKEY = dt_temp.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(29912)].ToString().Trim();
					strT6Name = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32708);
					if (!string.IsNullOrWhiteSpace(strKEY))//只处理填写了关键字的
					{
						if (string.IsNullOrWhiteSpace(ZbName))
						{
							ZbName = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32708);
						}
						FentaRix.DiffData dfData = new FentaRix.DiffData();
						dfData.BillID = strID;
						dfData.BillName = strT6Name;
						dfData.State = "";
						dfData.FontSize = Ctrl_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
						dfData.M_TableName = ZbName;
						dfData.M_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName, dfData.M_TableName,eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32708), strKEY.Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));


						//添加进度行记录
						global::Android.Views.View itemLayout_j = LayoutInflater.Inflate(Resource.Layout.DiffItem, null, false);
						global::Android.Widget.TextView labDiffItem_BillName = itemLayout_j.FindViewById<Android.Widget.TextView>(Resource.Id.DiffItem_BillName);
						global::Android.Widget.ProgressBar diffItemPB = itemLayout_j.FindViewById<Android.Widget.ProgressBar>(Resource.Id.DiffItem_ProgressBar);

						labDiffItem_BillName.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(200);
						labDiffItem_BillName.Gravity = global::Android.Views.GravityFlags.CenterVertical;
						diffItemPB.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(40);
						labDiffItem_BillName.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(50);
						labDiffItem_BillName.SetText(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3536) + dfData.BillName, global::Android.Widget.TextView.BufferType.Normal);
						labDiffItem_BillName.TextSize = dfData.FontSize;
						labDiffItem_BillName.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);
						itemLayout_j.SetBackgroundResource(Resource.Drawable.Layout_ALL);

						//添加进度行记录
						global::Android.Widget.TableRow row_j = new Android.Widget.TableRow(this);
						row_j.AddView(itemLayout_j);
						dfData.ProgressBar = diffItemPB;
						diffDataList.Add(dfData);

						RunOnUiThread(() =>
						{
							//添加线程行记录
							tableMain.AddView(row_j);
						});

					}
				}
				//分销订单
				System.Data.DataTable dt_temp_2 = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7924)];
				// Same pattern for the second configuration table, which yields at most one entry.
				if (dt_temp_2 != null)
				{
					string strID = dt_temp_2.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(268)].ToString().Trim().ToUpper();
					// ZbName starts empty here, so the fallback below always applies. The table
					// name then equals the bill name string.
					string ZbName = "";
					string strKEY = dt_temp_2.Rows[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32720)].ToString().Trim();
					string strT6Name = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32754);
					if (!string.IsNullOrWhiteSpace(strKEY))//只处理填写了关键字的
					{
						if (string.IsNullOrWhiteSpace(ZbName))
						{
							ZbName = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32754);
						}
						FentaRix.DiffData dfData = new FentaRix.DiffData();
						dfData.BillID = strID;
						dfData.BillName = strT6Name;
						dfData.State = "";
						dfData.FontSize = Ctrl_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
						dfData.M_TableName = ZbName;
						dfData.M_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName, dfData.M_TableName, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32754), strKEY.Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));

						//添加进度行记录
						global::Android.Views.View itemLayout_i = LayoutInflater.Inflate(Resource.Layout.DiffItem, null, false);
						global::Android.Widget.TextView labDiffItem_BillName = itemLayout_i.FindViewById<Android.Widget.TextView>(Resource.Id.DiffItem_BillName);
						global::Android.Widget.ProgressBar diffItemPB = itemLayout_i.FindViewById<Android.Widget.ProgressBar>(Resource.Id.DiffItem_ProgressBar);

						labDiffItem_BillName.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(200);
						labDiffItem_BillName.Gravity = global::Android.Views.GravityFlags.CenterVertical;
						diffItemPB.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(40);
						labDiffItem_BillName.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(50);
						labDiffItem_BillName.SetText(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3536) + dfData.BillName, global::Android.Widget.TextView.BufferType.Normal);
						labDiffItem_BillName.TextSize = dfData.FontSize;
						labDiffItem_BillName.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);

						itemLayout_i.SetBackgroundResource(Resource.Drawable.Layout_ALL);

						global::Android.Widget.TableRow row_i = new Android.Widget.TableRow(this);
						row_i.AddView(itemLayout_i);
						dfData.ProgressBar = diffItemPB;
						diffDataList.Add(dfData);

						RunOnUiThread(() =>
						{
							//添加线程行记录
							tableMain.AddView(row_i);

						});
					}
				}

				//表结构
				System.Data.DataTable dt_table = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(184)];//表结构
				// This maps bill ID to bill name. Add throws on a repeated ID, which sends control
				// to the outer catch and stops building further rows.
				System.Collections.Generic.Dictionary<string, string> dicBill = new System.Collections.Generic.Dictionary<string, string>();
				// The filter and sort are set on the shared table's DefaultView and stay there
				// afterwards. ToTable copies only the matching rows, in sorted order, into a new
				// table that this loop reads.
				dt_table.DefaultView.RowFilter = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32770);
				dt_table.DefaultView.Sort = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32790);
				dt_table = dt_table.DefaultView.ToTable();
				for (int i = 0; i < dt_table.Rows.Count; i++)
				{
					string str_id = dt_table.Rows[i][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(268)].ToString().Trim().ToUpper();
					string str_name = dt_table.Rows[i][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(204)].ToString().Trim().ToUpper();
					// The default is to include the bill. Diff_IsBill_GO receives it by ref and
					// can turn it off.
					bool go = true;

					try
					{
						// If this call throws, go keeps its last value: true, unless the call had
						// already changed it. The bill is included in that case.
						User_ChangeClass.Diff_IsBill_GO(null, str_name, ref go);
					}
					catch
					{ }

					if (go)
					{
						dicBill.Add(str_id, str_name);
					}
				}
				//其它单据
				foreach (string key in dicBill.Keys)
				{
					FentaRix.DiffData dfData = new FentaRix.DiffData();
					dfData.BillID = key;
					dfData.BillName = dicBill[key];
					dfData.State = "";
					dfData.FontSize = Ctrl_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
					string table = "";
					string table2 = "";
					// The filter is built by concatenating the bill ID between two fixed strings.
					// When several rows match, only the first is used.
					System.Data.DataRow[] drs = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(276)].Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32814) + key.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262));//获取主表
					if (drs.Length > 0)
					{
						// If the ERPTABLE cell has text, it becomes the table name as is. If it is
						// blank, the name falls back to the other name column.
						table = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(378)].ToString();//ERPTABLE
						if (string.IsNullOrWhiteSpace(table))
						{
							if (string.IsNullOrWhiteSpace(drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString()))
							{
								dfData.M_TableName = "";
								dfData.M_SQL = "";
							}
							else
							{
								// The name is the column value followed by the separator string
								// and table2. table2 is never assigned in this method, so it stays
								// empty.
								dfData.M_TableName = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(462) + table2;
								dfData.M_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName,drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32834), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
							}
						}
						else
						{
							dfData.M_TableName = table;
							// In both branches the SQL is built from the column-432 name. Only the
							// stored table name depends on ERPTABLE.
							dfData.M_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName, drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32834), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
						}
					}
					else
					{
						// When no row matches, both the name and the SQL are empty strings, never
						// null.
						dfData.M_TableName = "";
						dfData.M_SQL = "";
					}
					// The same three-way choice as for the main table, using the entry table and a
					// different type argument for DiffSelectSQL. The result goes into the D_
					// fields.
					drs = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(316)].Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32814) + key.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262));//获取分录
					if (drs.Length > 0)
					{
						table = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(378)].ToString();//ERPTABLE
						if (string.IsNullOrWhiteSpace(table))
						{
							if (string.IsNullOrWhiteSpace(drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString()))
							{
								dfData.D_TableName = "";
								dfData.D_SQL = "";
							}
							else
							{
								dfData.D_TableName = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(462) + table2;
								dfData.D_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName,drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32842), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
							}
						}
						else
						{
							dfData.D_TableName = table;
							dfData.D_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName, drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32842), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
						}
					}
					else
					{
						dfData.D_TableName = "";
						dfData.D_SQL = "";
					}
					// Same choice again for the serial-number table. The result goes into the SN_
					// fields, and a missing row leaves both empty.
					drs = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32850)].Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32814) + key.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262));//获取分录序列号
					if (drs.Length > 0)
					{
						table = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(378)].ToString();//ERPTABLE
						if (string.IsNullOrWhiteSpace(table))
						{
							if (string.IsNullOrWhiteSpace(drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString()))
							{
								dfData.SN_TableName = "";
								dfData.SN_SQL = "";
							}
							else
							{
								dfData.SN_TableName = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(462) + table2;
								dfData.SN_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName,drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32878), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
							}
						}
						else
						{
							dfData.SN_TableName = table;
							dfData.SN_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName, drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32878), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
						}
					}
					else
					{
						dfData.SN_TableName = "";
						dfData.SN_SQL = "";
					}
					// Same choice for the linked-bill table. The result goes into the CS_ fields,
					// completing the four table and SQL pairs for this bill.
					drs = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(336)].Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32814) + key.ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262));//获取分录关联单据
					if (drs.Length > 0)
					{
						table = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(378)].ToString();//ERPTABLE
						if (string.IsNullOrWhiteSpace(table))
						{
							if (string.IsNullOrWhiteSpace(drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString()))
							{
								dfData.CS_TableName = "";
								dfData.CS_SQL = "";
							}
							else
							{
								dfData.CS_TableName = drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(462) + table2;
								dfData.CS_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName,drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32888), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
							}
						}
						else
						{
							dfData.CS_TableName = table;
							dfData.CS_SQL = global::XH_Bill.User_ChangeClass.DiffSelectSQL(this, dfData.BillName,drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(432)].ToString(),eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32888), drs[0][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16630)].ToString().Replace(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(26288), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204)));
							
						}
					}
					else
					{
						dfData.CS_TableName = "";
						dfData.CS_SQL = "";
					}

					//添加进度行记录
					global::Android.Views.View itemLayout = LayoutInflater.Inflate(Resource.Layout.DiffItem, null, false);
					// The row setup repeats the fixed entries' steps, so every bill row has the
					// same label width, heights, text colour and background.
					global::Android.Widget.TextView labDiffItem_BillName = itemLayout.FindViewById<Android.Widget.TextView>(Resource.Id.DiffItem_BillName);
					global::Android.Widget.ProgressBar diffItemPB = itemLayout.FindViewById<Android.Widget.ProgressBar>(Resource.Id.DiffItem_ProgressBar);

					labDiffItem_BillName.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(200);
					labDiffItem_BillName.Gravity = global::Android.Views.GravityFlags.CenterVertical;
					diffItemPB.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(40);
					labDiffItem_BillName.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(50);
					labDiffItem_BillName.SetText(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3536) + dfData.BillName, global::Android.Widget.TextView.BufferType.Normal);
					labDiffItem_BillName.TextSize = dfData.FontSize;
					labDiffItem_BillName.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);

					itemLayout.SetBackgroundResource(Resource.Drawable.Layout_ALL);


					global::Android.Widget.TableRow row = new Android.Widget.TableRow(this);
					row.AddView(itemLayout);
					dfData.ProgressBar = diffItemPB;
					diffDataList.Add(dfData);

					// The add is queued to the UI thread. Row order follows the order of the
					// calls, which matches the order in diffDataList.
					RunOnUiThread(() =>
					{
						//添加线程行记录
						tableMain.AddView(row);
					});
				}
			}
			catch (System.Exception ex)
			{
				// The error is shown through MessgeError with two fixed strings and true.
				// Execution then falls through to the closing steps, so the screen keeps any rows
				// already added.
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "",eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32896), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(32912), true);
			}

			// This sits outside the try, so the dialog is dismissed even after an error. After it
			// is queued, the diff button gets its handler, so a tap before loading finishes starts
			// nothing.
			RunOnUiThread(() =>
			{
				//调整进度对话框关闭
				progressDialog.Dismiss ();
			});
			//添加开始事件监听
			btnDiff.Click += Btn_Diff_Click;
		    //标记自动开始
			if (IsAutoDiff)
			{
				// AutoDiffStart runs on its own thread so this loader can return, and it starts
				// only after every row and DiffData entry has been added.
				new System.Threading.Thread(new System.Threading.ThreadStart(AutoDiffStart)).Start();
			}
		}
	}
}
#pragma warning restore 1591
