/*
 * Handles focus changes on the activity's EditText input fields by restyling the field's row and
 * resizing the field around its side buttons. The field's Tag picks its control record from
 * M_CtrlList (non-negative tags) or D_CtrlList (negative tags), and that record supplies the
 * enter, delete and extra buttons plus the Obj4, Obj5 and Obj6 width settings. On gaining focus,
 * the enclosing TableRow gets the focused background, buttons are shown according to the control
 * type and AllowNoSource, and the field width shrinks by the space those buttons take. On losing
 * focus, the row gets the normal background, all three buttons are hidden and the width is
 * recomputed with no button space. Null Obj4, Obj5 and Obj6 values are filled in on the shared
 * record as a side effect, so later focus changes see them set.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;

using Android.Content;

using Android.Views;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// The signature matches View.FocusChange, so this method can be subscribed to that event
        /// on each field; NoInlining keeps it as its own method frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        { if (sender == null) return;
            // Any failure in the body lands in the empty catch, such as a sender that is not an
            // EditText, a bad Tag, an out-of-range index or a failed layout cast. The handler then
            // stops silently and keeps whatever background or visibility changes it had already
            // made.
            try
            {
                EditText ET_Temp = (EditText)sender;

                int ctrlIndex;
                // The Tag holds the control index; Convert.ToInt16 means a tag outside the Int16
                // range throws.
                ctrlIndex = Convert.ToInt16(ET_Temp.Tag);

                FentaRix.Struct_Class.CtrlMessage M_CtrlMessage;
                // Non-negative tags index M_CtrlList directly, while negative tags encode a
                // D_CtrlList index offset by 100.
                if (ctrlIndex >= 0)
                    M_CtrlMessage = M_CtrlList[ctrlIndex];
                else
                {
                    // For example, tag -103 gives 103 - 100 = 3, so D_CtrlList[3] is used. A tag
                    // between -1 and -99 yields a negative index and the lookup throws.
                    ctrlIndex = Math.Abs(ctrlIndex)-100;
                    M_CtrlMessage = D_CtrlList[ctrlIndex];
                }
                // This is the total horizontal margin of InputContainer, for example 10 + 10 = 20.
                // It is subtracted from screen-based widths so the field fits inside the
                // container, and several branches subtract a further containerMargin / 2.
                int containerMargin = ((ViewGroup.MarginLayoutParams)InputContainer.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)InputContainer.LayoutParameters).RightMargin;

                // Obj6 is later read with ToString() in several branches, and replacing null here
                // keeps those calls from throwing.
                if (M_CtrlMessage.Obj6 == null)
                    M_CtrlMessage.Obj6 = "";

                // The field is expected to sit two levels below a TableRow, and the row, not the
                // field, carries the focused or normal background.
                TableRow MyTableRow = (TableRow)ET_Temp.Parent.Parent;
                // This branches on the field's current IsFocused state rather than on the event
                // arguments.
                if (ET_Temp.IsFocused == true)
                {
                    MyTableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    // This is the space the enter button takes: its left and right margins plus
                    // its layout width, for example 4 + 4 + 60 = 68. It is zero when the record
                    // has no enter button.
                    int enterButtonWidth = 0;
                    if (M_CtrlMessage.Ctrl_Button_Enter != null)
                        enterButtonWidth = ((ViewGroup.MarginLayoutParams)M_CtrlMessage.Ctrl_Button_Enter.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)M_CtrlMessage.Ctrl_Button_Enter.LayoutParameters).RightMargin + M_CtrlMessage.Ctrl_Button_Enter.LayoutParameters.Width;
                    // The same sum is taken for Ctrl_Button, for example 68 again, or zero when it
                    // is absent.
                    int buttonWidth = 0;
                    if (M_CtrlMessage.Ctrl_Button != null)
                        buttonWidth = ((ViewGroup.MarginLayoutParams)M_CtrlMessage.Ctrl_Button.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)M_CtrlMessage.Ctrl_Button.LayoutParameters).RightMargin + M_CtrlMessage.Ctrl_Button.LayoutParameters.Width;

                    //获得焦点
                    if (M_CtrlMessage.Ctrl_Button_Enter != null)
                        M_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    if (M_CtrlMessage.Ctrl_Button_Del != null)
                        M_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    if (M_CtrlMessage.Ctrl_Button != null)
                        M_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone;

                    // All three buttons were hidden just above. Only when the data row's value
                    // read with stored string 7614 converts to false are buttons shown again and
                    // the width adjusted; otherwise the field stays as it was, with no buttons.
                    if (Convert.ToBoolean(M_CtrlMessage.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(7614)]) == false)//不禁用
                    {
                        // Control type stored string 7528, compared case-insensitively, can show
                        // all three buttons: enter, delete (only while AllowNoSource is false) and
                        // the extra button.
                        if (M_CtrlMessage.CtrlType.ToUpper() == Licensing.Core.ResourceStrings.ReadStoredString(7528).ToUpper())
                        {
                            if (M_CtrlMessage.Ctrl_Button_Enter != null)
                                M_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Visible;

                            if (AllowNoSource == false)
                            {
                                if (M_CtrlMessage.Ctrl_Button_Del != null)
                                    M_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }

                            if (M_CtrlMessage.Ctrl_Button != null)
                                M_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Visible;

                            // When Obj5 equals stored string 1672, the width follows the screen:
                            // screen 720, containerMargin 20 and both buttons at 68 give 720 - 20
                            // - 68 - 68 - 5 = 559. With IsDCtrl_ShowImage set and Obj6 equal to
                            // stored string 1338, GetAndroid_Width(350) replaces the screen width
                            // as the base.
                            if ((string)M_CtrlMessage.Obj5 == Licensing.Core.ResourceStrings.ReadStoredString(1672))
                            {
                                if (IsDCtrl_ShowImage && M_CtrlMessage.Obj6.ToString() == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                                    ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(350) - containerMargin - enterButtonWidth - buttonWidth - 5;
                                else
                                    ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - enterButtonWidth - buttonWidth - 5;
                            }
                            else
                            {
                                // A null Obj4 is stored as stored string 1672, so the next test
                                // skips resizing and the field keeps its current width.
                                if (M_CtrlMessage.Obj4 == null)
                                    M_CtrlMessage.Obj4 = Licensing.Core.ResourceStrings.ReadStoredString(1672);
                                if (M_CtrlMessage.Obj4 != Licensing.Core.ResourceStrings.ReadStoredString(1672))
                                {
                                    // Obj4 is now read as a number. With Obj5 equal to stored
                                    // string 1338 it is an absolute width, for example 400 - 68 -
                                    // 68 - 5 = 259. Otherwise it is subtracted from the screen
                                    // width together with one and a half container margins.
                                    if ((string)M_CtrlMessage.Obj5 == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                                        ET_Temp.LayoutParameters.Width = Convert.ToInt32(M_CtrlMessage.Obj4) - enterButtonWidth - buttonWidth - 5;
                                    else
                                        ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - enterButtonWidth - buttonWidth - 5 - containerMargin / 2 - Convert.ToInt32(M_CtrlMessage.Obj4);
                                }
                            }

                        }
                        else
                            if (M_CtrlMessage.CtrlType.ToUpper() == Licensing.Core.ResourceStrings.ReadStoredString(7312).ToUpper() || M_CtrlMessage.CtrlType.ToUpper() == Licensing.Core.ResourceStrings.ReadStoredString(9680).ToUpper())
                        {
                            // For control types stored string 7312 or 9680 no enter button is
                            // shown, so only the extra button's space is subtracted.
                            if (AllowNoSource == false)
                            {
                                if (M_CtrlMessage.Ctrl_Button_Del != null)
                                    M_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }

                            if (M_CtrlMessage.Ctrl_Button != null)
                                M_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Visible;

                            // The same width rules apply without enterButtonWidth, for example 720
                            // - 20 - 68 - 5 = 627.
                            if ((string)M_CtrlMessage.Obj5 == Licensing.Core.ResourceStrings.ReadStoredString(1672))
                            {
                                if (IsDCtrl_ShowImage && M_CtrlMessage.Obj6.ToString() == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                                    ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(350) - containerMargin - buttonWidth - 5;
                                else
                                    ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - buttonWidth - 5;
                            }
                            else
                            {
                                if (M_CtrlMessage.Obj4 == null)
                                    M_CtrlMessage.Obj4 = Licensing.Core.ResourceStrings.ReadStoredString(1672);
                                if (M_CtrlMessage.Obj4 != Licensing.Core.ResourceStrings.ReadStoredString(1672))
                                {
                                    if ((string)M_CtrlMessage.Obj5 == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                                        ET_Temp.LayoutParameters.Width = Convert.ToInt32(M_CtrlMessage.Obj4) - buttonWidth - 5;
                                    else
                                        ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - buttonWidth - 5 - containerMargin / 2 - Convert.ToInt32(M_CtrlMessage.Obj4);
                                }
                            }
                        }
                        else
                        {
                            // Any other control type shows at most the delete button, and its
                            // width reserves no button space, for example 720 - 20 = 700.
                            if (AllowNoSource == false)
                            {
                                if (M_CtrlMessage.Ctrl_Button_Del != null)
                                    M_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }
                            // Unlike the two branches above, a null Obj5 is first set to stored
                            // string 1672, so it takes the screen-width path.
                            if (M_CtrlMessage.Obj5 == null)
                                M_CtrlMessage.Obj5 = Licensing.Core.ResourceStrings.ReadStoredString(1672);

                            if (M_CtrlMessage.Obj5.ToString() == Licensing.Core.ResourceStrings.ReadStoredString(1672))
                            {
                                if (IsDCtrl_ShowImage && M_CtrlMessage.Obj6.ToString() == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                                    ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(350) - containerMargin;
                                else
                                    ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin;
                            }
                            else
                            {
                                if (M_CtrlMessage.Obj4 == null)
                                    M_CtrlMessage.Obj4 = Licensing.Core.ResourceStrings.ReadStoredString(1672);
                                // Unlike the branches above, this branch also assigns a width when
                                // Obj4 equals stored string 1672.
                                if (M_CtrlMessage.Obj4.ToString() != Licensing.Core.ResourceStrings.ReadStoredString(1672))
                                {
                                    if (M_CtrlMessage.Obj5.ToString() == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                                        ET_Temp.LayoutParameters.Width = Convert.ToInt32(M_CtrlMessage.Obj4);
                                    else
                                        ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - containerMargin / 2 - Convert.ToInt32(M_CtrlMessage.Obj4);
                                }
                                else
                                    ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - containerMargin / 2 - Convert.ToInt32(M_CtrlMessage.Obj4);
                            }
                        }


                        //商品名称
                        if (M_CtrlMessage.Equals(Ctrl_D_GoodsName))
                        {
                            // When the record is Ctrl_D_GoodsName and AllowNoSource is set, all
                            // three buttons shown above are hidden again. The width computed above
                            // already reserved their space and is not recomputed.
                            if (AllowNoSource)
                            {
                                M_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                                M_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                                M_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone;
                            }
                        }

                        //价格
                        if (M_CtrlMessage.Equals(Ctrl_D_Price) && Ctrl_D_Price != null)
                        {
                            // For Ctrl_D_Price the delete button is hidden in every case, and the
                            // extra button stays only when User_Privilege.IsPriceSelect is true.
                            M_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                            if (User_Privilege.IsPriceSelect == false)
                                M_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone;
                        }
                    }//是否禁用
                }
                else
                {
                    // On losing focus, the row returns to the normal background and all buttons
                    // are hidden whatever the type or the stored-string-7614 flag, so the width
                    // below subtracts no button space.
                    MyTableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);

                    if (M_CtrlMessage.Ctrl_Button_Enter != null)
                        M_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    if (M_CtrlMessage.Ctrl_Button_Del != null)
                        M_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    if (M_CtrlMessage.Ctrl_Button != null)
                        M_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone;


                    // The same Obj5 and Obj4 rules apply as in the focused branch. Screen 720 and
                    // containerMargin 20 give 700; an Obj4 of 400 with Obj5 equal to stored string
                    // 1338 gives 400, and with another Obj5 gives 720 - 20 - 10 - 400 = 290.
                    if (M_CtrlMessage.Obj5 == null)
                        M_CtrlMessage.Obj5 = Licensing.Core.ResourceStrings.ReadStoredString(1672);
                    if ((string)M_CtrlMessage.Obj5 == Licensing.Core.ResourceStrings.ReadStoredString(1672))
                    {
                        if (IsDCtrl_ShowImage && M_CtrlMessage.Obj6.ToString() == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                            ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(350) - containerMargin;
                        else
                            ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin;
                    }
                    else
                    {
                        if (M_CtrlMessage.Obj4 == null)
                            M_CtrlMessage.Obj4 = Licensing.Core.ResourceStrings.ReadStoredString(1672);
                        if (M_CtrlMessage.Obj4 != Licensing.Core.ResourceStrings.ReadStoredString(1672))
                        {
                            if ((string)M_CtrlMessage.Obj5 == Licensing.Core.ResourceStrings.ReadStoredString(1338))
                                ET_Temp.LayoutParameters.Width = Convert.ToInt32(M_CtrlMessage.Obj4);
                            else
                                ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - containerMargin / 2 - Convert.ToInt32(M_CtrlMessage.Obj4);
                        }
                        else
                            ET_Temp.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - containerMargin - containerMargin / 2 - Convert.ToInt32(M_CtrlMessage.Obj4);
                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The body is empty, so clicks routed here have no effect unless a derived class overrides
        /// this virtual method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void StockNumber_OnClick(object sender, EventArgs e)
        {
        }
    }
}
