/*
 * Handles an EditText on the bill form gaining or losing focus. It finds the field's CtrlMessage
 * from the view's tag, sets the background of the enclosing TableRow, shows or hides the field's
 * side buttons, and recomputes the field's width. While the field has focus, the width of each
 * side button is subtracted so the field and its buttons fit in one row; when focus leaves, the
 * buttons are hidden and the field is sized without them. The method also writes default values
 * into the CtrlMessage's Obj6 and Obj4.
 */
using System;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Media;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
	public partial class Bill_FZ_Activity : Activity
	{
		#region Interface Event

		#region New_Edit_FocusChange
		/// <summary>
		/// Wired to both focus gain and loss of each bill field. Everything runs inside a try with
		/// an empty catch, so a failed cast, index or conversion stops the update at that point
		/// with no error shown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// Without a sender there is no EditText to resolve, so the method returns early.
			if (sender == null)
				return;

			try
			{
				// Throws if the sender is not an EditText, and the catch then ends the method.
				EditText theEdit = (EditText)sender;
				// The tag encodes which list the field belongs to and its index in that list.
				int tag = Convert.ToInt16(theEdit.Tag);

				CtrlMessage         theMsg;
				// A non-negative tag indexes M_CtrlList directly.
				if (tag >= 0)
					theMsg          = M_CtrlList[tag];
				else
				{
					// A negative tag holds a D_CtrlList index offset by 100, so tag -103 becomes
					// Math.Abs(-103) - 100 = 3.
					tag             = Math.Abs(tag) - 100;
					theMsg          = D_CtrlList[tag];
				}

				// Sum of ContentLayout's left and right margins, subtracted from the screen width
				// so the field fits inside the content area. For margins of 20 and 20 the value is
				// 40.
				int _nMarginLeftOfShowDetail      = ((ViewGroup.MarginLayoutParams)ContentLayout.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)ContentLayout.LayoutParameters).RightMargin;
				// 取得当前EditText的上级TableRow
				TableRow theRow = (TableRow)theEdit.Parent.Parent;
				//保护_arFromater 存在Obj6中。不能为null，暂时这么处理下
				if (theMsg.Obj6 == null)
				{
					// Later branches call Obj6.ToString(), which would throw on null, so an empty
					// string is stored first.
					theMsg.Obj6 = "";
				}


				// IsFocused tells a gain of focus from a loss, because the same handler runs for
				// both.
				if(theEdit.IsFocused)
				{
					theRow.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);

					// Each value is the button's left margin plus right margin plus its width. A
					// button with 10, 10 and 80 gives 100; a missing button counts as 0.
					int         _nEnter_width = 0, _nDel_width = 0;
					if (theMsg.Ctrl_Button_Enter != null)
						_nEnter_width   = ((ViewGroup.MarginLayoutParams)theMsg.Ctrl_Button_Enter.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)theMsg.Ctrl_Button_Enter.LayoutParameters).RightMargin + theMsg.Ctrl_Button_Enter.LayoutParameters.Width;
					// _nDel_width is taken from Ctrl_Button, not from Ctrl_Button_Del.
					if (theMsg.Ctrl_Button != null)
						_nDel_width     = ((ViewGroup.MarginLayoutParams)theMsg.Ctrl_Button.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)theMsg.Ctrl_Button.LayoutParameters).RightMargin + theMsg.Ctrl_Button.LayoutParameters.Width;

					// 只有获取到焦点之后才对buttons的显示情况进行修改，否则一般情况下将这两个Button隐藏掉
					if (theMsg.Ctrl_Button_Enter != null)
						theMsg.Ctrl_Button_Enter.Visibility     = ViewStates.Gone;
					// All buttons are hidden first, so only the buttons the type branch below
					// turns back on are left showing.
					if (theMsg.Ctrl_Button_Del != null)
						theMsg.Ctrl_Button_Del.Visibility       = ViewStates.Gone;
					if (theMsg.Ctrl_Button != null)
						theMsg.Ctrl_Button.Visibility           = ViewStates.Gone;

					// When this data-row flag is true, the buttons stay hidden and the field keeps
					// its current width.
					if (!Convert.ToBoolean(theMsg.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7548)]))
					{
						// Set different button according to different type
						#region 设置每种类型的EditText的宽度
						
						// 商品字段可能会存在按照数据源进行查询的条件
						if(theMsg.CtrlType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7462).ToUpper())
						{
							// In this branch all three buttons can be shown, so both button widths
							// are taken off the field width.
							if (theMsg.Ctrl_Button_Enter != null)
								theMsg.Ctrl_Button_Enter.Visibility         = ViewStates.Visible;
							// The delete button appears only when the form is not in read-only
							// mode.
							if (!IsReadOnlyMode)
							{
								if (theMsg.Ctrl_Button_Del != null)
									theMsg.Ctrl_Button_Del.Visibility           = ViewStates.Visible;
							}
							if (theMsg.Ctrl_Button != null)
								theMsg.Ctrl_Button.Visibility           = ViewStates.Visible;

							// 要区分是不是整行显示的控件
							if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1652)) // 整行显示
							{
								// With screen 1080, margins 40 and two 100-wide buttons, the field
								// width is 1080 - 40 - 100 - 100 - 5 = 835.
								if (IsDCtrl_ShowImage && theMsg.Obj6 .ToString()== LookupStrings.StringLookup.NG7y7jFGA9(1326))
									theEdit.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - _nMarginLeftOfShowDetail - _nEnter_width - _nDel_width - 5;
								else
									theEdit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail - _nEnter_width - _nDel_width - 5;
							}
							else //不是整行显示
							{
								//中间控件宽度
								if (theMsg.Obj4 == null)
								{
									// An empty Obj4 is filled with lookup 1652 and stored back
									// into the CtrlMessage. When Obj4 holds that value, no width
									// is set.
									theMsg.Obj4 = LookupStrings.StringLookup.NG7y7jFGA9(1652);
								}
								if (theMsg.Obj4 != LookupStrings.StringLookup.NG7y7jFGA9(1652))
								{
									// In this layout Obj4 is a pixel width, and the button widths
									// and 5 are subtracted from it.
									if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1326))
										theEdit.LayoutParameters.Width = Convert.ToInt32(theMsg.Obj4) - _nEnter_width - _nDel_width - 5;
									else // 显示方式为TwoColumns Left
									{
										// This is the screen width less the margins, the buttons,
										// 5, half the margins and the Obj4 width. For example,
										// 1080 - 40 - 100 - 100 - 5 - 20 - 300 = 515.
										theEdit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail - _nEnter_width - _nDel_width - 5 - _nMarginLeftOfShowDetail / 2 - Convert.ToInt32(theMsg.Obj4);
									}
								}
							}
						}
						else if(theMsg.CtrlType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7246).ToUpper() || theMsg.CtrlType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(9518).ToUpper())
						{
							// For these two types no enter button is shown, so only _nDel_width is
							// subtracted below.
							if (!IsReadOnlyMode)
							{
								if (theMsg.Ctrl_Button_Del != null)
									theMsg.Ctrl_Button_Del.Visibility           = ViewStates.Visible;
							}
							if (theMsg.Ctrl_Button != null)
								theMsg.Ctrl_Button.Visibility           = ViewStates.Visible;

							if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1652))
							{
								if (IsDCtrl_ShowImage && theMsg.Obj6.ToString() == LookupStrings.StringLookup.NG7y7jFGA9(1326))
									theEdit.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - _nMarginLeftOfShowDetail - _nDel_width - 5;
								else
									theEdit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail - _nDel_width - 5;
							}
							else
							{
								if (theMsg.Obj4 == null)
								{
									theMsg.Obj4 = LookupStrings.StringLookup.NG7y7jFGA9(1652);
								}
								if (theMsg.Obj4 != LookupStrings.StringLookup.NG7y7jFGA9(1652))
								{
									if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1326))
										theEdit.LayoutParameters.Width = Convert.ToInt32(theMsg.Obj4) - _nDel_width - 5;
									else // 显示方式为TwoColumns Left
									{
										theEdit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail - _nDel_width - 5 - _nMarginLeftOfShowDetail / 2 - Convert.ToInt32(theMsg.Obj4);
									}
								}
							}
						}
						else
						{
							// Any other type shows at most the delete button, and no button width
							// is subtracted here.
							if (!IsReadOnlyMode)
							{
								if (theMsg.Ctrl_Button_Del != null)
									theMsg.Ctrl_Button_Del.Visibility           = ViewStates.Visible;
							}

							if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1652))
							{
								if (IsDCtrl_ShowImage && theMsg.Obj6.ToString() == LookupStrings.StringLookup.NG7y7jFGA9(1326))
									theEdit.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - _nMarginLeftOfShowDetail;
								else
									theEdit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail;
							}
							else
							{
								if (theMsg.Obj4 == null)
								{
									theMsg.Obj4 = LookupStrings.StringLookup.NG7y7jFGA9(1652);
								}
								if (theMsg.Obj4 != LookupStrings.StringLookup.NG7y7jFGA9(1652))
								{
									if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1326))
										theEdit.LayoutParameters.Width = Convert.ToInt32(theMsg.Obj4);
									else // 显示方式为TwoColumns Left
									{
										theEdit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail - _nMarginLeftOfShowDetail / 2 - Convert.ToInt32(theMsg.Obj4);
									}
								}
							}
						}
						#endregion

						// For the goods-name field in read-only mode, all three buttons are hidden
						// again. None is null-checked, so a missing button ends the method through
						// the catch.
						if (theMsg.Equals(Ctrl_D_GoodsName) && IsReadOnlyMode)
						{
							theMsg.Ctrl_Button_Del.Visibility       = ViewStates.Gone;
							theMsg.Ctrl_Button_Enter.Visibility     = ViewStates.Gone;
							theMsg.Ctrl_Button.Visibility           = ViewStates.Gone;
						}

						// The price field never shows the delete button. Its Ctrl_Button stays
						// visible only if the user is allowed to pick a price.
						if (theMsg.Equals(Ctrl_D_Price) && Ctrl_D_Price != null)
						{
							theMsg.Ctrl_Button_Del.Visibility       = ViewStates.Gone;
							if (!User_Privilege.IsPriceSelect)
								theMsg.Ctrl_Button.Visibility       = ViewStates.Gone;
						}
					}
				}
				else
				{
					// On focus loss the row goes back to its normal background. The field is then
					// sized as in the focused case but with no button widths or 5 subtracted.
					theRow.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
					// 这种布局的情况下，会直接隐藏掉按钮
					if (theMsg.Ctrl_Button_Enter != null)
						theMsg.Ctrl_Button_Enter.Visibility         = ViewStates.Gone;
					if (theMsg.Ctrl_Button_Del != null)
						theMsg.Ctrl_Button_Del.Visibility           = ViewStates.Gone;
					if (theMsg.Ctrl_Button != null)
						theMsg.Ctrl_Button.Visibility               = ViewStates.Gone;
					
					// 要区分是不是整行显示的控件
					if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1652)) // 整行显示
					{
						if (IsDCtrl_ShowImage && theMsg.Obj6.ToString() == LookupStrings.StringLookup.NG7y7jFGA9(1326))
							theEdit.LayoutParameters.Width   = FunctionSet.GetAndroid_Width(350) - _nMarginLeftOfShowDetail;
						else
							theEdit.LayoutParameters.Width   = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail;
					}
					else //不是整行显示
					{
						//中间控件宽度
						if (theMsg.Obj4 == null)
						{
							theMsg.Obj4 = LookupStrings.StringLookup.NG7y7jFGA9(1652);
						}
						if (theMsg.Obj4 != LookupStrings.StringLookup.NG7y7jFGA9(1652))
						{
							if ((string)theMsg.Obj5 == LookupStrings.StringLookup.NG7y7jFGA9(1326))
								theEdit.LayoutParameters.Width = Convert.ToInt32(theMsg.Obj4);
							else // 显示方式为TwoColumns Left
							{
								// With the same example values, this gives 1080 - 40 - 20 - 300 =
								// 720.
								theEdit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - _nMarginLeftOfShowDetail - _nMarginLeftOfShowDetail / 2 - Convert.ToInt32(theMsg.Obj4);
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		#endregion
		#endregion
	}
}
