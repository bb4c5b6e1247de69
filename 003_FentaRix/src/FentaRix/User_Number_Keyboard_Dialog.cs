/*
 * Shows a numeric keypad dialog and returns the typed number as a string. The caller sets the
 * title, whether negative and decimal input are allowed, and an initial value in EditNumber, and
 * may attach handlers before calling Show. Show inflates the layout and wires each key to edit a
 * text field that has no soft keyboard. Enter parses the text as a double, writes it back to
 * EditNumber, raises the enter handler and closes. Return raises the cancel handler and closes.
 * Dismiss disposes the inflated view and raises the dismiss handler, so EditText_Number and
 * UserView are only usable between Show and Dismiss.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    #region ┕User_Number_Keyboard_Dialog exp.
    //==============================================
    // 按鍵的介面物件
    //==============================================

    /// <summary>
    /// User_Number_Keyboard_Dialog
    /// </summary>
    public class User_Number_Keyboard_Dialog : Dialog
    {
        /// <summary>
        /// Kept for inflating the layout in Set_View and for showing the toast when Enter fails to
        /// parse.
        /// </summary>
        private Context _context = null;

        //事件宣告
        private event EventHandler EnterEvent = null;

        /// <summary>
        /// Raised by the Return key before the dialog closes.
        /// </summary>
        private event EventHandler CancelEvent = null;

        /// <summary>
        /// Raised from Dismiss with a null sender and null args, on every close path, including
        /// after Enter and Return.
        /// </summary>
        private event EventHandler Dismisshandler = null;

        /// <summary>
        /// Copied into the header only when Set_View runs, so a title set after Show has no effect
        /// until the next Show.
        /// </summary>
        private string _title = "";

        /// <summary>
        /// Read by the minus key handler at click time, so changing it while the dialog is open
        /// takes effect on the next press.
        /// </summary>
        private bool _IsNeg;

        /// <summary>
        /// Read by the decimal point key handler at click time.
        /// </summary>
        private bool _IsDouble;

        /// <summary>
        /// Holds the value shown when the dialog opens and, after a successful Enter, the
        /// normalized result.
        /// </summary>
        private string _EditNumber;

        /// <summary>
        /// Assigned in Set_View and shared by every key handler and by the Enter handler.
        /// </summary>
        private EditText EditText_Number = null;

        /// <summary>
        /// Rebuilt on each Show, then disposed and set to null in Dismiss.
        /// </summary>
        private View UserView = null;

        /// <summary>
        /// Subscribers are added to the same delegate field that SetEnterEvent assigns. Calling
        /// SetEnterEvent after subscribing therefore drops every earlier subscriber.
        /// </summary>
        public event EventHandler EventEnter_Click
        {
            add
            {
                EnterEvent = (EventHandler)System.Delegate.Combine(EnterEvent, value);
            }
            remove
            {
                EnterEvent = (EventHandler)System.Delegate.Remove(EnterEvent, value);
            }
        }

        /// <summary>
        /// Shares its delegate field with SetCancelEvent, so a later SetCancelEvent replaces these
        /// subscribers.
        /// </summary>
        public event EventHandler EventCancel_Click
        {
            add
            {
                CancelEvent = (EventHandler)System.Delegate.Combine(CancelEvent, value);
            }
            remove
            {
                CancelEvent = (EventHandler)System.Delegate.Remove(CancelEvent, value);
            }
        }

        /// <summary>
        /// Shares its delegate field with SetEventDismiss, so a later SetEventDismiss replaces
        /// these subscribers.
        /// </summary>
        public event EventHandler EventDismiss
        {
            add
            {
                Dismisshandler = (EventHandler)System.Delegate.Combine(Dismisshandler, value);
            }
            remove
            {
                Dismisshandler = (EventHandler)System.Delegate.Remove(Dismisshandler, value);
            }
        }

        /// <summary>
        /// Defaults allow both negatives and decimals and start with an empty value, so Show opens
        /// on a blank field.
        /// </summary>
        public User_Number_Keyboard_Dialog(Context context) : base(context)
        {
            _context = context;

            IsDouble = true;

            IsNeg = true;

            EditNumber = "";


        }

        /// <summary>
        /// Same defaults as the other constructor; the theme is only passed on to the base Dialog.
        /// </summary>
        public User_Number_Keyboard_Dialog(Context context, int theme) : base(context, theme)
        {
            _context = context;

            IsDouble = true;

            IsNeg = true;

            EditNumber = "";
        }

        #region ──Dismiss  關閉
        /// <summary>
        /// 關閉
        /// </summary>
        public override void Dismiss()
        {

            // The view is released first. Any error here is swallowed so that the dismiss handler
            // and base.Dismiss still run.
            try
            {
                if (UserView != null)
                {
                    UserView.Dispose();
                    UserView = null;
                }
            }
            catch
            {

            }

            try
            {
                // Runs before base.Dismiss. A handler must not rely on sender or args, since both
                // are null. Its exceptions are swallowed.
                if (Dismisshandler != null) Dismisshandler(null, null);
            }
            catch
            {

            }

            // Performs the actual close after cleanup and notification.
            base.Dismiss();
        }

        #endregion

        #region ──IsNeg
        /// <summary>
        /// 傳回是否可輸入負數
        /// </summary>
        public bool IsNeg
        {
            get { return _IsNeg; }

            set { _IsNeg = value; }
        }
        #endregion

        #region ──IsDouble
        /// <summary>
        /// 是否可輸入小數點
        /// </summary>
        public bool IsDouble
        {
            get { return _IsDouble; }

            set { _IsDouble = value; }
        }

        #endregion

        #region ──EditNumber
        /// <summary>
        /// 傳回輸入的數值
        /// </summary>
        public string EditNumber
        {
            // Enter sets this to "" when the field is blank, or to the reformatted double. Return
            // leaves it unchanged.
            get { return _EditNumber; }

            set { _EditNumber = value; }
        }
        #endregion

        #region ──Settitle 設置表頭
        /// <summary>
        /// 設置表頭
        /// </summary>
        /// <param name="_Titl">表頭</param>
        public void SetTitle(string _Titl)
        {
            // Only stores the text; the header is set from it in Set_View.
            _title = _Titl;
        }
        #endregion

        #region ──SetEventDismiss 設置關閉事件
        /// <summary>
        /// 設置關閉事件
        /// </summary>
        /// <param name="handler">事件</param>
        public void SetEventDismiss(EventHandler handler = null)
        {
            // Replaces all dismiss subscribers; passing null or nothing clears them.
            this.Dismisshandler = handler;
        }

        #endregion

        #region ──SetEnterEvent 設置Enter事件
        /// <summary>
        /// 設置Enter事件
        /// </summary>
        /// <param name="handler">事件</param>
        public void SetEnterEvent(EventHandler handler = null)
        {
            // Replaces all enter subscribers; passing null clears them.
            this.EnterEvent = handler;
        }
        #endregion

        #region ──SetCancelEvent 設置Cancel事件
        /// <summary>
        /// 設置Cancel事件
        /// </summary>
        /// <param name="handler">事件</param>
        public void SetCancelEvent(EventHandler handler = null)
        {
            // Replaces all cancel subscribers; passing null clears them.
            this.CancelEvent = handler;
        }
        #endregion

        #region ──Show  顯示
        /// <summary>
        /// 顯示
        /// </summary>
        public override void Show()
        {
            // The view and all key handlers are rebuilt each time, and the field is re-seeded from
            // EditNumber. Showing again therefore reflects the current title and value.
            Set_View();



            base.Show();
        }
        #endregion



        #region ──Set_View  設置畫面
        private void Set_View()
        {

            // Inflated without a parent; the size is applied later through SetContentView.
            UserView = LayoutInflater.From(this._context).Inflate(Resource.Layout.Number_Keyboard, null);


            // If any view lookup or wiring throws, the remaining wiring is skipped silently, but
            // the dialog is still sized and shown below.
            try
            {
                Button Btn_Number_Keyboard_Btn_0 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_0);
                Button Btn_Number_Keyboard_Btn_1 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_1);
                Button Btn_Number_Keyboard_Btn_2 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_2);
                Button Btn_Number_Keyboard_Btn_3 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_3);
                Button Btn_Number_Keyboard_Btn_4 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_4);
                Button Btn_Number_Keyboard_Btn_5 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_5);
                Button Btn_Number_Keyboard_Btn_6 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_6);
                Button Btn_Number_Keyboard_Btn_7 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_7);
                Button Btn_Number_Keyboard_Btn_8 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_8);
                Button Btn_Number_Keyboard_Btn_9 = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_9);
                Button Btn_Number_Keyboard_Btn_Float = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Float);
                Button Btn_Number_Keyboard_Btn_Neg = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Neg);
                Button Btn_Number_Keyboard_Btn_Del = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Del);
                Button Btn_Number_Keyboard_Btn_DelALL = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_DelALL);
                Button Btn_Number_Keyboard_Btn_Enter = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Enter);
                Button Btn_Number_Keyboard_Btn_Return = UserView.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Return);

                TextView Text_Number_Keyboard_Text_Head = UserView.FindViewById<TextView>(Resource.Id.Number_Keyboard_Text_Head);
                EditText_Number = UserView.FindViewById<EditText>(Resource.Id.Number_Keyboard_Edit_Text);

                // With a null input type the soft keyboard does not open, so text enters only
                // through the keypad. The cursor position still drives where keys insert.
                EditText_Number.InputType = Android.Text.InputTypes.Null;

                Text_Number_Keyboard_Text_Head.Text = _title;

                Btn_Number_Keyboard_Btn_Enter.Click += Btn_Number_Keyboard_Btn_Enter_Click;

                Btn_Number_Keyboard_Btn_Return.Click += Btn_Number_Keyboard_Btn_Return_Click;

                // The starting value is normalized by parsing and reformatting with the current
                // culture. For example, "007.50" becomes "7.5". Text that does not parse leaves
                // the field blank without a message.
                if (EditNumber != "")
                {
                    try
                    {
                        EditText_Number.Text = (System.Convert.ToDouble(EditNumber)).ToString();

                        // Places the cursor after the last character so new digits append.
                        EditText_Number.SetSelection(EditText_Number.Text.Length);
                    }
                    catch
                    {

                    }
                }




                // Every digit key follows the same steps: insert at SelectionStart, then move the
                // cursor one past the new character. Text is replaced wholesale, so the cursor is
                // set explicitly. For example, "12" with the cursor at 1, then pressing 5, gives
                // "152" with the cursor at 2.
                Btn_Number_Keyboard_Btn_1.Click += delegate {

                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "1");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_2.Click += delegate {
                    try
                    {

                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "2");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_3.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "3");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_4.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "4");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_5.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "5");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_6.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "6");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_7.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "7");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_8.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "8");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_9.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "9");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_0.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "0");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_Neg.Click += delegate {
                    try
                    {
                        // Only the flag is checked. A minus sign can go at any position and any
                        // number of times, and validity is decided only when Enter parses the
                        // text.
                        if (!IsNeg) return;
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, "-");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_Float.Click += delegate {
                    try
                    {
                        // As with minus, repeated dots are allowed here. "1.2.3" can be typed but
                        // fails to parse on Enter.
                        if (!IsDouble) return;
                        int indexStart = EditText_Number.SelectionStart;

                        EditText_Number.Text = EditText_Number.Text.Insert(indexStart, ".");

                        EditText_Number.SetSelection(indexStart + 1);


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_Del.Click += delegate {
                    try
                    {
                        int indexStart = EditText_Number.SelectionStart;

                        // Deletes the character before the cursor, like backspace, and does
                        // nothing at position 0. For example, "152" with the cursor at 2 becomes
                        // "12" with the cursor at 1.
                        if (indexStart > 0)
                        {
                            EditText_Number.Text = EditText_Number.Text.Remove(indexStart - 1, 1);

                            EditText_Number.SetSelection(indexStart - 1);
                        }


                    }
                    catch
                    {

                    }

                };

                Btn_Number_Keyboard_Btn_DelALL.Click += delegate {
                    try
                    {

                        // Clears everything; pressing Enter on a blank field then yields an
                        // EditNumber of "".
                        EditText_Number.Text = "";


                    }
                    catch
                    {

                    }

                };



            }
            catch
            {

            }

            // The base width is 470. It is scaled only when the coefficient exceeds 1.0, so a
            // coefficient of 1.5 gives 705, and a coefficient of 0.8 keeps 470.
            int _Dialog_Width = 470;

            if (Global_Variables.CommonVariable.Android_ScreenWidth_Coefficient > 1.0f)
            {
                _Dialog_Width = (int)(470 * Global_Variables.CommonVariable.Android_ScreenWidth_Coefficient);

            }


            // The width is fixed and the height wraps the keypad content.
            var Dialog_params = new ViewGroup.LayoutParams(_Dialog_Width, ViewGroup.LayoutParams.WrapContent);

            // Runs even if the wiring above failed, as long as inflation succeeded.
            this.SetContentView(UserView, Dialog_params);


        }

        private void Btn_Number_Keyboard_Btn_Enter_Click(object sender, EventArgs e)
        {
            try
            {
                // Cleared first, so a blank field produces "" and a parse failure also leaves ""
                // behind.
                EditNumber = "";

                if (EditText_Number.Text != "")
                {
                    EditNumber = (System.Convert.ToDouble(EditText_Number.Text)).ToString();
                }



                // The handler runs while the view still exists and can read EditNumber. An
                // exception from the handler also lands in the catch below.
                if (EnterEvent != null) EnterEvent(sender, e);

                // Closing also raises the dismiss handler after the enter handler.
                Dismiss();

            }
            catch
            {
                // The dialog stays open and no enter handler is raised, so the user can correct
                // the text.
                Toast.MakeText(_context, "輸入資料,有非數字,請重新輸入!!", ToastLength.Short).Show();
                return;
            }

        }

        private void Btn_Number_Keyboard_Btn_Return_Click(object sender, EventArgs e)
        {
            // The typed text is discarded and EditNumber keeps the value it had when the dialog
            // opened. Dismiss then also raises the dismiss handler.
            if (CancelEvent != null) CancelEvent(sender, e);
            Dismiss();
        }

        #endregion




    }

    #endregion
}
