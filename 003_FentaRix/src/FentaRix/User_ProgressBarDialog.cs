/*
 * Shows a non-cancellable dialog with a message and an optional full-width button, building its
 * layout anew each time Show is called. Text, handler and button visibility are stored in fields
 * first and only copied into the inflated views inside CreateView, so they should be set before
 * Show. Pressing the button runs the caller's handler and then closes the dialog. Closing clears a
 * shared dialog-state flag in Global_Variables.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public partial class User_ProgressBarDialog : Dialog
    {
        private Context _context;
        private TextView _messageView;
        private Button _button;
        private View _contentView;
        private string _buttonText = le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(5276);
        /// <summary>
        /// Kept so a message set before Show can be copied into the view once CreateView builds it.
        /// </summary>
        private string _message = "";

        public User_ProgressBarDialog(Context context) : base(context)
        {
            _context = context;
            IsShowBtn = true;
            // The back key and outside touches cannot close it, so it closes only through the
            // button or an explicit Dismiss call.
            SetCancelable(false);
        }

        public User_ProgressBarDialog(Context context, int theme) : base(context, theme)
        {
            _context = context;
            IsShowBtn = true;
            SetCancelable(false);
        }

        public User_ProgressBarDialog(Context context, int theme, String _BtnText, string _Message)
            : base(context, theme)
        {
            IsShowBtn = true;
            _context = context;
            _buttonText = _BtnText;
            _message = _Message;

            SetCancelable(false);
        }

        public override void Dismiss()
        {
            // Every close path clears this shared flag, including the button, since OnButtonClick
            // ends by calling Dismiss.
            Global_Variables.CommonVariable.System_IsDialogState = false;
            base.Dismiss();
        }

        // 기본값이랑 동일합니다.
        // true : 버튼보이기
        // false : 숨기기
        public bool IsShowBtn { get; set; }

        // 버튼 눌렀을때
        public event EventHandler EventButton_Click;

        public void SetMessage(string Str)
        {
            _message = Str;

            // Before Show the view does not exist yet, so only the field changes and CreateView
            // applies it later.
            if (_messageView != null)
            {
                _messageView.Text = Str;
            }
        }

        public void SetButton(string Btn_Text, EventHandler handler = null)
        {
            _buttonText = Btn_Text;
            // Assignment replaces any handlers already subscribed instead of adding one; passing
            // null leaves the button only closing the dialog. The new text appears only at the
            // next Show.
            EventButton_Click = handler;
        }

        public override void Show()
        {
            // Inflating on every Show means changes made through SetMessage, SetButton or
            // IsShowBtn before this call are picked up.
            CreateView();
            base.Show();
        }

        // 버튼 눌렀을때!
        private void OnButtonClick(object b, EventArgs c)
        {
            // The handler runs before the dialog is dismissed.
            if (EventButton_Click != null) EventButton_Click(b, c);
            this.Dismiss();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Each release sits in its own try so a failure in one step still lets the later
                // views be released and base.Dispose run.
                if (EventButton_Click != null)
                {
                    EventButton_Click = null;
                }
            }
            catch { }

            try
            {
                if (_messageView != null)
                {
                    _messageView.Dispose();
                    _messageView = null;
                }
            }
            catch { }

            try
            {
                if (_button != null)
                {
                    _button.Dispose();
                    _button = null;
                }
            }
            catch { }

            try
            {
                if (_contentView != null)
                {
                    _contentView.Dispose();
                    _contentView = null;
                }
            }
            catch { }

            base.Dispose(disposing);
        }


        #region Xml 함수

        // 뷰생성
        private void CreateView()
        {
            _contentView = LayoutInflater.From(_context).Inflate(Resource.Layout.CSS_ProgressBar, null);

            // A failed lookup is swallowed here, and the content view is still set below.
            try
            {
                Button button = _contentView.FindViewById<Button>(Resource.Id.CSS_ProgressBar_Button);
                _messageView = _contentView.FindViewById<TextView>(Resource.Id.CSS_ProgressBar_EditText_Value);

                // 버튼 텍스트바로 수정
                button.Text = _buttonText;

                // 버튼이벤트 설정
                button.Click += OnButtonClick;

                // 버튼 크기 ( 버튼 전체 가로 설정 )
                button.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                // 텍스트 출력
                _messageView.Text = _message;

                // 버튼 숨기기
                if (IsShowBtn == false)
                {
                    button.Visibility = ViewStates.Gone;
                }
            }
            catch
            { }


            // Width is the screen width minus 200 pixels, so a width of 1080 gives 880. Height
            // wraps the content.
            ViewGroup.LayoutParams params2 = new ViewGroup.LayoutParams(Convert.ToInt32(Global_Variables.CommonVariable.Android_ScreenWidth) - 200, ViewGroup.LayoutParams.WrapContent);
            SetContentView(_contentView, params2);
        }


        #endregion
    }
}
