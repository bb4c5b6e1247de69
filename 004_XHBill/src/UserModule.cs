/*
 * Lets one user's permissions be viewed and edited across four tables: module flags, store access
 * and two price-type tables, each keyed by a BillTypeID column that holds the user ID. OnCreate
 * builds four tabs, seeds 'PR' rows when they are absent, wires the save button and a menu for
 * copying permissions, then runs Read_Message on a worker task behind a progress dialog.
 * Read_Message seeds default rows for a user who has none, loads DataTables, pads them with
 * options not yet saved, and binds them to check lists on the UI thread. Saving writes each list
 * item back by delete-then-insert and, when the edited user is the logged-in OpenID, rebuilds the
 * global permission lists. CopyUserDataToNew copies all four tables from one user to one target,
 * or to every ID starting with the source ID, inside a single transaction on the shared
 * connection.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using Android.Util;


using FentaRix;

namespace XH_Bill
{
    [Activity(Label = "UserModule")]
    public class UserModule : Activity
    {
        public const string Tag = "用户权限";
        /// <summary>
        /// Tab host for the four pages. Tabs are added in OnCreate by content resource id, and
        /// T0tw1 is then read from it so each tab header can be restyled.
        /// </summary>
        private TabHost T0Tabl1;
        private TabWidget T0tw1;

        private LinearLayout page1;
        private LinearLayout page2;
        private LinearLayout page3;

        /// <summary>
        /// userlistview1 shows module rows other than PR2/PR3 and opens a detail screen on tap.
        /// userlistview2 is the PR2 option check list, userlistview3 holds both price tables and
        /// userlistview5 holds stores. The save handler reads back the adapters of the last three.
        /// </summary>
        private ListView userlistview1;
        private ListView userlistview2;
        private ListView userlistview3;
        private ListView userlistview5;

        /// <summary>
        /// All of uid's saved module rows with a non-empty ModuleID. Read_Message uses it to decide
        /// whether the user needs seeding, and as the source of saved flags for the option list.
        /// </summary>
        private DataTable dtModule;
        /// <summary>
        /// Module rows other than PR2 and PR3, shown read-only in userlistview1.
        /// </summary>
        private DataTable dtModule4;
        /// <summary>
        /// PR2 rows, padded in memory with fixed and custom option IDs; this is the source of the
        /// userlistview2 check list.
        /// </summary>
        private DataTable dtModule5;
        /// <summary>
        /// Rows of the first price table, padded with each price type not yet saved; they reach the
        /// price list tagged "0".
        /// </summary>
        private DataTable dtModule2;
        /// <summary>
        /// Rows of the second price table; they reach the price list tagged "1".
        /// </summary>
        private DataTable dtModule3;
        /// <summary>
        /// uid's store rows, shown in userlistview5.
        /// </summary>
        private DataTable dtModuleStore;
        private DataTable dtModule1;

        /// <summary>
        /// Shared progress dialog. It is created on the UI thread before a background job starts,
        /// and that job updates or dismisses it through RunOnUiThread; each new job replaces the
        /// reference.
        /// </summary>
        private FentaRix.User_ProgressBarDialog myDialog;

        /// <summary>
        /// 复制数据到另一个。
        /// </summary>
        /// <param name="context"></param>
        /// <param name="OldID">复制数据源</param>
        /// <param name="_NewID">为空则赋予给全部，否则为指定人员</param>
        public void CopyUserDataToNew(Context context, string OldID, string _NewID)
        {
            // Meant to run on a worker task. Every UI change is posted through RunOnUiThread, and
            // the outer catch swallows any remaining exception so the task never faults. One
            // command and one transaction on the shared global connection cover all four tables
            // and all targets, so either every copy commits or a failure rolls them all back.
            try
            {
                // Target user IDs: either the single _NewID or the prefix matches found below.
                List<string> NewID = new List<string>();
               
                // The same command runs every statement. Only CommandText changes, while @OldID
                // and @NewID stay attached throughout.
                SqlCommand cmd = new SqlCommand("", Global_Variables.DataBaseConnection.SqlConn);
                // The transaction is assigned before any statement runs: SqlCommand refuses to
                // execute on a connection with a pending local transaction unless the command
                // carries that transaction.
                cmd.Transaction = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction();
                try
                {
                    // A null OldID is sent as an empty string.
                    cmd.Parameters.Add("@OldID", SqlDbType.NVarChar).Value = OldID ?? "";
                    // An empty _NewID selects all-users mode; any other value, null included,
                    // becomes the single target. A null target then fails at NewID[i].ToString()
                    // and goes to the rollback path.
                    if (_NewID != "")
                    {
                        NewID.Add(_NewID);
                    }
                    else
                    {
                        // In all-users mode the targets are every BillTypeID in PDATable_Name that
                        // starts with OldID, because of the LIKE prefix match, other than OldID itself.
                        cmd.CommandText = "select BillTypeID from " + Global_Variables.CommonVariable.PDATable_Name + " where BillTypeID LIKE @OldID + '%' and BillTypeID <> @OldID";
                        // The fill reuses cmd, so this lookup also runs inside the transaction
                        // started above.
                        SqlDataAdapter daBillType = new SqlDataAdapter(cmd);
                        DataTable dtBillType = new DataTable();
                        daBillType.Fill(dtBillType);
                        for (int i = 0; i < dtBillType.Rows.Count; i++)
                        {
                            NewID.Add(dtBillType.Rows[i]["BillTypeID"].ToString());
                        }
                    }

                    // @NewID is added once, outside the loop. Each pass only sets its value, so
                    // the parameter list never grows.
                    cmd.Parameters.Add("@NewID", SqlDbType.NVarChar);
                    for (int i = 0; i < NewID.Count; i++)
                    {
                        cmd.Parameters["@NewID"].Value = NewID[i].ToString();

                        //删除原有权限
                        cmd.CommandText = "delete " + Global_Variables.CommonVariable.PDAStore_Module_Name + " where BillTypeID LIKE @NewID";
                        // The target's existing rows are removed first, so the copy replaces them
                        // instead of adding to them. With no '%' appended, this LIKE matches the
                        // target ID as a whole.
                        cmd.ExecuteNonQuery();

                        // Copies every source store row under the target ID. With no column list,
                        // the three selected values fill the table's columns in their declared
                        // order.
                        cmd.CommandText = "insert into " + Global_Variables.CommonVariable.PDAStore_Module_Name + " " +
                            "select @NewID,StoreID,IsJurisdiction from " + Global_Variables.CommonVariable.PDAStore_Module_Name + " where BillTypeID LIKE @OldID";
                        cmd.ExecuteNonQuery();
                        //提示
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                myDialog.SetMessage("正在拷贝权限:" + (i + 1).ToString() + "/" + NewID.Count + "...");
                            }
                            catch
                            {
                            }
                        });

                        // Same replace step for the first price table, keyed by PriceTypeID.
                        cmd.CommandText = "delete " + Global_Variables.CommonVariable.PDAPrice_Module_Name + " where BillTypeID LIKE @NewID";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "insert into " + Global_Variables.CommonVariable.PDAPrice_Module_Name + " " +
                            "select @NewID,PriceTypeID,IsJurisdiction from " + Global_Variables.CommonVariable.PDAPrice_Module_Name + " where BillTypeID LIKE @OldID";
                        cmd.ExecuteNonQuery();
                        //提示
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                myDialog.SetMessage("正在拷贝权限:" + (i + 1).ToString() + "/" + NewID.Count + "...");
                            }
                            catch
                            {
                            }
                        });

                        // Same replace step for the module table, so every module flag follows the
                        // source, the PR2 options included.
                        cmd.CommandText = "delete " + Global_Variables.CommonVariable.PDAModule_Android_Name + " where BillTypeID LIKE @NewID";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " " +
                            "select @NewID,ModuleID,IsJurisdiction from " + Global_Variables.CommonVariable.PDAModule_Android_Name + " where BillTypeID LIKE @OldID";
                        cmd.ExecuteNonQuery();
                        //提示
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                myDialog.SetMessage("正在拷贝权限:" + (i + 1).ToString() + "/" + NewID.Count + "...");
                            }
                            catch
                            {
                            }
                        });

                        // Same replace step for the second price table, the last of the four for
                        // each target.
                        cmd.CommandText = "delete " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " where BillTypeID LIKE @NewID";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "insert into " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " " +
                            "select @NewID,PriceTypeID,IsJurisdiction from " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " where BillTypeID LIKE @OldID";
                        cmd.ExecuteNonQuery();
                        //提示
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                myDialog.SetMessage("正在拷贝权限:" + (i + 1).ToString() + "/" + NewID.Count + "...");
                            }
                            catch
                            {
                            }
                        });
                    }
                    // Commit comes only after every target is done. With three targets, all 24
                    // deletes and inserts commit together.
                    cmd.Transaction.Commit();
                    cmd.Dispose();
                 

                    // A single-target paste also finishes the activity, whose lists were loaded
                    // before the copy. In all-users mode the edited user was only the source, so
                    // the screen stays open.
                    if (_NewID != "")
                    {
                        RunOnUiThread(() =>
                        {
                            //提示
                            Toast.MakeText(this, "权限拷贝成功。", ToastLength.Short).Show();
                            try
                            {
                                myDialog.Dismiss();
                            }
                            catch
                            {
                            }
                            try
                            {
                                this.Finish();
                            }
                            catch
                            {
                            }
                        });

                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            //提示
                            Toast.MakeText(this, "权限拷贝成功。", ToastLength.Short).Show();
                            try
                            {
                                myDialog.Dismiss();
                            }
                            catch
                            {
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    // On failure, the dismissal and error report are posted to the UI thread, and
                    // the rollback runs here on the worker thread right after that post.
                    try
                    {
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                myDialog.Dismiss();
                            }
                            catch
                            {
                            }
                            try
                            {
                                Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "", true);
                            }
                            catch
                            {
                            }
                        });

                        if (cmd != null)
                        {
                            if (cmd.Transaction != null)
                            {
                                cmd.Transaction.Rollback();
                            }
                            cmd.Dispose();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }


        }


        /// <summary>
        /// Scratch SQL text shared by OnCreate, Read_Message and GetPDAModule. Read_Message runs on
        /// a worker task, so the value only holds right after it is set.
        /// </summary>
        string sqlcommand = "";
        /// <summary>
        /// Lifecycle entry. It reads the user from the intent, builds the tabs and handlers, then
        /// hands loading to Read_Message on a worker task. The save handler depends on the adapters
        /// that this load binds.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            CrashHelper.CaughtException(this);
            
            base.OnCreate(bundle);
            // Android accepts window features only before SetContentView, so this call has to come
            // first.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.UserModule);

            // Both values come from the intent extras "uid" and "username". If "uid" is missing,
            // uid becomes null. SqlText then turns it into "" inside queries, while the save
            // handler's uid.ToUpper() throws and ends in the failure toast.
            uid = Intent.GetStringExtra("uid");
            username = Intent.GetStringExtra("username");
            this.Title = "设置 - " + username;

            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            T0Tabl1 = FindViewById<TabHost>(Resource.Id.New_usermodule_tab);
            page1 = FindViewById<LinearLayout>(Resource.Id.New_usermodule_page1);
            page2 = FindViewById<LinearLayout>(Resource.Id.New_usermodule_page2);
            page3 = FindViewById<LinearLayout>(Resource.Id.New_usermodule_page3);
            userlistview1 = FindViewById<ListView>(Resource.Id.New_usermodule_lv1);
            userlistview2 = FindViewById<ListView>(Resource.Id.New_usermodule_lv2);
            userlistview3 = FindViewById<ListView>(Resource.Id.New_usermodule_lv3);
            // The fourth list view is found under the lv4 id but kept in userlistview5, and the
            // store list is bound to it.
            userlistview5 = FindViewById<ListView>(Resource.Id.New_usermodule_lv4);

            TextView tt = FindViewById<TextView>(Resource.Id.New_usermodule_Title_TextView);
            tt.Text = "设置 - " + username;


            Button BtnLeft = FindViewById<Button>(Resource.Id.New_usermodule_BtnLeft);

            BtnLeft.Click += delegate
            {
                this.Finish();
            };

            Button BtnRight = FindViewById<Button>(Resource.Id.New_usermodule_BtnRight);
            try
            {
                // The right button opens a menu with three actions: record this user's ID for
                // pasting, paste a recorded ID onto this user, and copy this user to every
                // matching ID.
                BtnRight.SetBackgroundResource(Resource.Drawable.action_menu);

                BtnRight.Click += delegate(object sender, EventArgs e)
                {
                    // A new menu dialog is built on each click, so the three handlers capture a
                    // fresh instance.
                    FentaRix.User_MenuDialog _MenuDialog = new FentaRix.User_MenuDialog(this, Resource.Style.MyDialog);

                    _MenuDialog.SetTitleSize(13);
                    _MenuDialog.SetTitle("用户权限");
                    _MenuDialog.AddButton("拷贝本用户权限", delegate(object ss1, EventArgs ee1)
                    {
                        // Copy only records this user's ID in a global field. Nothing is read or
                        // written until a paste happens on another user's screen.
                        Global_Variables.CommonVariable.Jurisdiction_CopyID = this.uid;
                        _MenuDialog.Dismiss();
                    });
                    _MenuDialog.AddButton("粘贴复制权限", delegate(object ss1, EventArgs ee1)
                    {
                        try
                        {
                            // Paste is refused when nothing was copied, or when the copied ID
                            // equals this user exactly. The check is case-sensitive, so an ID that
                            // differs only in case goes ahead.
                            if (Global_Variables.CommonVariable.Jurisdiction_CopyID == "")
                            {
                                Toast.MakeText(this, "请先复制权限。", ToastLength.Short).Show();
                            }
                            else if (Global_Variables.CommonVariable.Jurisdiction_CopyID == this.uid)
                            {
                                Toast.MakeText(this, "两次复制的权限相同,操作取消。", ToastLength.Short).Show();
                            }
                            else
                            {
                                FentaRix.User_Dialog _inputdialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                                _inputdialog.SetMessage("确认要拷贝权限吗？");
                                _inputdialog.SetButton1("确定", delegate(object ss, EventArgs ee)
                                {
                                    // The progress dialog opens on the UI thread before the worker
                                    // starts, because CopyUserDataToNew reports to myDialog and
                                    // dismisses it when done.
                                    myDialog = new FentaRix.User_ProgressBarDialog(this, Resource.Style.MyDialog, "确定", "正在复制用户权限数据到当前用户。");
                                    myDialog.IsShowBtn = false;
                                    myDialog.Show();
                                    Task.Factory.StartNew(
                                    () =>
                                    {
                                        // The copied ID is the source and this user is the single
                                        // target; on success the activity finishes.
                                        CopyUserDataToNew(this, Global_Variables.CommonVariable.Jurisdiction_CopyID, this.uid);
                                    });
                                });
                                _inputdialog.SetButton2("取消", delegate(object ss, EventArgs ee) { });
                                _inputdialog.Show();
                            }
                        }
                        catch
                        {
                        }

                        // The menu closes whichever branch ran; the confirm dialog stays up on its
                        // own.
                        _MenuDialog.Dismiss();
                    });
                    // Copies this user to every ID in PDATable_Name that starts with it. For
                    // example, user "S1" is copied onto "S10" and "S1A" but not onto "T1" or onto
                    // itself.
                    _MenuDialog.AddButton("将权限赋予全部", delegate(object ss1, EventArgs ee1)
                    {
                        try
                        {
                            FentaRix.User_Dialog _inputdialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                            _inputdialog.SetMessage("此功能将权限赋予全部，确认继续吗？");
                            _inputdialog.SetButton1("确定", delegate(object ss, EventArgs ee)
                            {
                                myDialog = new FentaRix.User_ProgressBarDialog(this, Resource.Style.MyDialog, "确定", "正在复制用户权限数据到当前用户。");
                                myDialog.IsShowBtn = false;
                                myDialog.Show();
                                Task.Factory.StartNew(
                                    () =>
                                    {
                                        // An empty target selects all-users mode in
                                        // CopyUserDataToNew.
                                        CopyUserDataToNew(this, this.uid, "");
                                        
                                    });
                            });
                            _inputdialog.SetButton2("取消", delegate(object ss, EventArgs ee) { });
                            _inputdialog.Show();
                        }
                        catch
                        {
                        }
                        _MenuDialog.Dismiss();
                    });
                    _MenuDialog.Show();
                };
            }
            catch
            {
            }


            Button btnsave = FindViewById<Button>(Resource.Id.New_usermodule_btnSave);

            try
            {
                // Setup is required before AddTab when the TabHost comes from a layout rather than
                // from a TabActivity.
                T0Tabl1.Setup();
                T0Tabl1.AddTab(T0Tabl1.NewTabSpec("权限配置").SetIndicator("权限配置").SetContent(Resource.Id.New_usermodule_page1));
                T0Tabl1.AddTab(T0Tabl1.NewTabSpec("仓库权限").SetIndicator("仓库权限").SetContent(Resource.Id.New_usermodule_page2));
                T0Tabl1.AddTab(T0Tabl1.NewTabSpec("价格权限").SetIndicator("价格权限").SetContent(Resource.Id.New_usermodule_page3));
                T0Tabl1.AddTab(T0Tabl1.NewTabSpec("业务员权限").SetIndicator("业务员权限").SetContent(Resource.Id.New_usermodule_page4));

                T0tw1 = T0Tabl1.TabWidget;

                // Each tab header is set to wrap content (-2 is the Android wrap-content layout
                // constant), and its default title TextView is restyled. The cast relies on the
                // default indicator holding a TextView with that id.
                for (int i = 0; i < T0tw1.ChildCount; i++)
                {
                    T0tw1.GetChildAt(i).LayoutParameters.Height = -2;
                    T0tw1.GetChildAt(i).LayoutParameters.Width = -2;
                    TextView tv = (TextView)(T0tw1.GetChildAt(i).FindViewById(Android.Resource.Id.Title));
                    tv.TextSize = 17;
                    tv.Gravity = GravityFlags.CenterVertical;
                    tv.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);


                }


                // The tab content frame gets a white background, and its text sizes are passed
                // through ReSetView_TextSize.
                FrameLayout frlayout = FindViewById<FrameLayout>(Resource.Id.New_usermodule_FrameLayout1);
                frlayout.SetBackgroundColor(Color.White);


                FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(frlayout, -100);

                userlistview1.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                userlistview2.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                userlistview3.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                userlistview5.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                //是否超级用户模式
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(this, "select Count(*) from " + Global_Variables.CommonVariable.PDAModule_Android_Name + " where BillTypeID='PR'")) == 0)
                {
                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " " +
                        "(BillTypeID,ModuleID,IsJurisdiction) values('PR','PR1',1)";
                    Global_Variables.FunctionSet.ExecuteNonQuery(this, sqlcommand);

                }
                // Same once-only seed for the second price table, with PriceTypeID '0'.
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(this, "select Count(*) from " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " where BillTypeID='PR'")) == 0)
                {
                    Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + "(BillTypeID,PriceTypeID,IsJurisdiction) values('PR','0',1)");
                }
                try
                {
                    // Price_Jurisdiction2 is created if null, because the save handler clears it
                    // and adds to it for the logged-in user.
                    if (Global_Variables.CommonVariable.Price_Jurisdiction2 == null)
                    {
                        Global_Variables.CommonVariable.Price_Jurisdiction2 = new List<string>();
                    }
                }
                catch
                {
                }

                #region 各权限点击事件

                // Save runs on the UI thread and writes item by item with no transaction, each
                // item as a delete followed by an insert. An exception stops the loop, keeps what
                // was already written and shows the failure toast. Before Read_Message has bound
                // the adapters, the casts give null and the first Count throws, which also ends in
                // that toast.
                btnsave.Click += (object sender, EventArgs e) =>
                {
                    try
                    {
                        // Option items carry the ModuleID in TagString. A checked item is stored
                        // with IsJurisdiction 'T' and an unchecked one with ''; for example, a
                        // checked PR19 is written as (uid,'PR19','T').
                        ListCheckAdapter lcAdpter = (ListCheckAdapter)userlistview2.Adapter;

                        for (int i = 0; i < lcAdpter.Count; i++)
                        {
                            Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete from " + Global_Variables.CommonVariable.PDAModule_Android_Name + " where BillTypeID='" + SqlText(this.uid) + "' and ModuleID='" + SqlText(lcAdpter[i].TagString) + "' ");
                            Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values('" + SqlText(this.uid) + "','" + SqlText(lcAdpter[i].TagString) + "','" + (lcAdpter[i].CheckedValue ? "T" : "") + "')");
                        }

                        ListCheckAdapter lcAdpter2 = (ListCheckAdapter)userlistview3.Adapter;
                        // The logged-in user is matched case-insensitively. Only then are the
                        // global lists cleared, and they are rebuilt from the checked items below
                        // so they mirror what was just saved.
                        if (Global_Variables.CommonVariable.OpenID.ToUpper() == this.uid.ToUpper())
                        {
                            Global_Variables.CommonVariable.Price_Jurisdiction.Clear();
                        }
                        if (Global_Variables.CommonVariable.OpenID.ToUpper() == this.uid.ToUpper())
                        {
                            Global_Variables.CommonVariable.Price_Jurisdiction2.Clear();
                        }
                        for (int i = 0; i < lcAdpter2.Count; i++)
                        {
                            // TagObj tells which price table an item belongs to: "0" for the
                            // first, "1" for the second. The header rows built in Read_Message set
                            // no TagObj, so they end with an empty _tag and are skipped.
                            string _tag = "";
                            try
                            {
                                _tag = lcAdpter2[i].TagObj.ToString();
                            }
                            catch
                            {
                            }
                            if (_tag == null) _tag = "";
                            if (_tag == "")
                            {
                                continue;
                            }
                            if (_tag == "0")
                            {
                                // For price items, CheckText holds the PriceTypeID, and the flag
                                // goes in as an N'' literal that is either 'T' or empty.
                                Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete from " + Global_Variables.CommonVariable.PDAPrice_Module_Name + " where BillTypeID='" + SqlText(this.uid) + "' and PriceTypeID='" + SqlText(lcAdpter2[i].CheckText) + "' ");
                                Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAPrice_Module_Name + " (BillTypeID,PriceTypeID,IsJurisdiction) values('" + SqlText(this.uid) + "','" + SqlText(lcAdpter2[i].CheckText) + "',N'" + (lcAdpter2[i].CheckedValue ? "T" : "") + "')");

                                if (Global_Variables.CommonVariable.OpenID.ToUpper() == this.uid.ToUpper() && lcAdpter2[i].CheckedValue)
                                {
                                    Global_Variables.CommonVariable.Price_Jurisdiction.Add(lcAdpter2[i].CheckText);
                                }
                            }
                            if (_tag == "1")
                            {
                                // Same write for the second price table; for the logged-in user,
                                // checked items also go into Price_Jurisdiction2.
                                Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete from " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " where BillTypeID='" + SqlText(this.uid) + "' and PriceTypeID='" + SqlText(lcAdpter2[i].CheckText) + "' ");
                                Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " (BillTypeID,PriceTypeID,IsJurisdiction) values('" + SqlText(this.uid) + "','" + SqlText(lcAdpter2[i].CheckText) + "',N'" + (lcAdpter2[i].CheckedValue ? "T" : "") + "')");

                                if (Global_Variables.CommonVariable.OpenID.ToUpper() == this.uid.ToUpper() && lcAdpter2[i].CheckedValue)
                                {
                                    Global_Variables.CommonVariable.Price_Jurisdiction2.Add(lcAdpter2[i].CheckText);
                                }
                            }
                        }

                        //清空仓库权限
                        if (Global_Variables.CommonVariable.OpenID.ToUpper() == this.uid.ToUpper())
                        {
                            Global_Variables.CommonVariable.Store_Jurisdiction.Clear();
                        }
                        // Store items hold the StoreID in CheckText. Each is rewritten like the
                        // others, and for the logged-in user the checked ones are added back to
                        // Store_Jurisdiction.
                        ListCheckAdapter lcAdpter1 = (ListCheckAdapter)userlistview5.Adapter;

                        for (int i = 0; i < lcAdpter1.Count; i++)
                        {
                            Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete from " + Global_Variables.CommonVariable.PDAStore_Module_Name + " where BillTypeID='" + SqlText(this.uid) + "' and StoreID='" + SqlText(lcAdpter1[i].CheckText) + "'");
                            Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAStore_Module_Name + " (BillTypeID,StoreID,IsJurisdiction) values('" + SqlText(this.uid) + "','" + SqlText(lcAdpter1[i].CheckText) + "',N'" + (lcAdpter1[i].CheckedValue ? "T" : "") + "')");

                            if (Global_Variables.CommonVariable.OpenID.ToUpper() == this.uid.ToUpper() && lcAdpter1[i].CheckedValue)
                            {
                                Global_Variables.CommonVariable.Store_Jurisdiction.Add(lcAdpter1[i].CheckText);
                            }
                        }

                        // Success is shown only after all three lists have been written.
                        Toast.MakeText(this, "保存成功", ToastLength.Short).Show();


                        //如果保存者为当前的登录人员，则将单据通知的权限也更新过去。
                        if (this.uid == Global_Variables.CommonVariable.OpenID)
                        {
                            // For the logged-in user, BillMessage_Table is reloaded with the
                            // distinct BillTypeIDs that start with the trimmed OpenID and hold PR2
                            // with IsJurisdiction=1. The condition above compares uid and OpenID
                            // exactly, so unlike the ToUpper checks, a case-only difference skips
                            // this reload.
                            Global_Variables.CommonVariable.BillMessage_Table = Global_Variables.FunctionSet.ExecuteFill(this, "select BillTypeID from " + Global_Variables.CommonVariable.PDAModule_Android_Name + " where ModuleID='PR2' and IsJurisdiction=1 and BillTypeID LIKE '" + SqlText(Global_Variables.CommonVariable.OpenID.Trim()) + "%' group by BillTypeID");
                        }
                    }
                    catch
                    {
                        // Any failure above lands here, and rows written before it stay in the
                        // database.
                        Toast.MakeText(this, "保存失败", ToastLength.Short).Show();
                    }
                };

                #endregion
                // Loading dialog that cannot be cancelled. Its button does nothing, and
                // Read_Message dismisses it when done.
                myDialog = new FentaRix.User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                myDialog.SetTitle("提示");
                myDialog.SetMessage("正在读取数据中...");

                myDialog.SetButton("取消", (object sender, EventArgs e) => { });

                myDialog.SetCancelable(false);
                myDialog.Show();

                // Loading runs on a worker task so the database reads do not block the UI thread.
                Task.Factory.StartNew(
                () =>
                {
                    Read_Message(this);

                });
            }
            catch (Exception ex)
            {
                // An exception here skips the remaining setup, including the load, and is reported
                // through MessgeError.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "消息读取：", true);
            }
        }

        /// <summary>
        /// 读取消息
        /// </summary>
        /// <param name="context"></param>
        public void Read_Message(Context context)
        {
            // Runs on a worker task. A user with no module rows is first seeded with defaults.
            // Then missing store rows are added in the database, the module, price and store
            // tables are read and padded in memory with options not yet saved, and the lists are
            // bound on the UI thread. The dialog dismissal is posted last, and it also runs after
            // an error.
            try
            {
                dtModule = GetPDAModule(this);

                // GetPDAModule leaves out rows with an empty ModuleID and returns an empty table
                // on failure. In either case a zero count here leads into seeding.
                if (dtModule.Rows.Count == 0)
                {
                    // Only three placeholders appear in this text: @UserID fills BillTypeID,
                    // @BillTypeID fills ModuleID and @Barcode fills IsJurisdiction. The other
                    // parameters added for each row do not reach the row.
                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction)" + Environment.NewLine;
                    sqlcommand = sqlcommand + "values(@UserID,@BillTypeID," + Environment.NewLine;
                    sqlcommand = sqlcommand + "@Barcode)" + Environment.NewLine;
                    // The command and the transaction are both disposed by using. The transaction
                    // covers the module-table inserts; the price and store inserts after Commit go
                    // through FunctionSet outside it.
                    using (SqlCommand sqlcmd = new SqlCommand("", Global_Variables.DataBaseConnection.SqlConn))
                    {
                        using (SqlTransaction sqlbegin = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction())
                        {
                            sqlcmd.Transaction = sqlbegin;
                            try
                            {
                                sqlcmd.CommandText = sqlcommand;
                                //首先设用户关联单据权限
                                foreach (DataRow drd in Global_Variables.CommonVariable.DataSet_XML_Message.Tables["BillTypeID"].Select("Type<>'0'"))
                                {
                                    sqlcmd.Parameters.Clear();
                                    sqlcmd.Parameters.Add("@UserID", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@UserID"].Value = uid;

                                    sqlcmd.Parameters.Add("@BillTypeID", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@BillTypeID"].Value = drd["Typeid"].ToString();

                                    sqlcmd.Parameters.Add("@Barcode", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@Barcode"].Value = "T";

                                    sqlcmd.Parameters.Add("@OptimizationNextStore", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@OptimizationNextStore"].Value = "T";

                                    sqlcmd.Parameters.Add("@JumpOutputStore", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@JumpOutputStore"].Value = "T";

                                    sqlcmd.Parameters.Add("@ChangeNumber", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@ChangeNumber"].Value = "0";

                                    sqlcmd.Parameters.Add("@ChangeNumberAuthority", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@ChangeNumberAuthority"].Value = "";

                                    sqlcmd.Parameters.Add("@GS", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@GS"].Value = "";

                                    sqlcmd.Parameters.Add("@RackRule", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@RackRule"].Value = "";

                                    sqlcmd.Parameters.Add("@ReturnToAdjust", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@ReturnToAdjust"].Value = "T";

                                    sqlcmd.Parameters.Add("@StockOut", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@StockOut"].Value = "";

                                    sqlcmd.Parameters.Add("@PreQuantityOut", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@PreQuantityOut"].Value = "T";

                                    sqlcmd.Parameters.Add("@PreQuantityIn", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@PreQuantityIn"].Value = "T";

                                    sqlcmd.Parameters.Add("@PrintID", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@PrintID"].Value = "";

                                    sqlcmd.Parameters.Add("@AllowModify", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@AllowModify"].Value = "T";

                                    sqlcmd.Parameters.Add("@RackAdjust", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@RackAdjust"].Value = "";

                                    sqlcmd.Parameters.Add("@InNegative", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@InNegative"].Value = "";

                                    sqlcmd.Parameters.Add("@OutNegative", SqlDbType.NVarChar);
                                    sqlcmd.Parameters["@OutNegative"].Value = "";

                                    sqlcmd.ExecuteNonQuery();
                                }
                                //设用户仓库
                                sqlcmd.Parameters.Clear();
                                sqlcmd.Parameters.Add("@UserID", SqlDbType.NVarChar).Value = uid ?? "";
                                sqlcmd.Parameters.Add("@ModuleID", SqlDbType.NVarChar).Value = "";

                                // Store and RackRule are read from the first StoreData row and
                                // hold comma-separated items with slash-separated fields. A
                                // missing row or column throws and rolls back the whole seed.
                                string StoreString = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["StoreData"].Rows[0]["Store"].ToString();
                                string RackRuleString = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["StoreData"].Rows[0]["RackRule"].ToString();
                                foreach (string str in StoreString.Split(','))
                                {
                                    // An item is skipped when its third slash field is -1 or when
                                    // it starts with the void or temp warehouse text; otherwise
                                    // its first field becomes a ModuleID. For example, "W1/x/0"
                                    // adds W1 and "W2/x/-1" adds nothing. An item with fewer than
                                    // three fields throws and rolls back the seed.
                                    if (Convert.ToInt16(str.Split('/')[2].ToString()) != -1)
                                    {
                                        if (str.IndexOf(Global_Variables.CommonVariable.VoidWarehouseText) != 0 && str.IndexOf(Global_Variables.CommonVariable.Temp_WarehouseText) != 0)
                                        {
                                            sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                            sqlcmd.Parameters["@ModuleID"].Value = str.Substring(0, str.IndexOf("/"));
                                            sqlcmd.CommandText = sqlcommand;
                                            sqlcmd.ExecuteNonQuery();
                                        }
                                    }
                                }


                                try
                                {
                                    //全部
                                    if (!Global_Variables.Is_OpenSN && !Global_Variables.Is_ColorSize)
                                    {
                                        // The all-store and virtual-store texts are added as
                                        // module rows only when neither Is_OpenSN nor Is_ColorSize
                                        // is set. Null texts become empty strings, and errors here
                                        // are swallowed so seeding goes on.
                                        sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                        sqlcmd.Parameters["@ModuleID"].Value = Global_Variables.CommonVariable.AllStoreText ?? "";
                                        sqlcmd.CommandText = sqlcommand;
                                        sqlcmd.ExecuteNonQuery();
                                        sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                        sqlcmd.Parameters["@ModuleID"].Value = Global_Variables.CommonVariable.VirtualStoreText ?? "";
                                        sqlcmd.CommandText = sqlcommand;
                                        sqlcmd.ExecuteNonQuery();
                                    }

                                }
                                catch
                                {
                                }

                                //条码扫描分配仓库
                                try
                                {
                                    // The barcode store text gets a row in every case, with any
                                    // error swallowed.
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = Global_Variables.CommonVariable.BarCodeStoreText ?? "";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }


                                #region 下载数据范围

                                //添加下载全部权限
                                try
                                {
                                    // Each DownStore row adds its DownStore value as a module row.
                                    // A missing table makes the name indexer return null, and the
                                    // catch skips the section.
                                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["DownStore"].Rows.Count > 0)
                                    {
                                        for (int i1 = 0; i1 < Global_Variables.CommonVariable.DataSet_XML_Message.Tables["DownStore"].Rows.Count; i1++)
                                        {
                                            string DownStore = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["DownStore"].Rows[i1]["DownStore"].ToString();

                                            sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                            sqlcmd.Parameters["@ModuleID"].Value = DownStore;
                                            sqlcmd.CommandText = sqlcommand;
                                            sqlcmd.ExecuteNonQuery();

                                        }
                                    }
                                }
                                catch
                                {
                                }

                                //价格权限
                                try
                                {
                                    // Same step for each StoreView value in PriceStoreView.
                                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["PriceStoreView"].Rows.Count > 0)
                                    {
                                        for (int i1 = 0; i1 < Global_Variables.CommonVariable.DataSet_XML_Message.Tables["PriceStoreView"].Rows.Count; i1++)
                                        {
                                            string PriceStore = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["PriceStoreView"].Rows[i1]["StoreView"].ToString();

                                            sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                            sqlcmd.Parameters["@ModuleID"].Value = PriceStore;
                                            sqlcmd.CommandText = sqlcommand;
                                            sqlcmd.ExecuteNonQuery();

                                        }
                                    }
                                }
                                catch
                                {
                                }

                                #endregion

                                // RackRule items are filtered the same way as store items, but the
                                // all-store and virtual-store IDs are stored as PR6 and PR14. This
                                // loop has no try, so a malformed item rolls back everything
                                // seeded so far.
                                foreach (string str in RackRuleString.Split(','))
                                {
                                    if (Convert.ToInt16(str.Split('/')[2].ToString()) != -1 && str.IndexOf(Global_Variables.CommonVariable.VoidWarehouseText) != 0 && str.IndexOf(Global_Variables.CommonVariable.Temp_WarehouseText) != 0)
                                    {
                                        string RackStore = str.Substring(0, str.IndexOf("/"));
                                        if (RackStore == Global_Variables.CommonVariable.AllStoreText)
                                        {
                                            RackStore = "PR6";
                                        }
                                        if (RackStore == Global_Variables.CommonVariable.VirtualStoreText)
                                        {
                                            RackStore = "PR14";
                                        }
                                        sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                        sqlcmd.Parameters["@ModuleID"].Value = RackStore;
                                        sqlcmd.CommandText = sqlcommand;
                                        sqlcmd.ExecuteNonQuery();
                                    }
                                }

                                // CRM_BaseSearch is granted only when OpenID is set and
                                // IsShowOpenCreate is on.
                                if (!string.IsNullOrWhiteSpace(Global_Variables.CommonVariable.OpenID) && Global_Variables.CommonVariable.IsShowOpenCreate)
                                {
                                    try
                                    {
                                        //录单
                                        sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                        sqlcmd.Parameters["@ModuleID"].Value = "CRM_BaseSearch";
                                        sqlcmd.CommandText = sqlcommand;
                                        sqlcmd.ExecuteNonQuery();
                                    }
                                    catch
                                    {
                                    }
                                }
                                // PR23 through PR31 are each granted inside their own try, so one
                                // failing insert does not stop the rest.
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR23";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR24";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR25";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR26";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR27";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR28";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR29";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR30";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                                try
                                {
                                    sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                    sqlcmd.Parameters["@ModuleID"].Value = "PR31";
                                    sqlcmd.CommandText = sqlcommand;
                                    sqlcmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }

                                // CustomRoot returns a comma-separated ID list. Each non-blank
                                // entry becomes a granted module row; blanks from doubled or
                                // trailing commas are skipped.
                                string admin = User_ChangeClass.CustomRoot();
                                if (!string.IsNullOrWhiteSpace(admin))
                                {
                                    foreach (string num in admin.Split(','))
                                    {
                                        try
                                        {
                                            if (!string.IsNullOrWhiteSpace(num))
                                            {
                                                sqlcommand = "insert into " + Global_Variables.CommonVariable.PDAModule_Android_Name + " (BillTypeID,ModuleID,IsJurisdiction) values(@UserID,@ModuleID,'T')";
                                                sqlcmd.Parameters["@ModuleID"].Value = num;
                                                sqlcmd.CommandText = sqlcommand;
                                                sqlcmd.ExecuteNonQuery();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                // Commit comes only after all module inserts. Any uncaught error
                                // rolls back and is rethrown to the outer catch, which reports it
                                // and skips the binding while still dismissing the dialog.
                                sqlbegin.Commit();
                            }
                            catch (Exception)
                            {
                                sqlbegin.Rollback();
                                throw;
                            }

                            // After the commit, each price type gets a '0' row in both price
                            // tables, and each store from GetStoreType (column 1 as StoreID) gets
                            // a '0' row in the store table.
                            List<string> PriceType = User_ChangeClass.GetPriceType();
                            foreach (string PriceID in PriceType)
                            {
                                Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAPrice_Module_Name + " (BillTypeID,PriceTypeID,IsJurisdiction) values('" + SqlText(uid) + "','" + SqlText(PriceID) + "','0')");
                            }
                            foreach (string PriceID in PriceType)
                            {
                                Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " (BillTypeID,PriceTypeID,IsJurisdiction) values('" + SqlText(uid) + "','" + SqlText(PriceID) + "','0')");
                            }
                            DataTable StoreTable = User_ChangeClass.GetStoreType(this);
                            if (StoreTable != null)
                            {
                                for (int i = 0; i < StoreTable.Rows.Count; i++)
                                {
                                    Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAStore_Module_Name + " (BillTypeID,StoreID,IsJurisdiction) values('" + SqlText(uid) + "','" + SqlText(StoreTable.Rows[i][1].ToString()) + "','0')");
                                }
                            }
                        }
                    }

                    // Re-read so that dtModule holds the seeded rows.
                    dtModule = GetPDAModule(this);
                }
                // Runs on every load: any store from GetStoreType without a row for this user gets
                // a '0' row, so stores added later still appear in the list. Each store is checked
                // inside its own try.
                DataTable StoreType = User_ChangeClass.GetStoreType(this);
                if (StoreType != null)
                {
                    for (int i = 0; i < StoreType.Rows.Count; i++)
                    {
                        try
                        {
                            if (Convert.ToInt32(Global_Variables.FunctionSet.ExecuteScalar(this, "select count(1) from " + Global_Variables.CommonVariable.PDAStore_Module_Name + " where BillTypeID='" + SqlText(uid) + "' and StoreID='" + SqlText(StoreType.Rows[i][1].ToString()) + "'")) == 0)
                            {
                                Global_Variables.FunctionSet.ExecuteNonQuery(this, "insert into " + Global_Variables.CommonVariable.PDAStore_Module_Name + " (BillTypeID,StoreID,IsJurisdiction) values('" + SqlText(uid) + "','" + SqlText(StoreType.Rows[i][1].ToString()) + "','0')");
                            }

                        }
                        catch
                        {
                        }
                    }
                }

                // The filter text is appended raw after the uid clause. dtModule4 takes everything
                // except PR2 and PR3, while dtModule5 takes PR2 only, so the fixed IDs below are
                // added in memory on every load.
                dtModule4 = GetPDAModule(this, " and ModuleID<>'PR2' and ModuleID<>'PR3' ");
                dtModule5 = GetPDAModule(this, " and ModuleID='PR2' ");


                try
                {
                    // Each padding block adds one unchecked row with ModuleName "1" when its ID is
                    // absent, and the flag is filled from dtModule further down. A failed read
                    // leaves dtModule5 without columns, and each try then skips its row.
                    if (dtModule5.Select("ModuleID='PR6'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR6"; //有底价权限
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }

                try
                {
                    if (dtModule5.Select("ModuleID='PR19'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR19"; //扫描警告音
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }

                try
                {
                    if (dtModule5.Select("ModuleID='PR966'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR966"; //输入量最高限制
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }

                try
                {
                    if (dtModule5.Select("ModuleID='PR8'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR8"; //默认开单-转单
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }

                try
                {
                    if (dtModule5.Select("ModuleID='PR9'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR9"; //维修
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }

                try
                {
                    if (dtModule5.Select("ModuleID='PR10'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR10"; //开单打印
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }
                //条码管理
                try
                {
                    if (dtModule5.Select("ModuleID='PR11'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR11"; //条码管理
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }
                //条码打印-最后一次
                try
                {
                    if (dtModule5.Select("ModuleID='PR12'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR12"; //条码打印-最后一次
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }
                //条码打印-修改
                try
                {
                    if (dtModule5.Select("ModuleID='PR13'").Length == 0)
                    {
                        DataRow drow = dtModule5.NewRow();
                        drow["BillTypeID"] = uid;
                        drow["ModuleID"] = "PR13"; //条码打印-修改
                        drow["IsJurisdiction"] = "";
                        drow["ModuleName"] = "1";
                        dtModule5.Rows.Add(drow);
                    }
                }
                catch
                {
                }

                // Custom root IDs from CustomRoot are appended the same way, after the fixed ones,
                // unless they are already present.
                string root = User_ChangeClass.CustomRoot();
                if (!string.IsNullOrWhiteSpace(root))
                {
                    foreach (string num in root.Split(','))
                    {
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(num) && dtModule5.Select("ModuleID='" + num + "'").Length == 0)
                            {
                                DataRow drow = dtModule5.NewRow();
                                drow["BillTypeID"] = uid;
                                drow["ModuleID"] = num;
                                drow["IsJurisdiction"] = "";
                                drow["ModuleName"] = "1";
                                dtModule5.Rows.Add(drow);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Every option of the check list shows the value saved for it, which dtModule
                // holds (dtModule5 was read with PR2 rows only).
                foreach (DataRow drow in dtModule5.Rows)
                {
                    // SqlText doubles quotes, which is also how a DataTable filter escapes them,
                    // and the first saved row wins. Rows with no saved match keep their empty flag
                    // and show unchecked.
                    DataRow[] saved = dtModule.Select("ModuleID='" + SqlText(drow["ModuleID"].ToString()) + "'");
                    if (saved.Length > 0)
                    {
                        drow["IsJurisdiction"] = saved[0]["IsJurisdiction"];
                    }
                }

                // Reads the first price table's rows for uid. Each price type not yet saved is
                // added unchecked after the saved rows, in GetPriceType order. One try covers the
                // loop, so a failure stops padding for the later types.
                dtModule2 = Global_Variables.FunctionSet.ExecuteFill(this, "select * from " + Global_Variables.CommonVariable.PDAPrice_Module_Name + " where BillTypeID='" + SqlText(uid) + "'", null, true);
                try
                {
                    foreach (string PriceID in User_ChangeClass.GetPriceType())
                    {
                        if (dtModule2.Select("PriceTypeID='" + PriceID + "'").Length == 0)
                        {
                            DataRow drow = dtModule2.NewRow();
                            drow["BillTypeID"] = uid;
                            drow["ModuleID"] = "";
                            drow["PriceTypeID"] = PriceID;
                            drow["IsJurisdiction"] = "";
                            dtModule2.Rows.Add(drow);
                        }
                    }
                }
                catch
                {
                }

                dtModule3 = Global_Variables.FunctionSet.ExecuteFill(this, "select * from " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + " where BillTypeID='" + SqlText(uid) + "'", null, true);
                try
                {
                    // When the second price table has no rows at all, every price type is offered
                    // checked ("T"); once rows exist, missing types come in unchecked. For
                    // example, with types A and B and nothing saved, both show ticked; with only A
                    // saved, B shows unticked.
                    if (dtModule3.Rows.Count == 0)
                    {
                        foreach (string PriceID in User_ChangeClass.GetPriceType())
                        {
                            DataRow drow = dtModule3.NewRow();
                            drow["BillTypeID"] = uid;
                            drow["ModuleID"] = "";
                            drow["PriceTypeID"] = PriceID;
                            drow["IsJurisdiction"] = "T";
                            dtModule3.Rows.Add(drow);
                        }
                    }
                    else
                    {
                        foreach (string PriceID in User_ChangeClass.GetPriceType())
                        {
                            if (dtModule3.Select("PriceTypeID='" + PriceID + "'").Length == 0)
                            {
                                DataRow drow = dtModule3.NewRow();
                                drow["BillTypeID"] = uid;
                                drow["ModuleID"] = "";
                                drow["PriceTypeID"] = PriceID;
                                drow["IsJurisdiction"] = "";
                                dtModule3.Rows.Add(drow);
                            }
                        }
                    }
                }
                catch
                {
                }

                // Store rows need no padding here, because the loop above already inserted any
                // missing ones.
                dtModuleStore = Global_Variables.FunctionSet.ExecuteFill(this, "select * from " + Global_Variables.CommonVariable.PDAStore_Module_Name + " where BillTypeID='" + SqlText(uid) + "'", null, true);

                // Views may only be touched on the UI thread, so all binding is posted there. An
                // exception stops the binding at that point and is reported.
                this.RunOnUiThread(() =>
                {
                    try
                    {
                        // Tracks the IDs already listed; it is reused across the three lists and
                        // cleared between them.
                        List<string> i_stringlist = new List<string>() { };
                        //输出权限 start
                        userlistview1.Adapter = new Lv1Adapter(this, dtModule4, Resource.Layout.UserModuleLv1);
                        ((Lv1Adapter)userlistview1.Adapter).TextSize = textSize + Global_Variables.CommonVariable.System_TextSize;

                        // For option items, CheckText is the ModuleName and TagString is the
                        // ModuleID that the save handler writes back. Any non-empty IsJurisdiction
                        // shows as checked.
                        List<ListCheckData> dat1 = new List<ListCheckData>();
                        for (int i = 0; i < dtModule5.Rows.Count; i++)
                        {
                            // The check list is de-duplicated by ModuleID, and the first row met
                            // wins.
                            if (!i_stringlist.Contains(dtModule5.Rows[i]["ModuleID"].ToString()))
                            {
                                ListCheckData listchekdata = new ListCheckData();
                                listchekdata.CheckText = dtModule5.Rows[i]["ModuleName"].ToString();
                                listchekdata.TagString = dtModule5.Rows[i]["ModuleID"].ToString();
                                listchekdata.CheckedValue = (dtModule5.Rows[i]["IsJurisdiction"].ToString() == "" ? false : true);
                                dat1.Add(listchekdata);

                                i_stringlist.Add(dtModule5.Rows[i]["ModuleID"].ToString());
                            }
                        }
                        // The save handler reads this adapter back through userlistview2.Adapter.
                        userlistview2.Adapter = new ListCheckAdapter(this, dat1);
                        ((ListCheckAdapter)userlistview2.Adapter).Lab_TextSize = textSize + Global_Variables.CommonVariable.System_TextSize;
                        ((ListCheckAdapter)userlistview2.Adapter).ItemHeight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);
                        //输出权限 end

                        //价格大类 start
                        List<ListCheckData> dat2 = new List<ListCheckData>();
                        // The price list is laid out as a coloured non-checkable header, the first
                        // table's rows tagged "0", two more headers, then the second table's rows
                        // tagged "1". The headers read dtModule2.Rows[0], so an empty first table
                        // throws here and leaves the price and store lists unbound.
                        ListCheckData Listcheckdat2 = new ListCheckData();
                        Listcheckdat2.CheckText = "材料成本价";
                        Listcheckdat2.TagString = dtModule2.Rows[0]["IsJurisdiction"].ToString();
                        Listcheckdat2.CheckedValue = false;
                        Listcheckdat2.IsNoShowCheck = true;
                        Listcheckdat2.BackgroundColor = new Android.Graphics.Color(100, 200, 255, 150);
                        dat2.Add(Listcheckdat2);
                        i_stringlist.Clear();
                        // Rows are de-duplicated by PriceTypeID with the first row winning, and
                        // tagged "0" so that save writes them to PDAPrice_Module_Name.
                        for (int i = 0; i < dtModule2.Rows.Count; i++)
                        {
                            if (!i_stringlist.Contains(dtModule2.Rows[i]["PriceTypeID"].ToString()))
                            {
                                ListCheckData Listcheckdat_2 = new ListCheckData();
                                Listcheckdat_2.CheckText = dtModule2.Rows[i]["PriceTypeID"].ToString();
                                Listcheckdat_2.TagString = dtModule2.Rows[i]["IsJurisdiction"].ToString();
                                Listcheckdat_2.CheckedValue = (dtModule2.Rows[i]["IsJurisdiction"].ToString() == "" ? false : true);
                                Listcheckdat_2.TagObj = "0";
                                Listcheckdat_2.IsNoShowCheck = false;
                                dat2.Add(Listcheckdat_2);
                                i_stringlist.Add(dtModule2.Rows[i]["PriceTypeID"].ToString());
                            }
                        }

                        ListCheckData Listcheckdat1 = new ListCheckData();
                        Listcheckdat1.CheckText = "零售价";
                        Listcheckdat1.TagString = dtModule2.Rows[0]["IsJurisdiction"].ToString();
                        Listcheckdat1.CheckedValue = false;
                        Listcheckdat1.IsNoShowCheck = true;
                        dat2.Add(Listcheckdat1);

                        ListCheckData Listcheckdat3 = new ListCheckData();
                        Listcheckdat3.CheckText = "商品折扣";
                        Listcheckdat3.TagString = dtModule2.Rows[0]["IsJurisdiction"].ToString();
                        Listcheckdat3.CheckedValue = false;
                        Listcheckdat3.IsNoShowCheck = true;
                        Listcheckdat3.BackgroundColor = new Android.Graphics.Color(100, 200, 255, 150);
                        dat2.Add(Listcheckdat3);
                        i_stringlist.Clear();

                        // Tagged "1", so save writes these rows to PDAPrice_Module2_Name.
                        for (int i = 0; i < dtModule3.Rows.Count; i++)
                        {
                            if (!i_stringlist.Contains(dtModule3.Rows[i]["PriceTypeID"].ToString()))
                            {
                                ListCheckData Listcheckdat_3 = new ListCheckData();
                                Listcheckdat_3.CheckText = dtModule3.Rows[i]["PriceTypeID"].ToString();
                                Listcheckdat_3.TagString = dtModule3.Rows[i]["IsJurisdiction"].ToString();
                                Listcheckdat_3.TagObj = "1";
                                Listcheckdat_3.CheckedValue = (dtModule3.Rows[i]["IsJurisdiction"].ToString() == "" ? false : true);
                                Listcheckdat_3.IsNoShowCheck = false;
                                dat2.Add(Listcheckdat_3);
                                i_stringlist.Add(dtModule3.Rows[i]["PriceTypeID"].ToString());
                            }
                        }
                        userlistview3.Adapter = new ListCheckAdapter(this, dat2);
                        ((ListCheckAdapter)userlistview3.Adapter).Lab_TextSize = textSize + Global_Variables.CommonVariable.System_TextSize;
                        ((ListCheckAdapter)userlistview3.Adapter).ItemHeight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);
                        //价格大类 end

                        //仓库权限 start
                        List<ListCheckData> dat4 = new List<ListCheckData>();
                        i_stringlist.Clear();

                        // Each StoreID is listed once and shows checked when its IsJurisdiction is
                        // non-empty.
                        for (int i = 0; i < dtModuleStore.Rows.Count; i++)
                        {
                            if (!i_stringlist.Contains(dtModuleStore.Rows[i]["StoreID"].ToString()))
                            {
                                ListCheckData listchekdata = new ListCheckData();
                                listchekdata.CheckText = dtModuleStore.Rows[i]["StoreID"].ToString();
                                listchekdata.TagString = dtModuleStore.Rows[i]["IsJurisdiction"].ToString();
                                listchekdata.CheckedValue = (dtModuleStore.Rows[i]["IsJurisdiction"].ToString() == "" ? false : true);
                                dat4.Add(listchekdata);

                                i_stringlist.Add(dtModuleStore.Rows[i]["StoreID"].ToString());
                            }
                        }
                        userlistview5.Adapter = new ListCheckAdapter(this, dat4);
                        ((ListCheckAdapter)userlistview5.Adapter).Lab_TextSize = textSize + Global_Variables.CommonVariable.System_TextSize;
                        ((ListCheckAdapter)userlistview5.Adapter).ItemHeight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);
                        //仓库权限 end


                        userlistview1.ItemClick += (s, e) =>
                        {
                            // The handler is attached inside the binding post, which runs once per
                            // load, so each tap starts one detail screen.
                            try
                            {
                                // The ModuleID of the tapped row is passed on under the "ID" key, with the user as OpenID (the keys UserModuleBillDetail reads).
                                Intent intent = new Intent(context, typeof(UserModuleBillDetail));
                                // e.Position indexes the adapter's table, which is dtModule4.
                                intent.PutExtra("ID", ((Lv1Adapter)userlistview1.Adapter).dt.Rows[e.Position]["ModuleID"].ToString());
                                intent.PutExtra("OpenID", uid);
                                context.StartActivity(intent);
                            }
                            catch
                            {
                            }
                        };
                    }
                    catch (Exception ex)
                    {
                        Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "用户：", true);
                    }
                });
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "消息读取：", true);
            }

            // Posted after the binding post, so the dialog closes once the lists are set; it is
            // also reached after any error above.
            RunOnUiThread(() =>
            {
                try
                {
                    if (myDialog != null) myDialog.Dismiss();
                }
                catch
                {
                }
            });

        }

        /// <summary>
        /// 获取PDA权限
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="Filer"></param>
        /// <returns></returns>
        public DataTable GetPDAModule(Activity activity, string Filer = "")
        {
            // Reads uid's module rows with a non-empty ModuleID, ordered by ModuleName. Filer is
            // raw SQL appended after the uid test, so it must begin with " and ". On failure the
            // error is reported and an empty table with no columns is returned, which Read_Message
            // treats as a user with no rows. The call also overwrites the shared sqlcommand field.
            DataTable dt = new DataTable();
            sqlcommand = "select * from " + Global_Variables.CommonVariable.PDAModule_Android_Name + " where BillTypeID='" + SqlText(uid) + "'" + Filer + " and ModuleID<>'' order by ModuleName";
            try
            {
                dt = Global_Variables.FunctionSet.ExecuteFill(activity, sqlcommand, false, true);
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(activity, ex, "", "", "读取失败：获取客户：", true);
            }
            return dt;
        }

        /// <summary>
        /// 转义文本中的单引号，用于 SQL 字符串常量
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Null becomes "" and each single quote is doubled, so a'b becomes a''b. The result is
            // used both in SQL literals and in DataTable filters.
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// ID of the edited user, from the "uid" extra; it is also the BillTypeID of every row this
        /// screen reads and writes.
        /// </summary>
        public string uid = "";
        private string username = "";
        /// <summary>
        /// Base font size; list adapters receive this value plus System_TextSize.
        /// </summary>
        private int textSize = 16;

        #region 列表绑定
        /// <summary>
        /// Display-only adapter over a DataTable that shows one row per DataRow, with the module
        /// name behind a fixed label and the checkbox hidden. Taps are handled by the list's
        /// ItemClick, which reads dt.
        /// </summary>
        public class Lv1Adapter : BaseAdapter
        {
            private Activity context;
            private LayoutInflater layoutInflater;

            /// <summary>
            /// Public so the ItemClick handler can map a tapped position to its ModuleID.
            /// </summary>
            public DataTable dt;
            private int resource;

            private int textsize = 16;

            /// <summary>
            /// 文字大小
            /// </summary>
            public int TextSize
            {
                get { return textsize; }
                set { textsize = value; }
            }
            private string NewPath = "";

            public Lv1Adapter(Activity _activity, DataTable _dt, int _resource)
            {
                layoutInflater = (LayoutInflater)_activity.GetSystemService(Context.LayoutInflaterService);
                context = _activity;
                dt = _dt;
                resource = _resource;
                // Sets 20 as the default; Read_Message overrides it right after construction.
                TextSize = 20;
            }

            public override int Count
            {
                get { return dt.Rows.Count; }
            }
            public override Java.Lang.Object GetItem(int position)
            {
                // Returns the position itself; callers read rows from dt instead.
                return position;
            }

            public override long GetItemId(int position)
            {
                return position;
            }


            public override View GetView(int position, View convertView, ViewGroup parent)
            {

                View view = convertView; // re-use an existing view, if one is available
                // A recycled view is reused only if it is a LinearLayout; anything else is
                // replaced by a freshly inflated template row.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.ModuleUserTemplet, parent, false);
                }

                // Any failure while filling the row is swallowed, and the view is returned as it
                // stands.
                try
                {

                    TextView idTextView_disp = null;

                    idTextView_disp = view.FindViewById<TextView>(Resource.Id.moduleusertemplet_username);

                    CheckBox idCheckBox10_idname = view.FindViewById<CheckBox>(Resource.Id.moduleusertemplet_userenable);


                    //设为falses可让listview接收itemclick事件，否则会获得控件事件而被拦截。
                    idCheckBox10_idname.Focusable = false;

                    idTextView_disp.Focusable = false;

                    // The checkbox is hidden, which leaves a read-only label row.
                    idCheckBox10_idname.Visibility = ViewStates.Gone;

                    view.SetBackgroundResource(Resource.Drawable.Layout_ALL);

                    view.Focusable = false;

                    idTextView_disp.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);

                    idTextView_disp.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);


                    // The label is a fixed prefix followed by the row's ModuleName.
                    idTextView_disp.Text = "功能：" + dt.Rows[position]["ModuleName"].ToString();

                    idTextView_disp.TextSize = TextSize;
                    idTextView_disp.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                }
                catch
                {
                }

                return view;
            }
        }
        #endregion

        #region lst里相关
        /// <summary>
        /// Private holder with public references to a row's text, checkbox and two ExtendBox views.
        /// It derives from Java.Lang.Object, the base type for objects passed to Android APIs.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView txt1Table4;
            public CheckBox Chk1Table4;

            public FentaRix.PubFunction.ExtendBox table4_nq;

            public FentaRix.PubFunction.ExtendBox table4_rd;
        }
        #endregion

    }
}
