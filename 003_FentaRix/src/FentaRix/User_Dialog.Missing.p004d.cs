using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace FentaRix
{
    /// <summary>
    /// Members of User_Dialog that 004's bill screens call and no file declares (helper p004d): the loading dialog
    /// (Bill_Activity.40.cs), the two-choice table dialog (Bill_Activity.40.cs), buttons 1 and 2 as objects a handler
    /// is added to (Bill_Check_Activity.38.cs), and the button setters taking a string resource (1.1_Bill_Activity.cs).
    /// </summary>
    public partial class User_Dialog
    {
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
    }
}
