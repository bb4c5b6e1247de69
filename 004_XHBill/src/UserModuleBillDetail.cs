/*
 * Shows and edits one user's rights for one bill module. OnCreate reads the ID and OpenID extras
 * and fetches the matching row from the module-rights table. It turns each "text/column" entry of
 * ALL_Jurisdiction, plus a push-down entry, into a check row whose state comes from that row's
 * column. Btn_save_Click writes every row's state back to the same table row in one UPDATE. Both
 * statements filter on the same ModuleID and OpenID pair, and when the edited user is the one
 * logged in, the global BillMessage_Table is read again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    [Activity(Label = "单据权限")]
    public class UserModuleBillDetail : Activity
    {
        // Entries are "text/column"; the columns are those under which the bill screen
        // (Bill_Activity.FillDataSet_Create) reads these rights.
        public string ALL_Jurisdiction = "打印单据/打印单据";
        /// <summary>
        /// Bill module ID from the "ID" extra; together with OpenID it picks the one row that
        /// OnCreate reads and Btn_save_Click updates.
        /// </summary>
        private string M_BillID = "";
        private string OpenID = "";
        private Button btn_save;
        private ListView listview;
        /// <summary>
        /// Holds the fetched row only while OnCreate runs and is set to null afterwards; saving
        /// reads the states from the adapter instead.
        /// </summary>
        private DataTable dt_select;

        private string sql = "";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);


            SetContentView(Resource.Layout.UserModuleBillDetail);

            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            try
            {
                Button btn_back = this.FindViewById<Button>(Resource.Id.New_UserModuleBillDetail_BtnLeft);
                btn_back.Click += Btn_back_Click;

                // With bill checking on, an audit entry is appended, so the string becomes
                // "打印单据/打印单据,审核单据/审核单据", which splits into two entries and, with the push-down
                // row, gives three check rows.
                if (Global_Variables.Is_BillCheck)
                {
                    ALL_Jurisdiction = ALL_Jurisdiction + ",审核单据/审核单据";
                }

                M_BillID = Intent.GetStringExtra("ID");
                OpenID = Intent.GetStringExtra("OpenID");
                this.Title = "管理[" + OpenID + "]权限";
                TextView Tv = this.FindViewById<TextView>(Resource.Id.New_UserModuleBillDetail_Title_TextView);
                Tv.Text = "管理[" + OpenID + "]权限";
                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.UserModuleBillDetail_LinearLayout1), -100);

                listview = this.FindViewById<ListView>(Resource.Id.UserModuleBillDetail_ListView1);
                listview.SetBackgroundResource(Resource.Drawable.Layout_Center);
                listview.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                btn_save = this.FindViewById<Button>(Resource.Id.usermodulebilldetail_save);
                btn_save.Click += Btn_save_Click;

                
                // Single quotes in both values are doubled by SqlText before they are placed
                // inside the quoted literals.
                sql = "Select * From " + Global_Variables.CommonVariable.PDAModule_Android_Name + " Where ModuleID='" + SqlText(M_BillID) +
                    "' and OpenID='" + SqlText(OpenID) + "' ";
                dt_select = Global_Variables.FunctionSet.ExecuteFill(this, sql, false, true, false);

                // On a null result or when no row matches, no adapter is set, and the save button
                // then does nothing.
                if (dt_select!=null)
                {
                    bool Check = false;
                    if (dt_select.Rows.Count>0)
                    {

                    // Each entry is split on '/': the part before it is the shown text, the part
                    // after names the column, and the box is checked only when that column holds
                    // "1" after trimming.
                    string[] Arr = ALL_Jurisdiction.Split(',');
                    List<ListCheckData> AllData = new List<ListCheckData>();
                    for (int k = 0; k < Arr.Length; k++)
                    {
                        // An entry without '/' or naming a column the row lacks throws here, and
                        // the empty catch drops just that entry while the loop goes on.
                        try
                        {
                            // Finding the push-down text among the entries suppresses the extra
                            // Trans row added below.
                            if (Arr[k].Split('/')[0].ToString()=="下推单据")
                            {
                                Check = true;
                            }

                            ListCheckData _ListCheckAdapter = new ListCheckData();
                            _ListCheckAdapter.CheckText = Arr[k].Split('/')[0].ToString();
                            _ListCheckAdapter.TagString = Arr[k].Split('/')[1].ToString();
                            _ListCheckAdapter.CheckedValue = dt_select.Rows[0][Arr[k].Split('/')[1].ToString()].ToString().Trim() == "1" ? true : false;
                            AllData.Add(_ListCheckAdapter);
                        }
                        catch { }

                    }

                    // The push-down row is always offered. When no configured entry carries that
                    // text, it is appended bound to the Trans column and shows the stored value.
                    if (!Check)
                    {
                        ListCheckData _ListCheckAdapter = new ListCheckData();
                        _ListCheckAdapter.CheckText = "下推单据";
                        _ListCheckAdapter.TagString = "Trans";
                        _ListCheckAdapter.CheckedValue = dt_select.Rows[0]["Trans"].ToString().Trim() == "1";
                        AllData.Add(_ListCheckAdapter);
                    }

                    ListCheckAdapter checkAdapter = new ListCheckAdapter(this, AllData);
                    checkAdapter.ItemHeight = 60;
                    listview.Adapter = checkAdapter;
                    }
                    // Drops the fetched table once the adapter holds the row list built from it.
                    dt_select = null;
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "初始化数据任务", "", true);
            }
        }

        /// <summary>
        /// Null becomes an empty string and each single quote is doubled, so a'b becomes a''b
        /// inside a quoted SQL literal.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_back_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_save_Click(object sender, EventArgs e)
        {
            try
            {
                // No adapter means OnCreate found no row or failed before setting one, so nothing
                // is written.
                if (listview.Adapter == null)
                {
                    return;
                }

                List<ListCheckData> listCheck = ((ListCheckAdapter)listview.Adapter).ListCheck;
                if (listCheck.Count > 0)
                {
                    // Builds one SET list in row order: checked rows give '1' and unchecked rows
                    // an empty string, for example [打印单据]='1',[Trans]=''.
                    string setvalue = "";
                    for (int i = 0; i < listCheck.Count; i++)
                    {
                        string CheckValue = "";
                        if (listCheck[i].CheckedValue)
                        {
                            CheckValue = "1";
                        }
                        if (setvalue == "")
                        {
                            setvalue = "[" + listCheck[i].TagString + "]='" + CheckValue + "'";
                        }
                        else
                        {
                            setvalue = setvalue + ",[" + listCheck[i].TagString + "]='" + CheckValue + "'";
                        }
                    }

                    sql = "Update " + Global_Variables.CommonVariable.PDAModule_Android_Name + " Set " + setvalue +
                        " Where ModuleID='" + SqlText(M_BillID) + "' and OpenID='" + SqlText(OpenID) + "' ";
                    // Every right in the row changes in this single statement; if it throws,
                    // control jumps to the catch and no success toast appears.
                    Global_Variables.FunctionSet.ExecuteNonQuery(this, sql, null, true, false);

                    Toast.MakeText(this, "保存数据成功！", ToastLength.Short).Show();

                    // When the edited user is the logged-in one, the shared rights table is
                    // refilled with every module row for that OpenID.
                    if (Global_Variables.CommonVariable.OpenID == OpenID)
                    {
                        Global_Variables.CommonVariable.BillMessage_Table = Global_Variables.FunctionSet.ExecuteFill(this
                          , "Select * From " + Global_Variables.CommonVariable.PDAModule_Android_Name + " Where OpenID='" + SqlText(Global_Variables.CommonVariable.OpenID.Trim()) + "'", null, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // The OpenID being edited is passed along with the error so the report names the
                // affected user.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "保存用户单据模块权限错误", OpenID, true);
            }
        }
    }
}
