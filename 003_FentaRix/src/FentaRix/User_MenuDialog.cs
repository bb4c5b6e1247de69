/*
 * A menu dialog set up through setters that only store values. The view tree is built by
 * BuildLayout on every Show, so changes made after showing take effect on the next Show.
 * BuildLayout inflates User_DiaLog, keeps a single close button, and stacks the added buttons in
 * the value layout with gray separator lines between them. Dismiss raises EventCloseCtrl before
 * closing, whether the close button or a caller started it. Most steps swallow exceptions, so a
 * failure leaves part of the layout unset instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android;
using Android.Graphics;

namespace FentaRix
{
   public class User_MenuDialog : Dialog
    {
        private View View_Body;
        private Context _Context;

        public event EventHandler EventCloseCtrl; //程式關閉事件

        public bool IsColse = true; //是否可以被關閉 預設是是

        private List<Button> Buttons = new List<Button>(); //按鈕們
        /// <summary>
        /// -1 means no title image. BuildLayout sets the image only when the id is greater than 0.
        /// </summary>
        private int TitleImgResid = -1; //要顯示的Img
        private string Title = ""; //標題
        private string Msg = "";//訊息
        private Color TitleColor = Color.Blue; //標題顏色
        private Color MsgColor = Color.Black; //訊息顏色
        private Color ButtonTextColor = Color.Blue;
        private int TitleSize = 20; //標題字體大小
        private int MsgSize = 18; //訊息字體大小
        private int BtnSize = 20; //按鈕文字大小

        public User_MenuDialog(Context context) : base(context)
        {
            _Context = context;
        }

        public User_MenuDialog(Context context, int theme) : base(context, theme)
        {
            _Context = context;
        }

        /// <summary>
        /// The close event is raised with null sender and null args. Any exception from a handler
        /// is swallowed so base.Dismiss still runs.
        /// </summary>
        public override void Dismiss()
        {
            try
            { 
            if (EventCloseCtrl != null)
            {
                    EventCloseCtrl(null, null);
            }
            }
            catch { }
            base.Dismiss();
        }

        /// <summary>
        /// The button is only created here; its parent, size, colors and margins are set in
        /// BuildLayout. The handler runs on click, but nothing here dismisses the dialog. Each call
        /// adds another button, with no duplicate check.
        /// </summary>
        public void AddButton(string ButtonTxt, EventHandler handler = null)
        {
            Button BTN = new Button(_Context);
            BTN.Text = ButtonTxt;
            if (handler != null)
            {
                BTN.Click += handler;
            }
            Buttons.Add(BTN);
        }

        public void SetTitle(string StrTitle)
        {
            Title = StrTitle;
        }

        /// <summary>
        /// Despite its name, this overload stores a drawable resource id for the title image, not a
        /// color.
        /// </summary>
        public void SetTitleColor(int Resid)
        {
            TitleImgResid = Resid;
        }

        public void SetTitleColor(Color NewColor)
        {
            TitleColor = NewColor;
        }

        public void SetTitleSize(int NewSize)
        {
            TitleSize = NewSize;
        }

        public void SetMessage(string Str)
        {
            Msg = Str;
        }

        public void SetMessageColor(Color NewColor)
        {
            MsgColor = NewColor;
        }

        public void SetMessageSize(int NewSize)
        {
            MsgSize = NewSize;
        }

        public void SetButtonTextColor(Color NewColor)
        {
            ButtonTextColor = NewColor;
        }

        public void SetButtonTextSize(int NewSize)
        {
            BtnSize = NewSize;
        }

        /// <summary>
        /// Assigning replaces every existing subscriber, and passing null removes them all.
        /// </summary>
        public void SetEventClose(EventHandler handler = null)
        {
            EventCloseCtrl = handler;
        }

        /// <summary>
        /// Each button is disposed and its slot nulled, then the list itself is set to null. After
        /// that, AddButton throws and the loop in BuildLayout fails inside its catch.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                for (int i = 0; i < Buttons.Count; i++)
                {
                    if (Buttons[i] != null)
                    {
                        Buttons[i].Dispose();
                        Buttons[i] = null;
                    }
                }
                Buttons = null;
            }
            catch { }
            try
            {
                if (View_Body != null)
                {
                    View_Body.Dispose();
                    View_Body = null;
                }
            }
            catch { }
            base.Dispose(disposing);
        }

        private void BuildLayout()
        {
            // Inflating with a null root ignores the root's layout attributes, which is why
            // explicit params are passed to SetContentView below.
            View_Body = LayoutInflater.From(_Context).Inflate(Resource.Layout.User_DiaLog, null);

            try
            {
                var Panel_Main = View_Body.FindViewById<LinearLayout>(Resource.Id.CSS_Dialog_Layout_Main);
                var Btn1 = View_Body.FindViewById<Button>(Resource.Id.CSS_Dialog_Button1);
                var Btn2 = View_Body.FindViewById<Button>(Resource.Id.CSS_Dialog_Button2);
                var Btn3 = View_Body.FindViewById<Button>(Resource.Id.CSS_Dialog_Button3);
                var Btn4 = View_Body.FindViewById<Button>(Resource.Id.CSS_Dialog_Button4);
                var ImageView = View_Body.FindViewById<ImageView>(Resource.Id.CSS_Dialog_ImageView);
                var TextTitle = View_Body.FindViewById<TextView>(Resource.Id.CSS_Dialog_Text_Title);
                var EditTextValue = View_Body.FindViewById<EditText>(Resource.Id.CSS_Dialog_EditText_Value);
                var LayoutValue = View_Body.FindViewById<LinearLayout>(Resource.Id.CSS_Dialog_Layout_Value);
                var LayoutBtn = View_Body.FindViewById<RelativeLayout>(Resource.Id.CSS_Dialog_RelativeLayout_Button);


                // Only Btn1 stays visible, as the close button that runs Dismiss.
                Btn2.Visibility = ViewStates.Gone; //讓這三個鍵隱藏
                Btn3.Visibility = ViewStates.Gone;
                Btn4.Visibility = ViewStates.Gone;
                EditTextValue.Visibility = ViewStates.Gone;
                Btn1.Visibility = ViewStates.Visible;
                Btn1.SetTextColor(ButtonTextColor);
                Btn1.TextSize = BtnSize;
                Btn1.Text = RM.GetString("sys_Button_Close");
                // Btn1 comes from a freshly inflated body on every Show, so this subscription does
                // not pile up.
                Btn1.Click += Btn1_Click;
                Btn1.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button_XML);
                Btn1.LayoutParameters.Width=ViewGroup.LayoutParams.MatchParent;
                if (TitleImgResid > 0)
                {
                    ImageView.SetImageResource(TitleImgResid);
                }
                TextTitle.Text = Title;
                TextTitle.SetTextColor(TitleColor);
                TextTitle.TextSize = TitleSize;
                LayoutValue.RemoveAllViews();
                for (int i = 0; i < Buttons.Count; i++)
                {
                    // A separator goes before every button except the first, so 3 buttons get 2
                    // lines.
                    if (i > 0)
                    {
                        //加分隔線
                        LinearLayout Line = new LinearLayout(_Context);
                        // The line is added before its params are touched because AddView gives it
                        // default LinearLayout params. Those params are margin params, so the cast
                        // below holds.
                        LayoutValue.AddView(Line);
                        Line.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        Line.LayoutParameters.Height = 2;
                        

                        Line.SetBackgroundColor(new Android.Graphics.Color(220, 220, 220));
                        ((ViewGroup.MarginLayoutParams)Line.LayoutParameters).SetMargins(5, 5, 5, 5);
                    }
                    // The same Button objects survive across Show calls and may still sit in the
                    // previous body. A view can have only one parent, so it is detached first.
                    ViewGroup OldParent = Buttons[i].Parent as ViewGroup;
                    if (OldParent != null)
                    {
                        OldParent.RemoveView(Buttons[i]);
                    }
                    LayoutValue.AddView(Buttons[i]);
                    Buttons[i].LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Buttons[i].LayoutParameters.Height = global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);
                    // Added buttons take the message color and size. ButtonTextColor and BtnSize
                    // apply only to the close button.
                    Buttons[i].SetTextColor(MsgColor);
                    Buttons[i].TextSize = MsgSize;
                    Buttons[i].SetBackgroundResource(Resource.Drawable.Btn_ClickColor_Blue);
                    ((ViewGroup.MarginLayoutParams)Buttons[i].LayoutParameters).SetMargins(5, 5, 5, 5);
                }
            }
            catch { }
            try
            {               
                // The body width comes from GetAndroid_Width(400) and the height wraps its
                // content.
                ViewGroup.LayoutParams BodyParams = new ViewGroup.LayoutParams(global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(400), ViewGroup.LayoutParams.WrapContent);
                base.SetContentView(View_Body, BodyParams);
            }
            catch { }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The layout is rebuilt before every display. If building or showing throws, the dialog
        /// silently stays hidden.
        /// </summary>
        public override void Show()
        {
            try
            {
                BuildLayout();
                base.Show();
            }
            catch { }
        }

        /// <summary>
        /// Closing goes through Dismiss so EventCloseCtrl is raised.
        /// </summary>
        private void Btn1_Click(object sender, EventArgs e)
        {
            try
            {
                Dismiss();
            }
            catch { }
        }
    }

}
