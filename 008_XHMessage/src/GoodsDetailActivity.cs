/*
 * Shows one goods record as a grouped list of basic fields, prices and per-store stock, and lets
 * the user page through the record's table, look up another record by barcode, choose which basic
 * fields appear, and set up or print price tags. OnCreate reads the field configuration, splits
 * the field list at "<;>" into a basic part and a price part, wires the controls and then runs
 * MLayout on a background task behind a progress dialog. MLayout builds the three DataTables, lets
 * the optional IGoodsDetailActivity hooks replace or adjust them, and binds the adapter on the UI
 * thread. Paging, barcode search and the Enter key all rerun that same path. The shared IsWindow
 * flag is set true before each run and cleared by the dialog's abort button or by a failed lookup.
 * Each stage checks the flag and throws the abort message, which the catch blocks swallow without
 * reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

using System.Data;

using FentaRix;
using static FentaRix.Global_Variables;
using System.Threading.Tasks;

using XH_Bill;
using static FentaRix.Struct_Class;

namespace XH_Message
{
    /// <summary>
    /// 商品详细资料
    /// </summary>
    [Activity(Label = "商品详细资料")]
    public class GoodsDetailActivity : Activity
    {
        /// <summary>
        /// 值传递进来
        /// </summary>
        public bool IsPrice_Jurisdiction = true;                        //是否价格权限
        /// <summary>
        /// HintTextColor
        /// </summary>
        public Color HintTextColor = new Color(155, 155, 155);

        /// <summary>
        /// Passed to Bill_Select_Before_Judge in MLayout to build the store list query when no hook
        /// supplies a stock table.
        /// </summary>
        protected string StoreSelect = "";
        /// <summary>
        /// Query template for one store's stock quantity: MLayout replaces the literal placeholders
        /// GoodsIDValue and StoreIDValue before each ExecuteScalar call.
        /// </summary>
        protected string Goods_StoreNumber = "";

        /// <summary>
        /// Field configuration loaded from Show_Goods_Icon.ConfigFileName. Table 0 holds one row
        /// per field entry plus a "1"/"0" visibility flag, and SelectBranchList rewrites the flags
        /// and saves the set back to the file.
        /// </summary>
        protected DataSet Table_Message = new DataSet();
        /// <summary>
        /// 文本大小
        /// </summary>
        protected int Ctrl_TextSize = 16;
        /// <summary>
        /// 文本高度
        /// </summary>
        protected int Ctrl_Height = 50;
        /// <summary>
        /// 文本宽度
        /// </summary>
        protected int Ctrl_LabWidth = 160;

        /// <summary>
        /// Set only when this activity instance itself implements IGoodsDetailActivity. It stays
        /// null otherwise, so nearly every hook call is guarded by a null check.
        /// </summary>
        IGoodsDetailActivity _InterfaceObject;
        /// <summary>
        /// 是否显示图片
        /// </summary>
        protected bool IsShowImageCtrl = false;
        /// <summary>
        /// 图像控件
        /// </summary>
        protected ImageView Good_ImageView;
        /// <summary>
        /// Search button and barcode box. The Enter key and the scanner key both funnel into this
        /// button's handler or into the box's focus and selection.
        /// </summary>
        protected Button SelectBtn;
        /// <summary>
        /// Receives scanned or typed codes. FindBarCode writes the normalised code back here, and
        /// MLayout refocuses it after each rebuild.
        /// </summary>
        protected EditText EditText_BarCode;

        //列表信息
        protected List<GridViewType> GoodsList = new List<GridViewType>();
        /// <summary>
        /// 当前索引号
        /// </summary>
        protected int SelectIndex_Now = 0;
        /// <summary>
        /// 界面说明
        /// </summary>
        protected String Goods_LabShowList;
        /// <summary>
        /// 库存列表标识
        /// </summary>
        protected String Goods_StockSelect;
        /// <summary>
        /// 库存列表显示
        /// </summary>
        protected String Goods_StockShowColumn;
        /// <summary>
        /// 库存列表标识
        /// </summary>
        protected String Goods_StockGoodsID;
        /// <summary>
        /// 选中内容
        /// </summary>
        protected DataRow Goods_DataRow = null;
        /// <summary>
        /// 列表框
        /// </summary>
        protected ListView MLView;                                             //列表框
        /// <summary>
        /// Rebuilt on every MLayout run and read afterwards by the print dialog and by the price
        /// tag field picker, so those always see the last completed layout.
        /// </summary>
        protected DataTable GoodsMessageTable = new DataTable();
        /// <summary>
        /// Either the table built from the price part of the field list or a hook-supplied table;
        /// PriceDataSelect and PriceDataLabText name its label and value columns.
        /// </summary>
        protected DataTable PriceTable = new DataTable();
        /// <summary>
        /// Either a hook-supplied table or the per-store quantity table built in MLayout;
        /// StoreDataSelect and StoreDataLabText name its label and value columns.
        /// </summary>
        protected DataTable StoreTable = new DataTable();
        /// <summary>
        /// Label and value column names for PriceTable. They are "Lab"/"Value" whenever the price
        /// hook declines or returns no rows.
        /// </summary>
        private string PriceDataSelect = "";
        private string PriceDataLabText = "";
        /// <summary>
        /// Label and value column names for StoreTable. They are "Lab"/"Value" whenever the stock
        /// hook declines or returns no rows.
        /// </summary>
        private string StoreDataSelect = "";
        private string StoreDataLabText = "";
        /// <summary>
        /// Field captions gathered by PriceTag_Edit_Click, with an empty first entry.
        /// Return_List_Outside reuses whatever this list held at the time it is opened.
        /// </summary>
        private List<string> PriceTxt = new List<string>();


        /// <summary>
        /// 操作数据表
        /// </summary>
        protected DataTable DataCount;                              //操作数据表
        /// <summary>
        /// 向左
        /// </summary>
        protected ImageButton ImageButton_Left;                         //向左箭头
        /// <summary>
        /// 向右
        /// </summary>
        protected ImageButton ImageButton_Right;                        //向右箭头
        /// <summary>
        /// 计数
        /// </summary>
        protected TextView TextView_Count;                         //选择文本

        /// <summary>
        /// 基础显示
        /// </summary>
        protected string GoodsBasicLab;
        /// <summary>
        /// 价格显示
        /// </summary>
        protected string GoodsPriceLab;


        /// <summary>
        /// IsSure and IsStoreSure keep the last price and stock hook results. IsWindow is read by
        /// background work and written from the UI thread, by the abort button and by a failed
        /// lookup.
        /// </summary>
        private bool IsSure;                     //是否显示成功
        private bool IsStoreSure;                //库存是否显示成功
        private bool IsWindow;                   //是否显示

        /// <summary>
        /// Built on first use in showPopupMenu and reused afterwards, so the hook's menu items are
        /// collected only once per activity.
        /// </summary>
        private PopupMenu popupMenu = null;
        /// <summary>
        /// Replaced by a new dialog on every run; background code dismisses whatever instance the
        /// field holds at that moment.
        /// </summary>
        private User_ProgressBarDialog P_Dialog;         //记录流程

        /// <summary>
        /// 界面加载
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            // RequestWindowFeature must run before SetContentView, otherwise Android throws
            // because content has already been added.
            base.OnCreate(bundle);

            RequestWindowFeature(WindowFeatures.NoTitle);

            //设置显示界面
            SetContentView(Resource.Layout.GoodsShow_Select);
            RequestedOrientation = ScreenOrientation.Portrait;

            try
            {
                // The activity checks whether it implements the hook interface itself, so the
                // hooks are supplied by subclassing rather than by injection.
                if (this is IGoodsDetailActivity)
                {
                    _InterfaceObject = (IGoodsDetailActivity)this;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                Button GoodsShow_Select_BtnLeft = this.FindViewById<Button>(Resource.Id.GoodsShow_Select_BtnLeft);
                GoodsShow_Select_BtnLeft.Click += delegate(object s, EventArgs e) { Finish(); };

                Button GoodsShow_Select_BtnRight = this.FindViewById<Button>(Resource.Id.GoodsShow_Select_BtnRight);
                GoodsShow_Select_BtnRight.Click += delegate(object s, EventArgs e) { showPopupMenu(GoodsShow_Select_BtnRight); };

                //获取列表框身域信息
                try
                {
                    // A missing or unreadable configuration file throws here; the error is
                    // swallowed, and the null and empty checks below then build a default.
                    Table_Message = Global_Variables.FunctionSet.ReadXML(Show_Goods_Icon.ConfigFileName, "");
                }
                catch (Exception)
                {

                }
                try
                {
                    // With no stored configuration, every comma-separated entry from the intent
                    // extra is added with flag "1", so every field is shown. Example: the extra
                    // "A/x,B/y" gives the rows ("A/x","1") and ("B/y","1"). This default is kept
                    // only in memory until SelectBranchList saves it.
                    if (Table_Message == null)
                    {
                        Table_Message = new DataSet();
                    }
                    if (Table_Message.Tables.Count == 0)
                    {
                        DataTable Table_01 = new DataTable();
                        Table_01.Columns.Add(Show_Goods_Icon.SelectLabEN_Str, typeof(string));
                        Table_01.Columns.Add(Show_Goods_Icon.SelectIndex_Str, typeof(string));
                        Table_Message.Tables.Add(Table_01);

                        string[] M_Array = Intent.GetStringExtra(Show_Goods_Icon.Goods_Extras_Str).Split(',');
                        foreach (string Add_Value in M_Array)
                        {
                            Table_Message.Tables[0].Rows.Add(new object[] { Add_Value, "1" });
                        }

                        // The raw extra is used as the field list here, so a "<;>" separator
                        // inside it is preserved for the split below.
                        Goods_LabShowList = Intent.GetStringExtra(Show_Goods_Icon.Goods_Extras_Str);
                    }
                    else
                    {
                        //返回数据源
                        string Sq = "";
                        // Joins the entries flagged "1" with commas. Example: rows ("A/x","1"),
                        // ("B/y","0"), ("C/z","1") give "A/x,C/z". An entry that contains "<;>"
                        // passes the price part through only when that entry is flagged "1".
                        for (int i = 0; i < Table_Message.Tables[0].Rows.Count; i++)
                        {
                            if (Table_Message.Tables[0].Rows[i][Show_Goods_Icon.SelectIndex_Str].ToString() == "1")
                            {
                                if (!string.IsNullOrWhiteSpace(Sq))
                                {
                                    Sq += ",";
                                }
                                Sq += Table_Message.Tables[0].Rows[i][Show_Goods_Icon.SelectLabEN_Str].ToString();
                            }
                        }

                        Goods_LabShowList = Sq;
                    }
                }
                catch (Exception)
                {

                }

                //显示库存数据
                SelectIndex_Now = Intent.GetIntExtra(Show_Goods_Icon.SelectIndex_Str, 0);
                // Goods_StockSelect and Goods_StockShowColumn feed the barcode query in
                // FindBarCode; Goods_StockGoodsID names the row column whose value fills the
                // GoodsIDValue placeholder.
                Goods_StockSelect = Intent.GetStringExtra(Show_Goods_Icon.Goods_StockSelect_Str);
                Goods_StockShowColumn = Intent.GetStringExtra(Show_Goods_Icon.Goods_StockShowColumn_Str);
                Goods_StockGoodsID = Intent.GetStringExtra(Show_Goods_Icon.Goods_StockGoodsID_Str);

                //值传递
                StoreSelect = FunctionSet.Get_SystemValue(Show_Goods_Icon.Goods_StockSelect_Str).ToString();
                Goods_StoreNumber = FunctionSet.Get_SystemValue(Show_Goods_Icon.Goods_StockNumber_Str).ToString();

                int n = 0;
                // Splits the field list at the first "<;>". Example: "A/x,B/y<;>P/p" gives the
                // basic part "A/x,B/y" and the price part "P/p"; with no separator, every field is
                // basic and the price part is empty. A null list throws, and the outer catch
                // reports a load error.
                n = Goods_LabShowList.IndexOf("<;>");
                if (n < 0)
                {
                    GoodsBasicLab = Goods_LabShowList;
                    GoodsPriceLab = "";
                }
                else
                {
                    GoodsBasicLab = Goods_LabShowList.Substring(0, n);
                    GoodsPriceLab = Goods_LabShowList.Substring(n + "<;>".Length);
                }

                // The record to show comes from a shared static selection. Paging walks the table
                // that owns this row, so the list screen's table order sets the order of the
                // pages.
                Goods_DataRow = Struct_SelectData.Select_DataRow;  //选中行

                try
                {
                    DataCount = Goods_DataRow.Table;
                }
                catch (Exception)
                {
                }

                //计数
                ImageButton_Left = this.FindViewById<ImageButton>(Resource.Id.GoodsShow_Select_imageButton1);
                ImageButton_Right = this.FindViewById<ImageButton>(Resource.Id.GoodsShow_Select_imageButton2);
                TextView_Count = this.FindViewById<TextView>(Resource.Id.GoodsShow_Select_Count);
                {
                    //绑定显示第几

                    try
                    {
                        // Shows a 1-based position. Example: the row at index 2 of 10 displays
                        // "3/10". If the row has no table, the exception also skips binding both
                        // arrow handlers.
                        int Nindex = DataCount.Rows.IndexOf(Goods_DataRow);
                        TextView_Count.Text = ((Nindex + 1)).ToString() + "/" + DataCount.Rows.Count;
                        //绑定向左
                        ImageButton_Left.Click += new EventHandler(ImageButton_count_Left_Click);
                        //绑定向右
                        ImageButton_Right.Click += new EventHandler(ImageButton_count_Right_Click);

                    }
                    catch (Exception)
                    {
                    }

                    //绑定控件
                    Good_ImageView = this.FindViewById<ImageView>(Resource.Id.GoodsShow_Select_imageView1);
                    SelectBtn = this.FindViewById<Button>(Resource.Id.GoodsShow_Select_BarCode_Btn);
                    SelectBtn.Click += new EventHandler(SelectBtn_Click);

                    EditText_BarCode = this.FindViewById<EditText>(Resource.Id.GoodsShow_Select_BarCodeValue);

                    //查询控件
                    EditText_BarCode.SetHintTextColor(new Color(175, 175, 175));

                    Button Ctrl_Layout_Del = this.FindViewById<Button>(Resource.Id.Ctrl_Layout_Del);
                    // The clear button only empties the barcode box; it does not reset the shown
                    // record.
                    Ctrl_Layout_Del.Click += delegate(object s, EventArgs e) { EditText_BarCode.Text = ""; };

                    //显示控件部分
                    MLView = this.FindViewById<ListView>(Resource.Id.GoodsShow_Select_listView1);
                    MLView.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                    LinearLayout TagContent_Layout = this.FindViewById<LinearLayout>(Resource.Id.GoodsShow_Select_linearLayout1);
                    FunctionSet.ReSetView_TextSize(TagContent_Layout, -100);

                    //设置显示样式
                    if (_InterfaceObject != null)
                    {
                        // The hook may change the text size, item height and label width by
                        // reference. MLayout copies these values onto the adapter on every run.
                        _InterfaceObject.Set_ShowFormat(this, ref this.Ctrl_TextSize, ref this.Ctrl_Height, ref this.Ctrl_LabWidth);
                    }

                    //设置显示方式
                    //0-不显示
                    //1-你自己方式
                    //2-自动显示
                    int Ctrl_Where = -1;
                    if (_InterfaceObject != null)
                    {
                        // The hook decides whether the image is shown and may swap in its own
                        // ImageView. Visibility is applied just below, only here in OnCreate.
                        _InterfaceObject.Goods_IsShowImage(this, Goods_DataRow, ref IsShowImageCtrl, ref Good_ImageView, ref Ctrl_Where);
                    }

                    //重新布局
                    try
                    {
                        if (!IsShowImageCtrl)
                        {
                            Good_ImageView.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            Good_ImageView.Visibility = ViewStates.Visible;
                        }
                    }
                    catch
                    {
                    }

                    //绑定键盘上事件
                    EditTextKeyListener d = new EditTextKeyListener();
                    d.KeyUpEvent += new KeyEventHander(BarCode_KeyUpEvent);
                    EditText_BarCode.SetOnKeyListener(d);

                    try
                    {
                        // The button bar starts hidden; the hook can show it and wire the three
                        // buttons, since all of them are passed by reference.
                        TableLayout Ctrl_Main_tableLayout_Btn = this.FindViewById<TableLayout>(Resource.Id.tableLayout_Btn);
                        Ctrl_Main_tableLayout_Btn.Visibility = ViewStates.Gone;

                        Button Bill_Show_Frm_Action_Btn1 = this.FindViewById<Button>(Resource.Id.GoodsShow_Select_Btn1);
                        Button Bill_Show_Frm_Action_Btn2 = this.FindViewById<Button>(Resource.Id.GoodsShow_Select_Btn2);
                        Button Bill_Show_Frm_Action_Btn3 = this.FindViewById<Button>(Resource.Id.GoodsShow_Select_Btn3);

                        if (_InterfaceObject != null)
                        {
                            _InterfaceObject.SetButtonObj(this, ref Ctrl_Main_tableLayout_Btn, ref Bill_Show_Frm_Action_Btn1, ref Bill_Show_Frm_Action_Btn2, ref Bill_Show_Frm_Action_Btn3);
                        }
                    }
                    catch
                    {
                    }

                    //执行方法
                    {
                        //获取正确商品信息
                        IsWindow = true;

                        P_Dialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                        P_Dialog.SetTitle("请稍等");
                        P_Dialog.SetMessage("正在处理...请稍等");
                        P_Dialog.SetButton("中止", delegate(object s, EventArgs e)
                        {
                            try
                            {
                                IsWindow = false;
                            }
                            catch
                            {
                            }
                        });

                        // Not cancelable, so the back key cannot dismiss the dialog; only the
                        // abort button or the end of the background work closes it.
                        P_Dialog.SetCancelable(false);
                        P_Dialog.Show();

                        // Queries and table building run off the UI thread. MLayout itself
                        // marshals adapter binding and the dialog dismissal back through
                        // RunOnUiThread.
                        Task.Factory.StartNew(delegate()
                        {

                            MLayout(this, GoodsBasicLab, GoodsPriceLab);

                        });
                    }
                }
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", "", "页面加载错误", true);
            }
        }

        /// <summary>
        /// Steps to the previous row of DataCount and rebuilds the page. Example: at index 3 of 10
        /// (showing "4/10") it moves to index 2 and shows "3/10", which equals the old index. At
        /// index 0 nothing happens and no dialog opens.
        /// </summary>
        private void ImageButton_count_Left_Click(object e, EventArgs s)
        {
            try
            {
                int Nindex = DataCount.Rows.IndexOf(Goods_DataRow);

                if (Nindex > 0)
                {
                    Goods_DataRow = DataCount.Rows[(Nindex - 1)];

                    TextView_Count.Text = (Nindex).ToString() + "/" + DataCount.Rows.Count;

                    //软键盘关闭
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    // The soft keyboard is hidden before the progress dialog opens so it does not
                    // cover the dialog.
                    imm.HideSoftInputFromWindow(EditText_BarCode.WindowToken, 0);
                    imm.Dispose();

                    //执行方法
                    {
                        //获取正确商品信息
                        IsWindow = true;

                        P_Dialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                        P_Dialog.SetTitle("请稍等");
                        P_Dialog.SetMessage("正在处理...请稍等");
                        P_Dialog.SetButton("中止", delegate(object sender, EventArgs args)
                        {
                            try
                            {
                                IsWindow = false;
                            }
                            catch
                            {
                            }
                        });

                        P_Dialog.SetCancelable(false);
                        P_Dialog.Show();

                        int Ctrl_Where = -1;
                        if (_InterfaceObject != null)
                        {
                            // The image hook runs on the UI thread for the new row before the
                            // background rebuild starts; Good_ImageView visibility is not
                            // reapplied here.
                            _InterfaceObject.Goods_IsShowImage(this, Goods_DataRow, ref IsShowImageCtrl, ref Good_ImageView, ref Ctrl_Where);
                        }

                        Task.Factory.StartNew(delegate()
                        {
                            MLayout(this, GoodsBasicLab, GoodsPriceLab);
                        });
                    }
                }
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", Show_Goods_Icon.GoodsShow_ImageButtonLeftErr_Str, "", true);
            }
        }


        /// <summary>
        /// Steps to the next row and rebuilds the page. Example: at index 3 of 10 it moves to index
        /// 4 and shows "5/10", which is the old index plus 2. On the last row nothing happens.
        /// </summary>
        private void ImageButton_count_Right_Click(object e, EventArgs s)
        {
            try
            {

                int Nindex = DataCount.Rows.IndexOf(Goods_DataRow);

                if (Nindex < DataCount.Rows.Count - 1)
                {

                    Goods_DataRow = DataCount.Rows[(Nindex + 1)];

                    TextView_Count.Text = (Nindex + 2).ToString() + "/" + DataCount.Rows.Count;
                    //软键盘关闭
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(EditText_BarCode.WindowToken, 0);
                    imm.Dispose();

                    //执行方法
                    {
                        //获取正确商品信息
                        IsWindow = true;

                        P_Dialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                        P_Dialog.SetTitle("请稍等");
                        P_Dialog.SetMessage("正在处理...请稍等");
                        P_Dialog.SetButton("中止", delegate(object sender, EventArgs args)
                        {
                            try
                            {
                                IsWindow = false;
                            }
                            catch
                            {
                            }
                        });

                        P_Dialog.SetCancelable(false);
                        P_Dialog.Show();

                        int Ctrl_Where = -1;
                        if (_InterfaceObject != null)
                        {
                            _InterfaceObject.Goods_IsShowImage(this, Goods_DataRow, ref IsShowImageCtrl, ref Good_ImageView, ref Ctrl_Where);
                        }

                        Task.Factory.StartNew(delegate()
                        {
                            MLayout(this, GoodsBasicLab, GoodsPriceLab);
                        });
                    }
                }
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", Show_Goods_Icon.GoodsShow_ImageButtonLeftErr_Str, "", true);
            }
        }

        /// <summary>
        /// A blank or whitespace-only box returns at once without a dialog or a query; otherwise
        /// the trimmed text goes to FindBarCode on a background task.
        /// </summary>
        private void SelectBtn_Click(object e, EventArgs s)
        {
            try
            {
                if (EditText_BarCode.Text.Trim() == "")
                {
                    EditText_BarCode.SetSelectAllOnFocus(true);
                    return;
                }
                //软键盘关闭
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(EditText_BarCode.WindowToken, 0);
                imm.Dispose();

                //执行方法
                {
                    //获取正确商品信息
                    IsWindow = true;

                    P_Dialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                    P_Dialog.SetTitle("请稍等");
                    P_Dialog.SetMessage("正在处理...请稍等");
                    P_Dialog.SetButton("中止", delegate(object sender, EventArgs args)
                    {
                        try
                        {
                            IsWindow = false;
                        }
                        catch
                        {
                        }
                    });
                    P_Dialog.SetCancelable(false);
                    P_Dialog.Show();

                    Task.Factory.StartNew(delegate()
                    {
                        // The box text is read when the task runs rather than when the button is
                        // pressed.
                        FindBarCode(this, true, EditText_BarCode.Text.Trim());
                    });
                }
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", Show_Goods_Icon.GoodsShow_SelectBtn_ClickErr_Str, "", true);
            }
        }

        /// <summary>
        /// 执行显示
        /// </summary>
        /// <param name="context"></param>
        /// <param name="GoodsBasicLabStr"></param>
        /// <param name="GoodsPriceLabStr"></param>
        public void MLayout(Context context, string GoodsBasicLabStr, string GoodsPriceLabStr)
        {
            try
            {
                // Each abort check throws the fixed abort message, which the catch at the end
                // recognises, so a user abort closes the dialog without an error report.
                if (!IsWindow) { throw new Exception("正常中止"); }

                // Fresh tables on every run, so rows from the previous record never accumulate.
                GoodsMessageTable = new DataTable();
                //资料字段
                GoodsMessageTable.Columns.Add("Lab", typeof(string));
                GoodsMessageTable.Columns.Add("Value", typeof(string));

                PriceTable = new DataTable();
                PriceTable.Columns.Add("Lab", typeof(string));
                PriceTable.Columns.Add("Value", typeof(string));


                if (GoodsBasicLabStr != "")
                {
                    // Each entry is "Label/Column". Example: "Code/GoodsCode" adds the row
                    // ("Code", the trimmed GoodsCode value). A missing column, or an entry without
                    // "/", leaves the value empty while the label still shows.
                    foreach (string M_Value in GoodsBasicLabStr.Split(','))
                    {
                        string[] A_Value = M_Value.Split('/');

                        string M_DataValue = "";
                        try
                        {
                            M_DataValue = Goods_DataRow[A_Value[1]].ToString().Trim();
                        }
                        catch (Exception)
                        {
                        }


                        GoodsMessageTable.Rows.Add(new object[] { A_Value[0], M_DataValue });

                    }
                }


                // Price entries use the same "Label/Column" form as the basic fields, but pass
                // through the permission list first.
                if (GoodsPriceLabStr != "")
                {
                    foreach (string M_Value in GoodsPriceLabStr.Split(','))
                    {
                        string[] A_Value = M_Value.Split('/');

                        string M_DataValue = "";
                        try
                        {
                            M_DataValue = Goods_DataRow[A_Value[1]].ToString().Trim();
                        }
                        catch (Exception)
                        {
                        }

                        // A non-empty Price_Jurisdiction keeps only price labels that are in the
                        // list; an empty list keeps every price label.
                        if (CommonVariable.Price_Jurisdiction.Count > 0)
                        {
                            if (CommonVariable.Price_Jurisdiction.Contains(A_Value[0]))
                            {
                                PriceTable.Rows.Add(new object[] { A_Value[0], M_DataValue });
                            }
                        }
                        else
                        {
                            PriceTable.Rows.Add(new object[] { A_Value[0], M_DataValue });
                        }

                    }
                }

                if (!IsWindow) { throw new Exception("正常中止"); }

                //得到现有显示信息
                PriceDataSelect = "";
                PriceDataLabText = "";

                // Default of 4 decimal places for the price group; the hook may change it by
                // reference, and it is handed to the adapter with the price group.
                int digit = 4;
                DataTable Table_PriceShow = new DataTable();
                if (_InterfaceObject != null)
                {
                    // The hook may build its own price table and name its label and value columns.
                    // Its table is used only when it returns true and has rows; otherwise the
                    // names are reset to "Lab"/"Value" for the table built above.
                    IsSure = _InterfaceObject.Show_Goods_Frm_PriceTable(context, ref Table_PriceShow, Goods_DataRow, ref PriceDataSelect, ref PriceDataLabText, ref digit);
                }

                if (Table_PriceShow == null)
                {
                    Table_PriceShow = new DataTable();
                }

                if (IsSure && Table_PriceShow.Rows.Count > 0)
                {
                    PriceTable = Table_PriceShow;
                }
                else
                {
                    PriceDataSelect = "Lab";
                    PriceDataLabText = "Value";
                }

                if (!IsWindow) { throw new Exception("正常中止"); }

                StoreDataSelect = "";
                StoreDataLabText = "";

                int StoreDigit = 4;

                DataTable Table_StockShow = new DataTable();
                if (_InterfaceObject != null)
                {
                    // Same contract as the price hook. When it declines or returns no rows, the
                    // fallback below builds the per-store quantities from the database.
                    IsStoreSure = _InterfaceObject.Show_Goods_Frm_StoreTable(context, ref Table_StockShow, Goods_DataRow, ref StoreDataSelect, ref StoreDataLabText, ref StoreDigit);
                }

                if (Table_StockShow == null)
                {
                    Table_StockShow = new DataTable();
                }

                if (IsStoreSure && Table_StockShow.Rows.Count > 0)
                {
                    StoreTable = Table_StockShow;
                }
                else
                {
                    if (!IsWindow) { throw new Exception("正常中止"); }

                    List<FentaRix.Struct_Class.CtrlMessage> CtlShow_Column = new List<FentaRix.Struct_Class.CtrlMessage>();
                    List<FentaRix.Struct_Class.CtrlMessage> CtlHide_Column = new List<FentaRix.Struct_Class.CtrlMessage>();

                    FentaRix.Struct_Class.CtrlMessage ReturnObj = new FentaRix.Struct_Class.CtrlMessage();
                    // Builds and runs the store list query. The loops below read each row's
                    // StoreID, Lab and Value columns and write into Value.
                    string Sql3 = User_ChangeClass.Bill_Select_Before_Judge(context, "StockBalance", "", ref CtlShow_Column, ref CtlHide_Column, ref ReturnObj, StoreSelect, false, null);
                    DataTable Table_Bill3 = FunctionSet.ExecuteFill(context, Sql3, null, true, false);

                    for (int iii = 0; iii < Table_Bill3.Rows.Count; iii++)
                    {
                        // Fills the template for one store, doubling single quotes in both ids.
                        // Example: goods id O'K becomes O''K. A null scalar converts to 0, and the
                        // quantity is written back into that store's Value column.
                        string Str4 = Goods_StoreNumber.Replace("GoodsIDValue", Goods_DataRow[Goods_StockGoodsID].ToString().Trim().Replace("'", "''"));
                        Str4 = Str4.Replace("StoreIDValue", Table_Bill3.Rows[iii]["StoreID"].ToString().Replace("'", "''"));
                        decimal ag = Convert.ToDecimal(FunctionSet.ExecuteScalar(context, Str4, null, true, false));

                        Table_Bill3.Rows[iii]["Value"] = ag;
                    }


                    // All columns are strings. Images holds the source row index as text, and
                    // Value holds the quantity already rounded to StoreDigit places.
                    DataTable copy_table = new DataTable();
                    copy_table.Columns.Add("Lab", typeof(string));
                    copy_table.Columns.Add("Images", typeof(string));
                    copy_table.Columns.Add("Value", typeof(string));
                    copy_table.Columns.Add("StoreID", typeof(string));

                    StoreDataSelect = "Lab";
                    StoreDataLabText = "Value";

                    for (int iii = 0; iii < Table_Bill3.Rows.Count; iii++)
                    {
                        // A non-empty Store_Jurisdiction keeps only the stores whose Lab is in the
                        // list; an empty list keeps every store.
                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                        {
                            if (CommonVariable.Store_Jurisdiction.Contains(Table_Bill3.Rows[iii]["Lab"].ToString()))
                            {
                                DataRow newRow = copy_table.NewRow();
                                newRow["StoreID"] = Table_Bill3.Rows[iii]["StoreID"].ToString();
                                newRow["Images"] = iii.ToString();

                                newRow["Lab"] = Table_Bill3.Rows[iii]["Lab"].ToString();

                                // Math.Round with no mode rounds halves to even. Example: 12.34565
                                // at 4 places gives 12.3456, while 12.34567 gives 12.3457.
                                newRow["Value"] = Math.Round(Convert.ToDecimal(Table_Bill3.Rows[iii]["Value"]), StoreDigit).ToString();

                                copy_table.Rows.Add(newRow);
                            }
                        }
                        else
                        {
                            DataRow newRow = copy_table.NewRow();
                            newRow["StoreID"] = Table_Bill3.Rows[iii]["StoreID"].ToString();
                            newRow["Images"] = iii.ToString();

                            newRow["Lab"] = Table_Bill3.Rows[iii]["Lab"].ToString();

                            newRow["Value"] = Math.Round(Convert.ToDecimal(Table_Bill3.Rows[iii]["Value"]), StoreDigit).ToString();

                            copy_table.Rows.Add(newRow);
                        }

                    }

                    //set
                    StoreTable = copy_table;
                }

                if (!IsWindow) { throw new Exception("正常中止"); }

                try
                {
                    // These table names are how MLView_ItemClick and MLView_ItemLongClick
                    // recognise which group a clicked row belongs to, so they must match the
                    // strings compared there.
                    this.GoodsMessageTable.TableName = "商品资料数据源";
                }
                catch
                {
                }

                try
                {
                    this.PriceTable.TableName = "商品价格数据源";
                }
                catch
                {
                }

                try
                {
                    this.StoreTable.TableName = "商品库存数据源";
                }
                catch
                {
                }

                //权限（仅为了隐藏价格而已）
                try
                {
                    // A second price filter, applied after any hook table is chosen. When
                    // IsPrice_Jurisdiction is true and Price_Jurisdiction2 is non-empty, rows are
                    // kept only if their label column value is in that list. It works through a
                    // temporary flag column, a RowFilter, a ToTable copy and removal of the flag
                    // column.
                    if (IsPrice_Jurisdiction && CommonVariable.Price_Jurisdiction2.Count > 0)
                    {
                        this.PriceTable.Columns.Add("StockPrice_Jurisdiction", typeof(string));
                        for (int m = 0; m < this.PriceTable.Rows.Count; m++)
                        {
                            if (CommonVariable.Price_Jurisdiction2.Contains(this.PriceTable.Rows[m][PriceDataSelect].ToString().Trim()))
                            {
                                this.PriceTable.Rows[m]["StockPrice_Jurisdiction"] = "1";
                            }
                            else
                            {
                                this.PriceTable.Rows[m]["StockPrice_Jurisdiction"] = "0";
                            }
                        }
                        this.PriceTable.DefaultView.RowFilter = "StockPrice_Jurisdiction<>'0'";
                        this.PriceTable = this.PriceTable.DefaultView.ToTable();
                        this.PriceTable.Columns.Remove("StockPrice_Jurisdiction");
                    }
                }
                catch
                {
                }

                GridList_GroupShow_Adapter NAdapter = new GridList_GroupShow_Adapter(context, 40);
                //设置标题
                if (GoodsMessageTable != null)
                {
                    // The basic group is always added first, even when it has no rows.
                    NAdapter.Add_Group(GoodsMessageTable, "商品资料数据源", "Lab", "Value",-1);
                }


                bool IsPriceStockExchange = false;
                try
                {
                    // Called without a null check; when there is no hook, the exception is
                    // swallowed and the default order (price, then stock) stays.
                    _InterfaceObject.Price_Stock_Exchange(ref IsPriceStockExchange);
                }
                catch
                {
                }

                if (IsPriceStockExchange)
                {
                    if (StoreTable != null)
                    {
                        NAdapter.Add_Group(StoreTable, "商品库存数据源", StoreDataSelect, StoreDataLabText, StoreDigit);
                    }

                    // The price group is added only when it has rows, while the stock group is
                    // added even when empty.
                    if (PriceTable != null && PriceTable.Rows.Count > 0)
                    {
                        NAdapter.Add_Group(PriceTable, "商品价格数据源", PriceDataSelect, PriceDataLabText,digit);
                    }
                }
                else
                {
                    if (PriceTable != null && PriceTable.Rows.Count > 0)
                    {
                        NAdapter.Add_Group(PriceTable, "商品价格数据源", PriceDataSelect, PriceDataLabText,digit);
                    }

                    if (StoreTable != null)
                    {
                        NAdapter.Add_Group(StoreTable, "商品库存数据源", StoreDataSelect, StoreDataLabText, StoreDigit);
                    }
                }

                //设置列表标题颜色
                NAdapter.GroupTitleTextColor = Android.Graphics.Color.Blue;
                NAdapter.GroupTitleBackGroundColor = new Android.Graphics.Color(160, 220, 250);
                NAdapter.TextColor = new Color(140, 10, 130);
                //设置显示格式
                NAdapter.LabText_Width = Ctrl_LabWidth;
                NAdapter.TextSize = Ctrl_TextSize;
                NAdapter.MinItemHeight = Ctrl_Height;

                if (!IsWindow) { throw new Exception("正常中止"); }

                if (_InterfaceObject != null)
                {
                    // Last hook before display: it can change the adapter and replace the row or
                    // any of the three tables by reference. It runs on the background thread.
                    _InterfaceObject.DataSource_Refresh_Before(context, ref NAdapter, ref this.Goods_DataRow, ref this.GoodsMessageTable, ref this.PriceTable, ref this.StoreTable);
                }
                    

                if (!IsWindow) { throw new Exception("正常中止"); }

                // Binding the adapter and moving focus touch views, so they must run on the UI
                // thread.
                RunOnUiThread(delegate()
                {
                    try
                    {
                        //显示
                        MLView.Adapter = NAdapter;
                        NAdapter.NotifyDataSetChanged();

                        // Removing the handler before adding it keeps one item-click subscription
                        // across repeated MLayout runs; delegates for the same method and target
                        // compare equal.
                        MLView.ItemClick -= new EventHandler<AdapterView.ItemClickEventArgs>(MLView_ItemClick);
                        MLView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(MLView_ItemClick);

                        MLView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(MLView_ItemLongClick);

                    }
                    catch
                    {
                    }

                    try
                    {
                        //获取焦点
                        EditText_BarCode.SelectAll();
                        EditText_BarCode.Focusable = true;
                        EditText_BarCode.FocusableInTouchMode = true;
                        EditText_BarCode.RequestFocus();
                    }
                    catch
                    {
                    }


                    try
                    {
                        if (P_Dialog != null)
                        {
                            P_Dialog.Dismiss();
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch (Exception Err)
            {
                // Any failure, including an abort, still dismisses the dialog on the UI thread;
                // only failures other than the abort message are reported.
                if (Err.Message != "正常中止")
                {
                    FunctionSet.MessgeError(context, Err, "", "", "刷新显示数据源失败", true);
                }

                RunOnUiThread(delegate()
                {
                    try
                    {
                        if (P_Dialog != null)
                        {
                            P_Dialog.Dismiss();
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }




        /// <summary>
        /// 长按列表框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="s"></param>
        private void MLView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs s)
        {
            // Only a long press on a row of the basic group opens the field chooser. It is built
            // from the original intent extra, not from the filtered list.
            GridList_GroupShowType Selecton = ((GridList_GroupShow_Adapter)this.MLView.Adapter).Items[s.Position];
            if (Selecton.SourceRow != null)
            {
                if (Selecton.SourceRow.Table.TableName == "商品资料数据源")
                {
                    try
                    {
                        SelectBranchList(this, Intent.GetStringExtra(Show_Goods_Icon.Goods_Extras_Str), Table_Message);
                    }
                    catch (Exception Err)
                    {
                        FunctionSet.MessgeError(this, Err, "", "", "配置文件写入失败", true);
                    }
                }
            }
        }


        /// <summary>
        /// 选择显示的资料项
        /// </summary>
        /// <param name="context"></param>
        /// <param name="FindStr"></param>
        /// <param name="Table_Message"></param>
        public static void SelectBranchList(Activity context, string FindStr, DataSet Table_Message)
        {
            // Lists every "Label/ID" entry of FindStr as a checkbox and pre-checks those whose ID
            // appears in a configuration row flagged "1". Matching uses Contains, so the ID
            // "Price" also matches a stored entry "X/RetailPrice". An entry without "/" throws,
            // and the catch shows a message instead of the dialog.
            try
            {
                string[] Filers = FindStr.Split(',');
                string[] ListItems = new string[Filers.Length];
                string[] ItemListID = new string[Filers.Length];
                bool[] CheckedItems = new bool[Filers.Length];
                for (int z = 0; z < Filers.Length; z++)
                {
                    string[] bbb = Filers[z].ToString().Split('/');
                    ListItems[z] = bbb[0].ToString();
                    ItemListID[z] = bbb[1].ToString();
                    CheckedItems[z] = false;
                }

                if (Table_Message.Tables[0].Rows.Count > 0)
                {
                    for (int z = 0; z < Table_Message.Tables[0].Rows.Count; z++)
                    {
                        if (Table_Message.Tables[0].Rows[z][Show_Goods_Icon.SelectIndex_Str].ToString() == "1")
                        {
                            for (int y = 0; y < ItemListID.Length; y++)
                            {
                                if (Table_Message.Tables[0].Rows[z][Show_Goods_Icon.SelectLabEN_Str].ToString().Contains(ItemListID[y]))
                                {
                                    CheckedItems[y] = true;
                                }
                            }
                        }

                    }
                }

                User_Dialog ShowList = new User_Dialog(context, Resource.Style.MyDialog);
                ShowList.SetTitle("勾选");
                ShowList.SetListView_Multiselect(ListItems, CheckedItems, delegate(object s, EventArgs e)
                {
                    //选中数量
                    int MCount = 0;
                    string SelectString = "";
                    bool IsFirlst = true;
                    for (int i = 0; i < ShowList.ListItemChecked.Length; i++)
                    {
                        if (ShowList.ListItemChecked[i])
                        {
                            MCount++;

                            if (IsFirlst)
                            {
                                SelectString = Filers[i];
                                IsFirlst = false;
                            }
                            else
                            {
                                SelectString = SelectString + "," + Filers[i];
                            }
                        }
                    }

                    CheckedItems = ShowList.ListItemChecked;

                });

                ShowList.SetButton3("中止", delegate { });
                // Saving writes each checkbox state as "1"/"0" to the first configuration row
                // whose entry contains that item's ID, then writes the whole set to the file. Only
                // OnCreate rereads it, so the current page is not rebuilt by this.
                ShowList.SetButton4(context.Resources.GetText(Resource.String.str62), delegate
                {
                    //保存勾选结果
                    for (int i = 0; i < ShowList.ListItems.Length; i++)
                    {
                        string Select_Value = ShowList.ListItemChecked[i] ? "1" : "0";
                        for (int j = 0; j < Table_Message.Tables[0].Rows.Count; j++)
                        {
                            if (Table_Message.Tables[0].Rows[j][Show_Goods_Icon.SelectLabEN_Str].ToString().Contains(ItemListID[i]))
                            {
                                Table_Message.Tables[0].Rows[j][Show_Goods_Icon.SelectIndex_Str] = Select_Value;
                                break;
                            }
                        }
                    }

                    FunctionSet.SaveXML(Table_Message, Show_Goods_Icon.ConfigFileName, "");
                });
                ShowList.Show();

            }
            catch (Exception)
            {
                // Every failure inside, including a malformed entry or an empty configuration set,
                // ends in the same message with no exception attached.
                FunctionSet.MessgeError(context, null, "没有服务的资料信息可以加载", "", "", true);
            }
        }


        /// <summary>
        /// 列表框点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="s"></param>
        private void MLView_ItemClick(object sender, AdapterView.ItemClickEventArgs s)
        {
            // Dispatches on the clicked row's table name: basic rows go to
            // GoodsMessage_ListViewClick, price rows do nothing, names containing the stock name
            // go to Show_Goods_Frm_StoreVIew_Click, and any other group added by a hook goes to
            // Show_Goods_Frm_OtherVIew_Click. Items without a SourceRow are ignored.
            try
            {
                GridList_GroupShowType Selecton = ((GridList_GroupShow_Adapter)this.MLView.Adapter).Items[s.Position];

                if (Selecton.SourceRow != null)
                {
                    if (Selecton.SourceRow.Table.TableName == "商品资料数据源")
                    {
                        if (_InterfaceObject != null)
                        {
                            _InterfaceObject.GoodsMessage_ListViewClick(this, Goods_DataRow, Selecton.SourceRow.Table, Selecton.SourceRow);
                        }
                    }
                    //商品价格数据源
                    else if (Selecton.SourceRow.Table.TableName == "商品价格数据源")
                    {
                    }
                    else if (Selecton.SourceRow.Table.TableName.Contains("商品库存数据源"))
                    {
                        if (_InterfaceObject != null)
                        {
                            _InterfaceObject.Show_Goods_Frm_StoreVIew_Click(this, Goods_DataRow, Selecton.SourceRow.Table, Selecton.SourceRow);
                        }
                    }
                    else
                    {
                        if (_InterfaceObject != null)
                        {
                            _InterfaceObject.Show_Goods_Frm_OtherVIew_Click(this, Goods_DataRow, Selecton.SourceRow.Table, Selecton.SourceRow);
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 菜单方法按钮函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Return_MenuList(object sender, EventArgs e)
        {
            try
            {
                // The last print count is kept in a text file; a missing or empty value starts the
                // dialog at 1.
                string Key = FunctionSet.ReadFileTxt(this, Show_Goods_Icon.PriceTag_Print_Print_Count_Str, "", "");

                if (Key == null)
                {
                    Key = "";
                }

                if (Key == "")
                {
                    Key = "1";
                }

                // This local User_Dialog hides the P_Dialog progress field inside this method, so
                // the background dismissals never touch it.
                User_Dialog P_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                P_Dialog.SetDialogType(1, true, 0);
                P_Dialog.SetEditInput(InputTypes.ClassNumber);
                P_Dialog.SetTitle("打印份数");
                P_Dialog.SetMessage(Key);
                // The first button (取消) does nothing. 确定 saves the count and prints.
                P_Dialog.SetButton1("取消", delegate
                {
                    //取消
                });

                P_Dialog.SetButton2("确定", delegate
                {
                    try
                    {
                        if (P_Dialog.InputEdit.Text.Trim() == "")
                        {
                            P_Dialog.InputEdit.Text = "1";
                        }

                        // The count text is saved before it is parsed, so a value that fails
                        // Convert.ToInt32 is still stored while printing is skipped by the catch.
                        FunctionSet.CreateTxt(this, Show_Goods_Icon.PriceTag_Print_Print_Count_Str, P_Dialog.InputEdit.Text, "", "");

                        int Print_Count = Convert.ToInt32(P_Dialog.InputEdit.Text.Trim());

                        // Printing receives the tables and column names from the last completed
                        // MLayout run, so it reflects the page currently shown.
                        FunctionSet.Bluetooth_PriceTag_Print(this, Goods_DataRow, User_ChangeClass.Get_PriceTag_BarCode(Goods_DataRow), User_ChangeClass.Get_PriceTag_GoodsCode(Goods_DataRow), GoodsMessageTable, PriceTable, StoreTable, "Lab", "Value", PriceDataSelect, PriceDataLabText, StoreDataSelect, StoreDataLabText, Print_Count);
                    }
                    catch
                    {
                    }
                });

                P_Dialog.Show();
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// 价格标签设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Return_PriceTag_Setting(object sender, EventArgs e)
        {
            // Edits a nine-row settings table: row 0 is Edit_00, rows 1 to 4 and 6 to 7 are
            // four-field rows, row 5 holds the barcode mode and the Edit_BarCode_width field, and
            // row 8 is the checkbox. Load and save must keep this row order.
            try
            {
                DataTable PriceTag_Table = new DataTable();
                try
                {
                    // When the file is missing, the catch leaves an empty table, so the dialog
                    // opens with blank fields.
                    PriceTag_Table = FunctionSet.ReadXML("PriceTag_Config", "").Tables[0];
                }
                catch
                {
                }

                LinearLayout Root_Layout = new LinearLayout(this);
                View PriceTag_View = LayoutInflater.Inflate(Resource.Layout.PriceTag, Root_Layout, false);

                EditText Edit_00 = PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_00);
                TextView Edit_50 = PriceTag_View.FindViewById<TextView>(Resource.Id.PriceTag_Edit_50);
                CheckBox Edit_80 = PriceTag_View.FindViewById<CheckBox>(Resource.Id.PriceTag_Edit_80);
                EditText Edit_BarCode_width = PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_BarCode_width);

                //每行：名称、名称选择、内容、内容选择
                Dictionary<int, EditText[]> Edit_Rows = new Dictionary<int, EditText[]>();
                // The dictionary keys are the settings row indexes, with 5 skipped because row 5
                // has its own two controls.
                Edit_Rows.Add(1, new EditText[] { PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_10), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_11), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_12), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_13) });
                Edit_Rows.Add(2, new EditText[] { PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_20), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_21), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_22), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_23) });
                Edit_Rows.Add(3, new EditText[] { PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_30), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_31), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_32), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_33) });
                Edit_Rows.Add(4, new EditText[] { PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_40), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_41), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_42), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_43) });
                Edit_Rows.Add(6, new EditText[] { PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_60), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_61), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_62), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_63) });
                Edit_Rows.Add(7, new EditText[] { PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_70), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_71), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_72), PriceTag_View.FindViewById<EditText>(Resource.Id.PriceTag_Edit_73) });

                //提示颜色
                Edit_00.SetHintTextColor(HintTextColor);
                foreach (EditText[] Row_Edits in Edit_Rows.Values)
                {
                    foreach (EditText Row_Edit in Row_Edits)
                    {
                        Row_Edit.SetHintTextColor(HintTextColor);
                    }
                }
                Edit_50.SetHintTextColor(HintTextColor);
                Edit_80.SetHintTextColor(HintTextColor);
                Edit_BarCode_width.SetHintTextColor(HintTextColor);

                // The field is pick-only: no input type and no cursor. A click opens
                // Return_List_Outside, which fills it with a field caption.
                Edit_BarCode_width.InputType = InputTypes.Null;
                Edit_BarCode_width.SetCursorVisible(false);
                Edit_BarCode_width.Click += new EventHandler(Return_List_Outside);

                Edit_80.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                //选择框绑定
                foreach (EditText[] Row_Edits in Edit_Rows.Values)
                {
                    // Each picker gets its text field as the target that receives "Caption：" when
                    // a field is picked.
                    Bind_PriceTag_Select(Row_Edits[1], Row_Edits[0]);
                    Bind_PriceTag_Select(Row_Edits[3], Row_Edits[2]);
                }

                Edit_50.Click += new EventHandler(PriceTag_Edit50_Click);

                //读取原有设置
                if (PriceTag_Table != null)
                {
                    for (int i = 0; i < PriceTag_Table.Rows.Count; i++)
                    {
                        DataRow Tag_Row = PriceTag_Table.Rows[i];
                        if (i == 0)
                        {
                            Edit_00.Text = Tag_Row[0].ToString();
                        }
                        else if (i == 5)
                        {
                            Edit_50.Text = Tag_Row[0].ToString();
                            try
                            {
                                Edit_BarCode_width.Text = Tag_Row[1].ToString();
                                if (Edit_BarCode_width.Text == "")
                                {
                                    // An empty stored value for the second column of row 5 falls
                                    // back to the first default caption used in
                                    // Return_List_Outside.
                                    Edit_BarCode_width.Text = "商品名称";
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (i == 8)
                        {
                            try
                            {
                                if (Tag_Row[0].ToString() != "")
                                {
                                    // Any non-empty stored value counts as checked; saving writes
                                    // "1" or "".
                                    Edit_80.Checked = true;
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (Edit_Rows.ContainsKey(i))
                        {
                            for (int k = 0; k < 4; k++)
                            {
                                Edit_Rows[i][k].Text = Tag_Row[k].ToString();
                            }
                        }
                    }
                }

                User_Dialog Tag_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Tag_Dialog.SetMessageView(PriceTag_View);
                Tag_Dialog.SetTitle("价格标签设置");
                Tag_Dialog.SetButton1("中止", delegate { });
                Tag_Dialog.SetButton3("保存", delegate
                {
                    try
                    {
                        // Rows are written in exactly the order the loader reads them: 0, 1 to 4,
                        // 5, 6 to 7, 8. Example: with the checkbox ticked, row 8 is
                        // ("1","","","").
                        DataTable Save_Table = new DataTable();
                        Save_Table.Columns.Add("Value0", typeof(string));
                        Save_Table.Columns.Add("Value1", typeof(string));
                        Save_Table.Columns.Add("Value2", typeof(string));
                        Save_Table.Columns.Add("Value3", typeof(string));

                        Save_Table.Rows.Add(new object[] { Edit_00.Text, "", "", "" });
                        foreach (int Row_Index in new int[] { 1, 2, 3, 4 })
                        {
                            EditText[] Row_Edits = Edit_Rows[Row_Index];
                            Save_Table.Rows.Add(new object[] { Row_Edits[0].Text, Row_Edits[1].Text, Row_Edits[2].Text, Row_Edits[3].Text });
                        }

                        if (Edit_BarCode_width.Text == "")
                        {
                            Edit_BarCode_width.Text = "商品名称";
                        }
                        Save_Table.Rows.Add(new object[] { Edit_50.Text, Edit_BarCode_width.Text, "", "" });

                        foreach (int Row_Index in new int[] { 6, 7 })
                        {
                            EditText[] Row_Edits = Edit_Rows[Row_Index];
                            Save_Table.Rows.Add(new object[] { Row_Edits[0].Text, Row_Edits[1].Text, Row_Edits[2].Text, Row_Edits[3].Text });
                        }

                        if (Edit_80.Checked)
                        {
                            Save_Table.Rows.Add(new object[] { "1", "", "", "" });
                        }
                        else
                        {
                            Save_Table.Rows.Add(new object[] { "", "", "", "" });
                        }

                        FunctionSet.SaveXML(Save_Table, "PriceTag_Config", "");
                    }
                    catch (Exception Err)
                    {
                        FunctionSet.MessgeError(this, Err, "", "", "价格标签设置保存失败", true);
                    }
                });
                Tag_Dialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 绑定选择框
        /// </summary>
        /// <param name="SelectEdit"></param>
        /// <param name="TargetEdit"></param>
        private void Bind_PriceTag_Select(EditText SelectEdit, EditText TargetEdit)
        {
            // No input type, a hidden cursor and a focus handler that hides the keyboard make the
            // field selectable only through the picker dialog. Tag carries the target field that
            // PriceTag_Edit_Click fills.
            SelectEdit.InputType = InputTypes.Null;
            SelectEdit.SetCursorVisible(false);
            SelectEdit.Click += new EventHandler(PriceTag_Edit_Click);
            SelectEdit.Tag = TargetEdit;
            SelectEdit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
        }

        /// <summary>
        /// 获得焦点时关闭软键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                // Only gaining focus hides the keyboard; losing focus does nothing.
                if (e.HasFocus)
                {
                    EditText Focus_Edit = (EditText)sender;
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(Focus_Edit.WindowToken, 0);
                    imm.Dispose();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 菜单方法按钮函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Return_List_Outside(object sender, EventArgs e)
        {
            try
            {
                //获取打印默认标签栏
                String[] Labs = new string[] { "商品名称", "商品类型", "商品分类", "品名编码" };
                // The four defaults are shown as long as PriceTxt is empty; PriceTxt entries then
                // replace them from index 0.
                try
                {
                    Labs[4] = "";
                }
                catch
                {
                }

                // The list grows to hold every entry of PriceTxt; fewer entries keep the rest of
                // the default labels.
                Array.Resize(ref Labs, Math.Max(Labs.Length, PriceTxt.Count));
                // Example: PriceTxt ["", "A", "B"] gives ["", "A", "B", and the fourth default].
                // PriceTxt is filled only by PriceTag_Edit_Click, so it holds the captions from
                // the last time that picker opened.
                for (int i = 0; i < PriceTxt.Count; i++)
                {
                    Labs[i] = PriceTxt[i].ToString();
                }

                EditText ShowMeassage = (EditText)sender;
                User_Dialog P_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                P_Dialog.SetTitle("选择");
                P_Dialog.SetTitleSize(25);
                P_Dialog.SetListView_CheckBox(Labs, delegate(object Asender, AdapterView.ItemClickEventArgs ee)
                {
                    try
                    {
                        ShowMeassage.Text = Labs[ee.Position].ToString();

                        // The barcode width field has no Tag set, so for it only its own text
                        // changes; the failing target update is swallowed.
                        EditText TargetEdit = (EditText)ShowMeassage.Tag;
                        if (ShowMeassage.Text == "")
                        {
                            TargetEdit.Text = "";
                        }
                        else
                        {
                            TargetEdit.Text = Labs[ee.Position].ToString() + "：";
                        }
                    }
                    catch
                    {
                    }
                }, false, false, true);
                P_Dialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 选择标签内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PriceTag_Edit_Click(object sender, EventArgs e)
        {
            try
            {
                // Rebuilt on every open: an empty entry first, which clears the target, then basic
                // labels, then the price label column, then the store label column. Example: basic
                // A, B, price P and store S1 give ["", "A", "B", "P", "S1"].
                PriceTxt.Clear();
                PriceTxt.Add("");
                for (int i = 0; i < GoodsMessageTable.Rows.Count; i++)
                {
                    try
                    {
                        PriceTxt.Add(GoodsMessageTable.Rows[i]["Lab"].ToString());
                    }
                    catch
                    {
                    }
                }
                for (int i = 0; i < PriceTable.Rows.Count; i++)
                {
                    try
                    {
                        PriceTxt.Add(PriceTable.Rows[i][PriceDataSelect].ToString());
                    }
                    catch
                    {
                    }
                }
                for (int i = 0; i < StoreTable.Rows.Count; i++)
                {
                    try
                    {
                        PriceTxt.Add(StoreTable.Rows[i][StoreDataSelect].ToString());
                    }
                    catch
                    {
                    }
                }

                String[] Labs = PriceTxt.ToArray();

                EditText ShowMeassage = (EditText)sender;
                User_Dialog Select_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Select_Dialog.SetTitle("选择字段");
                Select_Dialog.SetTitleSize(25);
                Select_Dialog.SetListView_CheckBox(Labs, delegate(object Asender, AdapterView.ItemClickEventArgs ee)
                {
                    try
                    {
                        ShowMeassage.Text = Labs[ee.Position].ToString();

                        EditText TargetEdit = (EditText)ShowMeassage.Tag;
                        if (ShowMeassage.Text == "")
                        {
                            TargetEdit.Text = "";
                        }
                        else
                        {
                            // Picking "P" sets the picker to "P" and its target to "P：" with a
                            // full-width colon; picking the empty entry clears both.
                            TargetEdit.Text = Labs[ee.Position].ToString() + "：";
                        }
                    }
                    catch
                    {
                    }
                }, false, false, true);
                Select_Dialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 选择条码显示方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PriceTag_Edit50_Click(object sender, EventArgs e)
        {
            try
            {
                String[] Labs = new string[] { "选项一", "选项二", "选项三" };

                TextView ShowMeassage = (TextView)sender;
                User_Dialog Select_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Select_Dialog.SetTitle("选择方式");
                Select_Dialog.SetTitleSize(25);
                Select_Dialog.SetListView_CheckBox(Labs, delegate(object Asender, AdapterView.ItemClickEventArgs ee)
                {
                    try
                    {
                        ShowMeassage.Text = Labs[ee.Position].ToString();
                    }
                    catch
                    {
                    }
                }, false, false, true);
                Select_Dialog.Show();
            }
            catch
            {
            }
        }



        /// <summary>
        /// The menu is built once: ids 1 and 2 are fixed, and hook items with non-empty text are
        /// added with their own ids. A hook id of 1 or 2 is routed to the fixed handlers by
        /// popupMenu_MenuItemClick.
        /// </summary>
        private void showPopupMenu(View v)
        {
            try
            {
                //显示弹出菜单
                if (popupMenu == null)
                {
                    popupMenu = new PopupMenu(this, v);

                    popupMenu.Menu.AddSubMenu(1, 1, 0, "打印价格标签");

                    popupMenu.Menu.AddSubMenu(2, 2, 0, "竖向外部打印菜单");

                    if (_InterfaceObject != null)
                    {
                        List<int> Itemid = new List<int>();
                        List<string> Itemtext = new List<string>();
                        _InterfaceObject.Add_OptionsMenu(this, ref Itemid, ref Itemtext);
                        try
                        {
                            for (int i = 0; i < Itemid.Count; i++)
                            {
                                if (Itemtext[i] != "")
                                {
                                    popupMenu.Menu.AddSubMenu(Itemid[i], Itemid[i], 0, Itemtext[i]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    popupMenu.MenuItemClick += popupMenu_MenuItemClick;
                }
                if (popupMenu != null)
                {
                    popupMenu.Show();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 点击菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void popupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            // Ids 1 and 2 open the price tag settings and the print count dialog; any other id
            // goes to the overridable OptionsItemSelected.
            switch (e.Item.ItemId)
            {
                case 1:
                    {
                        try
                        {
                            Return_PriceTag_Setting(null, null);
                        }
                        catch
                        {
                        }
                        break;
                    }
                case 2:
                    {
                        try
                        {

                            Return_MenuList(null, null);
                        }
                        catch
                        {
                        }
                        break;
                    }
                default:
                    {
                        try
                        {
                            // Virtual so a subclass can handle its own menu ids; the base version
                            // forwards them to Add_OptionsMenu_Click.
                            OptionsItemSelected(this, e.Item.ItemId);
                        }
                        catch
                        {
                        }
                        break;
                    }
            }
        }


        /// <summary>
        /// 选择菜单事件
        /// </summary>
        /// <param name="Itemid"></param>
        public virtual void OptionsItemSelected(Context context, int Itemid)
        {
            try
            {
                if (_InterfaceObject != null)
                {
                    _InterfaceObject.Add_OptionsMenu_Click(context, Itemid);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 绑定透析事件
        /// </summary>
        /// <param name="v"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            // A null key event is treated as Enter. Enter runs the search and returns true to
            // consume the key; any other key returns false and is handled normally.
            Keycode action;
            if (e == null)
            {
                action = Keycode.Enter;
            }
            else
            {
                action = e.KeyCode;
            }

            if (action == Keycode.Enter)
            {
                try
                {
                    SelectBtn_Click(null, null);
                }
                catch (Exception Err)
                {
                    FunctionSet.MessgeError(this, Err, "", Show_Goods_Icon.GoodsShow_SelectBtn_ClickErr_Str, "", true);
                }


                return true;
            }

            return false;
        }



        /// <summary>
        /// 查询条码
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsOnlyBarCode"></param>
        /// <param name="NewStr"></param>
        private void FindBarCode(Context context, bool IsOnlyBarCode, string NewStr)
        {
            try
            {
                if (!IsWindow) { throw new Exception("正常中止"); }

                // With IsOnlyBarCode false, nothing is looked up and only the dialog is dismissed
                // at the end.
                if (IsOnlyBarCode)
                {
                    string XSNumber2 = FunctionSet.Get_SystemValue(Show_Goods_Icon.Goods_StockFindName_Str) + "";

                    string FCodeName = XSNumber2;

                    string BarCodeStr = "";
                    if (Global_Variables.CommonVariable.IsDown_GoodsAndBarCode_Data && Global_Variables.CommonVariable.System_IsPDA)
                    {
                        BarCodeStr = Global_Variables.CommonVariable.Select_BarCodeStr_CE;
                    }
                    else
                    {
                        BarCodeStr = Global_Variables.CommonVariable.Select_BarCodeStr;
                    }

                    string BarCode_String = NewStr.Trim();
                    // The barcode rule may extract a different code from the scanned text; a rule
                    // result with an empty code leaves the trimmed input unchanged.
                    BarCodeMessage NBarCodeMessage = FunctionSet.Bill_BarCodeRule(context, BarCode_String);
                    if (NBarCodeMessage != null)
                    {
                        if (NBarCodeMessage.BarCodeValue != "")
                        {
                            BarCode_String = NBarCodeMessage.BarCodeValue;
                        }
                    }

                    // The lambda captures the variable, not its value, so if it runs after
                    // Show_Goods_Frm_SelectSql changes BarCode_String below, it shows the changed
                    // code.
                    RunOnUiThread(delegate()
                    {
                        EditText_BarCode.Text = BarCode_String;
                        EditText_BarCode.SetSelectAllOnFocus(true);

                        EditText_BarCode.SelectAll();
                    });


                    
                    // The call may rewrite the stock select, the match column and the code by
                    // reference; the WHERE clause is built from whatever values come back.
                    User_ChangeClass.Show_Goods_Frm_SelectSql(ref this.Goods_StockSelect, ref this.Goods_StockShowColumn, ref BarCode_String,true);
                    // Matches the code exactly on Goods_StockShowColumn, with single quotes
                    // doubled and null treated as empty. Example: ab'c becomes WHERE Col='ab''c'.
                    string Sq1 = ((" ")
                                  + (" WHERE " + Goods_StockShowColumn + "='" + (BarCode_String ?? "").Replace("'", "''") + "' "));
 
                    int Nreslut = 0;

                    //先检查条码

                    if (Global_Variables.CommonVariable.IsDown_GoodsAndBarCode_Data && Global_Variables.CommonVariable.System_IsPDA)
                    {
                        Nreslut = Convert.ToInt32(FunctionSet.ExecuteScalar(context, "SELECT COUNT(*) FROM " + BarCodeStr + Sq1, null, true, false));
                    }
                    else
                    {
                        Nreslut = Convert.ToInt32(FunctionSet.ExecuteScalar(context, "SELECT COUNT(*) FROM " + BarCodeStr + Sq1, null, true, false));
                    }

                    if (!IsWindow) { throw new Exception("正常中止"); }


                    // With no barcode match, the goods source is counted with the same WHERE
                    // clause; a result of -1 from that second count is treated as 0.
                    if (Nreslut == 0)
                    {
                        //再检查商品
                        if (Global_Variables.CommonVariable.IsDown_GoodsAndBarCode_Data && Global_Variables.CommonVariable.System_IsPDA)
                        {
                            BarCodeStr = Global_Variables.CommonVariable.Select_GoodsStr_CE;
                        }
                        else
                        {
                            BarCodeStr = FCodeName;
                        }

                        if (Global_Variables.CommonVariable.IsDown_GoodsAndBarCode_Data && Global_Variables.CommonVariable.System_IsPDA)
                        {
                            Nreslut = Convert.ToInt32(FunctionSet.ExecuteScalar(context, "SELECT COUNT(*) FROM " + BarCodeStr + Sq1, null, true, false));

                        }
                        else
                        {
                            Nreslut = Convert.ToInt32(FunctionSet.ExecuteScalar(context, "SELECT COUNT(*) FROM " + BarCodeStr + Sq1, null, false, false));
                        }


                        if (Nreslut == -1)
                        {
                            Nreslut = 0;
                        }
                    }

                    if (Nreslut == 0)
                    {
                        RunOnUiThread(delegate
                        {
                            try
                            {
                                FunctionSet.Play_Error_Sound(context, "nocode");
                                FunctionSet.Start_Vibration(context);
                                FunctionSet.MessgeError(context, null, "没有找到对应的商品", "", "", true);
                            }
                            catch
                            {
                            }
                        });
                        // Clearing IsWindow before throwing marks this as an abort, so the catch
                        // below does not report a second error after the not-found message.
                        IsWindow = false;
                        throw new Exception("正常中止");
                    }

                    DataTable GoodsInfoTable = new DataTable();
                    
                    if (Global_Variables.CommonVariable.IsDown_GoodsAndBarCode_Data && Global_Variables.CommonVariable.System_IsPDA)
                    {
                        // Rows come from whichever source produced the non-zero count, because
                        // BarCodeStr was switched only when the first count was 0.
                        GoodsInfoTable = FunctionSet.ExecuteFill(context, "SELECT * FROM " + BarCodeStr + Sq1, null, true, false);
                    }
                    else
                    {
                        GoodsInfoTable = FunctionSet.ExecuteFill(context, "SELECT * FROM " + BarCodeStr + Sq1, null, true, false);
                    }

                    //商品列表
                    if (GoodsInfoTable == null)
                    {
                        GoodsInfoTable = new DataTable();
                    }
                    if (GoodsInfoTable.Rows.Count == 0)
                    {
                        RunOnUiThread(delegate
                        {
                            try
                            {
                                FunctionSet.Play_Error_Sound(context, "nocode");
                                FunctionSet.Start_Vibration(context);
                                FunctionSet.MessgeError(context, null, "没有找到对应的商品", "", "", true);
                            }
                            catch
                            {
                            }
                        });

                        IsWindow = false;
                        throw new Exception("正常中止");
                    }

                    // The result set replaces the paged table, so the arrows then page through the
                    // matches. The counter shows the match count instead of a position.
                    DataCount = GoodsInfoTable;
                    Goods_DataRow = DataCount.Rows[0];


                    if (!IsWindow) { throw new Exception("正常中止"); }

                    //刷新显示
                    RunOnUiThread(delegate
                    {
                        try
                        {
                            TextView_Count.Text = "条码明细数：" + DataCount.Rows.Count;

                            //设置显示方式
                            //0-不显示
                            //1-你自己方式
                            //2-自动显示
                            int Ctrl_Where = -1;
                            if (_InterfaceObject != null)
                            {
                                _InterfaceObject.Goods_IsShowImage(context, Goods_DataRow, ref IsShowImageCtrl, ref Good_ImageView, ref Ctrl_Where);
                            }
                        }
                        catch
                        {
                        }

                        // The rebuild is started from the UI thread as a new task after the image
                        // hook has run there.
                        Task.Factory.StartNew(delegate()
                        {
                            MLayout(context, GoodsBasicLab, GoodsPriceLab);
                        });
                    });
                }
            }
            catch (Exception Err)
            {
                if (Err.Message != "正常中止")
                {
                    FunctionSet.MessgeError(context, Err, "", "", "刷新查询数据错误", true);
                }
            }

            // This dismissal runs on every path: success, abort or error.
            RunOnUiThread(delegate
            {
                try
                {
                    if (P_Dialog != null)
                    {
                        P_Dialog.Dismiss();
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// 解决无法连续扫描问题
        /// </summary>
        /// <param name="keyCode"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // The scanner key never reaches the default handler. It focuses the barcode box and
            // selects its text so the next scan replaces the old code. When no view has focus,
            // nothing is changed but the key is still consumed.
            if (keyCode == CommonVariable.KeyCode_Scanning)
            {
                try
                {
                    View v = this.Window.DecorView.FindFocus();
                    if (v != null)
                    {
                        if (v.Equals(EditText_BarCode))
                        {
                            this.EditText_BarCode.SelectAll();
                        }
                        else
                        {
                            this.EditText_BarCode.SelectAll();
                            EditText_BarCode.Focusable = true;
                            EditText_BarCode.FocusableInTouchMode = true;
                            EditText_BarCode.RequestFocus();
                        }
                    }
                }
                catch
                {
                }

                return true;
            }
            else
            {
                return base.OnKeyDown(keyCode, e);
            }
        }
    }
}
