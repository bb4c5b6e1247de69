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
        /// 按钮一（InitView 中取得：Show 之后才有值）
        /// </summary>
        public Button Button1 { get; private set; }

        /// <summary>
        /// 按钮二（InitView 中取得：Show 之后才有值）
        /// </summary>
        public Button Button2 { get; private set; }

        /// <summary>
        /// 对话框大小占屏幕的比例（0 为不设定）
        /// </summary>
        double widthScale, heightScale;

        /// <summary>
        /// 以自定义 View 为内容，宽高为屏幕的 WidthScale、HeightScale 倍
        /// </summary>
        public User_Dialog(Context context, View MessageView, double WidthScale, double HeightScale) : this(context, Resource.Style.MyDialog)
        {
            SetMessageView(MessageView);
            widthScale = WidthScale;
            heightScale = HeightScale;
            SetScaleLayout();
        }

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
        /// 内容 View（即 SetMessageView）
        /// </summary>
        public View DialogMessage
        {
            get { return messageView; }
            set { SetMessageView(value); }
        }

        /// <summary>
        /// 标题（即 SetTitle）
        /// </summary>
        public string DialogTitle_View
        {
            get { return titleText; }
            set { SetTitle(value); }
        }

        /// <summary>
        /// 按钮（即按钮一）；事件参数的 Which 为 DialogButtonType.Positive
        /// </summary>
        public void SetButton(string Btn_Text, EventHandler<DialogClickEventArgs> handler)
        {
            SetButton1(Btn_Text, (s, e) =>
            {
                if (handler != null)
                {
                    handler(this, new DialogClickEventArgs((int)DialogButtonType.Positive));
                }
            });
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
        /// 列表状态：IsClickEvent 为由按钮（而非点选行）触发，CurrPosition 为当前选中的行
        /// </summary>
        public class ListViewState
        {
            readonly User_Dialog dialog;

            public ListViewState(User_Dialog _dialog)
            {
                dialog = _dialog;
            }

            public bool IsClickEvent;

            public int CurrPosition
            {
                get { return dialog.ListCtrl != null && dialog.ListCtrl.SelectedItemPosition >= 0 ? dialog.ListCtrl.SelectedItemPosition : dialog.ListItemSelectIndex; }
            }
        }

        ListViewState listViewState;

        public ListViewState listview
        {
            get { return listViewState ?? (listViewState = new ListViewState(this)); }
        }
    }
}
