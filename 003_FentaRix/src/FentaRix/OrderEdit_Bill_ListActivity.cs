/*
 * Lets the user edit four display settings of one grid, chosen by the "Flag" extra, whose rows
 * come from two shared XML tables. OnCreate looks up one row in CSS_GridStyle and one in
 * CSS_GridShowWord, then shows one list entry per ManageStyle slot. Tapping an entry opens
 * OrderEdit_GridShowActivity with that column's current value, using the list position as the
 * request code. OnActivityResult uses the same position-to-column mapping to write the returned
 * value into the cached row, then saves an encrypted copy of that row to SQLite.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;
using System.Data;
using System.Xml.Serialization;
using Java.Lang;

namespace FentaRix
{
    [Activity(Label = "表格样式编辑", Icon = "@drawable/Png4")]
    public class OrderEdit_Bill_ListActivity : Activity
    {
        ListView list;
        /// <summary>
        /// Row from CSS_GridStyle that holds 简码 and 别名; it stays null if the lookup in OnCreate
        /// fails.
        /// </summary>
        DataRow mydr1;
        /// <summary>
        /// Row from CSS_GridShowWord that holds 列宽 and 行高; it stays null if the lookup fails.
        /// </summary>
        DataRow mydr2;
        string Flag = "";
        /// <summary>
        /// The index of each slot is the list position and the request code: 0 简码, 1 别名, 2 列宽, 3
        /// 行高.
        /// </summary>
        string[] ManageStyle = new string[] { "", "", "", "" };


        protected override void OnCreate(Bundle bundle)
		{
            base.OnCreate(bundle);

            RequestWindowFeature(WindowFeatures.NoTitle);//去掉标题栏
            SetContentView(Resource.Layout.OrderEdit_Grid);
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			
  			Flag = Intent.GetStringExtra("Flag");
			try
			{
				// The filter is built without quotes, so a Flag of "3" becomes 编辑表格=3. If no row
				// matches, [0] throws, and the empty catch leaves the field null.
				mydr1 = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["CSS_GridStyle"].Select("编辑表格=" + Flag)[0];
				mydr2 = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["CSS_GridShowWord"].Select("编辑表格=" + Flag)[0];
			}
			catch
			{
			}
			
			try
			{
			   FindViewById<TextView>(Resource.Id.New_OrderEdit_Title_TextView).Text = "表格样式编辑";
               list = FindViewById<ListView>(Resource.Id.New_OrderEdit_listView1);

				//触发事件
				Button My_Btn = (this.FindViewById<Button>(Resource.Id.New_OrderEdit_BtnLeft));
				My_Btn.Click += (o, e) =>
				{                   
					//退出,带参数退出,返回前一个Activity
					SetResult(Result.Canceled, Intent);
					// Finishes with Canceled and hands back the Intent that started this activity.
					Finish();

						
				};

                list.SetBackgroundColor(Color.White);
								
                List<ComBoxItemData> bb = new List<ComBoxItemData>();
                for (int i = 0; i < ManageStyle.Length; i++)
                {
                    ComBoxItemData ll = new ComBoxItemData();
                    ll.ItemText = ManageStyle[i].ToString();
                    ll.TagString = "";
                    
                    bb.Add(ll);
                }
                ComboxItemAdapter adapter = new ComboxItemAdapter(this, bb);
                adapter.Text_Color = Global_Variables.CommonVariable.EditTextColor;
                // The global size is added to the adapter's default text size, not used in place
                // of it.
                adapter.Text_Size = adapter.Text_Size + Global_Variables.CommonVariable.System_TextSize;
                list.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                list.Adapter = adapter;

                list.ItemClick += (o, e) =>
                {
                    try
                    {
                        string Tag_Flag = "";
                        // For example, tapping position 2 sends mydr2's 列宽. A null row makes this
                        // throw, and the surrounding catch swallows the error, so nothing opens.
                        switch (e.Position)
                        {
                            case 0:
                                Tag_Flag = mydr1["简码"].ToString();
                                break;
                            case 1:
                                Tag_Flag = mydr1["别名"].ToString();
                                break;
                            case 2:
                                Tag_Flag = mydr2["列宽"].ToString(); ;
                                break;
                            case 3:
                                Tag_Flag = mydr2["行高"].ToString(); ;
                                break;
                        }
                        Intent newintent = new Intent(this, typeof(OrderEdit_GridShowActivity));
                        Bundle bundle = new Bundle();
                        bundle.PutString("Tag_Flag", Tag_Flag);
                        // The slot text at the same position becomes the child's Tag_Name.
                        bundle.PutString("Tag_Name", ManageStyle[e.Position].ToString());
                        newintent.PutExtras(bundle);

                        // The position is passed as the request code so OnActivityResult knows
                        // which column to write.
                        StartActivityForResult(newintent, e.Position);
                    }
                    catch
                    {

                    }
                   

                };
				
			}
			catch
			{
			}
 
            return;
        }


        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            
            try
            {

                // If data is null, for example when the child finishes without an Intent, this
                // throws and the catch drops the result. Only an empty string returns early.
                string result_get0 = data.GetStringExtra("My_DataSet_Str");
                if (result_get0 == "")
                {
                    return;
                }
                string strCol = "";
                string Table = "";

                //进行编辑
                mydr1.BeginEdit();
                // Both rows enter and leave edit mode, even though only one of them changes.
                mydr2.BeginEdit();
                switch (requestCode)
                {
                    case 0:
                        strCol = "简码";
                        Table = "CSS_GridStyle";
                        // Only the in-memory DataSet row changes here. The database is updated
                        // below.
                        mydr1[strCol] = result_get0;
                        break;
                    case 1:
                        strCol = "别名";
                        Table = "CSS_GridStyle";
                        mydr1[strCol] = result_get0;
                        break;
                    case 2:
                        strCol = "列宽";
                        Table = "CSS_GridShowWord";
                        mydr2[strCol] = result_get0;
                        break;
                    case 3:
                        strCol = "行高";
                        Table = "CSS_GridShowWord";
                        mydr2[strCol] = result_get0;
                        break;
                }

                mydr1.EndEdit();
                mydr2.EndEdit();
                switch (requestCode)
                {
                    case 0:
                    case 1:
                        
                        // NewRow gives a detached row with the same columns. Copying each value
                        // into it means the encryption below works on the copy, not on mydr1.
                        DataRow dr2 = mydr1.Table.NewRow();
                        for (int i = 0; i < mydr1.Table.Columns.Count; i++)
                        {
                            dr2[i] = mydr1[i];
                        }
                        //进行线性混淆编码
                        FDataEncrypt.Encrypt(dr2, FDataEncrypt.IsNewSqlite_PWType, "");
                        // The update uses the same 编辑表格=Flag condition that selected the row in
                        // OnCreate.
                        Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, dr2, Table, "编辑表格=" + Flag);
                        break;
                    case 2:
                    case 3:
                        // Same steps as the first branch, but for the CSS_GridShowWord row.
                        DataRow dr = mydr2.Table.NewRow();
                        for (int i = 0; i < mydr2.Table.Columns.Count; i++)
                        {
                            dr[i] = mydr2[i];
                        }
                        //进行线性混淆编码
                        FDataEncrypt.Encrypt(dr, FDataEncrypt.IsNewSqlite_PWType, "");
                        Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, dr, Table, "编辑表格=" + Flag);
                        break;

                }

                
                // This is reached only if the update above did not throw. Any failure ends
                // silently in the catch.
                Toast.MakeText(this, "保存成功。", ToastLength.Short).Show();

            }
            catch
            {
            }
        }

    }
}
