/*
 * Sets up one bill detail-line input control from a DataRow that describes it, then files it in a
 * per-column field of the activity. The row's control type, compared case-insensitively, picks one
 * of three paths: text and number boxes get keyboard types and key listeners; date and datetime
 * boxes become tap-to-pick fields with no typing; combo, multi and text-button controls are wired
 * to a select button. Read-only settings from the row and from User_Privilege end up in
 * NewCtrl.IsReadOnly. NewCtrl is passed by ref, so flags and buttons set here reach the caller's
 * variable.
 */
#pragma warning disable 1591

using System;
using Android.Views;
using Android.Widget;

namespace XH_Bill
{
	public partial class Bill_Check_Activity : global::Android.App.Activity
	{
		[global::System.Runtime.CompilerServices.MethodImplAttribute (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected void Set_D_Ctrl_Edit (global::System.Data.DataRow DRow, global::Android.Widget.EditText N_Edit, global::Android.Widget.TextView N_Lab, global::Android.Widget.Button btn_enter, global::Android.Widget.Button btn_select, ref global::FentaRix.Struct_Class.CtrlMessage NewCtrl)
		{
			// Both sides are upper-cased, so a table value of "textbox" matches the constant
			// whatever its letter case.
			if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_TextBox.ToUpper() ||
				DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_NumBox.ToUpper()
			) {
				N_Edit.SetSingleLine (true);
				// Convert.ToBoolean needs a value it can convert; a DBNull in the read-only column
				// throws InvalidCastException.
				if (Convert.ToBoolean (DRow [CNStr.c_TableLine_CtrlReadOnly])) {
					N_Edit.SetCursorVisible (false);
					// With InputTypes.Null and no visible cursor the soft keyboard does not open,
					// so the box only shows its value.
					N_Edit.InputType = global::Android.Text.InputTypes.Null;
					NewCtrl.IsReadOnly = true;
				} else {
					if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_NumBox.ToUpper ()) {
						// A NumBox accepts signed decimals such as "-2.5".
						N_Edit.InputType = global::Android.Text.InputTypes.ClassNumber | global::Android.Text.InputTypes.NumberFlagDecimal | global::Android.Text.InputTypes.NumberFlagSigned;
					}
					// A plain TextBox bound to a decimal field gets the same signed decimal
					// keyboard as a NumBox.
					if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_TextBox.ToUpper () && DRow [CNStr.c_TableLine_FieldType].ToString().ToUpper() == CNStr.c_FieldType_decimal.ToUpper ()) {
						N_Edit.InputType = global::Android.Text.InputTypes.ClassNumber | global::Android.Text.InputTypes.NumberFlagDecimal | global::Android.Text.InputTypes.NumberFlagSigned;
					}
					// An int field allows digits only, with no sign or decimal point.
					if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_TextBox.ToUpper () && DRow [CNStr.c_TableLine_FieldType].ToString().ToUpper() == CNStr.c_FieldType_Int.ToUpper ()) {
						N_Edit.InputType = global::Android.Text.InputTypes.ClassNumber;
					}
					if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_DateTime.ToUpper ()) {
						N_Edit.InputType = global::Android.Text.InputTypes.ClassDatetime;
					}
				}
				// These handlers are attached whether or not the box is read-only.
				N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs> (Edit_FocusChange);
				N_Edit.TextChanged += new EventHandler<global::Android.Text.TextChangedEventArgs> (ComBox_TextChanged);

				// For the goods-number column the optional Enter button calls EditText_KeyUpEvent
				// with the Enter key code and -1, acting like a hardware Enter press, and is kept
				// in Ctrl_Button_Enter.
				if (NewCtrl.ColumnType == CNStr.c_TableLine_ColumnType_GoodsNumber) {
					FentaRix.EditTextKeyListener ked = new FentaRix.EditTextKeyListener ();
					ked.KeyUpEvent += new FentaRix.KeyEventHander (EditText_KeyUpEvent);
					N_Edit.SetOnKeyListener (ked);
					if (btn_enter != null) {
						btn_enter.Click += (object sender, EventArgs e) => {
							EditText_KeyUpEvent (this, (int)global::Android.Views.Keycode.Enter, -1);
						};
						NewCtrl.Ctrl_Button_Enter = btn_enter;
					}
				} else {
					// Other text boxes get the same key-up handler but no Enter button.
					FentaRix.EditTextKeyListener ed = new FentaRix.EditTextKeyListener ();
					ed.KeyUpEvent += new FentaRix.KeyEventHander (EditText_KeyUpEvent);
					N_Edit.SetOnKeyListener (ed);
				}
				// Stock-number boxes also react to taps through StockNumber_OnClick.
				if (NewCtrl.ColumnType == CNStr.c_TableLine_ColumnType_StockNumber) {
					N_Edit.Click += StockNumber_OnClick;
				}
			} else if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_Date.ToUpper () || DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper() == CNStr.c_CtrlType_DateTime.ToUpper ()) {
				// Dates are never typed: the keyboard is blocked and a tap goes to ComBox_OnClick
				// to choose the value.
				N_Edit.Hint = CNStr.c_Hint_Select;
				N_Edit.SetCursorVisible (false);
				N_Edit.InputType = global::Android.Text.InputTypes.Null;
				N_Edit.Click += ComBox_OnClick;
				N_Edit.TextChanged += new EventHandler<global::Android.Text.TextChangedEventArgs> (ComBox_TextChanged);
				N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs> (SelectText_FocusChange);
				//控件只读
				if (Convert.ToBoolean (DRow [CNStr.c_TableLine_CtrlReadOnly])) {
					// When read-only, only the flag and the hint change; the click, text and focus
					// handlers stay attached.
					NewCtrl.IsReadOnly = true;
					N_Edit.Hint = CNStr.c_Hint_NoInput;
				}
			} else if (NewCtrl.CtrlType.ToUpper () == CNStr.c_CtrlType_ComboBox.ToUpper () || NewCtrl.CtrlType.ToUpper () == CNStr.c_CtrlType_MultiCtrl.ToUpper () || NewCtrl.CtrlType.ToUpper () == CNStr.c_CtrlType_TextbuttonCtrl.ToUpper ()) {
				//控件只读
				if (Convert.ToBoolean (DRow [CNStr.c_TableLine_CtrlReadOnly])) {
					// This branch is entered by testing NewCtrl.CtrlType, not the row, so the
					// caller must have filled CtrlType before calling.
					N_Edit.SetCursorVisible (false);
					N_Edit.InputType = global::Android.Text.InputTypes.Null;
					NewCtrl.IsReadOnly = true;
				} else if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper () == CNStr.c_CtrlType_TextbuttonCtrl.ToUpper ()) {
					// An editable text-button control takes unsigned decimals only, e.g. "12.5"
					// but not "-1".
					N_Edit.InputType = global::Android.Text.InputTypes.NumberFlagDecimal | global::Android.Text.InputTypes.ClassNumber;
				}
				N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs> (Edit_FocusChange);
				// ComboBox controls get no TextChanged handler; their input is confirmed through
				// the Enter button instead.
				if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper () != CNStr.c_CtrlType_ComboBox.ToUpper ()) {
					N_Edit.TextChanged += new EventHandler<global::Android.Text.TextChangedEventArgs> (ComBox_TextChanged);
				} else {
					if (btn_enter != null) {
						btn_enter.Click += (object sender, EventArgs e) => {
							EditText_KeyUpEvent (this, (int)global::Android.Views.Keycode.Enter, -1);
						};
						NewCtrl.Ctrl_Button_Enter = btn_enter;
					}
				}
				NewCtrl.Ctrl_Button = btn_select;
				// Is_U_Button chooses which click handler the select button runs.
				if (NewCtrl.Is_U_Button == false) {
					btn_select.Click += Btn_SelectClick;
				} else {
					btn_select.Click += Btn_Edit_SelectClick;
				}
				//当控件类型是ComboBox时，拦截回车事件
				//编辑框绑定回车点击事件
				if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper () == CNStr.c_CtrlType_ComboBox.ToUpper ()) {
					// ComBox_SelectBtn holds a single button, so if several ComboBox rows are set
					// up, the last one wins.
					ComBox_SelectBtn = btn_select;
					if (NewCtrl.Is_U_Button == false) {
						FentaRix.EditTextKeyListener ed = new FentaRix.EditTextKeyListener ();
						// A ComboBox routes key-ups to SelectText_KeyUpEvent, but only when it
						// uses the default select button.
						ed.KeyUpEvent += new FentaRix.KeyEventHander (SelectText_KeyUpEvent);
						N_Edit.SetOnKeyListener (ed);
					}
				}
				if (DRow [CNStr.c_TableLine_CtrlType].ToString().ToUpper () == CNStr.c_CtrlType_TextbuttonCtrl.ToUpper ()) {
					TextButton_SelectBtn = btn_select;
					// Without the price-select privilege the select button stays visible but
					// disabled.
					if (User_Privilege.IsPriceSelect == false) {
						btn_select.Enabled = false;
					}
				}
			}
			// Each known column type stores NewCtrl in its own field. A second row with the same
			// column type replaces the earlier one.
			switch (NewCtrl.ColumnType) {
			case CNStr.c_TableLine_ColumnType_BarCode:
				Ctrl_D_BarCode = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_GoodsName:
				Ctrl_D_GoodsName = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Price:
				// User_Privilege can force the price box read-only even when the row allows
				// editing. The cast assumes CtrlName holds an EditText.
				Ctrl_D_Price = NewCtrl;
				//价格控件是否只读
				if (User_Privilege.IsPriceReadOnly == true) {
					((EditText)Ctrl_D_Price.CtrlName).SetCursorVisible (false);
					((EditText)Ctrl_D_Price.CtrlName).InputType = global::Android.Text.InputTypes.Null;
					Ctrl_D_Price.IsReadOnly = true;
				}
				break;
			case CNStr.c_TableLine_ColumnType_UnitName:
				Ctrl_D_UnitName = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_UnitRate:
				Ctrl_D_UnitRate = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Discount:
				Ctrl_D_Discount = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Tax:
				Ctrl_D_Tax = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_GoodsNumber:
				// Removing before adding keeps repeated setup from attaching the label handler
				// twice.
				N_Lab.Click -= GoodsNumber_LableOnClick;
				N_Lab.Click += GoodsNumber_LableOnClick;
				Ctrl_D_GoodsNumber = NewCtrl;
				// As with price, a privilege can lock the quantity box regardless of the row's
				// flag.
				if (User_Privilege.IsNumberReadOnly == true) {
					((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible (false);
					((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = global::Android.Text.InputTypes.Null;
					Ctrl_D_GoodsNumber.IsReadOnly = true;
				}
				// SetOnKeyListener keeps one listener per view. If CtrlName is this N_Edit, this
				// replaces the listener set above. Any exception, such as a failed cast, is
				// swallowed.
				try {
					FentaRix.EditTextKeyListener ed = new FentaRix.EditTextKeyListener ();
					ed.KeyUpEvent += new FentaRix.KeyEventHander (GoodsNumber_KeyUpEvent);
					((EditText)Ctrl_D_GoodsNumber.CtrlName).SetOnKeyListener (ed);
				} catch {
				}

				break;
			case CNStr.c_TableLine_ColumnType_BatchNo:
				Ctrl_D_BatchNo = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_BatchNo_ProductDate:
				Ctrl_D_BatchNo_ProductDate = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_BatchNo_ValidDate:
				Ctrl_D_BatchNo_ValidDate = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_IsGift:
				Ctrl_D_IsGift = NewCtrl;
				break;
			// Stock and InStock columns share one field, as do OutInStock and OutStock below.
			case CNStr.c_TableLine_ColumnType_Stock:
			case CNStr.c_TableLine_ColumnType_InStock:
				Ctrl_D_Stock = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Stock_Position:
				Ctrl_D_Stock_Position = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_OutInStock:
			case CNStr.c_TableLine_ColumnType_OutStock:
				Ctrl_D_OutInStock = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_OutInStock_Position:
				Ctrl_D_OutInStock_Position = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_StockNumber:
				Ctrl_D_StockNumber = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Color:
				Ctrl_D_Color = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Size:
				Ctrl_D_Size = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Auxiliary:
				Ctrl_D_Auxiliary = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Obj1:
				Ctrl_D_Obj1 = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Obj2:
				Ctrl_D_Obj2 = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Obj3:
				Ctrl_D_Obj3 = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Obj4:
				Ctrl_D_Obj4 = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_Obj5:
				Ctrl_D_Obj5 = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_AllocationPrice:
				Ctrl_D_AllocationPrice = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_LargeUnit:
				Ctrl_D_LargeUnit = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_LargeQty:
				Ctrl_D_LargeQty = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_MediumUnit:
				Ctrl_D_MediumUnit = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_MediumQty:
				Ctrl_D_MediumQty = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_DiscountPrice:
				Ctrl_D_DiscountPrice = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_OriginalPrice:
				Ctrl_D_OriginalPrice = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_CostPrice:
				Ctrl_D_CostPrice = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_GiftQty:
				Ctrl_D_GiftQty = NewCtrl;
				break;
			case CNStr.c_TableLine_ColumnType_TaxPrice:
				Ctrl_D_TaxPrice = NewCtrl;
				break;
			default:
				// Column types not listed above go to BindSpecialControl with false as its first
				// argument, passing NewCtrl on by ref.
				BindSpecialControl (false, NewCtrl.ColumnType, ref NewCtrl);
				break;
			}
		}
	}
}
