/*
 * Lets the user edit a list of column display settings as a grid. Each descriptor returned by
 * Global_Variables.FunctionSet.Get_ShowColumnList becomes one row holding a table number, line
 * number, display name, width, a shown flag and the column name. OnCreate reads the incoming
 * string into billID and calls Layout_Fill, which builds the rows and records each row's controls
 * in ComboBox_List_Text. Tapping a table, line or width box opens a 1–10 picker through
 * ComBox_OnClick. Saving runs SaveValue to sort and re-encode the rows into billID, redraws the
 * grid from that string, and shows a preview whose confirm button returns billID to the caller
 * under the same extra key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Method;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace FentaRix
{
    [Activity(Label = "列表显示编辑")]
    public class OrderEdit_GridShowActivity : Activity
    {
        //成员变量
        private string billID = "";
        private string billName = "";
        /// <summary>
        /// One entry per grid row, each a List&lt;object&gt; of six controls in a fixed order:
        /// table EditText, line EditText, name EditText, width EditText, shown CheckBox and column
        /// TextView. SaveValue casts by these indexes, so the order Layout_Fill adds them in must
        /// not change.
        /// </summary>
        private List<object> ComboBox_List_Text = new List<object>();
        private Button Btn_Save;
        private LinearLayout layout;

        protected override void OnCreate(Bundle bundle)
        {
            ////强制竖屏
            base.OnCreate(bundle);
            // Window features must be requested before SetContentView, or Android throws, so this
            // call has to stay ahead of the layout inflation.
            RequestWindowFeature(WindowFeatures.NoTitle);//去标题栏

            SetContentView(Resource.Layout.OrderEdit_GridShow);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            try
            {
                // Any failure from here on, including a missing view id, is swallowed by the empty
                // catch and leaves the screen partly built.
                billID = Intent.GetStringExtra("基础数据");
                billName = Intent.GetStringExtra("表名称");
                this.FindViewById<TextView>(Resource.Id.New_OrderEdit_Grid_Title_TextView).Text = "(" + billName + ")列表显示编辑";
                this.FindViewById<Button>(Resource.Id.New_OrderEdit_Grid_BtnLeft).Click += new EventHandler(this.Btn_Click_Exit);
                this.Title = "(" + billName + ")列表显示编辑";
                //初始化变量
                this.Btn_Save = this.FindViewById<Button>(Resource.Id.New_OrderEdit_Grid_Btn_Save);
                FrameLayout fLinear = FindViewById<FrameLayout>(Resource.Id.New_OrderEdit_Grid_Layout);
                ScrollView mens_FrameL = FindViewById<ScrollView>(Resource.Id.New_OrderEdit_Grid_ScrollView);

                fLinear.SetBackgroundColor(Color.White);//背景色

                // The container is added to the ScrollView before its LayoutParameters are
                // touched, because a view created in code has no layout params until a parent
                // assigns them. The same add-then-size order is used for every view below.
                layout = new LinearLayout(this);
                mens_FrameL.AddView(layout);
                layout.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                layout.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                layout.Orientation = Orientation.Vertical;

                // Builds the rows from billID; the save handler is attached only afterwards.
                Layout_Fill();
                //创建事件
                this.Btn_Save.Click += new EventHandler(this.Btn_Click_Save);
            }
            catch { }
        }

        //显示界面
        public void Layout_Fill()
        {
            try
            {
                // Both the control list and the visible rows are cleared so the two stay in step.
                // Layout_Fill runs again after every save, and stale entries would otherwise be
                // read by the next SaveValue.
                ComboBox_List_Text.Clear();//先清空

                this.layout.RemoveAllViews();//先清空
                Color formColor = new Color(0, 10, 255);

                // Header row with six fixed labels. Its label widths use the same GetAndroid_Width
                // arguments as the row boxes, and the last cell fills the rest of the row.
                LinearLayout row_Top = new LinearLayout(this);
                row_Top.Orientation = Orientation.Horizontal;
                this.layout.AddView(row_Top);
                row_Top.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                row_Top.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                TextView lab_TableNo = new TextView(this);
                TextView lab_LineNo = new TextView(this);
                TextView lab_ShowColumn = new TextView(this);
                TextView lab_ShowName = new TextView(this);
                TextView lab_ShowLength = new TextView(this);
                TextView lab_IsShow = new TextView(this);

                lab_TableNo.SetTextColor(formColor);
                lab_LineNo.SetTextColor(formColor);
                lab_ShowColumn.SetTextColor(formColor);
                lab_ShowName.SetTextColor(formColor);
                lab_ShowLength.SetTextColor(formColor);
                lab_IsShow.SetTextColor(formColor);

                lab_TableNo.Text = "表号";
                lab_LineNo.Text = "行号";
                lab_ShowColumn.Text = "显示列名";
                lab_ShowName.Text = "显示名称";
                lab_ShowLength.Text = "显示宽度";
                lab_IsShow.Text = "是否显示";

                lab_TableNo.Gravity = GravityFlags.Center;
                lab_LineNo.Gravity = GravityFlags.Center;
                lab_ShowColumn.Gravity = GravityFlags.Center;
                lab_ShowName.Gravity = GravityFlags.Center;
                lab_ShowLength.Gravity = GravityFlags.Center;
                lab_IsShow.Gravity = GravityFlags.Center;

                lab_TableNo.TextSize = 15f;
                lab_LineNo.TextSize = 15f;
                lab_ShowColumn.TextSize = 15f;
                lab_ShowName.TextSize = 15f;
                lab_ShowLength.TextSize = 15f;
                lab_IsShow.TextSize = 15f;

                LinearLayout cell1 = new LinearLayout(this);
                LinearLayout cell2 = new LinearLayout(this);
                LinearLayout cell3 = new LinearLayout(this);
                LinearLayout cell4 = new LinearLayout(this);
                LinearLayout cell5 = new LinearLayout(this);
                LinearLayout cell6 = new LinearLayout(this);

                row_Top.AddView(cell1);
                row_Top.AddView(cell2);
                row_Top.AddView(cell3);
                row_Top.AddView(cell4);
                row_Top.AddView(cell5);
                row_Top.AddView(cell6);

                cell1.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                cell1.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                cell2.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                cell2.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                cell3.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                cell3.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                cell4.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                cell4.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                cell5.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                cell5.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                cell6.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                cell6.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                cell1.AddView(lab_TableNo);
                cell2.AddView(lab_LineNo);
                cell3.AddView(lab_ShowColumn);
                cell4.AddView(lab_ShowName);
                cell5.AddView(lab_ShowLength);
                cell6.AddView(lab_IsShow);

                cell1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                cell2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                cell3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                cell4.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                cell5.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                cell6.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);

                lab_TableNo.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                lab_TableNo.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                lab_LineNo.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                lab_LineNo.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                lab_ShowColumn.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                lab_ShowColumn.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(80);
                lab_ShowName.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                lab_ShowName.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                lab_ShowLength.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                lab_ShowLength.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                lab_IsShow.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                lab_IsShow.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;


                //initial
                List<string> ShowColumns = Global_Variables.FunctionSet.Get_ShowColumnList(this, billID, true);

                for (int i = 0; i < ShowColumns.Count; i++)
                {
                    string[] cellStruts = ShowColumns[i].ToString().Split(',');
                    for (int k = 0; k < cellStruts.Length; k++)
                    {
                        string[] info = cellStruts[k].ToString().Split('/');
                        // Only descriptors with exactly six slash-separated fields get a row.
                        // Others are skipped without an entry in ComboBox_List_Text, so they are
                        // dropped from the next save.
                        if (info.Length == 6)
                        {
                            //初始化
                            BorderLinearLayout line_row = new BorderLinearLayout(this, Color.Cyan, true, true, true, true);
                            line_row.Orientation = Orientation.Horizontal;
                            this.layout.AddView(line_row);

                            LinearLayout llTableNo = new LinearLayout(this);
                            LinearLayout llLineNo = new LinearLayout(this);
                            LinearLayout llName = new LinearLayout(this);
                            LinearLayout llShowLength = new LinearLayout(this);
                            LinearLayout llCheckBox = new LinearLayout(this);
                            LinearLayout llColumn = new LinearLayout(this);

                            EditText tvTableNo = new EditText(this);
                            EditText tvLineNo = new EditText(this);
                            EditText tvName = new EditText(this);
                            EditText tvShowLength = new EditText(this);
                            CheckBox cbChecked = new CheckBox(this);
                            TextView tvColumn = new TextView(this);
                            cbChecked.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                            //设置控件数组
                            List<object> text = new List<object>();
                            // Added in the index order SaveValue relies on: 0 table, 1 line, 2
                            // name, 3 width, 4 checkbox, 5 column.
                            text.Add(tvTableNo); text.Add(tvLineNo); text.Add(tvName); text.Add(tvShowLength); text.Add(cbChecked); text.Add(tvColumn);
                            this.ComboBox_List_Text.Add(text);

                            //设置默认值
                            cbChecked.Checked = info[5].ToString() == "是" ? true : false;


                            // The final descriptor of the final group gets the bottom-edge cell
                            // backgrounds, and every earlier row gets the top-edge set.
                            if (i == ShowColumns.Count - 1 && k == cellStruts.Length - 1)//最后一行
                            {
                                llTableNo.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                                llLineNo.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                llName.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                llShowLength.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                llCheckBox.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                llColumn.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                            }
                            else
                            {
                                llTableNo.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP);
                                llLineNo.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                llName.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                llShowLength.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                llCheckBox.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                llColumn.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                            }

                            tvTableNo.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            tvLineNo.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            tvName.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            tvShowLength.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            cbChecked.SetBackgroundDrawable(null);
                            tvColumn.SetBackgroundDrawable(null);

                            // Field mapping, which SaveValue reverses when encoding: 0 is the
                            // column text, 1 goes to the column's Tag, 2 is the name, 3 goes to
                            // the checkbox's Tag, and 4 is the width. Fields 1 and 3 are never
                            // shown and pass through unchanged.
                            tvTableNo.Text = (i + 1).ToString();
                            tvLineNo.Text = (k + 1).ToString();
                            tvName.Text = info[2].ToString();   //显示名称
                            tvShowLength.Text = info[4].ToString();   //最大长度
                            cbChecked.Tag = info[3].ToString();   //类型
                            tvColumn.Text = info[0].ToString();   //列明
                            tvColumn.Tag = info[1].ToString();

                            tvTableNo.Gravity = GravityFlags.Center;
                            tvLineNo.Gravity = GravityFlags.Center;
                            tvName.Gravity = GravityFlags.Center;
                            tvShowLength.Gravity = GravityFlags.Center;
                            cbChecked.Gravity = GravityFlags.Center;
                            tvColumn.Gravity = GravityFlags.Center;

                            tvTableNo.SetSingleLine(true);
                            tvLineNo.SetSingleLine(true);
                            tvName.SetSingleLine(true);
                            tvShowLength.SetSingleLine(true);

                            tvTableNo.SetTextColor(formColor);
                            tvLineNo.SetTextColor(formColor);
                            tvName.SetTextColor(formColor);
                            tvShowLength.SetTextColor(formColor);
                            cbChecked.SetTextColor(formColor);
                            tvColumn.SetTextColor(formColor);

                            tvTableNo.TextSize = 15f;
                            tvLineNo.TextSize = 15f;
                            tvName.TextSize = 15f;
                            tvShowLength.TextSize = 15f;
                            tvColumn.TextSize = 15f;

                            llTableNo.AddView(tvTableNo);
                            llLineNo.AddView(tvLineNo);
                            llName.AddView(tvName);
                            llShowLength.AddView(tvShowLength);
                            llCheckBox.AddView(cbChecked);
                            llColumn.AddView(tvColumn);

                            line_row.AddView(llTableNo);
                            line_row.AddView(llLineNo);
                            line_row.AddView(llName);
                            line_row.AddView(llShowLength);
                            line_row.AddView(llCheckBox);
                            line_row.AddView(llColumn);

                            llTableNo.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(55);
                            llTableNo.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                            llLineNo.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(55);
                            llLineNo.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                            llName.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(55);
                            llName.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                            llShowLength.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(55);
                            llShowLength.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                            llCheckBox.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(55);
                            llCheckBox.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;

                            llColumn.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(55);
                            llColumn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                            tvTableNo.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                            tvTableNo.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                            tvLineNo.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                            tvLineNo.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                            tvName.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                            tvName.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(80);
                            tvShowLength.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                            tvShowLength.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                            cbChecked.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                            cbChecked.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(70);
                            tvColumn.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                            tvColumn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                            // The name box is the only field edited from the keyboard.
                            tvName.InputType = Android.Text.InputTypes.ClassText;//可输入文本

                            // Table, line and width boxes take no typed input and show no cursor;
                            // their values come only from the picker in ComBox_OnClick. Each Tag
                            // becomes the picker's title suffix.
                            tvTableNo.SetCursorVisible(false);//不显示光标
                            tvTableNo.InputType = InputTypes.Null;
                            tvTableNo.Tag = "表号";
                            tvLineNo.SetCursorVisible(false);//不显示光标
                            tvLineNo.InputType = InputTypes.Null;
                            tvLineNo.Tag = "行号";
                            tvShowLength.SetCursorVisible(false);//不显示光标
                            tvShowLength.InputType = InputTypes.Null;
                            tvShowLength.Tag = "宽度";

                            tvTableNo.Click += new EventHandler(this.ComBox_OnClick);
                            tvLineNo.Click += new EventHandler(this.ComBox_OnClick);
                            tvShowLength.Click += new EventHandler(this.ComBox_OnClick);
                        }
                    }
                }
            }
            catch {}
        }

        //组合框形成
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Hides any open soft keyboard from the tapped box before the picker dialog
                // appears.
                EditText Edit1 = (EditText)sender;
                InputMethodManager imm1 = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm1.HideSoftInputFromWindow(Edit1.WindowToken, 0);
                imm1.Dispose();

                User_Dialog dlg = new User_Dialog(this, Resource.Style.MyDialog);
                dlg.SetTitle("选择"+ Edit1.Tag +"");

                // The picker offers 1–10, and the tapped list position is shifted by one, so the
                // first item (position 0) writes "1" into the box.
                dlg.SetListView_CheckBox(new string[]{"1","2","3","4","5","6","7","8","9","10"}, delegate (object sender2, AdapterView.ItemClickEventArgs e2)
                {
                    Edit1.Text = (e2.Position + 1).ToString();
                }, false, false, true);
                dlg.Show();
            }
            catch{}
        }

        //布局相关操作参数
        private string SaveValue()
        {
            try
            {
                // Sorts the rows, then encodes them as text that Get_ShowColumnList reads back.
                // The result is also used to rebuild the grid.
                string res1 = "";             

                //排序
                for (int i = ComboBox_List_Text.Count; i > 0; i--)
                {
                    for (int j = 0; j < i - 1; j++)
                    {
                        List<object> cx1 = (List<object>)ComboBox_List_Text[j];
                        List<object> cx2 = (List<object>)ComboBox_List_Text[j + 1];

                        EditText tvTableNo1 = (EditText)cx1[0];
                        EditText tvTableNo2 = (EditText)cx2[0];

                        EditText tvLineNo1 = (EditText)cx1[1];
                        EditText tvLineNo2 = (EditText)cx2[1];

                        // Convert.ToInt32 throws on text that is not a number, which jumps to the
                        // catch and makes the method return "".
                        int table1 = Convert.ToInt32(tvTableNo1.Text);
                        int table2 = Convert.ToInt32(tvTableNo2.Text);
                        // Rows with equal table and line numbers are never swapped, so they keep
                        // their display order.
                        if (table1 > table2 || (table1 == table2 && Convert.ToInt32(tvLineNo1.Text) > Convert.ToInt32(tvLineNo2.Text)))
                        {
                            object ox = ComboBox_List_Text[j];
                            ComboBox_List_Text[j] = ComboBox_List_Text[j + 1];
                            ComboBox_List_Text[j + 1] = ox;
                        }
                    }
                }

                // Tracks the table number of the group currently being written, so a change of
                // table can be detected in the sorted order.
                string tableNo1 = "";
                //返回
                for (int i = 0; i < ComboBox_List_Text.Count; i++)
                {
                    List<object> text = (List<object>)ComboBox_List_Text[i];
                    EditText tvTableNo = (EditText)text[0];
                    EditText tvLineNo = (EditText)text[1];
                    EditText tvName = (EditText)text[2];
                    EditText tvShowLength = (EditText)text[3];
                    CheckBox cbChecked = (CheckBox)text[4];
                    TextView tvColumn = (TextView)text[5];

                    // An empty name or width is written as "0", and the box itself is changed too.
                    if (tvName.Text == "")
                    {
                        tvName.Text = "0";
                    }

                    if (tvShowLength.Text == "")
                    {
                        tvShowLength.Text = "0";
                    }

                    if (tableNo1 == "")
                    {
                        tableNo1 = tvTableNo.Text;
                    }

                    string Bool1 = "否";
                    if (cbChecked.Checked == true)
                    {
                        Bool1 = "是";
                    }

                    // Fields are joined with "/", rows in the same table with "," and a new table
                    // starts after "|". For example, sorted rows (1,1), (1,2), (3,1) give "A,B|C",
                    // where each letter is one six-field descriptor.
                    if (res1 == "")
                    {
                        res1 = tvColumn.Text + "/" + tvColumn.Tag.ToString() + "/" + tvName.Text + "/" + cbChecked.Tag.ToString() + "/" + tvShowLength.Text + "/" + Bool1 + "";
                    }
                    else if (tableNo1 == tvTableNo.Text)
                    {
                        res1 = res1 + "," + tvColumn.Text + "/" + tvColumn.Tag.ToString() + "/" + tvName.Text + "/" + cbChecked.Tag.ToString() + "/" + tvShowLength.Text + "/" + Bool1 + "";
                    }
                    else
                    {
                        res1 = res1 + "|" + tvColumn.Text + "/" + tvColumn.Tag.ToString() + "/" + tvName.Text + "/" + cbChecked.Tag.ToString() + "/" + tvShowLength.Text + "/" + Bool1 + "";
                        tableNo1 = tvTableNo.Text;
                    }
                }
                return res1;
            }
            catch (Exception e1)
            {
                // The error is shown, and an empty string goes back to the caller, which stores it
                // in billID.
                Global_Variables.FunctionSet.MessgeError(this, e1, "", "", "", true);
                return "";
            }
        }

        //事件触发
        private void Btn_Click_Exit(object b, EventArgs c)//返回
        {
            // Closes without setting a result or changing the caller's data.
            Finish();
        }

        private void Btn_Click_Save(object b, EventArgs c)//保存
        {
            // billID is replaced with the newly encoded string before anything else reads it.
            billID = SaveValue();

            //进行排序的布局重排
            Layout_Fill();

            ListView listview = new ListView(this);
            List<GridViewType> List_ImageAndText = new List<GridViewType>();
            GridViewType Link1 = new GridViewType();
            // The preview has a single item backed by an empty row from a new DataTable, so it
            // shows the column layout rather than real data.
            DataRow Row = new DataTable().NewRow();

            Link1.SourceRow = Row;
            Link1.CheckedValue = false;
            List_ImageAndText.Add(Link1);

            // This call passes false where Layout_Fill passes true, and its result supplies the
            // columns for the preview adapter.
            List<string> ShowColumns = Global_Variables.FunctionSet.Get_ShowColumnList(this, billID, false);

            GridViewAdapter URLAdapter = new GridViewAdapter(this, "", "", List_ImageAndText, ShowColumns, false, false, false);
            // Adds the global text size to the adapter's label size.
            URLAdapter.Lab_TextSize += Global_Variables.CommonVariable.System_TextSize;
            listview.Adapter = URLAdapter;

            User_Dialog dlg = new User_Dialog(this, Resource.Style.MyDialog);
            dlg.SetTitle("编辑结果显示");
            dlg.SetMessageView(listview);
            // "关闭" only closes the dialog and leaves the activity open. "确定" returns the result
            // through button_Exit_OnClick.
            dlg.SetButton1("关闭", delegate { });
            dlg.SetButton2("确定", new EventHandler(this.button_Exit_OnClick));
            dlg.Show();
        }

        private void button_Exit_OnClick(object b, EventArgs c)
        {
            // The new encoded string goes back under the same "基础数据" key it arrived with. It is
            // added to the activity's own Intent, which is then passed as the result with code 0
            // before the activity finishes.
            Bundle bundle = new Bundle();
            bundle.PutString("基础数据", billID);
            Intent.PutExtras(bundle);
            this.SetResult(0, Intent);
            Finish();
        }
    }
}
