using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// The dialog's other forms: made from a content view or taking a share of the screen; a toast; the loading
    /// dialog and the table-choice dialog (ShowDialog_Show); buttons 1 and 2 as objects with a Click event, set
    /// from a string resource or with a DialogClickEventArgs handler; the custom title, message view and list as
    /// the screens set and read them; and closing.
    /// </summary>
    public partial class User_Dialog
    {
        /// <summary>
        /// 短提示
        /// </summary>
        public static void Show_Toast(Context context, string Message)
        {
            Toast.MakeText(context, Message, ToastLength.Short).Show();
        }

        /// <summary>
        /// 关闭对话框（可为 null）
        /// </summary>
        public static void CloseDialog(User_Dialog dialog)
        {
            if (dialog != null)
            {
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            Dismiss();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void hide()
        {
            Hide();
        }

        /// <summary>
        /// 多选列表的勾选状态（即 ListItemChecked）
        /// </summary>
        public bool[] CheckItems
        {
            get { return ListItemChecked; }
            set { ListItemChecked = value; }
        }

        /// <summary>
        /// 多选列表第 Index 项是否勾选
        /// </summary>
        public bool GetListView_CheckBox(int Index)
        {
            return ListItemChecked != null && Index >= 0 && Index < ListItemChecked.Length && ListItemChecked[Index];
        }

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

        /// <summary>The arguments of a button of ShowDialog_Show: which button (1 or 2) was pressed.</summary>
        public class ButtonClickEventArgs : EventArgs
        {
            public int ButtonIndex;

            public ButtonClickEventArgs(int buttonIndex)
            {
                ButtonIndex = buttonIndex;
            }
        }

        /// <summary>A button of the dialog as its callers use it: a handler added to Click runs when it is pressed
        /// (and makes it shown, as SetButton1/SetButton2 do).</summary>
        public class DialogButton
        {
            private readonly User_Dialog Owner;
            private readonly int Index;

            internal DialogButton(User_Dialog owner, int index)
            {
                Owner = owner;
                Index = index;
            }

            public event EventHandler Click
            {
                add
                {
                    if (Index == 1) Owner.EventButton1_Click += value;
                    else Owner.EventButton2_Click += value;
                }
                remove
                {
                    if (Index == 1) Owner.EventButton1_Click -= value;
                    else Owner.EventButton2_Click -= value;
                }
            }
        }

        private DialogButton button1Object;
        private DialogButton button2Object;

        /// <summary>按钮1</summary>
        public DialogButton Button1 => button1Object ??= new DialogButton(this, 1);

        /// <summary>按钮2</summary>
        public DialogButton Button2 => button2Object ??= new DialogButton(this, 2);



        /// <summary>The dialog itself, as the callers of ShowDialog_Show dismiss it.</summary>
        public Dialog UShowDialog => this;

        public void SetButton1(int Btn_TextId, EventHandler handler = null)
        {
            SetButton1(Context.GetString(Btn_TextId), handler);
        }

        public void SetButton2(int Btn_TextId, EventHandler handler = null)
        {
            SetButton2(Context.GetString(Btn_TextId), handler);
        }

        /// <summary>
        /// 加载提示: shows a progress dialog with Message (Dialog is set to a progress dialog of the same context when
        /// it has none) and runs Loaded off the UI thread once it is shown; Loaded closes the dialog when it is done.
        /// </summary>
        public User_ProgressBarDialog ShowDialog_Loading(ref ProgressDialog Dialog, string Message, EventHandler<EventArgs> Loaded)
        {
            if (Dialog == null)
            {
                Dialog = new ProgressDialog(Context);
            }
            User_ProgressBarDialog Loading = new User_ProgressBarDialog(Context, Resource.Style.MyDialog);
            Loading.SetMessage(Message);
            Loading.SetCancelable(false);
            Loading.Show();
            if (Loaded != null)
            {
                Task.Run(() => Loaded(Loading, EventArgs.Empty));
            }
            return Loading;
        }

        /// <summary>
        /// 表格选择提示: a dialog titled Title showing Message and, for each row that Show_Row marks, the row's caption,
        /// first and second value; the two buttons (Button_Count of them) raise Button1_Event and Button2_Event with the
        /// button's index. The dialog does not close by itself: the handlers dismiss it (UShowDialog) when done.
        /// ShowList is set to this dialog, which is also returned.
        /// </summary>
        public User_Dialog ShowDialog_Show(string BillName, bool IsReadOnly, ref User_Dialog ShowList,
            string[] Captions, string[] Values1, string[] Values2, string[] Colors, bool[] Show_Row, string[] Edit_Values, bool[] Edit_Row,
            int Button_Count, string Title, string Message, Android.Views.View ExtraView, EventHandler Close_Event,
            string Button1_Text, string Button2_Text,
            EventHandler<ButtonClickEventArgs> Button1_Event, EventHandler<ButtonClickEventArgs> Button2_Event)
        {
            ShowList = this;
            StringBuilder Text = new StringBuilder(Message ?? "");
            for (int i = 0; Captions != null && i < Captions.Length; i++)
            {
                if (Show_Row != null && i < Show_Row.Length && !Show_Row[i])
                {
                    continue;
                }
                Text.Append('\n').Append(Captions[i]).Append(": ")
                    .Append(Values1 != null && i < Values1.Length ? Values1[i] : "")
                    .Append(" / ")
                    .Append(Values2 != null && i < Values2.Length ? Values2[i] : "");
            }
            SetTitle(Title);
            SetMessage(Text.ToString());
            IsColse = false;
            User_Dialog Self = this;
            SetButton1(Button1_Text, (s, e) => Button1_Event?.Invoke(Self, new ButtonClickEventArgs(1)));
            if (Button_Count > 1)
            {
                SetButton2(Button2_Text, (s, e) => Button2_Event?.Invoke(Self, new ButtonClickEventArgs(2)));
            }
            if (Close_Event != null)
            {
                SetEventClose(Close_Event);
            }
            if (ExtraView != null)
            {
                SetMessageView(ExtraView);
            }
            Show();
            return this;
        }

        /// <summary>The dialog's list as the 添加 button reads it: whether the click comes from the button and the row
        /// picked last.</summary>
        public class DialogListView
        {
            private readonly User_Dialog Owner;

            internal DialogListView(User_Dialog owner)
            {
                Owner = owner;
            }

            /// <summary>Set by the caller when the item-click handler is run from a button instead of a row tap.</summary>
            public bool IsClickEvent;

            /// <summary>The row picked last in the list (ListItemSelectIndex).</summary>
            public long CurrPosition => Owner.ListItemSelectIndex;
        }

        private DialogListView listviewObject;

        public DialogListView listview => listviewObject ??= new DialogListView(this);

        /// <summary>The dialog's one button (Android's BUTTON_POSITIVE, -1).</summary>
        public void SetButton(string Btn_Text, EventHandler<DialogClickEventArgs> handler)
        {
            SetButton1(Btn_Text, (sender, e) =>
            {
                if (handler != null)
                {
                    handler(sender, new DialogClickEventArgs(-1));
                }
            });
        }

        private View dialogMessageView;
        private string dialogTitleText;

        /// <summary>The view shown as the dialog's message.</summary>
        public View DialogMessage
        {
            get { return dialogMessageView; }
            set { dialogMessageView = value; SetMessageView(value); }
        }

        /// <summary>The dialog's title.</summary>
        public string DialogTitle_View
        {
            get { return dialogTitleText; }
            set { dialogTitleText = value; SetTitle(value); }
        }

        public User_Dialog(Context context, View MessageView) : this(context)
        {
            SetMessageView(MessageView);
        }

        public User_Dialog(Context context, View MessageView, double WidthRatio, double HeightRatio) : this(context, MessageView)
        {
            this.WidthRatio = WidthRatio;
            this.HeightRatio = HeightRatio;
        }

        /// <summary>Share of the screen's width and height the dialog is meant to take (0 = its own size).</summary>
        public double WidthRatio;
        public double HeightRatio;
    }
}
