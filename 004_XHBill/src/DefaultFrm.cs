using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Database;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.Graphics;
using Android.Views.InputMethods;

namespace XH_Bill
{
    /// <summary>
    /// Activity默认设置
    /// </summary>
    [Activity(Label = "默认设置")]
    public class DefaultFrm : Activity
    {
        #region 定义字段
        protected EditText supplier;
        protected DataTable SupplierDT;
        protected string SupplierSql = "";

        RelativeLayout DefaultFrm_linearLayout10;
        protected EditText client;
        protected DataTable ClientDT;
        protected string ClientSql = "";

        protected EditText salesman;
        protected DataTable salesmanDT;
        protected string[] salesmanArray;
        protected string sqlesmanSql = "";

        protected EditText store;
        protected DataTable storeDT;
        protected string[] storeArray;
        protected string storeSql = "";

        protected EditText cursor;
        protected string[] cursorArray;
        protected string cursorSql = "";

        protected CheckBox autoscan;
        protected CheckBox CBox_New;
        protected CheckBox CBox_Change;
        protected CheckBox CBox_Check;
        protected CheckBox CBox_Wifi;
        protected Button btnSave;
        protected DataTable dTable;
        protected string sqlStr = "";
        protected EditText ESize;

        protected CheckBox ChBox_AutoBIll;
        protected EditText Edit_AutoBIll;

        protected EditText CBox_SalesRecord;
        protected EditText Edit_DataGridType;
        private string[] tempstring_DataGrid;

        private LinearLayout DefaultFrm_linearLayout_ADD;

        #region 默认值设置

        /// <summary>
        /// 默认值设置
        /// </summary>
        public class CheckDefaulte
        {
            /// <summary>
            /// CheckBox  默认值设置 修改时 要修改此处
            /// </summary>
            public static bool Wifi = true;
            /// <summary>
            /// CheckBox  默认值设置 修改时 要修改此处
            /// </summary>
            public static bool BillNew = true;
            /// <summary>
            /// CheckBox  默认值设置 修改时 要修改此处
            /// </summary>
            public static bool BillChange = false;
            /// <summary>
            /// CheckBox  默认值设置 修改时 要修改此处
            /// </summary>
            public static bool BillCheck = false;
        }
        #endregion

        #region 自定义条码设置
        private List<string[]> AddDefaultData = new List<string[]>();
        private List<View> vControlLists = new List<View>(); //存储动态输入设置控件
        #endregion

        #endregion

        #region 无参构造器
        public DefaultFrm()
        {

        }
        #endregion

        #region 窗体OnCreate事件

        /// <summary>
        /// 窗体OnCreate事件
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.DefaultFrm);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;  //更改屏幕显示方向

            #region 变量初始化
            try
            {
                Button Btn1 = FindViewById<Button>(Resource.Id.DefaultFrm_BtnLeft);
                Btn1.Click += (s, e) =>
                {
                    Finish();
                };

                DefaultFrm_linearLayout_ADD = FindViewById<LinearLayout>(Resource.Id.DefaultFrm_linearLayout_ADD);

                SupplierSql = CommonVariable.DefaultFrm_SupplierSql;
                ClientSql = CommonVariable.DefaultFrm_ClientSql;
                sqlesmanSql = CommonVariable.DefaultFrm_sqlesmanSql;
                storeSql = CommonVariable.DefaultFrm_storeSql;

                DefaultFrm_linearLayout10 = FindViewById<RelativeLayout>(Resource.Id.DefaultFrm_linearLayout10);
                // Passing -100 appears to normalize the layout's text sizes before later size
                // adjustments build on them. The real effect depends on ReSetView_TextSize, which
                // is not in this file.
                FunctionSet.ReSetView_TextSize(DefaultFrm_linearLayout10, -100);

                supplier = FindViewById<EditText>(Resource.Id.default_supplier);
                supplier.InputType = Android.Text.InputTypes.Null;      //禁止输入
                client = FindViewById<EditText>(Resource.Id.default_client);
                client.InputType = Android.Text.InputTypes.Null;      //禁止输入
                salesman = FindViewById<EditText>(Resource.Id.default_salesman);
                salesman.InputType = Android.Text.InputTypes.Null;      //禁止输入
                store = FindViewById<EditText>(Resource.Id.default_store);
                store.InputType = Android.Text.InputTypes.Null;         //禁止输入
                Edit_DataGridType = FindViewById<EditText>(Resource.Id.default_DataGrid_Type);

                #region 自定义三方条码

                try
                {
                    FindViewById<FrameLayout>(Resource.Id.default_Other_obj_FrameLayout1).Visibility = ViewStates.Visible;
                    FindViewById<TextView>(Resource.Id.default_Other_Obj_TV1).Text = "自定义条码：";
                    cursor = FindViewById<EditText>(Resource.Id.default_Other_obj_Edit1);
                    FindViewById<Button>(Resource.Id.default_Other_obj_Edit1_Del).Click += (s, e) =>
                    {
                        cursor.Text = "";
                    };
                }
                catch {  }

                #endregion

                // CBox_Wifi is created in code and never added to the layout. Its state is still
                // loaded from and saved under the key "CBox_Rock".
                CBox_Wifi = new CheckBox(this);
                // cursor is assigned inside the try above. If that lookup failed, this line throws
                // and the outer catch stops the rest of OnCreate.
                cursor.InputType = Android.Text.InputTypes.Null;      //禁止输入
                autoscan = FindViewById<CheckBox>(Resource.Id.default_autoscan);
                CBox_New = FindViewById<CheckBox>(Resource.Id.default_CBox_New);
                CBox_Change = FindViewById<CheckBox>(Resource.Id.default_CBox_Change);
                CBox_Check = FindViewById<CheckBox>(Resource.Id.default_CBox_Check);

                ChBox_AutoBIll = FindViewById<CheckBox>(Resource.Id.default_ChBox_AutoBIll);
                Edit_AutoBIll = FindViewById<EditText>(Resource.Id.default_Edit_AutoBIll);

                CBox_New.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CBox_Change.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CBox_Check.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                ChBox_AutoBIll.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                CBox_SalesRecord = FindViewById<EditText>(Resource.Id.default_SalesRecord);
                CBox_SalesRecord.SetCursorVisible(false);
                CBox_SalesRecord.InputType = Android.Text.InputTypes.Null;      //禁止输入
                CBox_SalesRecord.Click += Sale_OnClick;
                CBox_SalesRecord.FocusChange += Sale_FocusChange;

                btnSave = FindViewById<Button>(Resource.Id.default_btnSave);
                btnSave.Click += btnSave_Click;

                ESize = FindViewById<EditText>(Resource.Id.default_EText_Size);
                ESize.SetCursorVisible(false);
                ESize.InputType = Android.Text.InputTypes.Null;      //禁止输入
                ESize.FocusChange += DateTime_FocusChange;
                ESize.Click += BillType_OnClick;

                Button default_supplier_Del = FindViewById<Button>(Resource.Id.default_supplier_Del);
                default_supplier_Del.Click += (s, e) =>
                {
                    supplier.Text = "";
                    supplier.Tag = "";
                };

                Button default_client_Del = FindViewById<Button>(Resource.Id.default_client_Del);
                default_client_Del.Click += (s, e) =>
                {
                    client.Text = "";
                    client.Tag = "";
                };

                Button default_salesman_Del = FindViewById<Button>(Resource.Id.default_salesman_Del);
                default_salesman_Del.Click += (s, e) =>
                {
                    salesman.Text = "";
                    salesman.Tag = "";
                };

                Button default_store_Del = FindViewById<Button>(Resource.Id.default_store_Del);
                default_store_Del.Click += (s, e) =>
                {
                    store.Text = "";
                    store.Tag = "";
                };

                supplier.Click += delegate
                {
                    #region 实例化构件

                    var mm1 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService));
                    mm1.HideSoftInputFromWindow(supplier.WindowToken, HideSoftInputFlags.None);
                    mm1.Dispose();

                    LinearLayout layout = new LinearLayout(this);
                    View view = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, layout, false);
                    Button btn = view.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                    EditText Text = view.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                    ListView ListView = view.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                    TextView Tri = view.FindViewById<TextView>(Resource.Id.textView4);

                    ((View)Tri.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                    ((View)Tri.Parent).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);
                    layout.SetBackgroundColor(Color.White);
                    btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);
                    Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    Text.SetTextColor(CommonVariable.EditTextColor);
                    Tri.SetTextColor(CommonVariable.LabTextColor);
                    Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Text.TextSize) + CommonVariable.System_TextSize;
                    Tri.TextSize = FunctionSet.TextSize_PX_TO_DB(Tri.TextSize) + CommonVariable.System_TextSize;

                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList.SetTitle(XH_Bill.Resources.UI_User.Dialog_PartnersSelect_Title);
                    ShowList.SetMessageView(view);
                    ShowList.SetButton1(XH_Bill.Resources.System.DialogButton_Back, delegate
                    {
                        supplier.Text = "";
                        supplier.Tag = "";
                    });
                    ShowList.Show();

                    #endregion

                    btn.Click += delegate
                    {
                        try
                        {
                            #region 关闭软件盘

                            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                            imm.HideSoftInputFromWindow(Text.WindowToken, HideSoftInputFlags.None);
                            imm.Dispose();

                            #endregion 关闭软件盘

                            // The previous result is disposed before the new search so each search
                            // replaces it.
                            if (SupplierDT != null)
                            {
                                SupplierDT.Dispose();
                            }

                            string SqlStr = SupplierSql;
                            if (Text.Text.Trim() != "")
                            {
                                // Typed search text filters the base supplier query on type_text
                                // with LIKE, with single quotes doubled. An empty box lists every
                                // supplier.
                                SqlStr = " SELECT * FROM (" + SupplierSql + ") a " + " WHERE type_text LIKE '%" + Text.Text.Trim().Replace("'", "''") + "%'" ;
                            }


                            SupplierDT = FunctionSet.ExecuteFill(this, SqlStr, null, true, false);
                            if (SupplierDT != null)
                            {
                                List<ComBoxItemData> list = new List<ComBoxItemData>();
                                for (int i = 0; i < SupplierDT.Rows.Count; i++)
                                {
                                    ComBoxItemData temp = new ComBoxItemData();
                                    temp.ItemText = SupplierDT.Rows[i]["type_text"].ToString();
                                    temp.TagString = SupplierDT.Rows[i][ "type_id"].ToString();
                                    list.Add(temp);
                                }
                                ComboxItemAdapter Com_Adapter = new ComboxItemAdapter(this, list);
                                Com_Adapter.Text_Size += CommonVariable.System_TextSize;
                                ListView.Adapter = Com_Adapter;
                                // An empty result clears the list and shows a "not found" toast.
                                if (SupplierDT.Rows.Count == 0)
                                {
                                    ListView.Adapter = null;
                                    Toast.MakeText(this, XH_Bill.Resources.UI_User.Message_NoFind, ToastLength.Short).Show();
                                }
                            }

                        }
                        catch
                        {

                        }
                    };
                    ListView.ItemClick += (s, e) =>
                    {
                        ComBoxItemData mi = ((ComboxItemAdapter)ListView.Adapter)[e.Position];
                        supplier.Text = mi.ItemText;
                        supplier.Tag = mi.TagString;
                        ShowList.Dismiss();
                    };

                };

                client.Click += delegate
                {
                    #region 实例化构件
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(client.WindowToken, HideSoftInputFlags.None);
                    imm.Dispose();
                    LinearLayout layout = new LinearLayout(this);
                    View view = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, layout, false);
                    Button btn = view.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                    EditText Text = view.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                    ListView ListView = view.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                    TextView Tri = view.FindViewById<TextView>(Resource.Id.textView4);

                    ((View)Tri.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                    ((View)Tri.Parent).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);
                    layout.SetBackgroundColor(Color.White);
                    btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);
                    Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    Text.SetTextColor(CommonVariable.EditTextColor);
                    Tri.SetTextColor(CommonVariable.LabTextColor);
                    Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Text.TextSize) + CommonVariable.System_TextSize;
                    Tri.TextSize = FunctionSet.TextSize_PX_TO_DB(Tri.TextSize) + CommonVariable.System_TextSize;

                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList.SetTitle(XH_Bill.Resources.System.My_Customer);
                    ShowList.SetMessageView(view);
                    ShowList.SetButton1(XH_Bill.Resources.System.DialogButton_Back, delegate
                    {
                        client.Text = "";
                        client.Tag = "";
                    });
                    ShowList.Show();
                    #endregion
                    btn.Click += delegate
                    {
                        try
                        {
                            #region 关闭软件盘

                            InputMethodManager imm1 = (InputMethodManager)GetSystemService(Context.InputMethodService);
                            imm1.HideSoftInputFromWindow(Text.WindowToken, HideSoftInputFlags.None);
                            imm1.Dispose();

                            #endregion 关闭软件盘

                            if (ClientDT != null)
                            {
                                ClientDT.Dispose();
                            }

                            string SqlStr = ClientSql;
                            if (Text.Text.Trim() != "")
                            {
                                SqlStr = " SELECT * FROM (" + ClientSql + ") a " + " WHERE type_text LIKE '%" + Text.Text.Trim().Replace("'", "''") + "%'";
                            }


                            ClientDT = FunctionSet.ExecuteFill(this, SqlStr, null, true, false);
                            if (ClientDT != null)
                            {
                                List<ComBoxItemData> list = new List<ComBoxItemData>();
                                for (int i = 0; i < ClientDT.Rows.Count; i++)
                                {
                                    ComBoxItemData temp = new ComBoxItemData();
                                    temp.ItemText = ClientDT.Rows[i]["type_text"].ToString();
                                    temp.TagString = ClientDT.Rows[i]["type_id"].ToString();
                                    list.Add(temp);
                                }
                                ComboxItemAdapter Com_Adapter = new ComboxItemAdapter(this, list);
                                Com_Adapter.Text_Size += CommonVariable.System_TextSize;
                                ListView.Adapter = Com_Adapter;
                                if (ClientDT.Rows.Count == 0)
                                {
                                    ListView.Adapter = null;
                                    Toast.MakeText(this, XH_Bill.Resources.UI_User.Message_NoFind, ToastLength.Short).Show();
                                }
                            }

                        }
                        catch
                        {

                        }
                    };

                    ListView.ItemClick += (s, e) =>
                    {
                        ComBoxItemData mi = ((ComboxItemAdapter)ListView.Adapter)[e.Position];
                        client.Text = mi.ItemText;
                        client.Tag = mi.TagString;
                        ShowList.Dismiss();
                    };
                };
                salesman.Click += delegate
                {
                    #region 实例化构件
                    try
                    {
                        // Salesmen are loaded once per activity instance and reused on later
                        // clicks. If the query returns null, salesmanArray stays null and the
                        // Length check throws into the catch.
                        if (salesmanDT == null)
                        {
                            salesmanDT = FunctionSet.ExecuteFill(this, sqlesmanSql, null, true, false);
                            if (salesmanDT != null)
                            {
                                salesmanArray = new string[salesmanDT.Rows.Count];
                                for (int i = 0; i < salesmanDT.Rows.Count; i++)
                                {
                                    salesmanArray[i] = salesmanDT.Rows[i]["type_text"].ToString();
                                }


                            }
                        }
                        if (salesmanArray.Length == 0)
                        {
                            return;
                        }
                        User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowList.SetTitle(XH_Bill.Resources.System.My_Employee);
                        ShowList.SetListView_CheckBox(salesmanArray, salesman_ListSelected);
                        ShowList.SetButton1(XH_Bill.Resources.System.DialogButton_OK, delegate {});
                        ShowList.SetButton2(XH_Bill.Resources.System.DialogButton_Back, delegate
                        {
                            salesman.Text = "";
                            salesman.Tag = "";
                        });
                        ShowList.Show();
                    }
                    catch
                    {

                    }

                    #endregion

                };
                store.Click += delegate
                {
                    #region 实例化构件

                    try
                    {
                        if (storeDT == null)
                        {
                            string temp_storeSql = storeSql;
                            try
                            {
                                // When the user has store permissions listed, the store list is
                                // limited to those type_ids. If building or running that filtered
                                // query throws, the code falls back to the unfiltered store query.
                                if(CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    string temp_Jur = "";
                                    for (int i = 0; i < CommonVariable.Store_Jurisdiction.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            // Each permitted id is quoted and has its single
                                            // quotes doubled before being joined into the IN list.
                                            // For example, A and B become 'A','B'.
                                            temp_Jur = "'" + CommonVariable.Store_Jurisdiction[i].ToString().Replace("'", "''") + "'";
                                        }
                                        else
                                        {
                                            temp_Jur = temp_Jur +","+ "'" + CommonVariable.Store_Jurisdiction[i].ToString().Replace("'", "''") + "'" ; 
                                        }
                                    }
                                    temp_storeSql = " SELECT * FROM (" + temp_storeSql + ") a  WHERE type_id IN (" + temp_Jur + ")";
                                }

                                storeDT = FunctionSet.ExecuteFill(this, temp_storeSql, null, true, false);
                                if (storeDT != null)
                                {
                                    storeArray = new string[storeDT.Rows.Count];
                                    for (int i = 0; i < storeDT.Rows.Count; i++)
                                    {
                                        storeArray[i] = storeDT.Rows[i]["type_text"].ToString();
                                    }


                                }
                            }
                            catch 
                            {
                                storeDT = FunctionSet.ExecuteFill(this, storeSql, null, true, false);
                                if (storeDT != null)
                                {
                                    storeArray = new string[storeDT.Rows.Count];
                                    for (int i = 0; i < storeDT.Rows.Count; i++)
                                    {
                                        storeArray[i] = storeDT.Rows[i]["type_text"].ToString();
                                    }


                                }
                            }


                        }
                        if (storeArray.Length == 0)
                        {
                            return;
                        }
                        User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowList.SetTitle(XH_Bill.Resources.UI_User.Basedata_Store);
                        ShowList.SetListView_CheckBox(storeArray, store_ListSelected);

                        ShowList.SetButton1(XH_Bill.Resources.System.DialogButton_OK, delegate {});
                        ShowList.SetButton2(XH_Bill.Resources.System.DialogButton_Back, delegate
                        {
                            store.Text = "";
                            store.Tag = "";
                        });
                        ShowList.Show();
                    }
                    catch
                    {

                    }
                    #endregion

                };

                string cursorItems = User_ChangeClass.CustomCursor();
                if (string.IsNullOrWhiteSpace(cursorItems))
                {
                    cursorItems = "";
                }
                else
                {
                    cursorItems = "" + cursorItems + "";
                }
                // An empty string splits into one empty item, so the barcode picker still shows a
                // single blank choice.
                cursorArray = cursorItems.Split(new char[] { ',' });

                cursor.Click += delegate
                {
                    #region 实例化构件
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(cursor.WindowToken, HideSoftInputFlags.None);
                    imm.Dispose();
                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList.SetTitle(XH_Bill.Resources.System.My_Cursor);
                    ShowList.SetListView_CheckBox(cursorArray, cursor_ListSelected);
                    ShowList.Show();
                    #endregion
                };

                Edit_DataGridType.SetCursorVisible(false);
                Edit_DataGridType.InputType = Android.Text.InputTypes.Null;      //禁止输入
                tempstring_DataGrid = new string[] { XH_Bill.Resources.System.ListView_Str, XH_Bill.Resources.System.DataGridView_Str };
                Edit_DataGridType.Click += delegate
                {
                    #region 关闭软件盘

                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(Edit_DataGridType.WindowToken, HideSoftInputFlags.None);
                    imm.Dispose();

                    #endregion

                    #region 实例化构件
                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList.SetTitle(XH_Bill.Resources.System.Title_DataGridView_Type);
                    ShowList.SetListView_CheckBox(tempstring_DataGrid, Edit_DataGridType_ListSelected);
                    ShowList.Show();

                    #endregion
                };

                User_ChangeClass.DefaultFrm_Add_Value(this, ref AddDefaultData);

                #region 控件创建
                try
                {
                    // A built-in checkbox setting is always appended after the entries supplied by
                    // User_ChangeClass. Its key is UI_ControlText.
                    string[] Temp_Item = { "TableUrl___default_text_2023042101", "UI_ControlText", User_ChangeClass.System_ControlType_TEXTVIEW, "", null };
                    AddDefaultData.Add(Temp_Item);
                }
                catch {  }

                try
                {
                    if (AddDefaultData != null)
                    {
                        // The slots 2..4 line up with the fixed layout rows
                        // default_Other_obj_FrameLayout2..4. Slot 1 is taken by the custom barcode
                        // row above, so at most three non-checkbox extra fields can be shown. Any
                        // further ones are skipped and get no entry in vControlLists.
                        int LinearLayout_ADD_Count = 2;  //2为新添加控件数量初始值
                        for (int i = 0; i < AddDefaultData.Count; i++)
                        {
                            string LabText = AddDefaultData[i][0].ToString();
                            string DBtext = AddDefaultData[i][1].ToString();
                            string Type = AddDefaultData[i][2].ToString();
                            string File_SaveName = "";
                            try
                            {
                                File_SaveName = AddDefaultData[i][3].ToString();
                            }
                            catch { }

                            // TEXTVIEW-typed entries are shown as checkboxes built at runtime.
                            // Every other type fills one of the fixed EditText slots.
                            if (Type.ToUpper() != User_ChangeClass.System_ControlType_TEXTVIEW.ToUpper())
                            {
                                if (LinearLayout_ADD_Count <= 4)
                                {
                                    FrameLayout TempFrameLayout = null;
                                    TextView TempLab = null;
                                    EditText default_Other_obj_Edit_Other = null;

                                    Button Del = null;

                                    switch (LinearLayout_ADD_Count)
                                    {
                                        case 2:
                                            TempFrameLayout = FindViewById<FrameLayout>(Resource.Id.default_Other_obj_FrameLayout2);
                                            TempLab = FindViewById<TextView>(Resource.Id.default_Other_Obj_TV2);
                                            default_Other_obj_Edit_Other = FindViewById<EditText>(Resource.Id.default_Other_obj_Edit2);
                                            Del =  FindViewById<Button>(Resource.Id.default_Other_obj_Edit2_Del);
                                            break;
                                        case 3:
                                            TempFrameLayout = FindViewById<FrameLayout>(Resource.Id.default_Other_obj_FrameLayout3);
                                            TempLab = FindViewById<TextView>(Resource.Id.default_Other_Obj_TV3);
                                            default_Other_obj_Edit_Other = FindViewById<EditText>(Resource.Id.default_Other_obj_Edit3);
                                            Del = FindViewById<Button>(Resource.Id.default_Other_obj_Edit3_Del);
                                            break;
                                        case 4:
                                            TempFrameLayout = FindViewById<FrameLayout>(Resource.Id.default_Other_obj_FrameLayout4);
                                            TempLab = FindViewById<TextView>(Resource.Id.default_Other_Obj_TV4);
                                            default_Other_obj_Edit_Other = FindViewById<EditText>(Resource.Id.default_Other_obj_Edit4);
                                            Del = FindViewById<Button>(Resource.Id.default_Other_obj_Edit4_Del);
                                            break;
                                    }
                                    TempFrameLayout.Visibility = ViewStates.Visible;
                                    TempLab.Text = LabText + "：";
                                    Del.Click += (s, e) =>
                                    {
                                        default_Other_obj_Edit_Other.Text = "";
                                    };

                                    // The whole definition row is kept on the Tag so the click
                                    // handler can read element 3, the lookup SQL for this field.
                                    default_Other_obj_Edit_Other.Tag = AddDefaultData[i];
                                    if (Type.ToUpper() == User_ChangeClass.System_ControlType_DATETIME.ToUpper())
                                    {
                                        default_Other_obj_Edit_Other.SetCursorVisible(false);
                                        default_Other_obj_Edit_Other.InputType = Android.Text.InputTypes.Null;      //禁止输入
                                        default_Other_obj_Edit_Other.Click += (s, e) =>
                                        {
                                            #region 实例化构件
                                            // Element 3 of the definition row is the SQL that
                                            // fills the picker. When it is missing or null,
                                            // S_Ctrl_Select stays empty and the search button does
                                            // nothing.
                                            string[] S_Tag = (string[])default_Other_obj_Edit_Other.Tag;

                                            string S_Ctrl_Select = "";
                                            try
                                            {
                                                S_Ctrl_Select = S_Tag[3].ToString();
                                            }
                                            catch
                                            {

                                            }
                                            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                                            imm.HideSoftInputFromWindow(default_Other_obj_Edit_Other.WindowToken, HideSoftInputFlags.None);
                                            imm.Dispose();
                                            LinearLayout layout = new LinearLayout(this);
                                            View view = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, layout, false);
                                            Button btn = view.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                                            EditText Text = view.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                                            ListView ListView = view.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                                            TextView Tri = view.FindViewById<TextView>(Resource.Id.textView4);

                                            ((View)Tri.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                                            ((View)Tri.Parent).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);
                                            layout.SetBackgroundColor(Color.White);
                                            btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                                            btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);
                                            Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                                            Text.SetTextColor(CommonVariable.EditTextColor);
                                            Tri.SetTextColor(CommonVariable.LabTextColor);
                                            Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Text.TextSize) + CommonVariable.System_TextSize;
                                            Tri.TextSize = FunctionSet.TextSize_PX_TO_DB(Tri.TextSize) + CommonVariable.System_TextSize;

                                            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                                            ShowList.SetTitle("选择" + LabText + "格式");
                                            ShowList.SetMessageView(view);
                                            ShowList.SetButton1(XH_Bill.Resources.System.DialogButton_Back, delegate
                                            {
                                                default_Other_obj_Edit_Other.Text = "";
                                            });
                                            ShowList.Show();

                                            btn.Click += delegate
                                            {
                                                try
                                                {
                                                    if (S_Ctrl_Select != "")
                                                    {
                                                        #region 关闭软件盘

                                                        InputMethodManager imm1 = (InputMethodManager)GetSystemService(Context.InputMethodService);
                                                        imm1.HideSoftInputFromWindow(Text.WindowToken, HideSoftInputFlags.None);
                                                        imm1.Dispose();

                                                        #endregion 关闭软件盘

                                                        DataTable dt = new DataTable();

                                                        string SqlStrTemp = " SELECT * FROM (" + S_Ctrl_Select + ") a " + " WHERE type_text LIKE '%" + Text.Text.Trim().Replace("'", "''") + "%'";

                                                        // An empty search box runs the lookup SQL as it is.
                                                        // Otherwise the query is wrapped so type_text can be
                                                        // filtered with LIKE, with single quotes doubled.
                                                        if (Text.Text.Trim() == "")
                                                        {
                                                            SqlStrTemp = S_Ctrl_Select;
                                                        }

                                                        dt = FunctionSet.ExecuteFill(this, SqlStrTemp, null, true, false);
                                                        if (dt != null)
                                                        {
                                                            List<ComBoxItemData> list = new List<ComBoxItemData>();
                                                            for (int j = 0; j < dt.Rows.Count; j++)
                                                            {
                                                                ComBoxItemData temp = new ComBoxItemData();
                                                                temp.ItemText = dt.Rows[j]["type_text"].ToString();
                                                                temp.TagString = dt.Rows[j]["type_id"].ToString();
                                                                list.Add(temp);
                                                            }
                                                            ComboxItemAdapter Com_Adapter = new ComboxItemAdapter(this, list);
                                                            Com_Adapter.Text_Size += CommonVariable.System_TextSize;
                                                            ListView.Adapter = Com_Adapter;
                                                            if (dt.Rows.Count == 0)
                                                            {
                                                                ListView.Adapter = null;
                                                                Toast.MakeText(this, XH_Bill.Resources.UI_User.Message_NoFind, ToastLength.Short).Show();
                                                            }
                                                        }

                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            };
                                            ListView.ItemClick += (s1, e1) =>
                                            {
                                                ComBoxItemData mi = ((ComboxItemAdapter)ListView.Adapter)[e1.Position];
                                                default_Other_obj_Edit_Other.Text = mi.ItemText;
                                                ShowList.Dismiss();
                                            };

                                            #endregion
                                        };
                                    }
                                    else if (Type.ToUpper() == User_ChangeClass.System_ControlType_LIST.ToUpper())
                                    {
                                        default_Other_obj_Edit_Other.SetCursorVisible(false);
                                        default_Other_obj_Edit_Other.InputType = Android.Text.InputTypes.Null;      //禁止输入
                                        default_Other_obj_Edit_Other.Click += (s, e) =>
                                        {
                                            try
                                            {
                                                string[] S_Tag = (string[])default_Other_obj_Edit_Other.Tag;

                                                string S_Ctrl_Select = "";
                                                try
                                                {
                                                    S_Ctrl_Select = S_Tag[3].ToString();
                                                }
                                                catch
                                                {

                                                }
                                                if (S_Ctrl_Select != "")
                                                {
                                                    // If dt comes back null, NStrs keeps its length of 1
                                                    // with a null entry, so the dialog still opens with
                                                    // one blank item. Only an empty result set returns
                                                    // early.
                                                    string[] NStrs = new string[1];
                                                    DataTable dt = FunctionSet.ExecuteFill(this, S_Ctrl_Select, null, true, false);
                                                    if (dt != null)
                                                    {
                                                        NStrs = new string[dt.Rows.Count];
                                                        for (int j = 0; j < dt.Rows.Count; j++)
                                                        {
                                                            NStrs[j] = dt.Rows[j]["type_text"].ToString();
                                                        }
                                                    }
                                                    if (NStrs.Length == 0)
                                                    {
                                                        return;
                                                    }

                                                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                                                    ShowList.SetTitle("选择" + LabText + "格式");
                                                    ShowList.SetListView_CheckBox(NStrs, delegate (object s1, AdapterView.ItemClickEventArgs e1)
                                                    {
                                                        try
                                                        {
                                                            default_Other_obj_Edit_Other.Text = NStrs[e1.Position];
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    });

                                                    ShowList.SetButton1(XH_Bill.Resources.System.DialogButton_OK, delegate {});
                                                    ShowList.SetButton2(XH_Bill.Resources.System.DialogButton_Back, delegate
                                                    {
                                                        default_Other_obj_Edit_Other.Text = "";
                                                    });
                                                    ShowList.Show();
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        };


                                    }

                                    LinearLayout_ADD_Count += 1;
                                    // vControlLists is indexed the same way as AddDefaultData, and
                                    // the load and save loops depend on that. This only holds
                                    // while no entry is skipped, because a skipped slot shifts
                                    // every later index.
                                    vControlLists.Add(default_Other_obj_Edit_Other);

                                }
                            }
                            else
                            {
                                #region 通过对应界面的方式显示
                                View View_x;
                                TextView TempLab = new TextView(this);
                                TableLayout TempTL =new TableLayout(this);
                                TableRow TempTR = new TableRow(this);
                                TempTL.AddView(TempTR);
                                TempTL.SetBackgroundResource(Resource.Drawable.bg_edittext);
                                TempTR.AddView(TempLab);
                                if (CommonVariable.System_TextSize > 0)
                                {
                                    TempLab.SetWidth(FunctionSet.GetAndroid_Width(150) + CommonVariable.System_TextSize * 6);
                                }

                                else
                                {
                                    TempLab.SetWidth(FunctionSet.GetAndroid_Width(150));
                                }
                                TempLab.TextSize = 18 + CommonVariable.System_TextSize;
                                TempLab.Gravity = GravityFlags.Right | GravityFlags.CenterVertical |  GravityFlags.NoGravity;
                                TempLab.LayoutParameters.Height = FunctionSet.GetAndroid_Height(60);
                                TempLab.SetTextColor(CommonVariable.LabTextColor);

                                View_x = new CheckBox(this);
                                TempTR.AddView(View_x);
                                ((CheckBox)View_x).TextSize = 16 + CommonVariable.System_TextSize;
                                View_x.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                                View_x.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                View_x.Tag = AddDefaultData[i];

                                ((CheckBox)View_x).Text = LabText  ;


                                View_x.Background =null;
                                ((CheckBox)View_x).SetTextColor(CommonVariable.LabTextColor);
                                ((CheckBox)View_x).SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                                TempTL.SetColumnStretchable(1, true);

                                vControlLists.Add(View_x);
                                // Each checkbox row is inserted at child index 4 of the container,
                                // so rows added later end up above rows added earlier.
                                DefaultFrm_linearLayout_ADD.AddView(TempTL,4);
                                ((ViewGroup.MarginLayoutParams)TempTL.LayoutParameters).TopMargin = 3;  //标签间空隙高度
                                #endregion
                            }


                        }
                    }
                }
                catch 
                {

                }

                #endregion

                #region 读取已设置的数据
                // Settings are scoped by user OpenID, server IP and database name, so the same
                // device keeps separate defaults per account and server. Quotes are doubled
                // through SqlValue.
                sqlStr = " SELECT * FROM default_data " + " WHERE opid ='" + SqlValue(CommonVariable.OpenID) + "' AND ip ='" + SqlValue(Struct_SqlMessage.Sql_IP) + "'  AND database = '" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "' ";

                dTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MasterInfo_DB_Connection, sqlStr, true);
                if (dTable != null)
                {
                    foreach (DataRow dr in dTable.Rows)
                    {
                        #region 动态控件状态及内容
                        try
                        {
                            // Stored values are matched back to controls by key (the DB column
                            // name) and by position i in vControlLists. A mismatch throws here and
                            // is swallowed, which leaves the remaining extra fields unset for this
                            // row.
                            for (int i = 0; i < AddDefaultData.Count; i++)
                            {
                                string LabText = AddDefaultData[i][0].ToString();
                                string DBtext = AddDefaultData[i][1].ToString();
                                string Type = AddDefaultData[i][2].ToString();

                                if (dr["key"].ToString() == DBtext)
                                {
                                    if (Type.ToUpper() == User_ChangeClass.System_ControlType_TEXTVIEW.ToUpper())//Radiobox/checkbox
                                    {
                                        // A checkbox is only ever set here, never cleared, so an
                                        // unchecked state relies on the control's default being
                                        // false.
                                        if (dr["value"].ToString() == "true")
                                        {
                                            ((CheckBox)vControlLists[i]).Checked = true;
                                        }
                                    }
                                    else
                                    {
                                        ((EditText)vControlLists[i]).Text = dr["value"].ToString();
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }

                        #endregion

                        string temp = dr["key"].ToString();
                        switch (temp)
                        {
                            case "CBox_Supplier":
                                supplier.Text = dr["value"].ToString();
                                supplier.Tag = dr["text"].ToString();
                                break;
                            case "CBox_Client":
                                client.Text = dr["value"].ToString();
                                client.Tag = dr["text"].ToString();
                                break;
                            case "CBox_Employee":
                                salesman.Text = dr["value"].ToString();
                                salesman.Tag = dr["text"].ToString();
                                break;
                            case "CBox_Store":
                                store.Text = dr["value"].ToString();
                                store.Tag = dr["text"].ToString();
                                break;
                            case "CBox_Cursor":
                                cursor.Text = dr["value"].ToString();
                                cursor.Tag = dr["text"].ToString();
                                break;
                            case "CBox_ESize":
                                ESize.Text = dr["value"].ToString();
                                ESize.Tag = dr["text"].ToString();
                                break;
                            case "CBox_autoscan":
                                if (dr["value"].ToString() == "true")
                                {
                                    autoscan.Checked = true;
                                }
                                else
                                {
                                    autoscan.Checked = false;
                                }
                                break;
                            case "CBox_New"://新单
                                if (dr["value"].ToString() == "true")
                                {
                                    CBox_New.Checked = true;
                                }
                                else
                                {
                                    CBox_New.Checked = false;
                                }
                                break;
                            case "CBox_Change"://改单
                                if (dr["value"].ToString() == "true")
                                {
                                    CBox_Change.Checked = true;
                                }
                                else
                                {
                                    CBox_Change.Checked = false;
                                }
                                break;
                            case "CBox_Check"://查询
                                if (dr["value"].ToString() == "true")
                                {
                                    CBox_Check.Checked = true;
                                }
                                else
                                {
                                    CBox_Check.Checked = false;
                                }
                                break;
                            case "CBox_ChBox_AutoBIll"://是否启用临时单据模式
                                if (dr["value"].ToString() == "true")
                                {
                                    ChBox_AutoBIll.Checked = true;
                                }
                                else
                                {
                                    ChBox_AutoBIll.Checked = false;
                                }
                                break;
                            case "Edit_AutoBIll"://读取每次操作后的保存时间
                                Edit_AutoBIll.Text = dr["value"].ToString();
                                Edit_AutoBIll.Tag = dr["text"].ToString();
                                break;
                            case "CBox_Rock":
                                try
                                {
                                    
                                        if (dr["value"].ToString() == "true")
                                        {
                                            CBox_Wifi.Checked = true;
                                        }
                                        else
                                        {
                                            CBox_Wifi.Checked = false;
                                        }
                                   
                                }
                                catch
                                {

                                }
                                break;
                            case "CBox_SalesRecord":
                                CBox_SalesRecord.Text = dr["value"].ToString();
                                CBox_SalesRecord.Tag = dr["text"].ToString();
                                
                                break;
                            case "DataGrid_Type":
                                Edit_DataGridType.Text = dr["value"].ToString();
                                Edit_DataGridType.Tag = dr["text"].ToString();
                                break;
                        }


                    }


                }
                else
                {
                    // SetDefaultCheckBox runs only when the query fails and returns null. It does
                    // not run when no rows exist for this user, because dTable is then empty but
                    // not null.
                    SetDefaultCheckBox();

                    try
                    {
                        CBox_Wifi.Checked = CheckDefaulte.Wifi;
                    }
                    catch
                    {

                    }

                    CBox_New.Checked = CheckDefaulte.BillNew;
                    CBox_Change.Checked = CheckDefaulte.BillChange;
                    CBox_Check.Checked = CheckDefaulte.BillCheck;
                }

                #endregion

                // The checkbox drawable is set again after the checked states load. autoscan only
                // gets its style here.
                CBox_New.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CBox_Change.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CBox_Check.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                ChBox_AutoBIll.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                autoscan.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                #region 高度设置
                ScrollView DefaultFrm_ScrollView_ADD = FindViewById<ScrollView>(Resource.Id.DefaultFrm_ScrollView_ADD);
                TableLayout DefaultFrm_Title_tableLayout1 = FindViewById<TableLayout>(Resource.Id.DefaultFrm_Title_tableLayout1);

                // The scroll area takes whatever screen height is left after the save button, the
                // title table and a fixed 60-unit margin. For example, a 1280 screen with a 100
                // button and an 80 title gives 1280 - 100 - 80 - 60 = 1040.
                DefaultFrm_ScrollView_ADD.LayoutParameters.Height = CommonVariable.Android_ScreenHeight - btnSave.LayoutParameters.Height - DefaultFrm_Title_tableLayout1.LayoutParameters.Height - 60;
                #endregion



            }
            catch (Exception ex)
            {

                FunctionSet.MessgeError(this, ex, "", XH_Bill.Resources.System.MessageError_DefaultErrorInto,"");
            }
            #endregion

        }

        #endregion

        #region 设置初始化

        /// <summary>
        /// 设置界面默认值 公式接口
        /// </summary>
        public virtual void SetDefaultCheckBox()
        {
        }

        #endregion

        #region 保存设置内容到数据库
        /// <summary>
        /// 保存设置内容到数据库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty font size is saved as 1, the smallest choice in S_Size.
                if (ESize.Text.Trim() == "")
                {
                    ESize.Text = "1";
                }
                SaveDefaultData();
                FunctionSet.MessgeError(this, null, XH_Bill.Resources.System.MessageEror_SettingSave, "");
            }
            catch (Exception ex)
            {

                FunctionSet.MessgeError(this, ex, "", XH_Bill.Resources.System.MessageError_SampleDefaultSave, XH_Bill.Resources.UI_User.Toast_Text_Save);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlValue(object value)
        {
            // A null value becomes an empty string. Otherwise single quotes are doubled so the
            // value can sit inside a quoted SQL literal.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 保存默认数据
        /// </summary>
        public void SaveDefaultData()
        {
            try
            {
                // When auto-save is on, an interval below 5 is rejected before anything is
                // deleted. A non-numeric value throws from Convert.ToInt32 and is reported by
                // btnSave_Click.
                if (ChBox_AutoBIll.Checked && Edit_AutoBIll.Text.Trim() != "" && Convert.ToInt32(Edit_AutoBIll.Text.Trim()) < 5)//每次操作后保存时间不能小于5
                {
                    FunctionSet.MessgeError(this, null, XH_Bill.Resources.System.MessageEror_AutoBIllSave, "");
                    return;
                }

                // The old rows are deleted outside the transaction below. If the insert batch then
                // fails and rolls back, this user/server's settings are left empty.
                sqlStr = " DELETE FROM default_data " + " WHERE opid ='" + SqlValue(CommonVariable.OpenID) + "' AND ip ='" + SqlValue(Struct_SqlMessage.Sql_IP) + "'  AND database = '" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "' ";

                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.MasterInfo_DB_Connection, sqlStr, true);

                // All rows are built into one multi-statement command, so they run together in a
                // single ExecuteNonQuery inside the transaction.
                using (SqliteCommand cmd = new SqliteCommand("", DataBaseConnection.SqliteConnInfo))
                {
                    using (SqliteTransaction pthrTransaction = DataBaseConnection.SqliteConnInfo.BeginTransaction())
                    {
                        try
                        {
                            if (ESize.Text.Trim() == "")
                            {
                                ESize.Text = "1";
                            }
                            sqlStr = " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Supplier','" + SqlValue(supplier.Text) + "','" + SqlValue(supplier.Tag) + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                             "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                             "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Client','" + SqlValue(client.Text) + "','" + SqlValue(client.Tag) + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Employee','" + SqlValue(salesman.Text) + "','" + SqlValue(salesman.Tag) + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Store','" + SqlValue(store.Text) + "','" + SqlValue(store.Tag) + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Cursor','" + SqlValue(cursor.Text) + "','" + SqlValue(cursor.Tag) + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            // For plain-value settings the value is written to both the value and
                            // the text columns. The load code reads value into Text and text into
                            // Tag.
                            sqlStr = sqlStr + "'CBox_ESize','" + SqlValue(ESize.Text) + "','" + SqlValue(ESize.Text) + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_autoscan','" + (autoscan.Checked ? "true" : "false") + "','" + (autoscan.Checked ? "true" : "false") + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Rock','" + (CBox_Wifi.Checked ? "true" : "false") + "','" + (CBox_Wifi.Checked ? "true" : "false") + "'); " + System.Environment.NewLine;


                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_New','" + (CBox_New.Checked ? "true" : "false") + "','" + (CBox_New.Checked ? "true" : "false") + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                            "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                            "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Change','" + (CBox_Change.Checked ? "true" : "false") + "','" + (CBox_Change.Checked ? "true" : "false") + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                              "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                              "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_Check','" + (CBox_Check.Checked ? "true" : "false") + "','" + (CBox_Check.Checked ? "true" : "false") + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," + 
                              "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                              "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_ChBox_AutoBIll','" + (ChBox_AutoBIll.Checked ? "true" : "false") + "','" + (ChBox_AutoBIll.Checked ? "true" : "false") + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                             "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                             "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'Edit_AutoBIll','" + SqlValue(Edit_AutoBIll.Text) + "','" + SqlValue(Edit_AutoBIll.Text) + "'); " + System.Environment.NewLine;

                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                             "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                              "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'CBox_SalesRecord','" + SqlValue(CBox_SalesRecord.Text) + "','" + SqlValue(CBox_SalesRecord.Text) + "'); " + System.Environment.NewLine;


                            sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                             "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                             "'" + SqlValue(CommonVariable.OpenID) + "',";
                            sqlStr = sqlStr + "'DataGrid_Type','" + SqlValue(Edit_DataGridType.Text) + "','" + SqlValue(Edit_DataGridType.Text) + "'); " + System.Environment.NewLine;

                            #region 动态输入控件扩展
                            try
                            {
                                // The extra fields are saved in AddDefaultData order. Each one
                                // uses its DBtext as the key, and that key is what the load loop
                                // matches on.
                                for (int i = 0; i < AddDefaultData.Count; i++)
                                {
                                    string LabText = AddDefaultData[i][0].ToString();
                                    string DBtext = AddDefaultData[i][1].ToString();
                                    string Type = AddDefaultData[i][2].ToString();
                                    if (Type.ToUpper() == User_ChangeClass.System_ControlType_TEXTVIEW.ToUpper())
                                    {
                                        string tempstr = "false";
                                        if (((CheckBox)vControlLists[i]).Checked == true)
                                        {
                                            tempstr = "true";
                                        }

                                        sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                                        "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                                        "'" + SqlValue(CommonVariable.OpenID) + "',";
                                        sqlStr = sqlStr + "'" + SqlValue(DBtext) + "'," + "'" + tempstr + "','" + tempstr + "'); " + System.Environment.NewLine;

                                    }
                                    else
                                    {
                                        string tempstr = ((EditText)vControlLists[i]).Text;

                                        sqlStr = sqlStr + " INSERT INTO  default_data (ip,database,opid,key,value,text ) VALUES ('" + SqlValue(Struct_SqlMessage.Sql_IP) + "'," +
                                        "'" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'" + "," +
                                        "'" + SqlValue(CommonVariable.OpenID) + "',";
                                        sqlStr = sqlStr + "'" + SqlValue(DBtext) + "'," + "'" + SqlValue(tempstr) + "','" + SqlValue(((EditText)vControlLists[i]).Text) + "'); " + System.Environment.NewLine;
                                    }


                                }
                            }
                            catch 
                            {

                            }

                            #endregion

                            cmd.CommandText = sqlStr;
                            cmd.ExecuteNonQuery(); pthrTransaction.Commit();

                            // The new auto-save settings are pushed into globals and the auto-save
                            // routine is restarted only after the commit has succeeded.
                            CommonVariable.IsAuto_UpdateBill = ChBox_AutoBIll.Checked;


                            if (Edit_AutoBIll.Text.Trim() == "")
                            {
                                // An empty interval is stored as 0 in the global.
                                CommonVariable.IsAuto_UpdateBill_Time = 0;
                            }
                            else
                            {
                                CommonVariable.IsAuto_UpdateBill_Time = Convert.ToInt32(Edit_AutoBIll.Text.Trim());
                            }

                            Auto_Bill_Class.Auto_UpdateBill(this, true);

                            // This is the change in font step between the saved size and the size
                            // now applied. For example, going from 2 to 5 gives +3 and going from
                            // 5 to 2 gives -3, and only that difference is passed on to resize the
                            // views already on screen.
                            int IsResetView = Convert.ToInt16(ESize.Text.Trim()) - CommonVariable.System_TextSize;
                            if (IsResetView != 0)
                            {
                                FunctionSet.ReSetView_TextSize(DefaultFrm_linearLayout10, IsResetView);
                            }
                            // The global size must be updated after the delta above is computed.
                            // Updating it first would make the delta always 0, and the on-screen
                            // views would never be resized.
                            CommonVariable.System_TextSize = Convert.ToInt16(ESize.Text.Trim());

                            CommonVariable.Temporary_NewBill_BackUp = CBox_New.Checked;
                            CommonVariable.Temporary_Change_BackUp = CBox_Change.Checked;
                            CommonVariable.Temporary_Check_BackUp = CBox_Check.Checked;


                            DataTable dt = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MasterInfo_DB_Connection, " SELECT * FROM default_data WHERE opid ='" + SqlValue(CommonVariable.OpenID) + "' AND ip ='" + SqlValue(Struct_SqlMessage.Sql_IP) + "'  AND database = '" + SqlValue(Struct_SqlMessage.Sql_DataBase) + "'", true);

                            dt.TableName = "default_data";

                            // The cached default_data table in the shared DataSet is replaced with
                            // a fresh read, so other screens see the saved values without
                            // reopening the database.
                            CommonVariable.DataSet_XML_Message.Tables.Remove("default_data");
                            CommonVariable.DataSet_XML_Message.Tables.Add(dt);
                        }
                        catch (Exception ex)
                        {
                            pthrTransaction.Rollback();
                            // throw ex resets the stack trace. The rollback happens first so no
                            // half-written batch is committed.
                            throw ex;
                        }
                        finally
                        {
                            pthrTransaction.Dispose();
                            cmd.Dispose();
                        }
                    }

                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        #endregion

        #region 业务员控件-选择事件
        /// <summary>
        /// 业务员控件-选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void salesman_ListSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            salesman.Text = salesmanArray[e.Position];
            // The position in the list matches the row index because salesmanArray was built from
            // salesmanDT in row order. Text holds the name and Tag holds type_id.
            salesman.Tag = salesmanDT.Rows[e.Position]["type_id"].ToString();
        }
        #endregion

        #region 仓库控件-选择事件
        /// <summary>
        /// 仓库控件-选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void store_ListSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            store.Text = storeArray[e.Position];
            // storeArray and storeDT are built from the same query in the same order, so
            // e.Position indexes both.
            store.Tag = storeDT.Rows[e.Position]["type_id"].ToString();
        }
        #endregion

        #region 游标控件-选择事件
        /// <summary>
        ///  游标控件-选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cursor_ListSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            cursor.Text = cursorArray[e.Position];
            // Custom barcode entries have no separate id, so the shown text is also used as the
            // Tag.
            cursor.Tag = cursorArray[e.Position];
        }
        #endregion

        #region DataGridView类型单据控件-选择事件
        /// <summary>
        ///  DataGridView类型单据控件-选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Edit_DataGridType_ListSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            try
            {
                Edit_DataGridType.Text = tempstring_DataGrid[e.Position];
                Edit_DataGridType.Tag = tempstring_DataGrid[e.Position];

                // The bill list style takes effect at once through the global flag, even before
                // the settings are saved.
                if (Edit_DataGridType.Text == XH_Bill.Resources.System.DataGridView_Str)
                {
                    FentaRix.Global_Variables.Is_DataGridView = true;
                }
                else
                {
                    FentaRix.Global_Variables.Is_DataGridView = false;
                }

            }
            catch
            {
            }
        }
        #endregion

        #region 单据类型控件
        /// <summary>
        /// These are the font-size steps offered for ESize. Each one is later read as an int step
        /// added to the base text sizes.
        /// </summary>
        private string[] S_Size = {"1", "2", "3", "4", 
										 "5", "6", "7", "8", 
										 "9", "10"};
        public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus)
            {
                BillType_OnClick(sender, e);
            }
        }
        /// <summary>
        /// 单据类型控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BillType_OnClick(object sender, EventArgs e)
        {
            try
            {
                EditText local = (EditText)sender;
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(local.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList.SetTitle(XH_Bill.Resources.System.My_DateFormat);
                ShowList.SetListView_CheckBox(S_Size, S_Size_ListSelected);

                ShowList.Show();
            }
            catch { }

        }
        /// <param name="sender"> ESize 布局 </param>
        /// <param name="e"></param>
        private void S_Size_ListSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            ESize.Text = S_Size[e.Position];
        }
        #endregion

        #region 销售记录控件
        /// <summary>
        /// 销售记录控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Sale_OnClick(object sender, EventArgs e)
        {
            try
            {
                EditText Combox_EditText = (EditText)sender;
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Combox_EditText.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                // System_IsDialogState works as a toggle. A second trigger while it is set only
                // clears it and returns, so focus and click firing together do not open two
                // dialogs.
                if (CommonVariable.System_IsDialogState)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                CommonVariable.System_IsDialogState = true;
                // The first, empty choice lets the user clear the sales-record setting.
                string[] Strs = { "", "是", "否" };
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList.SetTitle(XH_Bill.Resources.System.Title_Sa_Record);
                ShowList.SetTitleSize(25);
                ShowList.SetListView_CheckBox(Strs, delegate(object sender1, AdapterView.ItemClickEventArgs e1)
                {
                    try
                    {
                        Combox_EditText.Text = Strs[e1.Position];
                    }
                    catch { }

                });
                ShowList.Show();
            }
            catch
            { }
        }
        public void Sale_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            if (!e.HasFocus)
            {
                return;
            }
            try
            {
                EditText Combox_EditText = (EditText)sender;
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Combox_EditText.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
            }
            catch
            {
            }
        }
        #endregion

    }


}
