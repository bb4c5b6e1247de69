/*
 * Builds and shows a configurable modal dialog: callers set a title, a message, up to four buttons
 * with handlers and one content mode, then call Show, which runs InitView to inflate the layout
 * and build every view from the stored fields. The content mode (status) picks an input box, a
 * read-only message, a caller-supplied view, a single-choice list with an optional filter box, or
 * a checkbox list. Buttons are shown for the events that have handlers, or a lone OK button when
 * none do, and their count decides the button row layout. Results go back through the button, list
 * and close events and through public fields such as ListItemSelectIndex, ListItemChecked and
 * InputEdit. Dismiss raises the close event only for closes that were not made by a button.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;

namespace FentaRix
{
    /// <summary>
    /// 自定义的弹出框
    /// </summary>
    public partial class User_Dialog : Android.App.Dialog
    {
        #region 全局变量

        /// <summary>
        /// VIEW 控件
        /// </summary>
        private View dialogView = null;

        /// <summary>
        /// 上下文
        /// </summary>
        private Context dialogContext;

        /// <summary>
        /// 主题
        /// </summary>
        private int dialogTheme;

        /// <summary>
        /// 点击按钮后是不是需要关掉，true：需要 , false：不需要 
        /// 默认：true
        /// </summary>
        public bool IsColse = true;

        /// <summary>
        /// 是不是按钮关闭的窗口
        /// </summary>
        public bool IsButton_Click;

        /// <summary>
        /// List 控件
        /// </summary>
        public ListView ListCtrl;

        /// <summary>
        /// 输入框
        /// </summary>
        public EditText InputEdit;

        /// <summary>
        /// List 下拉框选择的INDEX
        /// </summary>
        public int ListItemSelectIndex = -1;
        /// <summary>
        /// list的值
        /// </summary>
        public string[] ListItems;
        /// <summary>
        /// list的勾选状态
        /// </summary>
        public bool[] ListItemChecked;
        /// <summary>
        /// 自定义按钮1
        /// </summary>
        string button1Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_DefaultButton1_XPath);
        /// <summary>
        /// 自定义按钮2
        /// </summary>
        string button2Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_DefaultButton2_XPath);
        /// <summary>
        /// 自定义按钮3
        /// </summary>
        string button3Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_DefaultButton3_XPath);
        /// <summary>
        /// 按钮4的文字
        /// </summary>
        string button4Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_DefaultButton4_XPath);
        /// <summary>
        /// Title标题
        /// </summary>
        string titleText = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_DefaultTitle_XPath);
        /// <summary>
        /// EditText 值
        /// </summary>
        string messageText = "";
        /// <summary>
        /// 弹出框状态
        /// 1：输入框 2：消息 3：自定义VIEW 4：ComBoxItem 5：多选列表
        /// </summary>
        int status = 2;
        /// <summary>
        /// 输入框是否单行
        /// </summary>
        bool _IS_TitleSingle = true;
        /// <summary>
        /// 标题字体的颜色
        /// </summary>
        Color titleColor = Color.Blue;
        /// <summary>
        /// 字体的颜色
        /// </summary>
        Color messageColor = Color.Black;
        /// <summary>
        /// 按钮字体的颜色
        /// </summary>
        Color buttonTextColor = Color.Blue;
        /// <summary>
        /// 标题字体的大
        /// </summary>
        int titleSize = 25;
        /// <summary>
        /// 字体的大小
        /// </summary>
        int messageSize = 18;
        /// <summary>
        /// 按钮字体的大小
        /// </summary>
        int buttonTextSize = 20;
        /// <summary>
        /// 输入框类型
        /// </summary>
        InputTypes editInputType = InputTypes.ClassText;
        /// <summary>
        /// 标题的ICON
        /// </summary>
        int titleIconResId = -1;
        /// <summary>
        /// 下拉框是不是需要选择项
        /// </summary>
        bool isSelect;
        /// <summary>
        /// 下拉框是不是只允许选择一个
        /// </summary>
        bool isOneItemSelect;
        /// <summary>
        /// 下拉框是不是单行显示
        /// </summary>
        bool isSetSingleLine = true;

        /// <summary>
        /// Text 文本选择
        /// </summary>
        public EditText SelectText;


        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context"></param>
        public User_Dialog(Context context) : base(context)
        {
            // The context is kept because InitView inflates the layout, creates views and gets the
            // input service from it after construction. The list modes cast it to Activity, so
            // with any other context those modes throw inside InitView and no list is shown.
            dialogContext = context;
            // Masking stays off until the caller sets IsPassWordType. It only matters for status
            // 1, where it decides between the password transformation and the custom input type.
            this.IsPassWordType = false;//默认不是密码框
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context"></param>
        /// <param name="theme"></param>
        public User_Dialog(Context context, int theme) : base(context, theme)
        {
            // Same setup as the one-argument constructor, except that the theme is passed to the
            // base Dialog.
            dialogContext = context;
            dialogTheme = theme;
            this.IsPassWordType = false;//默认不是密码框
        }
        #endregion

        #region 设置信息

        /// <summary>
        /// 设置List框 
        /// </summary>
        /// <param name="Values">选择的值</param>
        /// <param name="ListItemClick">事件</param>
        /// <param name="IsSelect">是不是需要选择项</param>
        /// <param name="Is_OneItmeSelect">是不是只允许选择一个</param>
        public void SetListView_CheckBox(string[] Values, EventHandler<Android.Widget.AdapterView.ItemClickEventArgs> ListItemClick, bool IsSelect = false, bool Is_OneItmeSelect = false, bool _IsSetSingleLine = true)
        {
            // The assignments only record settings. Nothing is built until Show runs InitView, so
            // the setters can be called in any order before Show.
            try
            {
                // Status 4 makes InitView build a single-choice list. It replaces whatever an
                // earlier SetDialogType, SetMessageView or list setter chose, because the last
                // setter called wins.
                status = 4;
                // Reset to -1 so that a stale index from an earlier use of this instance is not
                // read as a choice before a row is picked.
                ListItemSelectIndex = -1;
                ListItems = Values;
                // Assigning to the event field inside the class replaces any handler added earlier
                // with += instead of adding to it. With null, a row tap still records
                // ListItemSelectIndex and closes the dialog.
                ListItem_Click = ListItemClick;
                isSelect = IsSelect;
                isOneItemSelect = Is_OneItmeSelect;
                // This is only a starting value. InitView turns single-line mode off anyway when
                // any item spans more than one line.
                isSetSingleLine = _IsSetSingleLine;
            }
            catch{}
        }
        /// <summary>
        /// List: CheckBox 带CheckBox的模式
        /// </summary>
        /// <param name="Values">值</param>
        /// <param name="Selects">勾选状态</param>
        /// <param name="Event_Multiselect">多选事件</param>
        public void SetListView_Multiselect(string[] Values,bool[] Selects, EventHandler  Event_Multiselect )
        {
            try
            {
                // Status 5 builds a checkbox list whose states are read by index. Selects needs at
                // least as many entries as Values; otherwise the build throws inside InitView and
                // no list appears.
                status = 5;
                ListItems = Values;
                // This is the caller's own array, not a copy, so ticking rows in the dialog
                // changes the caller's array in place.
                ListItemChecked = Selects;
                // Clone copies the bool values, so multiselectStart keeps the states as they were
                // at this call even after ListItemChecked changes. A null Selects leaves both
                // arrays null.
                multiselectStart = Selects == null ? null : (bool[])Selects.Clone();
                // Raised by the button that InitView turns into the OK button of the checkbox
                // list. The assignment replaces earlier subscribers.
                ListItem_Click_Multiselect = Event_Multiselect;
            }
            catch { }
        }
        /// <summary>
        /// 设置弹出框类型
        /// </summary>
        /// <param name="TypeIndex">
        /// 1、Text 文本
        /// 2、Message 信息
        /// </param>
        /// <param name="Text_SingleLine">输入框是不是单行输入</param>
        /// <param name="Input_Type">输入类型
        ///Android.Text.InputTypes.Null(值 0)。未给用户输入任何字符的权限。
        ///Android.Text.InputTypes.NumberFlagSigned(值 4096)。用于输入整数的格式。
        ///Android.Text.InputTypes.NumberVariationNormal(值 0)。普通数值输入格式。
        ///Android.Text.InputTypes.Number(值 2)。针对输入项启用数字键盘。
        ///Android.Text.InputTypes.ClassText(值 1)。针对输入项启用标准键盘。</param>
        public void SetDialogType(int TypeIndex, bool Text_SingleLine = true, InputTypes Input_Type = InputTypes.Null)
        {
            // TypeIndex is stored without checks. The values 3 to 5 need data from SetMessageView
            // or the list setters. Any value outside 1 to 5 matches no case in InitView, so the
            // content area keeps the inflated input box filled with messageText.
            status = TypeIndex;
            // Read only in status 1, where it goes to SetSingleLine.
            _IS_TitleSingle = Text_SingleLine;
            // The default Null keeps the type from SetEditInput. Any other value replaces it in
            // status 1, unless IsPassWordType is set.
            _DefaultInput_Type = Input_Type;
        }
        /// <summary>
        /// InputTypes.Null serves as the "no override" marker that InitView tests for.
        /// </summary>
        InputTypes _DefaultInput_Type = InputTypes.Null;

        /// <summary>
        /// 设置EIDt的输入类型
        /// </summary>
        /// <param name="_InPut"></param>
        public void SetEditInput(InputTypes _InPut)
        {
            // Applied to InputEdit for every status before the status-specific setup runs. In
            // status 1 it can be replaced by the type given to SetDialogType.
            editInputType = _InPut;
        }

        /// <summary>
        /// Backing field. Both constructors set it to false.
        /// </summary>
        bool isPassWordType;

        /// <summary>
        /// 这是判断是不是密码格式，密码格式不支持多行，和右侧列表功能，只做备用
        /// </summary>
        public bool IsPassWordType
        {
            get { return isPassWordType; }
            set { isPassWordType = value; }
        }
        /// <summary>
        /// 设置标题
        /// </summary>
        public void SetTitle(string StrTitle)
        {
            // Replaces the title that was read from the config when the instance was created.
            titleText = StrTitle;
        }
        /// <summary>
        /// 设置标题的ICON
        /// </summary>
        /// <param name="Resid"></param>
        public void SetTitleColor(int Resid)
        {
            // This int overload stores the title icon resource id, not a colour. InitView shows
            // the icon only when the id is greater than 0, so the initial -1 leaves the layout's
            // image as inflated.
            titleIconResId = Resid;
        }
        /// <summary>
        /// 设置标题颜色
        /// </summary>
        /// <param name="NewColor"></param>
        public void SetTitleColor(Color NewColor)
        {
            // Applied to the title TextView when InitView runs.
            titleColor = NewColor;
        }
        /// <summary>
        /// 设置标题大小
        /// </summary>
        /// <param name="NewSize"></param>
        public void SetTitleSize(int NewSize)
        {
            // Assigned to TextView.TextSize, which Android reads as scaled pixels.
            titleSize = NewSize;
        }

        /// <summary>
        /// 设置消息
        /// </summary>
        public void SetMessage(string Str)
        {
            // Filled into the input box for every status. It also becomes the body of the status 2
            // message. In status 1 it is preselected, so the first keystroke replaces it.
            messageText = Str;
        }
        /// <summary>
        /// 设置消息颜色
        /// </summary>
        /// <param name="NewColor"></param>
        public void SetMessageColor(Color NewColor)
        {
            // Used for the input box and for the status 2 message text.
            messageColor = NewColor;
        }
        /// <summary>
        /// 设置消息大小
        /// </summary>
        /// <param name="NewSize"></param>
        public void SetMessageSize(int NewSize)
        {
            // Set as TextSize on both the input box and the status 2 message.
            messageSize = NewSize;
        }

        /// <summary>
        /// 设置按钮字体颜色
        /// </summary>
        /// <param name="NewColor"></param>
        public void SetButtonTextColor(Color NewColor)
        {
            // Applied to every visible button, including the lone default OK button.
            buttonTextColor = NewColor;
        }


        /// <summary>
        /// 设置按钮字体大小
        /// </summary>
        /// <param name="NewSize"></param>
        public void SetButtonTextSize(int NewSize)
        {
            // Applied to every visible button, in scaled pixels.
            buttonTextSize = NewSize;
        }
        /// <summary>
        /// 设置按钮
        /// </summary>
        /// <param name="Btn_Text"></param>
        /// <param name="handler"></param>
        public void SetButton1(string Btn_Text, EventHandler handler = null)
        {
            try
            {
                // The text only appears if the button is shown, and a button is shown only when
                // its event has a handler.
                button1Text = Btn_Text;
                // Assigning the event field replaces earlier subscribers. A null handler therefore
                // hides button1, and the text set just before goes unused.
                EventButton1_Click = handler;
            }
            catch{}
        }
        /// <summary>
        /// 设置按钮
        /// </summary>
        /// <param name="Btn_Text"></param>
        /// <param name="handler"></param>
        public void SetButton2(string Btn_Text, EventHandler handler = null)
        {
            try
            {
                // Same rules as SetButton1: a null handler hides button2, and the assignment
                // replaces earlier subscribers.
                button2Text = Btn_Text;
                EventButton2_Click = handler;
            }
            catch { }
        }
        /// <summary>
        /// 设置按钮
        /// </summary>
        /// <param name="Btn_Text"></param>
        /// <param name="handler"></param>
        public void SetButton3(string Btn_Text, EventHandler handler = null)
        {
            try
            {
                // Same rules as SetButton1, applied to button3.
                button3Text = Btn_Text;
                EventButton3_Click = handler;
            }
            catch { }
        }
        /// <summary>
        /// 设置按钮
        /// </summary>
        /// <param name="Btn_Text"></param>
        /// <param name="handler"></param>
        public void SetButton4(string Btn_Text, EventHandler handler = null)
        {
            try
            {
                // Same rules as SetButton1, applied to button4. Button4 always gets the right-edge
                // background when it is shown next to others.
                button4Text = Btn_Text;
                EventButton4_Click = handler;
            }
            catch { }
        }

        /// <summary>
        /// 设置关闭事件 
        /// </summary>
        /// <param name="handler"></param>
        public void SetEventClose(EventHandler handler = null)
        {
            // Replaces earlier subscribers. Dismiss raises this event only when IsButton_Click is
            // false. That is the case for list taps, the list cancel, the default OK button and
            // the multiselect handlers unless a button handler set it first.
            EventCloseCtrl = handler;
        }
        #endregion

        #region Properties
        /// <summary> 
        /// MessageView 
        /// </summary> 
        private View messageView;

        /// <summary>
        /// 按钮一的事件
        /// </summary>
        public event EventHandler EventButton1_Click;
        /// <summary>
        /// 按钮二的事件
        /// </summary>
        public event EventHandler EventButton2_Click;
        /// <summary>
        /// 按钮三的事件
        /// </summary>
        public event EventHandler EventButton3_Click;
        /// <summary>
        /// 按钮四的事件
        /// </summary>
        public event EventHandler EventButton4_Click;
        /// <summary>
        /// 关闭的事件
        /// </summary>
        public event EventHandler EventCloseCtrl;
        /// <summary>
        /// 下拉框选择事件
        /// </summary>
        public event EventHandler<Android.Widget.AdapterView.ItemClickEventArgs> ListItem_Click;
        /// <summary>
        /// 多选ListClick
        /// </summary>
        public event EventHandler ListItem_Click_Multiselect;
        #endregion

        #region 与xml绑定事件
        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        public override void Dismiss()
        {
            try{
                // In its own try, so the shared dialog flag is cleared even if the close handler
                // below throws.
                Global_Variables.CommonVariable.System_IsDialogState = false;
            }
            catch{}

            try
            {
                // IsButton_Click is only ever set to true in this class. After one button close it
                // stays true, so later dismissals of the same instance also skip the close event.
                if (!IsButton_Click && EventCloseCtrl != null)
                {   
                    // Raised with a null sender and null args, so handlers cannot tell which
                    // action closed the dialog from these arguments.
                    EventCloseCtrl(null, null);
                }
            }
            catch { }

            // Runs after both try blocks, so the dialog still closes when clearing the flag or
            // running the close handler fails.
            base.Dismiss();
        }
        /// <summary>
        /// 按钮1绑定事件
        /// </summary>
        void Button1_Click(object b, EventArgs c)
        {
            // Exceptions from the caller's handler are swallowed. Because Dismiss comes after the
            // handler, a handler that throws leaves the dialog open.
            try
            {
                // Raised with the Button as sender and the original click args.
                if (EventButton1_Click != null)
                {
                    EventButton1_Click(b, c);
                }
                // With IsColse false the dialog stays open after the handler runs, and the caller
                // has to close it; a handler can use this to reject input and keep the dialog up.
                if (IsColse)
                {
                    // Set before Dismiss so that Dismiss counts this as a button close and skips
                    // EventCloseCtrl.
                    this.IsButton_Click = true;
                    Dismiss();
                }
            }
            catch{}
        }
        /// <summary>
        /// 按钮2绑定事件
        /// </summary>
        void Button2_Click(object b, EventArgs c)
        {
            // Same flow as Button1_Click for button2: raise its event, then close as a button
            // close when IsColse is set.
            try
            {
                if (EventButton2_Click != null)
                {
                    EventButton2_Click(b, c);
                }
                if (IsColse)
                {
                    this.IsButton_Click = true;
                    Dismiss();
                }
            }
            catch{}
        }
        /// <summary>
        /// Same flow as Button1_Click for button3: raise EventButton3_Click, then close as a button
        /// close when IsColse is set; a handler that throws leaves the dialog open.
        /// </summary>
        void Button3_Click(object b, EventArgs c)
        {
            try
            {
                if (EventButton3_Click != null)
                {
                    EventButton3_Click(b, c);
                }
                if (IsColse)
                {
                    this.IsButton_Click = true;
                    Dismiss();
                }
            }
            catch{}
        }
        /// <summary>
        /// Same flow as Button1_Click for button4: raise EventButton4_Click, then close as a button
        /// close when IsColse is set.
        /// </summary>
        void Button4_Click(object b, EventArgs c)
        {
            try
            {
                if (EventButton4_Click != null)
                {
                    EventButton4_Click(b, c);
                }
                if (IsColse)
                {
                    this.IsButton_Click = true;
                    Dismiss();
                }
            }
            catch{}
        }
        #endregion

        #region 代码绑定事件
        /// <summary>
        /// 默认按钮的事件
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        void DefaultButton_Click(object b, EventArgs c)
        {
            // Attached only when no button has a handler. It closes without setting
            // IsButton_Click, so EventCloseCtrl fires. In status 4 it is detached and replaced by
            // ListCancel_Click.
            Dismiss();
        }
        /// <summary>
        /// Handles a tap on a row of the single-choice list: it maps the tapped row back to its
        /// index in ListItems, records the index, raises ListItem_Click and closes the dialog.
        /// </summary>
        void ListCtrl_ItemClick(object b, Android.Widget.AdapterView.ItemClickEventArgs c)
        {
            // The position refers to the adapter currently shown. A filtered row carries its index
            // in ListItems in its TagString, and that index is handed on.
            string itemIndex = ((ComboxItemAdapter)ListCtrl.Adapter)[c.Position].TagString;
            // Example: ListItems {"Apple","Banana","grape"} filtered by "ap" shows rows tagged "0"
            // and "2". A tap on the second row (Position 1) rebuilds the args with Position 2.
            // Unfiltered rows have an empty tag and keep their position, which already equals the
            // ListItems index.
            if (itemIndex != "") { c = new Android.Widget.AdapterView.ItemClickEventArgs(c.Parent, c.View, System.Convert.ToInt32(itemIndex), c.Id); }
            // Stored after the remap, so ListItemSelectIndex and the Position handed to the
            // handler agree and both index into ListItems.
            ListItemSelectIndex = c.Position;
            if (ListItem_Click != null)
            {
                ListItem_Click(b, c);
            }
            // Closes without marking a button click, so EventCloseCtrl runs after ListItem_Click
            // when one is set.
            Dismiss();
        }
        /// <summary>
        /// 下拉框取消按钮的事件
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        void ListCancel_Click(object b, EventArgs c)
        {
            // -1 marks "no choice", so after the dialog closes the caller can tell a cancel apart
            // from a selected row.
            ListItemSelectIndex = -1;
            Dismiss();
        }
        /// <summary>
        /// 清除方法
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only the inflated view is released here. Setting it to null keeps a second
                // Dispose from disposing it again.
                if (dialogView != null)
                {
                    this.dialogView.Dispose();//清除VIEW
                    this.dialogView = null;
                }
            }
            catch{}
            // The base Dialog is disposed even when disposing the view throws.
            base.Dispose(disposing);
        }
        /// <summary>
        /// 绑定XML里面的控件
        /// </summary>
        void InitView()
        {
            // Inflation sits outside the try, so a failure here reaches Show's catch and base.Show
            // is skipped. Each Show inflates a fresh view, so settings changed between two Show
            // calls take effect.
            dialogView = LayoutInflater.From(dialogContext).Inflate(Resource.Layout.User_DiaLog, null);
            // Everything below shares one try. An exception anywhere stops the remaining setup,
            // but the content view is still set in the separate block at the end, so the layout
            // appears with whatever was done up to that point.
            try
            {
                #region 获取控件
                LinearLayout layoutMain = dialogView.FindViewById<LinearLayout>(Resource.Id.CSS_Dialog_Layout_Main);
                Button button1 = dialogView.FindViewById<Button>(Resource.Id.CSS_Dialog_Button1);
                Button button2 = dialogView.FindViewById<Button>(Resource.Id.CSS_Dialog_Button2);
                Button button3 = dialogView.FindViewById<Button>(Resource.Id.CSS_Dialog_Button3);
                Button button4 = dialogView.FindViewById<Button>(Resource.Id.CSS_Dialog_Button4);
                ImageView imageview = dialogView.FindViewById<ImageView>(Resource.Id.CSS_Dialog_ImageView);
                TextView textview_Title = dialogView.FindViewById<TextView>(Resource.Id.CSS_Dialog_Text_Title);
                // Kept in a public field so its text can be read after the dialog has been built.
                InputEdit = dialogView.FindViewById<EditText>(Resource.Id.CSS_Dialog_EditText_Value);
                LinearLayout layoutValue = dialogView.FindViewById<LinearLayout>(Resource.Id.CSS_Dialog_Layout_Value);

                RelativeLayout layoutBottomButton = dialogView.FindViewById<RelativeLayout>(Resource.Id.
                    CSS_Dialog_RelativeLayout_Button);
                #endregion

                #region 设置按钮大小
                // The number of button events with handlers picks the layout: 0 shows one OK
                // button, 1 shows that button at full width, and 2 to 4 split the row.
                int ButtonCount = 0;
                if (EventButton1_Click != null)
                {
                    ButtonCount = ButtonCount + 1;
                }
                if (EventButton2_Click != null)
                {
                    ButtonCount = ButtonCount + 1;
                }
                if (EventButton3_Click != null)
                {
                    ButtonCount = ButtonCount + 1;
                }
                if (EventButton4_Click != null)
                {
                    ButtonCount = ButtonCount + 1;
                }

                Button LineBottomBtn;
                bool ISSetLine;

                switch (ButtonCount)
                {
                    // No handlers: button1 appears alone with the OK text from the config instead
                    // of button1Text. It is full width and closes through DefaultButton_Click.
                    case 0:
                        #region 一个按钮
                        button1.SetTextColor(buttonTextColor);
                        button1.TextSize = buttonTextSize;
                        button1.Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_OK_XPath);
                        button1.Click += DefaultButton_Click;
                        button1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                        button2.Visibility = ViewStates.Gone;
                        button3.Visibility = ViewStates.Gone;
                        button4.Visibility = ViewStates.Gone;
                        button1.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button_XML);
                        #endregion
                        break;

                    // Exactly one handler: only the block whose event is non-null runs, so one
                    // button is shown at full width with its own text and the single-button
                    // background.
                    case 1:
                        #region 一个按钮
                        button1.Visibility = ViewStates.Gone;
                        button2.Visibility = ViewStates.Gone;
                        button3.Visibility = ViewStates.Gone;
                        button4.Visibility = ViewStates.Gone;
                        if (EventButton1_Click != null)
                        {
                            button1.Visibility = ViewStates.Visible;
                            button1.SetTextColor(buttonTextColor);
                            button1.TextSize = buttonTextSize;
                            button1.Text = button1Text;
                            button1.Click += Button1_Click;
                            button1.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button_XML);
                            button1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        }
                        if (EventButton2_Click != null)
                        {
                            button2.Visibility = ViewStates.Visible;
                            button2.SetTextColor(buttonTextColor);
                            button2.TextSize = buttonTextSize;
                            button2.Text = button2Text;
                            button2.Click += Button2_Click;
                            button2.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button_XML);
                            button2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        }
                        if (EventButton3_Click != null)
                        {
                            button3.Visibility = ViewStates.Visible;
                            button3.SetTextColor(buttonTextColor);
                            button3.TextSize = buttonTextSize;
                            button3.Text = button3Text;
                            button3.Click += Button3_Click;
                            button3.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button_XML);
                            button3.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        }
                        if (EventButton4_Click != null)
                        {
                            button4.Visibility = ViewStates.Visible;
                            button4.SetTextColor(buttonTextColor);
                            button4.TextSize = buttonTextSize;
                            button4.Text = button4Text;
                            button4.Click += Button4_Click;
                            button4.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button_XML);
                            button4.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        }
                        #endregion
                        break;
                    // Two or more handlers: the visible buttons share the row, with edge
                    // backgrounds on the first and last and the middle background on the rest.
                    default:
                        #region 多个按钮
                        button1.Visibility = ViewStates.Gone;
                        button2.Visibility = ViewStates.Gone;
                        button3.Visibility = ViewStates.Gone;
                        button4.Visibility = ViewStates.Gone;

                        // LineBottomBtn tracks the last visible button in the order 1 to 4.
                        // ISSetLine records whether an earlier visible button already took the
                        // left-edge background.
                        LineBottomBtn = null;
                        ISSetLine = false;
                        if (EventButton1_Click != null)
                        {
                            button1.Visibility = ViewStates.Visible;
                            button1.SetTextColor(buttonTextColor);
                            button1.TextSize = buttonTextSize;
                            button1.Text = button1Text;
                            button1.Click += Button1_Click;
                            button1.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button1_XML);
                            ISSetLine=true;
                            LineBottomBtn = button1;
                            // Example: with Android_ScreenWidth 1080 and three handlers, each
                            // button gets (1080 - 30) / 3 = 350. Integer division drops any
                            // remainder, and the 30 matches the margin taken off the dialog width
                            // at the end of InitView.
                            button1.LayoutParameters.Width = (System.Convert.ToInt32(Global_Variables.CommonVariable.Android_ScreenWidth) - 30) / ButtonCount;
                        }
                        if (EventButton2_Click != null)
                        {
                            button2.Visibility = ViewStates.Visible;
                            button2.SetTextColor(buttonTextColor);
                            button2.TextSize = buttonTextSize;
                            button2.Text = button2Text;
                            button2.Click += Button2_Click;

                            // If button1 is hidden, button2 becomes the first visible button and
                            // takes the left-edge background instead of the middle one.
                            if (ISSetLine)
                            {
                                button2.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button2_XML);
                            }
                            else
                            {
                                button2.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button1_XML);
                                ISSetLine=true;
                            }

                            LineBottomBtn = button2;
                            button2.LayoutParameters.Width = (System.Convert.ToInt32(Global_Variables.CommonVariable.Android_ScreenWidth) - 30) / ButtonCount;
                        }
                        if (EventButton3_Click != null)
                        {
                            button3.Visibility = ViewStates.Visible;
                            button3.SetTextColor(buttonTextColor);
                            button3.TextSize = buttonTextSize;
                            button3.Text = button3Text;
                            button3.Click += Button3_Click;
                            // Same rule for button3: it gets the middle background unless no
                            // earlier button is visible, and in that case it takes the left edge.
                            if (ISSetLine)
                            {
                                button3.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button2_XML);
                            }
                            else
                            {
                                button3.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button1_XML);
                                ISSetLine=true;
                            }

                            LineBottomBtn = button3;
                            button3.LayoutParameters.Width = (System.Convert.ToInt32(Global_Variables.CommonVariable.Android_ScreenWidth) - 30) / ButtonCount;
                        }
                        if (EventButton4_Click != null)
                        {
                            button4.Visibility = ViewStates.Visible;
                            button4.SetTextColor(buttonTextColor);
                            button4.TextSize = buttonTextSize;
                            button4.Text = button4Text;
                            button4.Click += Button4_Click;
                            // Button4 can only be the last visible button, so it gets the
                            // right-edge background directly, without checking ISSetLine.
                            button4.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button3_XML);
                            LineBottomBtn = button4;
                            button4.LayoutParameters.Width = (System.Convert.ToInt32(Global_Variables.CommonVariable.Android_ScreenWidth) - 30) / ButtonCount;
                        }

                        // The last visible button gets the right-edge background and MatchParent
                        // width instead of its share. Example: with handlers on buttons 1 and 3,
                        // button1 gets the left edge at (W - 30) / 2, and button3 first gets the
                        // middle background, which is then replaced by the right edge and
                        // MatchParent.
                        if (LineBottomBtn != null)
                        {
                            LineBottomBtn.SetBackgroundResource(Resource.Drawable.CSS_Dialog_Button3_XML);
                            LineBottomBtn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        }
                        #endregion
                        break;
                }
                #endregion

                #region 设置字体
                // The default -1, and also 0, keep the image from the layout.
                if (titleIconResId > 0)
                {
                    imageview.SetImageResource(titleIconResId);
                }
                textview_Title.Text = titleText;
                textview_Title.SetTextColor(titleColor);
                textview_Title.TextSize = titleSize;
               
                // Text, colour, size and input type go onto InputEdit before the status switch, so
                // any status that keeps the input box shows these values.
                InputEdit.Text =messageText ;
                InputEdit.SetTextColor(messageColor);
                InputEdit.TextSize = messageSize;
                InputEdit.InputType = editInputType;

                switch (status)
                {
                    // Status 1: an editable input box, masked or typed, with the preset text
                    // selected and the soft keyboard shown.
                    case 1:
                        {
                            #region 加载单行文字

                            // In password mode _DefaultInput_Type is ignored. The input type stays
                            // editInputType and only the display is masked.
                            if (IsPassWordType)
                            {
                                InputEdit.TransformationMethod = PasswordTransformationMethod.Instance;
                            }
                            else
                            {
                                // A null transformation shows the characters as typed.
                                InputEdit.TransformationMethod = null;
                                try{
                                    // Null means SetDialogType gave no type, so the type from
                                    // SetEditInput stays.
                                    if (_DefaultInput_Type != InputTypes.Null)
                                    {
                                        InputEdit.InputType = _DefaultInput_Type;
                                    }
                                }
                                catch{}
                            }

                            InputEdit.SetCursorVisible(true);
                            // _IS_TitleSingle comes from SetDialogType and is true by default.
                            InputEdit.SetSingleLine(_IS_TitleSingle);
                            InputEdit.Gravity = GravityFlags.Center;//居中显示
                            // Selecting the preset messageText lets the first keystroke replace
                            // it.
                            InputEdit.SelectAll();
                            try
                            {
                                //弹出软键盘
                                InputMethodManager inputManager = (InputMethodManager)dialogContext.GetSystemService("input_method");
                                // Forces the soft keyboard open. A failure here is swallowed and
                                // does not affect the rest of the dialog.
                                inputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                            }
                            catch{}
                            #endregion
                        } break;
                    // Status 2, the default: the message appears in a new read-only TextView that
                    // replaces the children of layoutValue.
                    case 2:
                        {
                            #region 加载多行文字

                            layoutValue.RemoveAllViews();
                            TextView messageTextView = new TextView(dialogContext);
                            //建立一个新的TextView，显示消息
                            layoutValue.AddView(messageTextView);
                            //把textview放在LinearLayout中,对其进行布局，因为textview非系统资源，要对其添加资源。
                            messageTextView.Background = null;
                            // Reusing InputEdit's layout parameters gives the message the same
                            // size settings as the input box.
                            messageTextView.LayoutParameters = InputEdit.LayoutParameters;
                            //设置布局，直接将其附上editText的布局
                            messageTextView.Text = messageText;
                            messageTextView.SetTextColor(messageColor);
                            messageTextView.TextSize = messageSize;
                            try
                            {
                                // Caps the message view at 500 pixels high, because SetMaxHeight
                                // takes pixels.
                                messageTextView.SetMaxHeight(500);
                            }
                            catch { }
                            #endregion  
                        } break;
                    // Status 3: the view from SetMessageView replaces the content area. With no
                    // view set, the area is left as inflated.
                    case 3:
                        {
                            #region 加载自定义VIEW
                            if (messageView != null)
                            {
                                layoutValue.RemoveAllViews();
                                layoutValue.AddView(messageView);
                                // Compares the runtime type name exactly, so only views whose type
                                // has one of these two names get the extra background; subclasses
                                // with other names do not.
                                if (messageView.GetType().Name == "List_Gps" || messageView.GetType().Name == "List_Gps_Out")
                                {
                                    layoutValue.SetBackgroundResource(Resource.Drawable.Layout_Head_ALL_Data);
                                }
                            }
                            #endregion
                        } break;
                    // Status 4: a single-choice list of ListItems, with an optional filter box,
                    // whose button1 is turned into a cancel button.
                    case 4:
                        {
                            #region 下拉框风格
                            try
                            {
                                // A null ListItems skips the whole build, leaving the content area
                                // and button1 as they were set above.
                                if (ListItems != null)
                                {
                                    ListCtrl = new ListView(dialogContext);
                                    // First build is unfiltered, so every TagString is empty and
                                    // ListCtrl_ItemClick uses the row position as the ListItems
                                    // index.
                                    List<ComBoxItemData> xxx = new List<ComBoxItemData>();
                                    int lineMax = 0;
                                    for (int i = 0; i < this.ListItems.Length; i++)
                                    {
                                        
                                        ComBoxItemData ComBoxItem = new ComBoxItemData();
                                        ComBoxItem.ItemText = this.ListItems[i].ToString();
                                        ComBoxItem.ItemText = ComBoxItem.ItemText.Replace(Global_Variables.SystemNewLine, Global_Variables.FunctionSet.Chr(13));
                                        ComBoxItem.TagString = "";
                                        xxx.Add(ComBoxItem);
                                        // Lines are counted two ways, as non-empty pieces split on
                                        // SystemNewLine and as pieces split on '\n', and the
                                        // larger count wins. lineMax is the maximum over all
                                        // items, so every row gets the tallest item's height.
                                        int X1 = this.ListItems[i].ToString().Split(new string[] { Global_Variables.SystemNewLine }, System.StringSplitOptions.RemoveEmptyEntries).Length;
                                        if (lineMax < X1)
                                        {
                                            lineMax = X1;
                                        }
                                        try
                                        {
                                            // Example: "L1\nL2\nL3" splits into 3 pieces, so
                                            // lineMax becomes at least 3.
                                            int X2 = this.ListItems[i].ToString().Split(new char[] { '\n' }).Length;
                                            if (lineMax < X2)
                                            {
                                                lineMax = X2;
                                            }
                                        }
                                        catch { }
                                    }
                                    // The cast needs an Activity context. Anything else throws
                                    // here, and the catch leaves the list unbuilt.
                                    ComboxItemAdapter xa = new ComboxItemAdapter((Activity)dialogContext, xxx);
                                    xa.IsSetSingleLine = isSetSingleLine;
                                    xa.Text_Color = Global_Variables.CommonVariable.EditTextColor;
                                    // Adds the app-wide text size offset to the adapter's own
                                    // default size.
                                    xa.Text_Size = xa.Text_Size +Global_Variables.CommonVariable.System_TextSize;
                                    // A multi-line item turns single-line mode off even if
                                    // isSetSingleLine was true, and sets 40 per line: lineMax 3
                                    // gives an ItemHeight of 120.
                                    if (lineMax > 1)
                                    {
                                        xa.IsSetSingleLine = false;
                                        xa.ItemHeight = 40 * lineMax;
                                    }
                                    ListCtrl.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                                    ListCtrl.Adapter = xa;
                                    ListCtrl.ItemClick += ListCtrl_ItemClick;

                                    layoutValue.RemoveAllViews();
                                    // The filter box goes above the list. Each text change
                                    // rebuilds the adapter through SelectText_TextChanged, and
                                    // Enter picks a single remaining row through
                                    // SelectText_KeyDown.
                                    if (isSelect)
                                    {
                                        LinearLayout layoutSelect = new LinearLayout(dialogContext);
                                        layoutSelect.Orientation = Android.Widget.Orientation.Horizontal;
                                        layoutSelect.SetBackgroundResource(Resource.Drawable.Layout_ALL);
                                        TextView LabSelect = new TextView(dialogContext);
                                        this.SelectText = new EditText(dialogContext);
                                        LabSelect.Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_PagerItemSelect_XPath);
                                        // Both views are added before their LayoutParameters are
                                        // set, because a new view has no layout parameters until
                                        // it has a parent.
                                        layoutSelect.AddView(LabSelect);
                                        layoutSelect.AddView(SelectText);
                                        LabSelect.LayoutParameters.Width = Android.Views.ViewGroup.LayoutParams.WrapContent;
                                        LabSelect.LayoutParameters.Height = Android.Views.ViewGroup.LayoutParams.MatchParent;
                                        LabSelect.Background=null;
                                        LabSelect.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                                        LabSelect.TextSize = 18;
                                        LabSelect.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;

                                        SelectText.LayoutParameters.Width = Android.Views.ViewGroup.LayoutParams.MatchParent;
                                        SelectText.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(50);
                                        SelectText.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                                        SelectText.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                                        SelectText.TextSize =18;
                                        EditTextKeyListener selectKeyListener = new EditTextKeyListener();
                                        selectKeyListener.KeyDownEvent += SelectText_KeyDown;
                                        SelectText.SetOnKeyListener(selectKeyListener);
                                        SelectText.TextChanged += SelectText_TextChanged;
                                        // Added to layoutValue before its own width and height are
                                        // set, for the same reason as its children.
                                        layoutValue.AddView(layoutSelect);
                                        layoutSelect.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                        layoutSelect.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                                    }
                                    // Added first for the same reason: ListCtrl's LayoutParameters
                                    // are null until it is in layoutValue.
                                    layoutValue.AddView(ListCtrl);
                                    ListCtrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                    // The height comes from GetAndroid_Height for 600.
                                    ListCtrl.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(600);

                                    // In list mode button1 becomes a cancel button that clears the
                                    // selection. Its text is fixed and does not come from the
                                    // config. The default close handler is detached first; a
                                    // button handler already attached to button1 above still
                                    // runs as well, because both are added to the same Click
                                    // event.
                                    button1.Text = @"取消";
                                    button1.Click -= DefaultButton_Click;
                                    button1.Click += ListCancel_Click;
                                }
                            }
                            catch { }
                            #endregion
                        } break;
                    // Status 5: a checkbox list whose ticks are written back into ListItemChecked,
                    // with one button turned into the OK button that raises
                    // ListItem_Click_Multiselect.
                    case 5:
                        {
                            #region 多选列表
                            try
                            {
                                if (ListItems != null)
                                {
                                    ListCtrl = new ListView(dialogContext);
                                    List<ListCheckData> xxx = new List<ListCheckData>();
                                    for (int i = 0; i < this.ListItems.Length; i++)
                                    {
                                        ListCheckData bch = new ListCheckData();
                                        // Reads one state per item. A null or shorter
                                        // ListItemChecked throws, and the outer catch leaves no
                                        // list.
                                        bch.CheckedValue = ListItemChecked[i];
                                        bch.CheckText = this.ListItems[i].ToString();
                                        bch.TagString = "";
                                        xxx.Add(bch);
                                    }
                                    ListCheckAdapter itemList = new ListCheckAdapter((Activity)dialogContext, xxx);
                                    itemList.Lab_TextSize = itemList.Lab_TextSize + Global_Variables.CommonVariable.System_TextSize;
                                    // A fixed row height of 70, whatever the text length.
                                    itemList.ItemHeight = 70;
                                    itemList.CheckBox_Click += (ss, ee) =>
                                    {
                                        try
                                        {
                                            // ss is the clicked row index. The adapter's new state
                                            // for that row is copied into ListItemChecked, which
                                            // is also the caller's array.
                                            ListItemChecked[System.Convert.ToInt32(ss)] = itemList[System.Convert.ToInt32(ss)].CheckedValue;
                                        }
                                        catch { }
                                    };
                                    
                                    ListCtrl.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                                    ListCtrl.Adapter = itemList;

                                    layoutValue.RemoveAllViews();
                                    layoutValue.AddView(ListCtrl);
                                    ListCtrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                    ListCtrl.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(600);

                                    // With exactly two handlers, button2 finishes the selection if
                                    // its text matches the configured OK text; otherwise button1
                                    // is relabelled OK and does. The multiselect handler is added
                                    // next to the button's own Click handler, so both are
                                    // attached.
                                    if (ButtonCount == 2)
                                    {
                                        try
                                        {
                                            if (button2.Text.Trim() == Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_OK_XPath))
                                            {
                                                button2.Click += MultiselectButton2_Click;//按钮2 是多选
                                            }
                                            else
                                            {
                                                button1.Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_OK_XPath);
                                                button1.Click += MultiselectButton1_Click;//按钮1 是多选
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        // Any other count: button1 is relabelled OK, the default
                                        // close handler is removed (it is attached only when the
                                        // count is 0), and MultiselectOk_Click is added.
                                        button1.Text = Global_Variables.XHConfigClass.ReadAttributeValue(Global_Variables.XHConfigClass.Global_Message_OK_XPath);
                                        button1.Click -= DefaultButton_Click;
                                        button1.Click += MultiselectOk_Click;//按钮1 是多选
                                    }
                                }
                            }
                            catch{} 
                            #endregion
                    
                        } break;
                }
                #endregion
            }
            catch { }

            #region 加载窗口
            try
            {
                // The dialog is the screen width minus 30 and wraps its content height: 1080 gives
                // 1050. This block has its own try, so it runs even when the setup above failed
                // part way.
                var layoutParams = new ViewGroup.LayoutParams((System.Convert.ToInt32(Global_Variables.CommonVariable.Android_ScreenWidth) - 30), ViewGroup.LayoutParams.WrapContent);

                SetContentView(dialogView, layoutParams);//加载到窗口
            }
            catch { }
            #endregion
        }

        #endregion

        #region 自定义事件
        /// <summary>
        /// 列表框输入框改变事件
        /// </summary>
        void SelectText_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The sender is SelectText, since this handler is attached only to it.
                EditText filterText = (EditText)sender;
                List<ComBoxItemData> xxx = new List<ComBoxItemData>();
                int lineMax = 0;
                for (int i = 0; i < this.ListItems.Length; i++)
                {
                    // An empty filter rebuilds the full list with empty tags, the same as the
                    // first build. A non-empty filter keeps the items whose upper-cased text
                    // contains the upper-cased filter.
                    if (filterText.Text != "")
                    {
                        if (this.ListItems[i].ToString().ToUpper().Contains(filterText.Text.ToUpper()))
                        {
                            ComBoxItemData ComBoxItem = new ComBoxItemData();
                            ComBoxItem.ItemText = this.ListItems[i].ToString();
                            // The tag holds the original index. Example: the filter "AN" on
                            // {"Apple","Banana","grape"} keeps only "Banana", tagged "1".
                            ComBoxItem.TagString = i.ToString();
                            xxx.Add(ComBoxItem);
                            // Only '\n' pieces are counted here, and the item text keeps its
                            // original line breaks. Rows are 40 per line when an item has more
                            // than one line.
                            int X1 = this.ListItems[i].ToString().Split(new char[] { '\n' }).Length;
                            if (lineMax < X1)
                            {
                                lineMax = X1;
                            }
                        }

                    }
                    else
                    {
                        ComBoxItemData ComBoxItem = new ComBoxItemData();
                        ComBoxItem.ItemText = this.ListItems[i].ToString();
                        ComBoxItem.TagString = "";
                        xxx.Add(ComBoxItem);
                        int X1 = this.ListItems[i].ToString().Split(new char[] { '\n' }).Length;
                        if (lineMax < X1)
                        {
                            lineMax = X1;
                        }
                    }
                }
                // A new adapter on every change. It is not told IsSetSingleLine, so it keeps its
                // own default. No matches give an empty list.
                ComboxItemAdapter sList = new ComboxItemAdapter((Activity)dialogContext, xxx);
                sList.Text_Color = Global_Variables.CommonVariable.EditTextColor;
                sList.Text_Size = sList.Text_Size +Global_Variables.CommonVariable.System_TextSize;
                if (lineMax > 1)
                {
                    sList.ItemHeight = 40 * lineMax;
                }
                // Clearing the adapter first and then setting the new one makes the list drop the
                // old rows before showing the filtered ones.
                ListCtrl.Adapter = (null);
                ListCtrl.Adapter = sList;
            }
            catch { }
        }
        /// <summary>
        /// 列表框输入框的 Ｅnter 事件
        /// </summary>
        bool SelectText_KeyDown(Android.Views.View view, KeyEvent keyEvent)
        {
            try
            {
                // A null key event is handled like Enter.
                if (keyEvent == null ||keyEvent.KeyCode == Keycode.Enter)//判断是否软键盘点击的回车
                {  //判断是否按下的ENTER键而不是其他 


                    try
                    {
                        // Acts only when exactly one row remains. With several rows or none, Enter
                        // is still consumed but nothing is chosen.
                        if (ListCtrl.Adapter != null && ListCtrl.Adapter.Count == 1)
                        {
                            // The one row left is handed on by its index in ListItems (its TagString
                            // after filtering).
                            string itemIndex = ((ComboxItemAdapter)ListCtrl.Adapter)[0].TagString;
                            // An empty tag means the unfiltered list, which then has only one
                            // item, so the index is 0. Otherwise the tag is parsed: "1" gives 1.
                            ListItemSelectIndex = itemIndex == "" ? 0 : System.Convert.ToInt32(itemIndex);
                            if(ListItem_Click!=null)
                            {
                                 // Raised with ListCtrl as sender and null args, unlike a tap,
                                 // which passes ItemClickEventArgs. Handlers that must cover both
                                 // cases should read ListItemSelectIndex.
                                 ListItem_Click(ListCtrl, null);
                            }
                            Dismiss();
                        }
                    }
                    catch { }


                    // Returning true consumes the Enter key, so the EditText does not act on it as
                    // well.
                    return true;
                } //其他操作
                else
                {
                    return false;
                }
            }catch
            {
                // On any exception the key is reported as unhandled and passed on.
                return false;
            }
        }
        /// <summary>
        /// 自定义VIEW
        /// </summary>
        /// <returns></returns>
        public void SetMessageView(View MessageView)
        {
            try
            {
                // Status 3 overrides any earlier content mode. The view is placed into the layout
                // only when Show runs InitView.
                status = 3;
                messageView = MessageView;
            }
            catch { }
        }
        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Nothing is built here. The whole content is built in Show through InitView.
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// 绑定XML和现实这个窗口
        /// </summary>
        public override void Show()
        {
            // If inflation fails, the exception lands in this catch and base.Show never runs, so
            // the dialog stays hidden.
            try
            {
                // Built here rather than in OnCreate, so every setter must run before Show.
                // Calling Show again rebuilds the views from the current fields.
                InitView();
                base.Show();
            }
            catch { }
        }
        #endregion

        #region Checkbox List
        /// <summary>
        /// checkbox list 下拉框的事件
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        void MultiselectButton2_Click(object b, EventArgs c)
        {
            try
            {
                // -1 because a checkbox list has no single choice; the result is in
                // ListItemChecked.
                ListItemSelectIndex = -1;
                if (ListItem_Click_Multiselect != null)
                {
                    // Raised with ListCtrl as sender and null args. The ticked states are already
                    // in ListItemChecked, because each checkbox click writes into it.
                    ListItem_Click_Multiselect(ListCtrl, null);
                }
                // IsButton_Click is left as it is, so EventCloseCtrl fires unless a button handler
                // set it first.
                Dismiss();
            }
            catch { }
        }
        /// <summary>
        /// checkbox list 下拉框的事件
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        void MultiselectButton1_Click(object b, EventArgs c)
        {
            try
            {
                // Same flow as MultiselectButton2_Click, used when button1 was relabelled OK among
                // two buttons.
                ListItemSelectIndex = -1;
                if (ListItem_Click_Multiselect != null)
                {
                    ListItem_Click_Multiselect(ListCtrl, null);
                }
                Dismiss();
            }
            catch { }
        }

        /// <summary>
        /// checkbox list 下拉框的事件
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        void MultiselectOk_Click(object b, EventArgs c)
        {
            try
            {
                // Used when the button count is not two: button1 is the OK button, and closing
                // here raises EventCloseCtrl because IsButton_Click was not set.
                ListItemSelectIndex = -1;
                if (ListItem_Click_Multiselect != null)
                {
                    ListItem_Click_Multiselect(ListCtrl, null);
                }
                // Dismiss clears the dialog-state flag and raises EventCloseCtrl, if set, after
                // the multiselect event.
                Dismiss();
            }
            catch { }
        }
        #endregion
    }
}
