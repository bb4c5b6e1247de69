/*
 * Shows a dialog with an on-screen numeric keypad and a simple two-operand calculator, and hands
 * the entered number back to the caller. Show builds a fresh layout through InitView, wires every
 * button, and only then displays the dialog. Digit, sign and operator buttons edit the text box,
 * while the equals button folds any pending "a op b" into a single number. Enter parses the text
 * into EditNumber, raises the enter event and closes the dialog; cancel raises its own event and
 * closes. Dismiss releases the view and raises the dismiss event. Hardware number keys are routed
 * to the same buttons through OnKeyDown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

using Android.Content;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.App;
using Android.Runtime;

namespace FentaRix
{
    /// <summary>
    /// Callers configure title, events and EditNumber before calling Show, because InitView reads
    /// Title and EditNumber only while building the layout.
    /// </summary>
    public class User_Calculator_Keyboard_Dialog : Dialog
    {
        /// <summary>
        /// Used to inflate the layout and to show the error toast.
        /// </summary>
        Context context;      
        /// <summary>
        /// The inflated keypad layout; replaced on every Show and disposed and cleared in Dismiss.
        /// </summary>
        View view;
        /// <summary>
        /// Display box that holds both the number being typed and any pending expression such as
        /// "12+3".
        /// </summary>
        EditText Edit_Text;
        /// <summary>
        /// Defaults to an application string resource; SetTitle replaces it, and InitView copies it
        /// into the header text.
        /// </summary>
        string Title = global::Android.App.Application.Context.GetString(global::FentaRix.Resource.String.InputData);

        /// <summary>
        /// Each of these is invoked directly only when it is not null; the setter methods below
        /// replace any earlier handler instead of adding to it.
        /// </summary>
        public event EventHandler EventEnter_Click = null;
        public event EventHandler EventCancel_Click = null;
        public event EventHandler EventDismiss = null;


        //實作按鈕
        public Button Btn_0;
        /// <summary>
        /// The button fields are null until InitView looks them up in the newly inflated layout,
        /// which is why OnKeyDown checks each one before use.
        /// </summary>
        public Button Btn_1;
        public Button Btn_2;
        public Button Btn_3;
        public Button Btn_4;
        public Button Btn_5;
        public Button Btn_6;
        public Button Btn_7;
        public Button Btn_8;
        public Button Btn_9;
        public Button Btn_Float;
        public Button Btn_Neg;
        public Button Btn_Del;
        public Button Btn_DelALL;
        public Button Btn_Enter;
        public Button Btn_Return;
        public Button Btn_Add;
        public Button Btn_Ride;
        public Button Btn_Division;
        public Button Btn_Equal;


        //參數
        bool isneg = false;
        /// <summary>
        /// IsNeg and IsDouble are exposed through properties and set to true by both constructors.
        /// </summary>
        bool isdouble = false;
        /// <summary>
        /// Holds the value passed in before Show and the value read back after Enter; an empty
        /// string means no value.
        /// </summary>
        string editnumber;


        /// <summary>
        /// Both constructors leave the dialog in the same start state, so either can be used.
        /// </summary>
        public User_Calculator_Keyboard_Dialog(Context context) : base(context)
        {
            this.context = context;          
            IsDouble = true;
            IsNeg = true;
            EditNumber = "";
        }

        /// <summary>
        /// Same start state as the single-argument constructor, with a theme passed to the base
        /// dialog.
        /// </summary>
        public User_Calculator_Keyboard_Dialog(Context context, int theme) : base(context, theme)
        {
            this.context = context;          
            IsDouble = true;
            IsNeg = true;
            EditNumber = "";
        }

        /// <summary>
        /// Turns hardware key presses into clicks on the matching keypad buttons, so typing on a
        /// physical keyboard follows the same path as tapping.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            try {
                // The switch reads the key code from the event object, not from the keyCode
                // argument.
                switch (e.KeyCode) {
                    case Keycode.Num0:
                        if (Btn_0 != null)
                            Btn_0.CallOnClick();
                        // After a handled key the method returns false without calling the base
                        // handler; the same pattern holds for every mapped key below.
                        return false;
                    case Keycode.Num1:
                        if (Btn_1 != null)
                            Btn_1.CallOnClick();
                        return false;
                    case Keycode.Num2:
                        if (Btn_2 != null)
                            Btn_2.CallOnClick();
                        return false;
                    case Keycode.Num3:
                        if (Btn_3 != null)
                            Btn_3.CallOnClick();
                        return false;
                    case Keycode.Num4:
                        if (Btn_4 != null)
                            Btn_4.CallOnClick();
                        return false;
                    case Keycode.Num5:
                        if (Btn_5 != null)
                            Btn_5.CallOnClick();
                        return false;
                    case Keycode.Num6:
                        if (Btn_6 != null)
                            Btn_6.CallOnClick();
                        return false;
                    case Keycode.Num7:
                        if (Btn_7 != null)
                            Btn_7.CallOnClick();
                        return false;
                    case Keycode.Num8:
                        if (Btn_8 != null)
                            Btn_8.CallOnClick();
                        return false;
                    case Keycode.Num9:
                        if (Btn_9 != null)
                            Btn_9.CallOnClick();
                        return false;
                    case Keycode.Del:
                        if (Btn_Del != null)
                            Btn_Del.CallOnClick();
                        return false;
                    case Keycode.Period:
                        if (Btn_Float != null)
                            Btn_Float.CallOnClick();
                        return false;
                    // Only the numpad minus key is mapped; the handler it triggers calls equals
                    // first and then appends a minus.
                    case Keycode.NumpadSubtract:
                        if (Btn_Neg != null)
                            Btn_Neg.CallOnClick();
                        return false;
                    // Keys with no keypad button fall through to the default dialog handling.
                    default:
                        return base.OnKeyDown(keyCode, e);
                }
            }
            catch {
                // Any exception while routing a key also falls back to the base handler.
                return base.OnKeyDown(keyCode, e);
            }
        }

        /// <summary>
        /// Runs on Enter, on cancel, and when the dialog is closed some other way; each step is
        /// wrapped so a failure cannot stop the dialog from closing.
        /// </summary>
        public override void Dismiss() {
            try {
                if (view != null) {
                    view.Dispose();
                    view = null;
                }                
            }
            catch {
            }

            try {
                // The dismiss handler gets null for both sender and arguments, so it must read
                // results from EditNumber and not from its arguments.
                if (EventDismiss != null)
                    EventDismiss(null, null);               
            }
            catch {
            }
            // Called last, after the view is disposed and the handler has run.
            base.Dismiss();      
        }

        /// <summary>
        /// 是否有負數
        /// </summary>
        public bool IsNeg {
            get { return isneg; }
            set { isneg = value; }
        }
     
        /// <summary>
        /// 輸入浮點數
        /// </summary>
        public bool IsDouble {       
            get { return isdouble; }
            set { isdouble = value; }
        }

        /// <summary>
        /// 輸入之數字
        /// </summary>
        public string EditNumber {
            get { return editnumber; }
            set { editnumber = value; }
        }

        /// <summary>
        /// 設定對話框標題
        /// </summary>
        /// <param name="_Titl"></param>
        public void SetTitle(string _Titl) {
            // Takes effect only on the next Show, because the header text is set inside InitView.
            Title = _Titl;
        }
                      
        /// <summary>
        /// 關閉時的事件
        /// </summary>
        /// <param name="handler"></param>
        public void SetEventDismiss(EventHandler handler = null) {
            // Passing nothing clears the handler, since the parameter defaults to null.
            EventDismiss = handler;
        }

        /// <summary>
        /// 輸入完成後按下確認事件
        /// </summary>
        /// <param name="handler"></param>
        public void SetEnterEvent(EventHandler handler = null) {
            // The handler runs after EditNumber is updated and before the dialog closes, so it can
            // read the parsed value.
            EventEnter_Click = handler;
        }

        /// <summary>
        ///輸入完成後按下取消事件
        /// </summary>
        /// <param name="handler"></param>
        public void SetCancelEvent(EventHandler handler = null) {
            // The handler runs before the dialog closes; EditNumber is left as it was.
            EventCancel_Click = handler;
        }


        /// <summary>
        /// InitView must run before base.Show so that the content view exists when the dialog
        /// appears; every Show inflates a new layout.
        /// </summary>
        public override void Show() {
            InitView();
            base.Show();
        }


        //按確認
        void Btn_Enter_Click(object b, EventArgs c) {
            try {
                // Cleared first so that an empty box reports no value rather than the value from a
                // previous session.
                EditNumber = "";
                // Parsing uses invariant culture, so "1.5" reads as one and a half, but the result
                // is written back with the current culture's ToString. A pending expression such
                // as "12+" does not parse and goes to the catch.
                if (Edit_Text.Text != "")
                    EditNumber = Convert.ToDouble(Edit_Text.Text, CultureInfo.InvariantCulture).ToString();

                // The enter handler runs before Dismiss, so a caller that sets both events sees
                // the enter event first and the dismiss event second.
                if (EventEnter_Click != null)
                    EventEnter_Click(b, c);

                // Reached only after a successful parse or an empty box; on failure the dialog
                // stays open.
                Dismiss();
            }
            catch {
                // On a parse failure EditNumber stays empty, the enter event is not raised, and
                // the user gets a short toast from a string resource.
                Toast.MakeText(context, context.GetString(global::FentaRix.Resource.String.NumberKeyboardTitle), ToastLength.Short).Show();              
            }
        }

        //按取消
        void Btn_Return_Click(object b, EventArgs c) {

            // Cancel does not touch EditNumber, so it keeps any value it held before Show.
            if (EventCancel_Click != null)
                EventCancel_Click(b, c);

            // Dismiss then disposes the view and raises the dismiss event.
            Dismiss();
        }




        //初始化
        void InitView() {
            // Inflated with no parent; the size is applied at the end of this method through
            // SetContentView.
            view = LayoutInflater.From(context).Inflate(Resource.Layout.Calculator_layout, null);

            try {
                // All lookups sit in one try block, so if any lookup or wiring fails the rest is
                // skipped, but the view is still set as content below.
                Btn_0 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_0);
                Btn_1 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_1);
                Btn_2 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_2);
                Btn_3 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_3);
                Btn_4 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_4);
                Btn_5 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_5);
                Btn_6 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_6);
                Btn_7 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_7);
                Btn_8 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_8);
                Btn_9 = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_9);
                Btn_Float = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Float);
                Btn_Neg = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Neg);
                Btn_Add = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Add);
                Btn_Ride = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Ride);
                Btn_Division = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Division);
                Btn_Equal = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Equal);
                Btn_Del = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Del);
                Btn_DelALL = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_DelALL);
                Btn_Enter = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Enter);
                Btn_Return = view.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Return);
                TextView Text_Head = view.FindViewById<TextView>(Resource.Id.Number_Keyboard_Text_Head);
                Edit_Text = view.FindViewById<EditText>(Resource.Id.Number_Keyboard_Edit_Text);

                // With no input type and no focus, the box is edited only by the keypad buttons
                // below.
                Edit_Text.InputType = Android.Text.InputTypes.Null;//弹出框不让输入
                Edit_Text.Focusable = false;
                Text_Head.Text = Title;

                // These handlers are attached to buttons from the newly inflated layout, so
                // repeated Show calls do not stack handlers on the same buttons.
                Btn_Enter.Click += Btn_Enter_Click;
                Btn_Return.Click += Btn_Return_Click;

                // A preset value is parsed with the current culture and shown in invariant form,
                // matching how Enter stores it. If it does not parse, the box stays empty.
                if (EditNumber != "") {//設定輸入值
                    try {
                        Edit_Text.Text = Convert.ToDouble(EditNumber).ToString(CultureInfo.InvariantCulture);
                        // Focus is moved to the Enter button so that the preset value can be
                        // accepted straight away.
                        Edit_Text.SetSelection(Edit_Text.Text.Length);//将光标置于文字尾  
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                }
            

                #region 實作按鈕事件
                // Every digit handler follows one pattern: force the caret to the end, insert the
                // digit there, and move the caret past it, so input is always appended. For
                // example, "12" plus 3 gives "123" with the caret at 3.
                Btn_1.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);//将光标置于文字尾  
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "1");
                        Edit_Text.SetSelection(start + 1);
                        // Each handler ends by giving focus to the Enter button, which keeps focus
                        // away from the non-focusable text box.
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }                    
                    catch {
                    }
                };
                Btn_2.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);//将光标置于文字尾  
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "2");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_3.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "3");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_4.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "4");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_5.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "5");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_6.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "6");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_7.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "7");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_8.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "8");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_9.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "9");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                Btn_0.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "0");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                // Reduces the text to one number by handling at most one operator per pass, in the
                // order +, -, *, /. An operator with nothing after it is dropped, so "12+" becomes
                // "12". Results use decimal arithmetic in invariant culture, so "2.5*4" gives
                // "10.0" and "1/3" gives 0.3333333333333333333333333333.
                Btn_Equal.Click += (sender, e) => {
                    try {
                        if (Edit_Text.Text.Contains("+")) {
                            try {
                                string[] nums = Edit_Text.Text.Split('+');
                                // Only the first two parts of the split are read; the operator
                                // buttons call equals before adding a new operator, which normally
                                // keeps a single operator in the text.
                                if (nums[1] == "")
                                    Edit_Text.Text = nums[0];
                                else
                                    Edit_Text.Text =(Convert.ToDecimal(nums[0], CultureInfo.InvariantCulture) + Convert.ToDecimal(nums[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                            }
                            catch {
                            }
                        }

                        // A leading minus sign is a sign, not the operator, so "-4" stays
                        // unchanged. For "-5+3" the + branch runs first and produces "-2", which
                        // then lands in this same case.
                        if (Edit_Text.Text.LastIndexOf('-') > 0) {
                            // The split uses the last minus, so "-5-3" splits at index 2 into "-5"
                            // and "3" and gives "-8", while "7-2" splits at index 1 and gives "5".
                            try {
                                int idx = Edit_Text.Text.LastIndexOf('-');
                                string[] nums = { Edit_Text.Text.Substring(0, idx), Edit_Text.Text.Substring(idx + 1) };
                                if (nums[1] == "")
                                    Edit_Text.Text = nums[0];
                                else
                                    Edit_Text.Text = (Convert.ToDecimal(nums[0], CultureInfo.InvariantCulture) - Convert.ToDecimal(nums[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                            }
                            catch {
                            }
                        }

                        // Because the earlier branches have already run, text that had a plus or
                        // an inner minus is already a single number when it gets here.
                        if (Edit_Text.Text.Contains("*")) {
                            try {
                                string[] nums = Edit_Text.Text.Split('*');
                                if (nums[1] == "")
                                    Edit_Text.Text = nums[0];
                                else
                                    Edit_Text.Text = (Convert.ToDecimal(nums[0], CultureInfo.InvariantCulture) * Convert.ToDecimal(nums[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                            }
                            catch {
                            }
                        }

                        // A zero divisor keeps the dividend, so "8/0" becomes "8". A divisor that
                        // does not parse throws, the catch swallows it, and the text stays as it
                        // was.
                        if (Edit_Text.Text.Contains("/")) {
                            try {
                                string[] nums = Edit_Text.Text.Split('/');
                                if (nums[1] == "")
                                    Edit_Text.Text = nums[0];

                                else if (Convert.ToDecimal(nums[1], CultureInfo.InvariantCulture) == 0)
                                    Edit_Text.Text = nums[0];
                                else
                                    Edit_Text.Text = (Convert.ToDecimal(nums[0], CultureInfo.InvariantCulture) / Convert.ToDecimal(nums[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                            }
                            catch {
                            }
                        }

                        // Runs even when a branch fails, so focus returns to Enter after every
                        // press of equals.
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }



                };
                // Folds any pending expression first and then appends a minus. On an empty box
                // this starts a negative number ("-"); after "5" it gives "5-", which equals then
                // treats as subtraction.
                Btn_Neg.Click += (sender, e) => {
                    try {
                        // CallOnClick runs the equals handler synchronously, so the text is
                        // already reduced when the operator is appended below.
                        Btn_Equal.CallOnClick();
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "-");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                // Same fold-then-append pattern as the minus button: "3+4" then + becomes "7+".
                Btn_Add.Click += (sender, e) => {
                    try {
                        Btn_Equal.CallOnClick();
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "+");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                // Division and multiplication below append their symbol after the same fold, so
                // the next equals applies the new operator to the folded result.
                Btn_Division.Click += (sender, e) => {
                    try {
                        Btn_Equal.CallOnClick();
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "/");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };

                Btn_Ride.Click += (sender, e) => {
                    try {
                        Btn_Equal.CallOnClick();
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, "*");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                // The point is appended as typed; a second point in one number makes the number
                // fail to parse when equals or Enter is pressed.
                Btn_Float.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        Edit_Text.Text = Edit_Text.Text.Insert(start, ".");
                        Edit_Text.SetSelection(start + 1);
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                // Acts as backspace on the last character. On an empty box start is 0, nothing is
                // removed, and only the focus change runs.
                Btn_Del.Click += (sender, e) => {
                    try {
                        Edit_Text.SetSelection(Edit_Text.Text.Length);
                        int start = Edit_Text.SelectionStart;
                        if (start > 0) {
                            Edit_Text.Text = Edit_Text.Text.Remove(start - 1, 1);
                            Edit_Text.SetSelection(start - 1);
                        }
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }
                };
                // Clears the whole text, including any pending expression; EditNumber is not
                // changed until Enter is pressed.
                Btn_DelALL.Click += (sender, e) => {
                    try {
                        Edit_Text.Text = "";
                        Btn_Enter.Focusable = true;
                        Btn_Enter.FocusableInTouchMode = true;
                        Btn_Enter.RequestFocus();
                    }
                    catch {
                    }                               
                };
                #endregion
            }
            catch {
            }

            // The dialog width is 470 pixels and is only ever scaled up: a coefficient of 1.5
            // gives 705, while any coefficient of 1 or less keeps 470.
            int Calculator_Width = 470;
            if (Global_Variables.CommonVariable.Android_ScreenWidth_Coefficient > 1)
                Calculator_Width = (int)(470 * Global_Variables.CommonVariable.Android_ScreenWidth_Coefficient);           
            // Height wraps the content, so only the width is fixed.
            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams(Calculator_Width, ViewGroup.LayoutParams.WrapContent);            
            // Runs even if the button wiring above failed, so the dialog always receives the
            // inflated view as its content.
            SetContentView(view, layoutParams);
        }
    }
}
