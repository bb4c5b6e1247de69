/*
 * Shows a portrait list of bills that come from filtered rows of a shared configuration table.
 * Tapping an entry opens a dialog with two buttons, which open OrderEdit_Bill_ListActivity or
 * OrderEditActivity. Each button passes the tapped bill's display name and ID as extras. Two
 * parallel arrays, filled in the same row order as the adapter items, let the list position pick
 * the matching name and ID. A back button finishes the activity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Serialization;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZXing;
using static FentaRix.Global_Variables;
using Android.Content.PM;
using Java.Lang;
using Java.IO;

namespace FentaRix
{
    /// <summary>
    /// 列表显示界面
    /// </summary>
    [Activity(Label = "单据格式编辑", Icon = "@drawable/Png4")]
    public class OrderEdit_ListActivity : Activity
    {
        /// <summary>
        /// Bound in OnCreate to the layout's list. Its adapter items are built from OrderList and
        /// OrderList_BillID.
        /// </summary>
        private ListView listView1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Window features must be requested before SetContentView, or Android throws.
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.OrderEdit_Grid);
            RequestedOrientation = ScreenOrientation.Portrait;
            //保存单据列表及总单据配置数据
            string[] OrderList = new string[1];
            // Both arrays are replaced with correctly sized ones once the table rows have been
            // read.
            string[] OrderList_BillID = new string[1];

            try
            {
                #region 读取配置
                
                //获取总单据信息
                string criteria = Global_Variables.Strings.Str28100;
                // Only rows that match the filter become list entries. When no row matches, both
                // arrays and the list stay empty.
                DataRow[] row = CommonVariable.DataSet_XML_Message.Tables[Global_Variables.Strings.Str25020].Select(criteria);
                // Both arrays share the row count, so index i refers to the same row in each, and
                // list position i maps to it.
                OrderList = new string[row.Length];
                OrderList_BillID = new string[row.Length];

                for (int i = 0; i < row.Length; i++) //循环获取单据名称及单据ID
                {
                    // The display text is a fixed prefix followed by the trimmed name column. The
                    // ID column is stored untrimmed.
                    OrderList[i] = Global_Variables.Strings.Str3516 + row[i][Global_Variables.Strings.Str1050].ToString().Trim();
                    OrderList_BillID[i] = row[i][Global_Variables.Strings.Str10188].ToString();
                }
                #endregion

                //添加返回按钮事件
                Button button = FindViewById<Button>(Resource.Id.New_OrderEdit_BtnLeft);
                button.Click += button_OnClick;


                //找到listView
                listView1 = FindViewById<ListView>(Resource.Id.New_OrderEdit_listView1);
                listView1.SetBackgroundColor(Color.White);
                //设置点击时背景
                listView1.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                // Each item keeps the visible text in ItemText and the bill ID in TagString.
                List<ComBoxItemData> list = new List<ComBoxItemData>();

                //添加单据项目
                for (int i = 0; i < OrderList.Length; i++)
                {
                    ComBoxItemData Item = new ComBoxItemData();
                    Item.ItemText = OrderList[i].ToString();
                    Item.TagString = OrderList_BillID[i].ToString();
                    list.Add(Item);
                }

                //填充数据
                ComboxItemAdapter adapter = new ComboxItemAdapter(this, list);
                adapter.Text_Color = CommonVariable.EditTextColor;
                // Adds the global text-size offset to the adapter's default size rather than
                // replacing it.
                adapter.Text_Size = adapter.Text_Size + CommonVariable.System_TextSize;
                listView1.Adapter = adapter;
                //监听点击事件
                listView1.ItemClick += (s, e) =>
                {
                    // Any failure while building or showing the dialog is swallowed, so a tap then
                    // does nothing.
                    try
                    {
                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        // e.Position indexes OrderList directly, which holds because items were
                        // added in array order.
                        dialog.SetTitle(Global_Variables.Strings.Str10644 + OrderList[e.Position].Trim() + Global_Variables.Strings.Str81928);
                        dialog.SetMessage(Global_Variables.Strings.Str81938);
                        dialog.SetButton1(Global_Variables.Strings.Str81956, (ss, ee) =>
                        {   //打开发布模板
                            Intent intent = new Intent(this, typeof(OrderEdit_Bill_ListActivity));
                            Bundle data = new Bundle();
                            // Both buttons send the same two extras and differ only in the target
                            // activity.
                            data.PutString(Global_Variables.Strings.Str24962, OrderList[e.Position]);
                            data.PutString(Global_Variables.Strings.Str24946, OrderList_BillID[e.Position]);
                            intent.PutExtras(data);

                            // Both targets are started with request code 1.
                            StartActivityForResult(intent, 1);
                        });
                        dialog.SetButton2(Global_Variables.Strings.Str81968, (ss, ee) =>
                        {   //打开单据配置
                            Intent intent = new Intent(this, typeof(OrderEditActivity));
                            Bundle data = new Bundle();
                            data.PutString(Global_Variables.Strings.Str24962, OrderList[e.Position]);
                            data.PutString(Global_Variables.Strings.Str24946, OrderList_BillID[e.Position]);
                            intent.PutExtras(data);

                            StartActivityForResult(intent, 1);
                        });
                        dialog.Show();
                    }
                    catch
                    {

                    }
                };
            }
            catch (System.Exception e)
            {
                // A failure anywhere in reading the configuration or wiring the views is reported
                // here. Steps after the failing one are skipped, so the list or handlers may be
                // missing.
                Global_Variables.FunctionSet.MessgeError(this, e, "", "", Global_Variables.Strings.Str28120, true);
            }
        }
        //返回按钮
        private void button_OnClick(object sender, EventArgs e)
        {     
            //退出
            Finish();
        }
    }
}
