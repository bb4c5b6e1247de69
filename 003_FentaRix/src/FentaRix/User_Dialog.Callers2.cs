using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// More members of User_Dialog that the other parts use.
    /// </summary>
    public partial class User_Dialog
    {
        /// <summary>
        /// 对话框大小占屏幕的比例（0 为不设定）
        /// </summary>
        double widthScale, heightScale;

        /// <summary>
        /// theme 小于等于 0 时用 MyDialog；宽高为屏幕的 Scale 倍
        /// </summary>
        public User_Dialog(Context context, int theme, double Scale, bool Cancelable, bool CanceledOnTouchOutside) : this(context, theme > 0 ? theme : Resource.Style.MyDialog)
        {
            widthScale = Scale;
            heightScale = Scale;
            SetCancelable(Cancelable);
            // CanceledOnTouchOutside: Dialog.SetCanceledOnTouchOutside is not in the stand-in yet.
            SetScaleLayout();
        }

        void SetScaleLayout()
        {
            if (widthScale > 0 && heightScale > 0)
            {
                Window.SetLayout((int)(Global_Variables.CommonVariable.Android_ScreenWidth * widthScale), (int)(Global_Variables.CommonVariable.Android_ScreenHeight * heightScale));
            }
        }

        /// <summary>
        /// 自定义标题栏：标题控件的文字、大小、颜色、内边距
        /// </summary>
        TextView customTitle;

        public void Set_Title(TextView Title, string Text, int TextSize, Color TextColor, int Padding, Context context)
        {
            Title.Text = Text;
            Title.TextSize = TextSize;
            Title.SetTextColor(TextColor);
            Title.SetPadding(Padding, Padding, Padding, Padding);
            customTitle = Title;
            SetTitle(Text);
        }

        /// <summary>
        /// 自定义内容：标题栏（Set_Title）、一行输入框与两个按钮、其下为列表
        /// </summary>
        public void Set_Message(View Edit, View Button_1, View Button_2, LinearLayout List, Context context)
        {
            LinearLayout content = new LinearLayout(context);
            content.Orientation = Orientation.Vertical;
            if (customTitle != null)
            {
                content.AddView(customTitle);
            }
            LinearLayout row = new LinearLayout(context);
            row.Orientation = Orientation.Horizontal;
            row.AddView(Edit);
            row.AddView(Button_1);
            row.AddView(Button_2);
            content.AddView(row);
            content.AddView(List);
            SetMessageView(content);
        }

        /// <summary>
        /// 多选列表打开时的勾选状态（SetListView_Multiselect 时取）
        /// </summary>
        bool[] multiselectStart;

        /// <summary>
        /// 多选列表的勾选状态；AddInt 为打开后新勾选的序号，DelInt 为打开后取消勾选的序号
        /// </summary>
        public bool[] Get_ListView_Multiselect(out int[] AddInt, out int[] DelInt)
        {
            System.Collections.Generic.List<int> add = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<int> del = new System.Collections.Generic.List<int>();
            for (int i = 0; ListItemChecked != null && i < ListItemChecked.Length; i++)
            {
                bool start = multiselectStart != null && i < multiselectStart.Length && multiselectStart[i];
                if (ListItemChecked[i] && !start)
                {
                    add.Add(i);
                }
                else if (!ListItemChecked[i] && start)
                {
                    del.Add(i);
                }
            }
            AddInt = add.ToArray();
            DelInt = del.ToArray();
            return ListItemChecked;
        }

        /// <summary>
        /// 内容 View 中名称选择列表（Dialog_NameSelect_ListView）的项目；没有时为空列表
        /// </summary>
        public System.Collections.Generic.List<ComBoxItemData> Dialog_NameSelect_ListView_ITem
        {
            get
            {
                ListView list = messageView == null ? null : messageView.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                ComboxItemAdapter adapter = list == null ? null : list.Adapter as ComboxItemAdapter;
                return adapter != null && adapter.ListItem != null ? adapter.ListItem : new System.Collections.Generic.List<ComBoxItemData>();
            }
        }

        /// <summary>
        /// 列表控件（即 ListCtrl；Show 之后才有）
        /// </summary>
        public ListView GetListView()
        {
            return ListCtrl;
        }

        /// <summary>
        /// 按钮一的控件（Show 之后才有）
        /// </summary>
        public Button GetButton1()
        {
            return dialogView == null ? null : dialogView.FindViewById<Button>(Resource.Id.CSS_Dialog_Button1);
        }

        /// <summary>
        /// 选中列表第 Index 行：IsSelect 时记为选中项，IsScroll 时滚动到该行
        /// </summary>
        public void SetListView_Row(int Index, bool IsSelect, bool IsScroll)
        {
            if (IsSelect)
            {
                ListItemSelectIndex = Index;
            }
            if (IsScroll && ListCtrl != null)
            {
                ListCtrl.SetSelection(Index);
            }
        }
    }
}
