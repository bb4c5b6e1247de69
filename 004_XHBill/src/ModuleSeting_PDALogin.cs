/*
 * Lists, adds and deletes the sys_login_purview rows whose Tag equals the "Tag" intent extra.
 * OnCreate reads the extras, wires the add, clear-all and item-click handlers, and then loads the
 * rows through GetPDATable into dtUser and a list adapter. Each change runs its SQL first and then
 * updates dtUser and the adapter's ListItem the same way. This keeps a row's index in dtUser equal
 * to its position in the list. SqlText doubles single quotes in every value written into SQL or
 * DataTable filter text.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using FentaRix;
using System.Data;
using Com.Umeng.Analytics;


namespace XH_Bill
{
    [Activity(Label = "ModuleSeting_PDALogin")]
    public class ModuleSeting_PDALogin : Activity
    {
        public const string Tag = "用户登录权限";
        
        private ListView lv;
        private TextView txtusername;
        private TextView txttitle;
        private TextView txtstatus;
        private Button b_insert;
        private Button b_delall;

        /// <summary>
        /// Key that selects the rows this screen edits. GetStringExtra gives null when the extra is
        /// absent, and SqlText then turns that null into an empty string in the SQL.
        /// </summary>
        private string ViewTag = "";
        private string username = "";

        /// <summary>
        /// In-memory copy of the rows for ViewTag. It stays null until the load at the end of
        /// OnCreate. If that load fails, the handlers' calls on it throw, and their empty catch
        /// blocks swallow the error.
        /// </summary>
        DataTable dtUser;

        protected override void OnCreate(Bundle bundle)
        {
            MobclickAgent.onCreate(this);

            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.ModuleSeting);
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            try
            {
                ViewTag = this.Intent.GetStringExtra("Tag");
            }
            catch
            {
            }

            try
            {
                username = this.Intent.GetStringExtra("username");
            }
            catch
            {
            }

            // The title shows the username extra, so a missing extra leaves only the fixed text
            // around it.
            this.Title = "用户登录权限 -> " + username + "设置";
            lv = FindViewById<ListView>(Resource.Id.New_moduleseting_lv);
            txtusername = FindViewById<TextView>(Resource.Id.New_ModuleSeting_txtusername);
            txtstatus = FindViewById<TextView>(Resource.Id.New_moduleseting_txtstatus);
            b_insert = FindViewById<Button>(Resource.Id.New_moduleseting_loaduser);
            b_delall = FindViewById<Button>(Resource.Id.New_moduleseting_delalldata);
            txtusername.Text = "程序选项";
            txtstatus.Text = "";

            lv.SetSelector(Resource.Drawable.CSS_ListView_Selector);

            //字体大小 全局
            FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.New_ModuleSeting_linearLayout10), -100);

            // Clears the shared CommonVariable.Jurisdiction_CopyID every time this screen is
            // created.
            CommonVariable.Jurisdiction_CopyID = "";


            b_insert.Text = "注册页面权限";
            // Opens an input dialog with three buttons: cancel, add the typed value, or add this
            // device's number.
            b_insert.Click += delegate
            {
                //添加注册
                FentaRix.User_Dialog Module_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);

                Module_Dialog.SetDialogType(1, true, Android.Text.InputTypes.Null);
                Module_Dialog.IsPassWordType = true;
                Module_Dialog.SetTitleSize(25);
                Module_Dialog.SetTitle("注册页面权限");
                Module_Dialog.SetButton1("取消", (s1, e1) =>
                {
                });
                Module_Dialog.SetButton2("确定", (s1, e1) =>
                {
                    // Blank or whitespace-only input adds nothing.
                    if (Module_Dialog.InputEdit.Text.Trim() == "")
                        return;

                    try
                    {
                        // The duplicate check uses only the local table, not the database. Quotes
                        // are doubled here because DataTable.Select filter strings also quote text
                        // with single quotes. For example, O'Brien becomes Value='O''Brien'.
                        if (dtUser.Select("Value='" + SqlText(Module_Dialog.InputEdit.Text.Trim()) + "'").Length == 0)
                        {
                            // The delete runs before the insert in the same batch, so the database
                            // ends with exactly one row for this Tag and Value even if such a row
                            // existed but was missing from dtUser.
                            string strSql = "delete from sys_login_purview where Tag='" + SqlText(ViewTag) + "' and [Value]='" + SqlText(Module_Dialog.InputEdit.Text.Trim()) +
                                "';insert into sys_login_purview([Tag],[Value]) values('" + SqlText(ViewTag) + "','" + SqlText(Module_Dialog.InputEdit.Text.Trim()) + "')";
                            try
                            {
                                // The local row and the list item are added only after this call
                                // returns. If it throws, neither changes, and the error message is
                                // shown instead.
                                FunctionSet.ExecuteNonQuery(this, strSql, false, true, false);

                                DataRow dr = dtUser.NewRow();
                                dr["Tag"] = ViewTag;
                                dr["Value"] = Module_Dialog.InputEdit.Text.Trim();
                                dtUser.Rows.Add(dr);

                                FentaRix.ComBoxItemData item = new FentaRix.ComBoxItemData();
                                item.ItemText = Module_Dialog.InputEdit.Text.Trim();
                                item.TagString = "";
                                ((FentaRix.ComboxItemAdapter)lv.Adapter).ListItem.Add(item);
                                ((FentaRix.ComboxItemAdapter)lv.Adapter).NotifyDataSetChanged();

                            }
                            catch (Exception Err)
                            {
                                FunctionSet.MessgeError(this, Err, "", "", "插入数据有误", true);
                            }
                        }
                        else
                            Toast.MakeText(this, "添加的帐套已存在", ToastLength.Short).Show();
                    }
                    catch
                    {
                    }
                });
                // Same add steps as the confirm button, but the value is
                // CommonVariable.Android_Number instead of the typed text.
                Module_Dialog.SetButton3("上传导入", (s1, e1) =>
                {
                    try
                    {
                        if (dtUser.Select("Value='" + SqlText(CommonVariable.Android_Number) + "'").Length == 0)
                        {
                            string strSql = "delete from sys_login_purview where Tag='" + SqlText(ViewTag) + "' and [Value]='" + SqlText(CommonVariable.Android_Number) +
                                "';insert into sys_login_purview([Tag],[Value]) values('" + SqlText(ViewTag) + "','" + SqlText(CommonVariable.Android_Number) + "')";
                            try
                            {
                                FunctionSet.ExecuteNonQuery(this, strSql, false, true, false);

                                DataRow dr = dtUser.NewRow();
                                dr["Tag"] = ViewTag;
                                dr["Value"] = CommonVariable.Android_Number;
                                dtUser.Rows.Add(dr);

                                FentaRix.ComBoxItemData item = new FentaRix.ComBoxItemData();
                                item.ItemText = CommonVariable.Android_Number;
                                item.TagString = "";
                                ((FentaRix.ComboxItemAdapter)lv.Adapter).ListItem.Add(item);
                                ((FentaRix.ComboxItemAdapter)lv.Adapter).NotifyDataSetChanged();

                            }
                            catch (Exception Err)
                            {
                                FunctionSet.MessgeError(this, Err, "", "", "插入数据有误", true);
                            }
                        }
                        else
                            Toast.MakeText(this, "添加的帐套已存在", ToastLength.Short).Show();
                    }
                    catch
                    {
                    }
                });
                // The back key or a touch outside the dialog cannot dismiss it.
                Module_Dialog.SetCancelable(false);
                Module_Dialog.Show();
            };

            b_delall.Text = "账套平板选项";
            // Deletes every value stored under ViewTag after the user confirms.
            b_delall.Click += delegate
            {
                try
                {
                    FentaRix.User_Dialog Module_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);

                    Module_Dialog.SetTitle("REMIND");
                    Module_Dialog.SetMessage("是否确认清空所有账号选项!");
                    Module_Dialog.SetButton1("取消", (s1, e1) =>
                    {
                    });
                    Module_Dialog.SetButton2("删除", (s2, e2) =>
                    {
                        // This database delete is not inside the inner try, so if it throws, the
                        // outer catch cannot catch it because the lambda runs later when the
                        // button is clicked.
                        FunctionSet.ExecuteNonQuery(this, "delete from sys_login_purview where Tag='" + SqlText(ViewTag) + "'", false, false, false);
                        Toast.MakeText(this, "已删除帐号", ToastLength.Short).Show();
                        try
                        {
                            // The table and the adapter list are cleared together so their indexes
                            // stay aligned for item clicks.
                            dtUser.Rows.Clear();

                            ((FentaRix.ComboxItemAdapter)lv.Adapter).ListItem.Clear();
                            ((FentaRix.ComboxItemAdapter)lv.Adapter).NotifyDataSetChanged();
                        }
                        catch
                        {

                        }
                    });
                    Module_Dialog.Show();
                }
                catch
                {
                }
            };

            //item 点击事件 
            lv.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
                {
                    // e.Position indexes dtUser directly, which works only because the adapter
                    // items were built from dtUser in row order.
                    try
                    {
                        FentaRix.User_Dialog Module_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        Module_Dialog.SetTitle("REMIND");
                        Module_Dialog.SetMessage("是否删除选中的 [" + dtUser.Rows[e.Position]["Value"].ToString() + "] 账套");
                        Module_Dialog.SetButton1("取消", (s1, e1) =>
                        {
                        });
                        Module_Dialog.SetButton2("删除", (s1, e1) =>
                        {
                            // This deletes by value, so any rows for this Tag with the same Value
                            // are removed from the database.
                            FunctionSet.ExecuteNonQuery(this, "delete from sys_login_purview where Tag='" + SqlText(ViewTag) + "' and [Value]='" + SqlText(dtUser.Rows[e.Position]["Value"].ToString()) + "'", false, false, false);
                            Toast.MakeText(this, "已删除帐号", ToastLength.Short).Show();
                            try
                            {
                                // The same index is removed from both collections, so later
                                // positions still match.
                                dtUser.Rows.RemoveAt(e.Position);
                                ((FentaRix.ComboxItemAdapter)lv.Adapter).ListItem.RemoveAt(e.Position);
                                ((FentaRix.ComboxItemAdapter)lv.Adapter).NotifyDataSetChanged();
                            }
                            catch
                            {

                            }
                        });
                        Module_Dialog.Show();
                    }
                    catch
                    {
                    }
                };

            try
            {
                // The table is loaded after the handlers are attached, and every handler reads
                // dtUser only when it runs.
                dtUser = GetPDATable(this);


                List<FentaRix.ComBoxItemData> item = new List<FentaRix.ComBoxItemData>();
                // Creates one list item per row, in row order, which sets up the index alignment
                // that the handlers depend on.
                for (int i = 0; i < dtUser.Rows.Count; i++)
                {
                    FentaRix.ComBoxItemData model = new FentaRix.ComBoxItemData();
                    model.ItemText = dtUser.Rows[i]["Value"].ToString();
                    model.TagString = "";
                    item.Add(model);
                }
                FentaRix.ComboxItemAdapter itemAdapter = new FentaRix.ComboxItemAdapter(this, item);
                itemAdapter.IsSetSingleLine = true;
                itemAdapter.Text_Color = CommonVariable.EditTextColor;
                // Adds the global size offset to the adapter's default text size.
                itemAdapter.Text_Size = itemAdapter.Text_Size + CommonVariable.System_TextSize;
                itemAdapter.ItemHeight = 60;
                lv.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                // The handlers cast lv.Adapter to ComboxItemAdapter. If this block failed before
                // the adapter was set, those casts fail and the handlers' catch blocks swallow the
                // error.
                lv.Adapter = itemAdapter;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Queries every column of the rows for the current ViewTag. On failure it shows the error
        /// and returns the empty DataTable created first, so the caller never gets null.
        /// </summary>
        public DataTable GetPDATable(Activity activity)
        {
            DataTable dtModule = new DataTable();

            string strSql = "select * from sys_login_purview where Tag='" + SqlText(ViewTag) + "'";
            try
            {
                dtModule = FunctionSet.ExecuteFill(activity, strSql, false, true, false);
            }
            catch (Exception Err)
            {


                FunctionSet.MessgeError(activity, Err, "", "", "", true);

            }

            return dtModule;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL or filter literal. For
        /// example, a'b becomes a''b, and null becomes "".
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

	}
}
