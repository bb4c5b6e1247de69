/*
 * Builds color-by-size quantity grids for Android screens and writes edited size rows to SQLite.
 * Both grid builders inflate one table layout and add a header row of sizes and a locked left
 * column of colors. They pair the scroll views so the header follows the body sideways and the
 * color column follows it up and down, then add one cell per color and size. A cell opens
 * User_Number_Keyboard_Dialog on its second tap. The dialog's enter event writes the parsed number
 * back, and its dismiss event clears the static IsShowSizeKeyboard flag that stops a second dialog
 * from opening. SaveColorSize_Insert writes every row of a size table through one parameterized
 * INSERT.
 */
#pragma warning disable 1591

namespace MelriVia
{
	using System;
	using System.Runtime.CompilerServices;
	using Android.App;
	using Android.Content;
	using Android.Graphics;
	using Android.OS;
	using Android.Runtime;
	using Android.Text;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using Mono.Data.Sqlite;
	using FentaRix;
	using static FentaRix.Global_Variables;
	using Math = System.Math;
	using Exception = System.Exception;

	public partial class FZ_Class
	{
		/// <summary>
		/// Dialog with an on-screen numeric keypad over a read-only EditText. Callers set the
		/// title, EditNumber and the enter, cancel and dismiss handlers before Show, because Show
		/// builds the view from those values. After Enter, EditNumber holds the normalised result
		/// for the enter handler to read.
		/// </summary>
		public class User_Number_Keyboard_Dialog : Dialog
        {
			/// <summary>
			/// Kept for inflating the keypad layout in InitView and for the parse-error toast in
			/// OnEnterClick.
			/// </summary>
			private Context mContext;
			/// <summary>
			/// Root of the inflated keypad layout. It is created again on every Show and disposed
			/// and nulled by Dismiss.
			/// </summary>
			private View Number_Keyboard;

			[MethodImpl(MethodImplOptions.NoInlining)]
            public User_Number_Keyboard_Dialog(Context context) : base(context)
            {
				mContext = context;
				IsDouble = true;
				IsNeg = true;
				// Both constructors leave EditNumber empty, so the edit box starts blank unless
				// the caller sets EditNumber before Show.
				EditNumber = "";
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public User_Number_Keyboard_Dialog(Context context, int theme) : base(context, theme)
            {
				mContext = context;
				IsDouble = true;
				IsNeg = true;
				EditNumber = "";
			}

			/// <summary>
			/// Raised by OnEnterClick after EditNumber has been set and before the dialog closes,
			/// so a handler can still read the result.
			/// </summary>
			public event EventHandler EventEnter_Click;

			/// <summary>
			/// Raised by OnReturnClick before the dialog closes; EditNumber is left as it was.
			/// </summary>
			public event EventHandler EventCancel_Click;

			/// <summary>
			/// Raised from Dismiss with a null sender and null arguments. Because Enter and Return
			/// both end in Dismiss, it fires after either of them as well.
			/// </summary>
			public event EventHandler EventDismiss;

			/// <summary>
			/// Maps the hardware keys 0 to 9, Del, period and numpad minus onto the matching
			/// on-screen buttons, so typed keys run the same insert and delete handlers as taps.
			/// Mapped keys return false, which reports the event as not handled. The buttons are
			/// null until Show has run InitView, and in that case the key is ignored. Any other
			/// key, and any exception, goes to the base handler.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
			{
				try
				{
					switch (e.KeyCode)
					{
						case Keycode.Num0:
							if (Btn_0 != null)
							{
								Btn_0.CallOnClick();
							}
							return false;
						case Keycode.Num1:
							if (Btn_1 != null)
							{
								Btn_1.CallOnClick();
							}
							return false;
						case Keycode.Num2:
							if (Btn_2 != null)
							{
								Btn_2.CallOnClick();
							}
							return false;
						case Keycode.Num3:
							if (Btn_3 != null)
							{
								Btn_3.CallOnClick();
							}
							return false;
						case Keycode.Num4:
							if (Btn_4 != null)
							{
								Btn_4.CallOnClick();
							}
							return false;
						case Keycode.Num5:
							if (Btn_5 != null)
							{
								Btn_5.CallOnClick();
							}
							return false;
						case Keycode.Num6:
							if (Btn_6 != null)
							{
								Btn_6.CallOnClick();
							}
							return false;
						case Keycode.Num7:
							if (Btn_7 != null)
							{
								Btn_7.CallOnClick();
							}
							return false;
						case Keycode.Num8:
							if (Btn_8 != null)
							{
								Btn_8.CallOnClick();
							}
							return false;
						case Keycode.Num9:
							if (Btn_9 != null)
							{
								Btn_9.CallOnClick();
							}
							return false;
						case Keycode.Del:
							if (Btn_Del != null)
							{
								Btn_Del.CallOnClick();
							}
							return false;
						case Keycode.Period:
							if (Btn_Float != null)
							{
								Btn_Float.CallOnClick();
							}
							return false;
						case Keycode.NumpadSubtract:
							if (Btn_Neg != null)
							{
								Btn_Neg.CallOnClick();
							}
							return false;
						default:
							return base.OnKeyDown(keyCode, e);
					}
				}
				catch
                {
					return base.OnKeyDown(keyCode, e);
				}
			}

			/// <summary>
			/// Releases the keypad view, then notifies EventDismiss, then closes. Each of the first
			/// two steps has its own empty catch, so a failing dispose or a throwing handler still
			/// lets base.Dismiss run.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void Dismiss()
			{
				try
				{
					if (Number_Keyboard != null)
					{
						Number_Keyboard.Dispose();
						Number_Keyboard = null;
					}
				}
				catch
				{
				}
				try
				{
					if (EventDismiss != null)
					{
						EventDismiss(null, null);
					}
				}
				catch
				{
				}
				base.Dismiss();
			}

			public bool IsNeg
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return isNeg;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					isNeg = value;
				}
			}

			public bool IsDouble
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return isDouble;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					isDouble = value;
				}
			}

			/// <summary>
			/// Two-way value. InitView reads it to prefill the box, and OnEnterClick overwrites it
			/// with the parsed text, or with an empty string when the box is empty.
			/// </summary>
			public string EditNumber
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return editNumber;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					editNumber = value;
				}
			}

			/// <summary>
			/// Only stores the text. It takes effect on the next Show, when InitView copies it into
			/// the heading.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetTitle(string _Titl)
            {
				_Title = _Titl;
            }

			/// <summary>
			/// This setter and the two below replace any earlier handler rather than adding one.
			/// Calling them with no argument clears the handler.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetEventDismiss(EventHandler handler = null)
			{
				EventDismiss = handler;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetEnterEvent(EventHandler handler = null)
			{
				EventEnter_Click = handler;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetCancelEvent(EventHandler handler = null)
			{
				EventCancel_Click = handler;
			}

			/// <summary>
			/// InitView must run before base.Show so the content view, buttons and listeners exist
			/// when the dialog appears. Calling Show again inflates and wires a fresh view.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void Show()
            {
				InitView();
				base.Show();
            }

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnEnterClick(object sender, EventArgs e)
			{
				try
				{
					EditNumber = "";
					if (numberEdit.Text != "")
                    {
						EditNumber = Convert.ToDouble(numberEdit.Text).ToString();
					}
					if (EventEnter_Click != null)
					{
						EventEnter_Click(sender, e);
					}
					Dismiss();
				}
				catch
				{
					Toast.MakeText(mContext, CommonStr.FloatTypeError, ToastLength.Short).Show();
				}
			}

			/// <summary>
			/// Cancels without touching EditNumber. The cancel handler runs first, then Dismiss
			/// raises EventDismiss.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnReturnClick(object sender, EventArgs e)
			{
				if (EventCancel_Click != null)
				{
					EventCancel_Click(sender, e);
				}
				Dismiss();
			}

			/// <summary>
			/// Inflates the keypad, looks up every button, fills the heading and the prefill, and
			/// wires the listeners. Everything after the inflate sits in one try, so a missing view
			/// id quietly stops the remaining wiring, but the content view is still set below.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void InitView()
            {
				Number_Keyboard = LayoutInflater.From(mContext).Inflate(Resource.Layout.Number_Keyboard, null);
				try
				{
					Btn_0 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_0);
					Btn_1 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_1);
					Btn_2 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_2);
					Btn_3 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_3);
					Btn_4 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_4);
					Btn_5 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_5);
					Btn_6 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_6);
					Btn_7 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_7);
					Btn_8 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_8);
					Btn_9 = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_9);
					Btn_Float = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Float);
					Btn_Neg = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Neg);
					Btn_Del = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Del);
					Btn_DelALL = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_DelALL);
					Btn_Enter = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Enter);
					Btn_Return = Number_Keyboard.FindViewById<Button>(Resource.Id.Number_Keyboard_Btn_Return);
					TextView Number_Keyboard_Text_Head = Number_Keyboard.FindViewById<TextView>(Resource.Id.Number_Keyboard_Text_Head);
					numberEdit = Number_Keyboard.FindViewById<EditText>(Resource.Id.Number_Keyboard_Edit_Text);
					// With InputTypes.Null and no focus the system soft keyboard does not appear;
					// the text only changes through the keypad handlers.
					numberEdit.InputType = InputTypes.Null;
					numberEdit.Focusable = false;

					Number_Keyboard_Text_Head.Text = _Title;

					Btn_Enter.Click += new EventHandler(OnEnterClick);
					Btn_Return.Click += new EventHandler(OnReturnClick);
					// Prefills through the same double parse as Enter, so "3.0" shows as "3". A
					// non-numeric EditNumber is dropped by the inner catch, which also skips
					// moving focus to Enter.
					if (EditNumber != "")
                    {
                        try
                        {
							numberEdit.Text = Convert.ToDouble(EditNumber).ToString();
							numberEdit.SetSelection(numberEdit.Text.Length);
							Btn_Enter.Focusable = true;
							Btn_Enter.FocusableInTouchMode = true;
							Btn_Enter.RequestFocus();
						}
                        catch
                        {
                        }
                    }
					//队数字按钮注册监听
					Btn_1.Click += new EventHandler(OnBtn1Click);
					Btn_2.Click += new EventHandler(OnBtn2Click);
					Btn_3.Click += new EventHandler(OnBtn3Click);
					Btn_4.Click += new EventHandler(OnBtn4Click);
					Btn_5.Click += new EventHandler(OnBtn5Click);
					Btn_6.Click += new EventHandler(OnBtn6Click);
					Btn_7.Click += new EventHandler(OnBtn7Click);
					Btn_8.Click += new EventHandler(OnBtn8Click);
					Btn_9.Click += new EventHandler(OnBtn9Click);
					Btn_0.Click += new EventHandler(OnBtn0Click);
					Btn_Neg.Click += new EventHandler(OnNegClick);
					Btn_Float.Click += new EventHandler(OnFloatClick);
					Btn_Del.Click += new EventHandler(OnDelClick);
					Btn_DelALL.Click += new EventHandler(OnDelAllClick);
				}
				catch
				{

				}

				// The base width is 470 and widens only when the screen coefficient is above 1:
				// 1.5 gives 705, while 0.8 keeps 470. The height of -2 is WrapContent.
				int dialogWidth = 470;
				if (CommonVariable.Android_ScreenWidth_Coefficient > 1)
                {
					dialogWidth = (int)(470 * CommonVariable.Android_ScreenWidth_Coefficient);
				}

				ViewGroup.LayoutParams layoutParams1 = new ViewGroup.LayoutParams(dialogWidth, -2);
				base.SetContentView(Number_Keyboard, layoutParams1);
            }

			/// <summary>
			/// Inserts at the caret rather than appending. With "12" and the caret after "1",
			/// pressing 5 gives "152" with the caret at 2. Setting Text moves the caret, so
			/// SetSelection puts it back after the new character. Focus then moves to Enter so a
			/// hardware confirm key reaches it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn1Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "1");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn2Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "2");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn3Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "3");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn4Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "4");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn5Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "5");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn6Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "6");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn7Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "7");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn8Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "8");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn9Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "9");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			/// <summary>
			/// Same caret-insert steps as the other digit handlers. A leading zero is kept in the
			/// box, and the double parse at Enter drops it ("05" becomes "5").
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnBtn0Click(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "0");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			/// <summary>
			/// The minus sign goes wherever the caret is, not only at the front. A result such as
			/// "5-" is rejected by the parse in OnEnterClick.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnNegClick(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, "-");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			/// <summary>
			/// There is no check for an existing point, so "1.2.3" can be typed and is then refused
			/// at Enter.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnFloatClick(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					numberEdit.Text = numberEdit.Text.Insert(position, ".");
					numberEdit.SetSelection(position + 1);

					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			/// <summary>
			/// Removes the character before the caret: "152" with the caret at 3 gives "15" with
			/// the caret at 2. At position 0 nothing is removed, but focus still moves to Enter.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnDelClick(object sender, EventArgs e)
			{
				try
				{
					int position = numberEdit.SelectionStart;
					if (position > 0)
					{
						numberEdit.Text = numberEdit.Text.Remove(position - 1, 1);
						numberEdit.SetSelection(position - 1);
					}
					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			/// <summary>
			/// Clears the whole box; pressing Enter on an empty box then yields EditNumber "".
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnDelAllClick(object sender, EventArgs e)
			{
				try
				{
					numberEdit.Text = "";
					Btn_Enter.Focusable = true;
					Btn_Enter.FocusableInTouchMode = true;
					Btn_Enter.RequestFocus();
				}
				catch
				{

				}
			}

			/// <summary>
			/// Public fields filled by InitView. OnKeyDown null-checks them because they stay null
			/// until the first Show.
			/// </summary>
			public Button Btn_0;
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

			private bool isNeg;
			private bool isDouble;
			private string editNumber;
			/// <summary>
			/// Starts empty, so the heading is blank unless SetTitle is called before Show.
			/// </summary>
			private string _Title = "";
			/// <summary>
			/// The read-only box that every keypad handler edits; InitView looks it up again on
			/// each Show.
			/// </summary>
			private EditText numberEdit;
		}
		/// <summary>
		/// Grid cell that draws a rectangle split along its diagonal into two filled triangles,
		/// with Top_Text in the upper-left half and Bottom_Text in the lower-right half. OnDraw
		/// reads the public fields on each draw, so after changing them callers call Invalidate to
		/// get a redraw.
		/// </summary>
		public class User_Triangle_TextView : View
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public User_Triangle_TextView(Context context) : base(context)
            {}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnDraw(Canvas canvas)
			{
				base.OnDraw(canvas);
				try
				{
					// All geometry and text positions, x included, are scaled by the screen height
					// coefficient. With the defaults and a coefficient of 1, origin 0, bottomY 60
					// and rightX 120 give an upper triangle (0,0),(0,60),(120,0) and a lower one
					// (0,60),(120,0),(120,60), which together cover the 120 by 60 box.
					float origin = TopPaint1_1 * (float)CommonVariable.Android_ScreenHeight_Coefficient;
					float bottomY = TopPaint3_1 * (float)CommonVariable.Android_ScreenHeight_Coefficient;
					float rightX = TopPaint4_1 * (float)CommonVariable.Android_ScreenHeight_Coefficient;
					Paint fillPaint;

					fillPaint = new Paint();
					// The upper-left triangle is filled with Top_Color; the lower-right one below
					// uses Bottom_Color.
					fillPaint.SetARGB(Top_Color.A, Top_Color.R, Top_Color.G, Top_Color.B);
					fillPaint.AntiAlias = true;
					fillPaint.SetStyle(Paint.Style.Fill);
					Android.Graphics.Path path = new Android.Graphics.Path();
					path.MoveTo(origin, origin);
					path.LineTo(origin, bottomY);
					path.LineTo(rightX, origin);
					path.Close();
					canvas.DrawPath(path, fillPaint);

					fillPaint = new Paint();
					fillPaint.SetARGB(Bottom_Color.A, Bottom_Color.R, Bottom_Color.G, Bottom_Color.B);
					fillPaint.AntiAlias = true;
					fillPaint.SetStyle(Paint.Style.Fill);
					Android.Graphics.Path path2 = new Android.Graphics.Path();
					path2.MoveTo(origin, bottomY);
					path2.LineTo(rightX, origin);
					path2.LineTo(rightX, bottomY);
					path2.Close();
					canvas.DrawPath(path2, fillPaint);

					Paint paint = new Paint();
					paint.SetARGB(Top_TextColor.A, Top_TextColor.R, Top_TextColor.G, Top_TextColor.B);
					paint.TextSize = TextSize * (float)CommonVariable.Android_ScreenHeight_Coefficient;
					paint.AntiAlias = true;
					paint.SetStyle(Paint.Style.Fill);
					// Short top values are padded with spaces to move them right within their
					// triangle: one character gets six spaces, two characters get two, and longer
					// text gets none. The baseline sits at (5, 28) before scaling.
					if (Top_Text != "")
                    {
						string str = Top_Text;
						switch (str.Length)
                        {
							case 1:
								str = "      " + str;
								break;
							case 2:
								str = "  " + str;
								break;
						}
                        canvas.DrawText(str, 5 * (float)CommonVariable.Android_ScreenHeight_Coefficient, 28 * (float)CommonVariable.Android_ScreenHeight_Coefficient, paint);
                    }

					// One or two characters of bottom text get two leading spaces. The text is
					// drawn at (60, 50) before scaling in Bottom_TextColor, reusing the paint and
					// text size of the top text.
					if (Bottom_Text != "")
					{
						string str = Bottom_Text;
						switch (str.Length)
						{
							case 1:
							case 2:
								str = "  " + str;
								break;
						}

						paint.SetARGB(Bottom_TextColor.A, Bottom_TextColor.R, Bottom_TextColor.G, Bottom_TextColor.B);
						canvas.DrawText(str, 60 * (float)CommonVariable.Android_ScreenHeight_Coefficient, 50 * (float)CommonVariable.Android_ScreenHeight_Coefficient, paint);
					}
				}
				catch
				{
				}
			}

			/// <summary>
			/// TopPaint1_1, TopPaint3_1 and TopPaint4_1 are the unscaled left and top edge, bottom
			/// edge and right edge that OnDraw uses. The first defaults to 0.
			/// </summary>
			public float TopPaint1_1;

			public Color Top_Color = new Color(255, 255, 255, 125);

			public Color Bottom_Color = new Color(120, 230, 255, 125);

			public Color Top_Color_Focus = new Color(255, 0, 0, 255);

			public Color Bottom_Color_Focus = new Color(0, 255, 0, 255);

			public string Top_Text = "";

			public Color Top_TextColor = new Color(140, 10, 130);

			public string Bottom_Text = "";

			public Color Bottom_TextColor = new Color(140, 10, 130);

			public float TopPaint3_1 = 60;

			public float TopPaint4_1 = 120;

			/// <summary>
			/// Unscaled text size; OnDraw multiplies it by the height coefficient.
			/// </summary>
			public int TextSize = 25;
		}

		/// <summary>
		/// Static flag shared by every grid built here. It is set when a cell opens its keypad
		/// dialog and cleared by the dialog's dismiss handler, so repeated taps open only one
		/// keypad at a time.
		/// </summary>
		public static bool IsShowSizeKeyboard = false;

		/// <summary>
		/// Builds the editable color-by-size grid and returns its root view, or returns null after
		/// reporting the error through MessgeError. Rows come from ColorList and columns from
		/// SizeList. Each cell is an EditText prefilled with the summed StockNumberTable quantity
		/// when that table is given. With IsEdit the cells are appended to List_EditText color by
		/// color, and Enter passes the color id, size id and number to Set_ColorFZ.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static View Get_ColorSizeView(Context context, ref List<EditText> List_EditText, DataTable ColorList, DataTable SizeList, bool IsEdit, DataTable StockNumberTable = null, DataTable _TitleStockTable = null)
		{
			try
			{
				// Captured by every cell click handler of this grid: it holds the cell tapped
				// last, whose highlight is reset when a different cell is tapped.
				EditText lastEdit = null;
				// Clear_ColorFZ runs once before any cell is built, ahead of any Set_ColorFZ calls
				// from cell edits.
				Clear_ColorFZ();
				View view = LayoutInflater.From(context).Inflate(Resource.Layout.DataGridView_Table, null);
				int androidWidth = FunctionSet.GetAndroid_Width(90);
				int androidHeight = FunctionSet.GetAndroid_Height(60);
				int textSize = 15 + CommonVariable.System_TextSize;
				int colorColumnWidth = FunctionSet.GetAndroid_Width(110);
				Color color = Color.Blue; //标题字体颜色
				_ = Color.Blue; //数据字体颜色
				_ = view.FindViewById<LinearLayout>(Resource.Id.DataGridView_Main_Layout);
				LinearLayout Column_First_LinearLayout = view.FindViewById<LinearLayout>(Resource.Id.Column_First_LinearLayout);
				// Left column: a vertical scroll view holding one color-name cell per color.
				User_ScrollView colorScrollView = new User_ScrollView(context);
				LinearLayout colorLayout = new LinearLayout(context);
				Column_First_LinearLayout.AddView(colorScrollView);
				colorScrollView.LayoutParameters.Width = -2;
				colorScrollView.LayoutParameters.Height = -1;
				colorScrollView.AddView(colorLayout);
				colorLayout.LayoutParameters.Width = -2;
				colorLayout.LayoutParameters.Height = -1;
				colorLayout.Orientation = Orientation.Vertical;
				// Body: a vertical scroll view holding a horizontal one, which in turn holds one
				// row layout per color.
				User_ScrollView dataScrollView = new User_ScrollView(context);
				Column_First_LinearLayout.AddView(dataScrollView);
				dataScrollView.LayoutParameters.Width = -1;
				dataScrollView.LayoutParameters.Height = -1;
				LinearLayout dataLayout = new LinearLayout(context);
				dataScrollView.AddView(dataLayout);
				dataLayout.LayoutParameters.Width = -1;
				dataLayout.LayoutParameters.Height = -1;
				dataLayout.Orientation = Orientation.Vertical;
				TextView DataGridView_Head_First_TextView = view.FindViewById<TextView>(Resource.Id.DataGridView_Head_First_TextView);
				LinearLayout DataGridView_Head_First_LinearLayout = view.FindViewById<LinearLayout>(Resource.Id.DataGridView_Head_First_LinearLayout);
				LinearLayout rowsLayout = new LinearLayout(context);
				User_HorizontalScrollView rowsScrollView = new User_HorizontalScrollView(context);
				dataLayout.AddView(rowsScrollView);
				rowsScrollView.LayoutParameters.Width = -1;
				rowsScrollView.LayoutParameters.Height = -2;
				rowsScrollView.AddView(rowsLayout);
				rowsLayout.Orientation = Orientation.Vertical;
				rowsLayout.LayoutParameters.Width = -2;
				rowsLayout.LayoutParameters.Height = -2;
				LinearLayout headLayout = new LinearLayout(context);
				User_HorizontalScrollView headScrollView = new User_HorizontalScrollView(context);
				DataGridView_Head_First_LinearLayout.AddView(headScrollView);
				headScrollView.LayoutParameters.Width = -1;
				headScrollView.LayoutParameters.Height = -2;
				headScrollView.AddView(headLayout);
				headLayout.Orientation = Orientation.Horizontal;
				// The header and body horizontal scroll views are set as each other's
				// Synchronous_ScrollView, and so are the color column and body vertical scroll
				// views, in both directions.
				headScrollView.Synchronous_ScrollView = rowsScrollView;
				rowsScrollView.Synchronous_ScrollView = headScrollView;
				dataScrollView.Synchronous_ScrollView = colorScrollView;
				colorScrollView.Synchronous_ScrollView = dataScrollView;
				headLayout.LayoutParameters.Height = -2;
				// The header is the size count times the cell width wide, and the body is the
				// color count times the cell height tall. With 4 sizes and 3 colors the header
				// spans 4 cell widths and the body 3 cell heights, so the header cells line up
				// with the data columns.
				headLayout.LayoutParameters.Width = SizeList.Rows.Count * androidWidth;
				rowsScrollView.LayoutParameters.Height = ColorList.Rows.Count * androidHeight;
				DataGridView_Head_First_TextView.Text = "颜色";
				DataGridView_Head_First_TextView.SetTextColor(color);
				DataGridView_Head_First_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head1);
				DataGridView_Head_First_TextView.LayoutParameters.Width = colorColumnWidth;
				DataGridView_Head_First_TextView.SetSingleLine(true);
				DataGridView_Head_First_TextView.TextSize = textSize;
				for (int i = 0; i < SizeList.Rows.Count; i++)
				{
					TextView textView = new TextView(context);
					textView.TextSize = textSize;
					textView.SetSingleLine(true);
					headLayout.AddView(textView);
					textView.LayoutParameters.Width = androidWidth;
					textView.LayoutParameters.Height = androidHeight;
					textView.SetTextColor(color);
					textView.SetPadding(8, 8, 8, 8);
					textView.Gravity = GravityFlags.Center;
					textView.Text = SizeList.Rows[i][SizeColor_Class.FZ_SizeName].ToString();
					textView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head2);
					
				}
				// For each color, one name cell is added to the locked column and one row of size
				// cells to the body, in the same order, so body row j lines up with color j.
				for (int j = 0; j < ColorList.Rows.Count; j++)
				{
					TextView textView = new TextView(context);
					textView.TextSize = textSize;
					textView.SetSingleLine(true);
					colorLayout.AddView(textView);
					textView.LayoutParameters.Width = colorColumnWidth;
					textView.LayoutParameters.Height = androidHeight;
					textView.SetTextColor(color);
					textView.SetPadding(8, 8, 8, 8);
					textView.Gravity = GravityFlags.Center;
					textView.Text = ColorList.Rows[j][SizeColor_Class.FZ_ColorName].ToString();
					textView.SetBackgroundResource(Resource.Drawable.CSS_GridData_LockColumn);
					LinearLayout linearLayout = new LinearLayout(context);
					rowsLayout.AddView(linearLayout);
					linearLayout.LayoutParameters.Width = -1;
					linearLayout.LayoutParameters.Height = -1;
					for (int k = 0; k < SizeList.Rows.Count; k++)
					{
						EditText Value_TextView = new EditText(context);
						// The tag "j,k" (color index, size index) is how the click handler finds
						// the DataTable rows again; the cell for the third color and the second
						// size holds "2,1".
						Value_TextView.Tag = j.ToString() + "," + k.ToString();
						Value_TextView.TextSize = textSize;
						Value_TextView.SetSingleLine(true);
						// InputTypes.Null keeps the soft keyboard away; values only come in
						// through the keypad dialog.
						Value_TextView.InputType = InputTypes.Null;
						linearLayout.AddView(Value_TextView);
						Value_TextView.LayoutParameters.Width = androidWidth;
						Value_TextView.LayoutParameters.Height = androidHeight;
						Value_TextView.SetTextColor(Color.Blue);
						Value_TextView.SetPadding(8, 8, 8, 8);
						Value_TextView.Gravity = GravityFlags.Center;
						Value_TextView.Text = "";

						try
                        {
							// Sums every StockNumberTable row whose color id and size id match
							// this cell, so rows of 3 and 4 give 7. With no match the cell stays
							// empty rather than showing 0.
							if (StockNumberTable != null)
							{
								string sizeId = SizeList.Rows[k][SizeColor_Class.FZ_SizeIDName].ToString();
								string colorId = ColorList.Rows[j][SizeColor_Class.FZ_ColorIDName].ToString();
								double total = 0.0;
								bool found = false;

								try
								{
									DataRow[] matchRows = null;
									try
									{
										// Two filter strings are tried: the first ends right after
										// the size id, and the second closes it in quotes. The
										// second is used when the first throws or returns no rows.
										matchRows = StockNumberTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId);
										try
										{
											if (matchRows.Length == 0)
											{
												matchRows = StockNumberTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
											}
										}
										catch
										{
										}
									}
									catch
									{
										matchRows = StockNumberTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
									}
									if (matchRows.Length != 0)
									{
										found = true;
										int rowIndex = 0;
										while (rowIndex < matchRows.Length)
										{
											total += Convert.ToDouble(matchRows[rowIndex][SizeColor_Class.FZ_NumberName]);
											rowIndex++;
										}
									}
								}
								catch
								{
								}

								if (found)
								{
									Value_TextView.Text = FunctionSet.DecmailToString(total.ToString());
								}
							}
						}
						catch
                        {
                        }

						// Every cell starts unfocusable with the pressed background. Focusable
						// doubles as the "selected" marker that the click handler reads.
						Value_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Pressed);
						Value_TextView.Focusable = false;
						// Without IsEdit the cell is neither collected nor given a click handler,
						// so the grid is read-only.
						if (IsEdit)
						{
							List_EditText.Add(Value_TextView);
							Value_TextView.Click += (sender, e) =>
							{
								try
								{
									// Tapping a different cell first resets the previously tapped
									// one to unselected. Tags, not references, decide whether it
									// is the same cell.
									if (lastEdit != null && ((lastEdit.Tag.ToString() != Value_TextView.Tag.ToString())))
									{
										lastEdit.Focusable = false;
										lastEdit.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Pressed);
									}
									lastEdit = Value_TextView;
									// A first tap only selects the cell (focusable, with the
									// focused background). Only a tap on an already selected cell
									// opens the keypad.
									if (Value_TextView.Focusable)
									{
										// The static flag stops a second dialog while one is open,
										// for example after a quick double tap.
										if (!IsShowSizeKeyboard)
                                        {
											IsShowSizeKeyboard = true;
											User_Number_Keyboard_Dialog numberDialog = new User_Number_Keyboard_Dialog(context, Resource.Style.MyDialog);
											string[] tagParts = Value_TextView.Tag.ToString().Split(',');
											// indexCol takes the color index and indexRow the size
											// index from the tag.
											int indexCol = Convert.ToInt32(tagParts[0]);
											int indexRow = Convert.ToInt32(tagParts[1]);
											string str = "";
											try
                                            {
                                                try
                                                {
													// When _TitleStockTable is given, its matching
													// quantities are summed the same way and shown in
													// parentheses in the title. Unlike the cell prefill,
													// the parenthesised total is added even when nothing
													// matched.
													if (_TitleStockTable != null)
                                                    {
														string sizeId = SizeList.Rows[indexRow][SizeColor_Class.FZ_SizeIDName].ToString();
														string colorId = ColorList.Rows[indexCol][SizeColor_Class.FZ_ColorIDName].ToString();
														double total = 0.0;
														DataRow[] matchRows = null;
                                                        try
                                                        {
															matchRows = _TitleStockTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId);
                                                            try
                                                            {
																if (matchRows.Length == 0)
                                                                {
                                                                    matchRows = _TitleStockTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
                                                                }
                                                            }
                                                            catch
                                                            {}
                                                        }
                                                        catch
                                                        {
															matchRows = _TitleStockTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
                                                        }
														if (matchRows.Length != 0)
                                                        {
                                                            for (int rowIndex = 0; rowIndex < matchRows.Length; rowIndex++)
                                                            {
																total += Convert.ToDouble(matchRows[rowIndex][SizeColor_Class.FZ_NumberName]);
                                                            }
                                                        }
														str = "(" + FunctionSet.DecmailToString(total.ToString()) + ")";
                                                    }
                                                }
                                                catch
                                                {}
                                            }
                                            catch
                                            {}

											// The title is the color name, the size name and the
											// optional total, each separated by two spaces.
											numberDialog.SetTitle("" + ColorList.Rows[indexCol][SizeColor_Class.FZ_ColorName].ToString() + "  " + SizeList.Rows[indexRow][SizeColor_Class.FZ_SizeName].ToString() + "  " + str);
											// On Enter the cell shows the dialog's normalised
											// number, and the color id, size id and number go to
											// Set_ColorFZ. An empty entry clears the cell and
											// passes "". The dismiss handler clears the flag again
											// right after, because OnEnterClick calls Dismiss.
											numberDialog.SetEnterEvent(new EventHandler((object sender10, EventArgs e10) =>
											{
                                                try
                                                {
													// Focusable is switched off around the text update
													// and back on, so the cell is still selected
													// afterwards.
													Value_TextView.Focusable = false;
													Value_TextView.Text = numberDialog.EditNumber;
													Set_ColorFZ(ColorList.Rows[indexCol][SizeColor_Class.FZ_ColorIDName].ToString(), SizeList.Rows[indexRow][SizeColor_Class.FZ_SizeIDName].ToString(), numberDialog.EditNumber);
													Value_TextView.Focusable = true;
													IsShowSizeKeyboard = false;
												}
                                                catch
                                                {}
											}));
											// Also covers Return, so the flag is cleared whichever
											// button closes the dialog through Dismiss.
											numberDialog.SetEventDismiss(new EventHandler((object sender15, EventArgs e15) =>
											{
												IsShowSizeKeyboard = false;
											}));
											// The current cell text seeds the keypad, so editing
											// starts from the value shown.
											numberDialog.EditNumber = Value_TextView.Text;
											numberDialog.Show();
										}
									}
									else
									{
										Value_TextView.Focusable = true;
										Value_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Focused);
									}
								}
								catch
								{
								}
							};
						}
					}
				}
				return view;
			}
			catch (Exception e2)
			{
				FunctionSet.MessgeError(context, e2);
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveColorSize_Insert(ref SqliteCommand SqliteComm, ref SizeColor_Class SizeColor_Privilege, string M_ID)
		{
			// Parameters are cleared here and again before each row, so each row binds a fresh
			// set.
			SqliteComm.Parameters.Clear();
			List<string> columnNames = new List<string>();
			string columnList = "";
			string paramList = "";
			for (int col = 0; col < SizeColor_Privilege.GoodsSize_Table.Columns.Count; col++)
			{
				if (SizeColor_Privilege.GoodsSize_Table.Columns[col].DataType.Name != "Decimal" && SizeColor_Privilege.GoodsSize_Table.Columns[col].DataType.Name != "DateTime" && SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName.ToUpper() != CommonVariable.PDA_RowNum.ToUpper() && SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName.ToUpper() != "MID".ToUpper() && SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName.ToUpper() != "ID".ToUpper())
				{
					if (columnList == "")
					{
						columnList = SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName;
					}
					else
					{
						columnList = columnList + "," + SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName;
					}
					if (paramList == "")
					{
						paramList = "@" + SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName ?? "";
					}
					else
					{
						paramList += ",@" + SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName;
					}
					// columnNames remembers the kept columns so the row loop binds exactly the
					// parameters named in the statement, in column order.
					columnNames.Add(SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName);
				}
			}
			string sql = "INSERT INTO " + SizeColor_Privilege.SizeTableName_CE + "(" + columnList + ") values(" + paramList + ")";
			SqliteComm.CommandText = sql;
			// One ExecuteNonQuery per row; an empty table runs no statement.
			for (int row = 0; row < SizeColor_Privilege.GoodsSize_Table.Rows.Count; row++)
			{
				SqliteComm.Parameters.Clear();
				for (int col = 0; col < SizeColor_Privilege.GoodsSize_Table.Columns.Count; col++)
				{
					if (columnNames.Contains(SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName))
					{
						string typeName = SizeColor_Privilege.GoodsSize_Table.Columns[col].DataType.Name;
						// SetSqliteParameters receives the column name, the type name of the
						// column and the cell value of this row.
						FunctionSet.SetSqliteParameters(SqliteComm, SizeColor_Privilege.GoodsSize_Table.Columns[col].ColumnName, typeName, SizeColor_Privilege.GoodsSize_Table.Rows[row][col]);
					}
				}
				// When SizeMIDColumn is set, its bound value is replaced by M_ID for every row,
				// tying all rows to one master id. This relies on that column having been bound in
				// the loop above.
				if (SizeColor_Privilege.SizeMIDColumn != "")
				{
					SqliteComm.Parameters["@" + SizeColor_Privilege.SizeMIDColumn].Value = M_ID;
				}
				SqliteComm.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Builds the check grid with the same layout as Get_ColorSizeView but wider cells. Each
		/// cell is a User_Triangle_TextView with the StockNumberTable sum as Top_Text and the
		/// Source_SizeTable sum as Bottom_Text. Every cell goes into List_EditText whatever IsEdit
		/// is, but only with IsEdit do taps select cells and open the keypad, whose Enter replaces
		/// Top_Text. An AccurateCheck other than "0" turns on stricter rules. Returns null after
		/// MessgeError on failure.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static View Get_ColorSizeView_Check(Context context, ref List<User_Triangle_TextView> List_EditText, DataTable ColorList, DataTable SizeList, bool IsEdit, DataTable StockNumberTable = null, DataTable Source_SizeTable = null, string AccurateCheck = "0")
		{
			try
			{
				User_Triangle_TextView lastEdit = null;
				View view = LayoutInflater.From(context).Inflate(Resource.Layout.DataGridView_Table, null);
				int androidWidth = FunctionSet.GetAndroid_Width(120); //列宽
				int androidHeight = FunctionSet.GetAndroid_Height(60);
				int textSize = 15 + CommonVariable.System_TextSize;
				int colorColumnWidth = FunctionSet.GetAndroid_Width(120); //左侧颜色列宽
				Color color = Color.Blue; //标题字体颜色
				_ = Color.Blue; //数据字体颜色
				_ = view.FindViewById<LinearLayout>(Resource.Id.DataGridView_Main_Layout);
				LinearLayout Column_First_LinearLayout = view.FindViewById<LinearLayout>(Resource.Id.Column_First_LinearLayout);
				User_ScrollView colorScrollView = new User_ScrollView(context);
				LinearLayout colorLayout = new LinearLayout(context);
				Column_First_LinearLayout.AddView(colorScrollView);
				colorScrollView.LayoutParameters.Width = -2;
				colorScrollView.LayoutParameters.Height = -1;
				colorScrollView.AddView(colorLayout);
				colorLayout.LayoutParameters.Width = -2;
				colorLayout.LayoutParameters.Height = -1;
				colorLayout.Orientation = Orientation.Vertical;
				User_ScrollView dataScrollView = new User_ScrollView(context);
				Column_First_LinearLayout.AddView(dataScrollView);
				dataScrollView.LayoutParameters.Width = -1;
				dataScrollView.LayoutParameters.Height = -1;
				LinearLayout dataLayout = new LinearLayout(context);
				dataScrollView.AddView(dataLayout);
				dataLayout.LayoutParameters.Width = -1;
				dataLayout.LayoutParameters.Height = -1;
				dataLayout.Orientation = Orientation.Vertical;
				TextView DataGridView_Head_First_TextView = view.FindViewById<TextView>(Resource.Id.DataGridView_Head_First_TextView);
				LinearLayout DataGridView_Head_First_LinearLayout = view.FindViewById<LinearLayout>(Resource.Id.DataGridView_Head_First_LinearLayout);
				LinearLayout rowsLayout = new LinearLayout(context);
				User_HorizontalScrollView rowsScrollView = new User_HorizontalScrollView(context);
				dataLayout.AddView(rowsScrollView);
				rowsScrollView.LayoutParameters.Width = -1;
				rowsScrollView.LayoutParameters.Height = -2;
				rowsScrollView.AddView(rowsLayout);
				rowsLayout.Orientation = Orientation.Vertical;
				rowsLayout.LayoutParameters.Width = -2;
				rowsLayout.LayoutParameters.Height = -2;
				LinearLayout headLayout = new LinearLayout(context);
				User_HorizontalScrollView headScrollView = new User_HorizontalScrollView(context);
				DataGridView_Head_First_LinearLayout.AddView(headScrollView);
				headScrollView.LayoutParameters.Width = -1;
				headScrollView.LayoutParameters.Height = -2;
				headScrollView.AddView(headLayout);
				headLayout.Orientation = Orientation.Horizontal;
				headScrollView.Synchronous_ScrollView = rowsScrollView;
				rowsScrollView.Synchronous_ScrollView = headScrollView;
				dataScrollView.Synchronous_ScrollView = colorScrollView;
				colorScrollView.Synchronous_ScrollView = dataScrollView;
				headLayout.LayoutParameters.Height = -2;
				headLayout.LayoutParameters.Width = SizeList.Rows.Count * androidWidth;
				rowsScrollView.LayoutParameters.Height = ColorList.Rows.Count * androidHeight;
				DataGridView_Head_First_TextView.Text = "颜色";
				DataGridView_Head_First_TextView.SetTextColor(color);
				DataGridView_Head_First_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head1);
				DataGridView_Head_First_TextView.LayoutParameters.Width = colorColumnWidth;
				DataGridView_Head_First_TextView.SetSingleLine(true);
				DataGridView_Head_First_TextView.TextSize = textSize;
				for (int i = 0; i < SizeList.Rows.Count; i++)
				{
					TextView textView = new TextView(context);
					textView.TextSize = textSize;
					textView.SetSingleLine(true);
					headLayout.AddView(textView);
					textView.LayoutParameters.Width = androidWidth;
					textView.LayoutParameters.Height = androidHeight;
					textView.SetTextColor(color);
					textView.SetPadding(8, 8, 8, 8);
					textView.Gravity = GravityFlags.Center;
					textView.Text = SizeList.Rows[i][SizeColor_Class.FZ_SizeName].ToString();
					textView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head2);

				}
				for (int j = 0; j < ColorList.Rows.Count; j++)
				{
					TextView textView = new TextView(context);
					textView.TextSize = textSize;
					textView.SetSingleLine(true);
					colorLayout.AddView(textView);
					textView.LayoutParameters.Width = colorColumnWidth;
					textView.LayoutParameters.Height = androidHeight;
					textView.SetTextColor(color);
					textView.SetPadding(8, 8, 8, 8);
					textView.Gravity = GravityFlags.Center;
					textView.Text = ColorList.Rows[j][SizeColor_Class.FZ_ColorName].ToString();
					textView.SetBackgroundResource(Resource.Drawable.CSS_GridData_LockColumn);
					LinearLayout linearLayout = new LinearLayout(context);
					rowsLayout.AddView(linearLayout);
					linearLayout.LayoutParameters.Width = -1;
					linearLayout.LayoutParameters.Height = -1;
					for (int k = 0; k < SizeList.Rows.Count; k++)
					{
						User_Triangle_TextView Value_TextView = new User_Triangle_TextView(context);
						Value_TextView.Tag = j.ToString() + "," + k.ToString();
						// Sets the triangle view's own unscaled TextSize field, which OnDraw
						// scales when drawing.
						Value_TextView.TextSize = 25;
						linearLayout.AddView(Value_TextView);
						Value_TextView.LayoutParameters.Width = androidWidth;
						Value_TextView.LayoutParameters.Height = androidHeight;
						Value_TextView.SetPadding(8, 8, 8, 8);
						Value_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Pressed);
						Value_TextView.Focusable = false;
						try
						{
							// Top_Text gets the StockNumberTable sum for this color and size,
							// found with the same two-filter lookup as in Get_ColorSizeView; with
							// no match it stays empty.
							if (StockNumberTable != null)
							{
								string sizeId = SizeList.Rows[k][SizeColor_Class.FZ_SizeIDName].ToString();
								string colorId = ColorList.Rows[j][SizeColor_Class.FZ_ColorIDName].ToString();
								double total = 0.0;
								bool found = false;

								try
								{
									DataRow[] matchRows = null;
									try
									{
										matchRows = StockNumberTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId);
										try
										{
											if (matchRows.Length == 0)
											{
												matchRows = StockNumberTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
											}
										}
										catch
										{
										}
									}
									catch
									{
										matchRows = StockNumberTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
									}
									if (matchRows.Length != 0)
									{
										found = true;
										int rowIndex = 0;
										while (rowIndex < matchRows.Length)
										{
											total += Convert.ToDouble(matchRows[rowIndex][SizeColor_Class.FZ_NumberName]);
											rowIndex++;
										}
									}
								}
								catch
								{
								}

								if (found)
								{
									Value_TextView.Top_Text = FunctionSet.DecmailToString(total.ToString());
								}
							}
						}
						catch
						{
						}

						try
						{
							// Bottom_Text gets the Source_SizeTable sum for the same color and
							// size, found the same way. It is the limit that the Enter handler
							// compares against.
							if (Source_SizeTable != null)
							{
								string sizeId = SizeList.Rows[k][SizeColor_Class.FZ_SizeIDName].ToString();
								string colorId = ColorList.Rows[j][SizeColor_Class.FZ_ColorIDName].ToString();
								double total = 0.0;
								bool found = false;

								try
								{
									DataRow[] matchRows = null;
									try
									{
										matchRows = Source_SizeTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId);
										try
										{
											if (matchRows.Length == 0)
											{
												matchRows = Source_SizeTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
											}
										}
										catch
										{
										}
									}
									catch
									{
										matchRows = Source_SizeTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + colorId + "' and " + SizeColor_Class.FZ_SizeIDName + "='" + sizeId + "'");
									}
									if (matchRows.Length != 0)
									{
										found = true;
										int rowIndex = 0;
										while (rowIndex < matchRows.Length)
										{
											total += Convert.ToDouble(matchRows[rowIndex][SizeColor_Class.FZ_NumberName]);
											rowIndex++;
										}
									}
								}
								catch
								{
								}

								if (found)
								{
									Value_TextView.Bottom_Text = FunctionSet.DecmailToString(total.ToString());
								}
							}
						}
						catch
						{
						}

						// Collected even when IsEdit is false, so callers can read Top_Text from
						// every cell.
						List_EditText.Add(Value_TextView);
						Value_TextView.Click += (sender, e2) =>
						  {
							  // The handler is attached to every cell, but does nothing unless
							  // IsEdit is true.
							  if (IsEdit)
							  {
								  if (lastEdit != null && ((lastEdit.Tag.ToString() != Value_TextView.Tag.ToString())))
								  {
									  lastEdit.Focusable = false;
									  lastEdit.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Pressed);
								  }
								  lastEdit = Value_TextView;
								  if (Value_TextView.Focusable)
								  {
									  // With AccurateCheck set, a cell whose bottom value is empty
									  // or "0" cannot be edited: the toast shows and the keypad
									  // does not open, though the cell stays selected.
									  if (AccurateCheck != "0")
									  {
										  if (Value_TextView.Bottom_Text == "" || Value_TextView.Bottom_Text == "0")
										  {
											  Toast.MakeText(context, "请输入整数", ToastLength.Long).Show();
											  return;
										  }
									  }

									  if (!IsShowSizeKeyboard)
									  {
										  IsShowSizeKeyboard = true;
										  User_Number_Keyboard_Dialog NumberDialog = new User_Number_Keyboard_Dialog(context, Resource.Style.MyDialog);
										  NumberDialog.SetEnterEvent(new EventHandler((object sender10, EventArgs e10) =>
										  {
											  // Compares the entry with Bottom_Text as integers,
											  // treating empty as 0: a bottom of "3" and an entry
											  // of "5" make isOver true. Text that Convert.ToInt32
											  // rejects, such as "2.5", ends in the empty catch
											  // with isOver still false.
											  bool isOver = false;
											  try
											  {
												  string str = Value_TextView.Bottom_Text;
												  if (str == "")
												  {
													  str = "0";
												  }
												  string str0 = NumberDialog.EditNumber;
												  if (str0 == "")
												  {
													  str0 = "0";
												  }
												  if (Convert.ToInt32(str0) > Convert.ToInt32(str))
												  {
													  // In the default mode an entry above the bottom
													  // value only raises a warning toast.
													  if (AccurateCheck == "0")
													  {
														  Toast.MakeText(context, "已过账数不可为负数！", ToastLength.Long).Show();
													  }
													  isOver = true;
												  }
											  }
											  catch
											  {  }

											  // With AccurateCheck set, an entry above the bottom
											  // value is refused and Top_Text keeps its old value.
											  // The dialog still closes because OnEnterClick calls
											  // Dismiss after this handler. Otherwise Top_Text
											  // takes the entry, so in the default mode "5" is
											  // stored even when the bottom value is "3".
											  if( AccurateCheck!="0" && isOver)
                                              {
												  Toast.MakeText(context, "输入数量与现货、在途统计数量不一致", ToastLength.Long).Show();
											  }
											  else
                                              {
												  Value_TextView.Focusable = false;
												  Value_TextView.Top_Text = NumberDialog.EditNumber;
												  Value_TextView.Focusable = true;
												  // Top_Text is a plain field, so Invalidate is needed
												  // for OnDraw to show the new value.
												  Value_TextView.Invalidate();
												  IsShowSizeKeyboard = false;
											  }
										  }));
										  NumberDialog.SetEventDismiss(new EventHandler((object sender15, EventArgs e15) =>
										  {
											  IsShowSizeKeyboard = false;
										  }));
										  // The current top value seeds the keypad, so editing
										  // starts from what the cell shows.
										  NumberDialog.EditNumber = Value_TextView.Top_Text;
										  NumberDialog.Show();
									  }
								  }
								  else
								  {
									  // First tap: mark the cell selected; the next tap on it
									  // opens the keypad.
									  Value_TextView.Focusable = true;
									  Value_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Cell_Focused);
								  }
							  }
						  };
					}
				}
				return view;
			}
			catch (Exception e2)
			{
				FunctionSet.MessgeError(context, e2);
				return null;
			}
		}
	}
}
