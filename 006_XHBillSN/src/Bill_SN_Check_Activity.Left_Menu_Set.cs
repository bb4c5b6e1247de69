/*
 * Rebuilds the left-side menu from the rows of the 盘点菜单.xml data set, adding one full-width button
 * per row. Left_Menu_Set supplies each row's button text and a combined tag, and
 * Left_Menu_Button_Add creates the button and a divider line below it.
 */
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;
using Android.Media;

using Java.Lang;

using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {

        protected void Left_Menu_Set()//左菜单
        {
            try
            {
                // Clearing first keeps repeated calls from stacking duplicate buttons.
                leftSetLayout.RemoveAllViews();//先清空菜单

                CheckedItems = FentaRix.Global_Variables.FunctionSet.ReadXML("盘点菜单" + ".xml", "");
                if (CheckedItems == null)
                {
                    CheckedItems = new DataSet();
                }
                // A missing or empty file gets a three-column table so Tables[0] exists; the loop
                // then adds no buttons.
                if (CheckedItems.Tables.Count == 0)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("按钮名称", typeof(string));
                    dt.Columns.Add("界面名称", typeof(string));
                    dt.Columns.Add("tag", typeof(string));
                    dt.TableName = "盘点菜单";
                    CheckedItems.Tables.Add(dt);

                }

                for (int i = 0; i < CheckedItems.Tables[0].Rows.Count; i++)
                {
                    // The interface name and tag are joined with "***", e.g. "A" and "1" become
                    // "A***1".
                    string aaa = CheckedItems.Tables[0].Rows[i]["界面名称"].ToString() + "***" + CheckedItems.Tables[0].Rows[i]["tag"].ToString();

                    Left_Menu_Button_Add(this, CheckedItems.Tables[0].Rows[i]["按钮名称"].ToString(), aaa);
                }

            }
            catch { }
        }


        public void Left_Menu_Button_Add(Android.Content.Context context, string Button_Text, string btn_Tag)//左菜单按钮添加
        {
            // Any exception is swallowed, so a failing row leaves the menu partly built.
            try
            {
                int Height_Zoom = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                Button btn = new Button(this);
                // The view is added before sizing because the parent supplies its
                // LayoutParameters; width -1 means match parent.
                leftSetLayout.AddView(btn);
                btn.Text = Button_Text;
                btn.SetTextColor(Color.White);
                btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn.LayoutParameters.Width = -1;
                btn.LayoutParameters.Height = Height_Zoom;
                btn.TextSize = 15f;

                // The 2-pixel white line gets 8-pixel top and bottom margins.
                LinearLayout a1 = new LinearLayout(this);//这是菜单之间的分割线
                leftSetLayout.AddView(a1);
                a1.LayoutParameters.Width = -1;
                a1.LayoutParameters.Height = 2;
                a1.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)a1.LayoutParameters).SetMargins(0, 8, 0, 8);

                btn.Click += Left_Btn_Click;
                // The tag holds the combined string built in Left_Menu_Set.
                btn.Tag = btn_Tag;


            }
            catch { }
        }


    }
}
