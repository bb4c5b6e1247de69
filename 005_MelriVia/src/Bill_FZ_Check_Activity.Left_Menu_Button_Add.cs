/*
 * Appends one entry to the activity's left menu, leftSetLayout: a full-width button with white
 * text, followed by a thin white divider. Each button uses the shared Left_Btn_Click handler and
 * carries btn_Tag. The context parameter is unused, since views are built with the activity
 * itself.
 */
using System;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Java.Lang;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        // 添加左侧菜单按钮
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Left_Menu_Button_Add(Context context, string Button_Text, string btn_Tag)
        {
            // Exceptions are caught and dropped, so a failure partway can leave a button without
            // its divider, handler or tag.
            try
            {
                int btn_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                Button btn_Menu_Click = new Button(this);
                // The view must be added first, because LayoutParameters stays null until a parent
                // assigns them.
                leftSetLayout.AddView(btn_Menu_Click);
                btn_Menu_Click.Text = Button_Text;
                // 设置按钮文本颜色
                btn_Menu_Click.SetTextColor(Android.Graphics.Color.White);
                // 设置按钮样式
                btn_Menu_Click.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn_Menu_Click.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                btn_Menu_Click.LayoutParameters.Height = btn_Height;
                btn_Menu_Click.TextSize = 15;

                LinearLayout ll = new LinearLayout(this);
                leftSetLayout.AddView(ll);
                ll.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                // The divider is 2 pixels high, with 8-pixel margins above and below.
                ll.LayoutParameters.Height = 2;
                ll.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)(ll.LayoutParameters)).SetMargins(0, 8, 0, 8);

                /// 左侧菜单按钮点击事件
                btn_Menu_Click.Click += Left_Btn_Click;
                // The tag is the only value that tells apart buttons sharing one click handler.
                btn_Menu_Click.Tag = btn_Tag;
            }
            catch (System.Exception error)
            {
            }
        }
    }
}
