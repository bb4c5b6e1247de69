/*
 * Lists preset goods categories from the Product_ClassRVW table and lets the user open one of
 * them. OnCreate reads the caller's extras, shows a progress dialog and starts SelectData on a
 * background task. SelectData fills the MySql table, then on the UI thread closes the dialog,
 * rebuilds the adapter and wires the list handlers. A tap opens Preset_GoodsList_Activity with
 * request code 77, and OnActivityResult closes this screen too when that child reports back with
 * its flag set. When MyMainVariable is true, adding a class and long-press deleting are available,
 * and both reload the list through the same dialog-plus-SelectData sequence.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using static System.Convert;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables.CommonVariable;

namespace XH_Bill.Preset_Goods
{
    /// <summary>
    /// Portrait-locked screen whose title and visible buttons depend on the MyMainVariable extra.
    /// </summary>
    [Activity(Label = "Preset_Goods_Activity")]
    public class Preset_Goods_Activity : Activity
    {
        /// <summary>
        /// Taken from the "Par_BillCls" extra. It filters the category query on Pro_Save, is
        /// offered as the second choice in the class-name picker, and is passed on to the child
        /// screen.
        /// </summary>
        private string Par_Code = "";
        /// <summary>
        /// Only passed through to the child screen as "Par_OpenName".
        /// </summary>
        private string Par_OpenName = "";
        /// <summary>
        /// Result of the last category query. List positions index its rows directly, so its row
        /// order must match the order in which items were added to the adapter.
        /// </summary>
        private DataTable MySql = new DataTable();
        /// <summary>
        /// Admin switch from the caller; false when the extra is missing.
        /// </summary>
        private bool MyMainVariable = false;

        private Button Button1;
        private Button Button2;
        private ListView Goods_ListView;
        /// <summary>
        /// Recreated on every reload in SelectData.
        /// </summary>
        private GridViewAdapter adapter;
        /// <summary>
        /// Set true when a progress dialog is shown and false only when that dialog's button is
        /// pressed.
        /// </summary>
        private bool IsShowDialog = false;

        /// <summary>
        /// Base text size in the input dialog, to which the user's System_TextSize offset is added,
        /// so 17 with an offset of 2 gives 19.
        /// </summary>
        public short Ctrl_TextSize = 17;
        /// <summary>
        /// Height given to each label-plus-input row of the add dialog.
        /// </summary>
        public short Ctrl_Hight = 70;

        /// <summary>
        /// Item list handed to the adapter; it is cleared before the query rows are added.
        /// </summary>
        protected List<GridViewType> GoodsListView = new List<GridViewType>();
        /// <summary>
        /// Column display settings read from SystemColumnSet and passed to the adapter.
        /// </summary>
        protected List<string> GoodsShowCSS = new List<string>();

        /// <summary>
        /// Controls and extras are read in their own try block, so a failure there is swallowed and
        /// the setup below still runs.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(FentaRix.Resource.Layout.Preset_Goods);
            RequestedOrientation = ScreenOrientation.Portrait;//让屏幕锁定为竖屏

            try
            {
                Button1 = FindViewById<Button>(FentaRix.Resource.Id.Preset_Goods_Btn_Add);
                Button2 = FindViewById<Button>(FentaRix.Resource.Id.Preset_Goods_Btn_Enter);
                Goods_ListView = FindViewById<ListView>(FentaRix.Resource.Id.Preset_Goods_ListView);
                Par_Code = Intent.GetStringExtra("Par_BillCls");
                MyMainVariable = Intent.GetBooleanExtra("MyMainVariable", false);
                Par_OpenName = Intent.GetStringExtra("Par_OpenName");
            }
            catch { }

            try
            {
                Button1.Text = "添加类";
                Button1.Click += ShowObject_EditText;
                // Button2 is hidden in both modes, while Button1 stays visible only in admin mode.
                Button2.Visibility = ViewStates.Gone;
                //如果是管理员
                if (MyMainVariable == true)
                {
                    Title = "特殊预设商品选择";
                }
                else
                {
                    Title = "预设商品类别选择";
                    Button1.Visibility = ViewStates.Gone;
                }
                // The progress dialog cannot be cancelled, so it stays up until SelectData
                // dismisses it on success or failure.
                User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                IsShowDialog = true;
                NewShowDialog.SetTitle("正在加载中…");
                NewShowDialog.SetMessage("请稍候！");
                NewShowDialog.SetButton("确定", (caller, arg) =>
                {
                    IsShowDialog = false;

                    try { }
                    catch { }
                });
                NewShowDialog.SetCancelable(false);
                NewShowDialog.Show();
                // SelectData runs off the UI thread and marshals its own UI work back.
                var task = System.Threading.Tasks.Task.Factory.StartNew(() => { SelectData(this, NewShowDialog); });
            }
            catch { }
        }
        
        //打开类别录入框
        private void ShowObject_EditText(object sender, EventArgs e)
        {
            // Builds a scrollable form with two rows, class name and code, registers them in
            // ShowCtrlList in that order and shows it in a User_Dialog. OK validates the name,
            // inserts a new row into Product_ClassRVW, then reloads the list.
            try
            {
                //动态增加列表Edit
                ScrollView ShowListView = new ScrollView(this);
                LinearLayout Ctrl_All = new LinearLayout(this);
                Ctrl_All.Orientation = Android.Widget.Orientation.Vertical;

                List<CtrlMessage> ShowCtrlList = new List<CtrlMessage>();
                CtrlMessage NewCtrl = new CtrlMessage();

                //类名
                View NewView;
                NewView = new LinearLayout(this);
                TextView NewTextView_lab = new TextView(this);
                ((LinearLayout)NewView).AddView(NewTextView_lab);
                NewTextView_lab.Text = "类名：";
                NewTextView_lab.Gravity = GravityFlags.Center;
                NewTextView_lab.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                NewTextView_lab.SetWidth(120);
                NewTextView_lab.SetTextColor(CommonVariable.LabTextColor);
                EditText NewTextView_ed = new EditText(this);
                ((LinearLayout)NewView).AddView(NewTextView_ed);
                NewTextView_ed.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                NewTextView_ed.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                NewTextView_ed.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                // Tag numbers identify the field and are read back as an integer in
                // EditText2_Click.
                NewTextView_ed.Tag = 1;
                NewTextView_ed.SetSingleLine(true);
                NewTextView_ed.Hint = "输入商品名";
                NewTextView_ed.Background = null;
                NewTextView_ed.SetCursorVisible(false);
                //有输入的框字体显示蓝色
                NewTextView_ed.SetTextColor(CommonVariable.EditTextColor);
                //不显示键盘
                NewTextView_ed.InputType = Android.Text.InputTypes.Null;
                //默认为所有商品
                NewTextView_ed.Text = "所有商品";
                // With the keyboard suppressed, the name can only be set through the picker opened
                // here; it starts as "所有商品".
                NewTextView_ed.Click += EditText2_Click;
                NewTextView_ed.SetBackgroundResource(Resource.Drawable.EditText_CSS);

                //类名,作为控件进入集合
                NewCtrl.CtrlName = NewTextView_ed;
                // ColumnType records which column each input belongs to, but the OK handler reads
                // the inputs by their index in ShowCtrlList.
                NewCtrl.ColumnType = "Zhijie_Machine"; //控件指向列
                ShowCtrlList.Add(NewCtrl);
                Ctrl_All.AddView(NewView);
                //设置布局显示参数
                NewView.LayoutParameters.Height = Ctrl_Hight;

                //编码
                NewCtrl = new CtrlMessage();
                NewView = new LinearLayout(this);
                NewTextView_lab = new TextView(this);
                ((LinearLayout)NewView).AddView(NewTextView_lab);
                NewTextView_lab.Text = "编码：";
                NewTextView_lab.Gravity = GravityFlags.Center;
                NewTextView_lab.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                NewTextView_lab.SetWidth(120);
                NewTextView_lab.SetTextColor(CommonVariable.LabTextColor);
                NewTextView_ed = new EditText(this);
                ((LinearLayout)NewView).AddView(NewTextView_ed);
                NewTextView_ed.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                NewTextView_ed.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                NewTextView_ed.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                NewTextView_ed.Tag = 2;
                NewTextView_ed.SetSingleLine(true);
                NewTextView_ed.Background = null;
                //有输入的框字体显示蓝色
                NewTextView_ed.SetTextColor(CommonVariable.EditTextColor);
                NewTextView_ed.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                //编码,作为控件进入集合
                NewCtrl.CtrlName = NewTextView_ed;
                NewCtrl.ColumnType = "Pro_Code"; //控件指向列
                ShowCtrlList.Add(NewCtrl);
                Ctrl_All.AddView(NewView);
                //设置布局显示参数
                NewView.LayoutParameters.Height = Ctrl_Hight;


                ShowListView.AddView(Ctrl_All);

                //打开窗口
                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                ShowDialog.SetTitle("请输入(带*必填)…");
                ShowDialog.SetCancelable(false);
                ShowDialog.SetButton1("取消", (senderAlert, con) =>
                {
                    ShowDialog.IsColse = true;
                });
                ShowDialog.SetButton2("确定", (senderAlert, con) =>
                {

                    try
                    {
                        // IsColse stays false on the empty-name return below. It becomes true only
                        // after the insert, or through the cancel button.
                        ShowDialog.IsColse = false;

                        //判断输入的信息是否完整
                        if (((EditText)ShowCtrlList[0].CtrlName).Text == "")
                        {
                            //消息提示
                            FunctionSet.MessgeError(this, null, "类名不能为空，请重新输入。", "", "", true);
                            return;
                        }

                        //增加新类别
                        string Pro_Name = ((EditText)ShowCtrlList[0].CtrlName).Text; //类名
                        // Index 0 is the class name and index 1 is the code, matching the order
                        // the rows were added. The code is not checked and may be empty.
                        string Pro_Code = ((EditText)ShowCtrlList[1].CtrlName).Text; //代码
                        // Each value has its single quotes doubled to stay inside its SQL string
                        // literal. Pro_Save takes the global OpenName, or an empty string when
                        // that is null.
                        FunctionSet.SqlServer_ExecuteNonQuery(this, null, "insert into Product_ClassRVW(Pro_Code,Pro_Name,Pro_Save) values ('" + Pro_Code.Replace("'", "''") + "','" + Pro_Name.Replace("'", "''") + "','" + (CommonVariable.OpenName ?? "").Replace("'", "''") + "');", true, 60, false);

                        //显示进度条，刷新访问数据库，进度条显示完毕后关闭进度条页面
                        //启动另一个线程获取数据

                        ShowDialog.IsColse = true;
                        // Same load sequence as OnCreate, so the new class appears once the reload
                        // finishes.
                        User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                        IsShowDialog = true;
                        NewShowDialog.SetTitle("正在加载中…");
                        NewShowDialog.SetMessage("请稍候！");
                        NewShowDialog.SetButton("确定", (caller, arg) =>
                        {
                            IsShowDialog = false;

                            try { }
                            catch { }
                        });
                        NewShowDialog.SetCancelable(false);
                        NewShowDialog.Show();
                        var task = System.Threading.Tasks.Task.Factory.StartNew(() => { SelectData(this, NewShowDialog); });

                    }
                    catch { }
                });
                ShowDialog.SetMessageView(ShowListView);
                ShowDialog.Show();
                ShowListView.LayoutParameters.Height = 280;
            }
            catch (System.Exception err)
            {
                FunctionSet.MessgeError(this, err, "", "打开数据输入框发生错误，错误信息：", "", true);
            }
        }


        /// <summary>
        /// Shows a single-choice list of "所有商品" and Par_Code and writes the chosen text into the
        /// tapped EditText. A position of -1 leaves the text unchanged.
        /// </summary>
        private void EditText2_Click(object sender, EventArgs e)
        {
            try
            {
                //打开选择列表窗口
                EditText Combox_EditText = (EditText)sender;
                int index = ToInt16(Combox_EditText.Tag);
                string[] SList = new string[] { "所有商品", Par_Code };

                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                ShowDialog.SetTitle("请选择…");
                ShowDialog.SetListView_CheckBox(SList, (ss, ee) =>
                {
                    if (ee.Position > -1)
                    {
                        Combox_EditText.Text = SList[ee.Position].ToString();
                    }
                }, false, false, true);
                ShowDialog.SetButton1("确定", (ss, ee) =>
                {

                });
                ShowDialog.Show();
            }
            catch { }
        }


        /// <summary>
        /// Runs on a worker task. It reloads the category rows, then switches to the UI thread
        /// through the passed Activity to dismiss the dialog and rebind the list. If the query
        /// throws, only the dialog is dismissed and the list is not rebuilt.
        /// </summary>
        public void SelectData(Context context, User_ProgressBarDialog NewShowDialog)
        {
            try
            {
                try
                {
                    MySql.Rows.Clear();
                }
                catch { }
                // Returns rows saved under Par_Code or under '管理员', highest Seid first. Seid is
                // aliased as 类别机型, the column both click handlers read. A null Par_Code is treated
                // as empty.
                MySql = FunctionSet.ExecuteFill(this, "select Pro_ID as ID,Pro_Name as 类别,Pro_Code as 编码,Seid as 类别机型 from Product_ClassRVW where (Pro_Save='" + (Par_Code ?? "").Replace("'", "''") + "' or Pro_Save='管理员') order by Seid desc", null, true, false);
                try
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        //关闭进度条
                        try
                        {
                            NewShowDialog.Dismiss();
                        }
                        catch { }

                        //在ListView里显示数据
                        try
                        {
                            Goods_ListView.Adapter = null;

                            // Re-queried on each reload to decide which columns the adapter shows.
                            GoodsShowCSS = FunctionSet.Get_ShowColumnList(this, "select Seid as 类别机型,Pro_Name as 类别名,Pro_Code as 编码 from SystemColumnSet where ColClass='Product_ClassRVW' and ColName='基本信息' order by ColRow", false);

                            //在ListView里显示数据
                            adapter = new GridViewAdapter(this, "", "", GoodsListView, GoodsShowCSS, false, false, false);
                            //设置文字大小加用户修改文字大小
                            adapter.Lab_TextSize = adapter.Lab_TextSize + CommonVariable.System_TextSize;
                            adapter.SetNoTextColor(CommonVariable.EditTextColor);
                            Goods_ListView.Adapter = adapter;

                            try
                            {
                                GoodsListView.Clear();
                            }
                            catch { }
                            // Items are added in row order, so adapter position i corresponds to
                            // MySql.Rows[i].
                            for (int i = 0; i < MySql.Rows.Count; i++)
                            {
                                GridViewType NewITEM = new GridViewType();
                                NewITEM.SourceRow = MySql.Rows[i];
                                NewITEM.CheckedValue = false;
                                adapter.AddItem(NewITEM);
                            }

                            adapter.NotifyDataSetChanged();

                            Goods_ListView.SetSelector(FentaRix.Resource.Drawable.CSS_ListView_Selector);//选定列表指示
                            // Removing each handler before adding it keeps exactly one
                            // subscription, however many times the list is reloaded.
                            Goods_ListView.ItemLongClick -= Goods_ListView_LongItemClick;
                            Goods_ListView.ItemClick -= Goods_ListView_ItemClick;
                            Goods_ListView.ItemLongClick += Goods_ListView_LongItemClick;
                            Goods_ListView.ItemClick += Goods_ListView_ItemClick;
                        }
                        catch { }
                    });
                }
                catch { }
            }
            catch
            {
                try
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        //关闭进度条
                        try
                        {
                            NewShowDialog.Dismiss();
                        }
                        catch { }
                    });
                }
                catch { }
            }
        }


        //反回处理响应
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            CommonVariable.System_IsDialogState = false;//阻止上照片的提示框
            try
            {
                // Only request code 77, the one used when opening the goods list, is handled. A
                // null data intent throws, and the catch swallows it.
                switch (requestCode)
                {
                    case 77:
                        {
                            //预设商品列表返回
                            if (data.GetBooleanExtra("FF9A74FA-6488-C631-6EED-1D8E32916CC4", false) == true)
                            {
                                var bundle = new Bundle();
                                bundle.PutBoolean("FF9A74FA-6488-C631-6EED-1D8E32916CC4", true);
                                Intent.PutExtras(bundle);
                                SetResult(0, Intent);
                                this.Finish();
                            }
                            break;
                        }
                    default: break;
                }
            }
            catch { }
        }


        //列表项目单击事件
        protected virtual void Goods_ListView_ItemClick(object send, AdapterView.ItemClickEventArgs e)
        {
            // Reads the tapped row's Seid and forwards it, with the extras this screen received,
            // to the goods list screen under request code 77.
            try
            {
                string Seid = MySql.Rows[e.Position]["类别机型"].ToString();

                Bundle bundle = new Bundle();
                bundle.PutString("Par_OpenName", Par_OpenName);
                bundle.PutString("Par_BillCls", Par_Code);
                bundle.PutBoolean("MyMainVariable", MyMainVariable);
                bundle.PutString("Par_Seid", Seid);
                Intent NewIntent = new Intent(this, typeof(Preset_GoodsList_Activity));
                NewIntent.PutExtras(bundle);
                StartActivityForResult(NewIntent, 77);
            }
            catch { }
        }


        //列表项目长按单击事件
        protected virtual void Goods_ListView_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            // Only in admin mode does a long press show the delete confirmation; otherwise it does
            // nothing.
            try
            {
                if (MyMainVariable == true)
                {
                    //弹出窗口确定删除此类及其下所有商品
                    User_Dialog ShowDialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                    ShowDialog.SetMessage("是否要删除此类下所有商品");
                    ShowDialog.SetButton1("取消", (caller, arg) =>
                    {

                    });
                    ShowDialog.SetButton2("确定", (caller, arg) =>
                    {
                        try
                        {
                            // A Seid that does not parse as a number throws here, and the catch
                            // skips both deletes and the reload.
                            long Seid = ToInt64(MySql.Rows[e.Position]["类别机型"].ToString());
                            //删除产品
                            FunctionSet.ExecuteNonQuery(this, "DELETE FROM Product_ProRVW WHERE Pro_Addcls=(select Pro_Name from Product_ClassRVW where Seid=" + Seid + ")", null, true, false);
                            FunctionSet.ExecuteNonQuery(this, "DELETE FROM Product_ClassRVW WHERE Seid=" + Seid + "", null, true, false);

                            User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                            IsShowDialog = true;
                            NewShowDialog.SetTitle("正在加载中…");
                            NewShowDialog.SetMessage("请稍候！");
                            NewShowDialog.SetButton("确定", (callers, args) =>
                            {
                                IsShowDialog = false;

                                try { }
                                catch { }
                            });
                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();
                            // Reloads so the deleted class disappears from the list.
                            var task = System.Threading.Tasks.Task.Factory.StartNew(() => { SelectData(this, NewShowDialog); });
                        }
                        catch { }
                    });
                    ShowDialog.Show();
                }
            }
            catch (System.Exception)
            {
                // Any error while building the dialog leaves the screen unchanged.
                return;
            }
        }
    }
}
