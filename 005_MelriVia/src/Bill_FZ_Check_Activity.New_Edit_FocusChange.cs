/*
 * Handles focus changes on the edit fields of a bill form by finding each field's control record
 * and restyling its row. A non-negative Tag indexes M_CtrlList and a negative one indexes
 * D_CtrlList. On gaining focus it highlights the enclosing TableRow, hides every helper button,
 * and, unless the record's LockFlag is set, shows the buttons allowed by control type, IsChange
 * and privileges while narrowing the field to leave room for them. On losing focus it restores the
 * normal background, hides the buttons and widens the field again with no button space subtracted.
 * Any exception is caught and ignored, so a failure leaves the row as it was.
 */
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// The JIT is told never to inline this method, so it always runs as its own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void New_Edit_FocusChange(Object sender, View.FocusChangeEventArgs e)
        {
            // A null sender has no Tag or parent row to work with, so the handler does nothing.
            if (sender == null)
                return;
            // Everything below runs inside a catch-all, so a bad tag, a failed cast or an
            // out-of-range index silently ends the handler.
            try
            {
                EditText Ctrl_LongClick_EditText = (EditText)sender;
                // The Tag must convert to a 16-bit integer; its sign picks which control list the
                // record comes from.
                int Ctl_Tag = Convert.ToInt16(Ctrl_LongClick_EditText.Tag);
                CtrlMessage ctrlMsg;
                if (Ctl_Tag >= 0)
                {
                    ctrlMsg = M_CtrlList[Ctl_Tag];
                }
                else
                {
                    // Negative tags are offset by 100, so -105 gives Math.Abs(-105) - 100 = 5 and
                    // selects D_CtrlList[5]; only tags of -100 or below give a non-negative index.
                    Ctl_Tag = Math.Abs(Ctl_Tag) - 100;
                    ctrlMsg = D_CtrlList[Ctl_Tag];
                }
                // Ctrl_Margin is the container's left plus right margin, for example 16 + 16 = 32,
                // and is subtracted from every full-width calculation below.
                int Ctrl_Margin = ((ViewGroup.MarginLayoutParams)containerLayout.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)containerLayout.LayoutParameters).RightMargin;


                // The edit field is expected to sit two levels below a TableRow; the whole row,
                // not the field, receives the focus background.
                TableRow Ctrl_LongClick_TableRow = (TableRow) Ctrl_LongClick_EditText.Parent.Parent;

                #region 更改颜色
                // Obj6 is later compared through ToString(), so a null is replaced by an empty
                // string, which counts as "not 1".
                if (ctrlMsg.Obj6 == null)
                    ctrlMsg.Obj6 = "";


                if (Ctrl_LongClick_EditText.IsFocused)
                {
                    Ctrl_LongClick_TableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    // leftAdd is the horizontal space the Enter button takes up, its two margins
                    // plus its width. It is read from its layout parameters, so it is known even
                    // while the button is hidden.
                    var leftAdd = 0;
                    if (ctrlMsg.Ctrl_Button_Enter != null)
                    {
                        leftAdd = ((ViewGroup.MarginLayoutParams)ctrlMsg.Ctrl_Button_Enter.LayoutParameters).LeftMargin +
                                   ((ViewGroup.MarginLayoutParams)ctrlMsg.Ctrl_Button_Enter.LayoutParameters).RightMargin +
                                   ctrlMsg.Ctrl_Button_Enter.LayoutParameters.Width;
                    }
                    // rightAdd is the same measure for Ctrl_Button; both are computed before any
                    // visibility change.
                    var rightAdd = 0;
                    if (ctrlMsg.Ctrl_Button != null)
                    {
                        rightAdd = ((ViewGroup.MarginLayoutParams) ctrlMsg.Ctrl_Button.LayoutParameters).LeftMargin +
                                    ((ViewGroup.MarginLayoutParams) ctrlMsg.Ctrl_Button.LayoutParameters).RightMargin +
                                    ctrlMsg.Ctrl_Button.LayoutParameters.Width;
                    }

                    // All three buttons are hidden first, so only those re-shown below remain
                    // visible; a locked field keeps all of them hidden and keeps its width.
                    if (ctrlMsg.Ctrl_Button_Enter != null)
                        ctrlMsg.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    if (ctrlMsg.Ctrl_Button_Del != null)
                        ctrlMsg.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    if (ctrlMsg.Ctrl_Button != null)
                        ctrlMsg.Ctrl_Button.Visibility = ViewStates.Gone;
                    if (!Convert.ToBoolean(ctrlMsg.Ctrl_DataRow["LockFlag"])) //锁定标识
                    {
                        // Control types are compared case-insensitively by upper-casing both
                        // sides.
                        if (ctrlMsg.CtrlType.ToUpper() == "MAutoCompleteTextView".ToUpper())
                        {
                            if (ctrlMsg.Ctrl_Button_Enter != null)
                                ctrlMsg.Ctrl_Button_Enter.Visibility = ViewStates.Visible;
                            // The delete button is offered only while IsChange is false; the same
                            // rule holds in every branch.
                            if (!IsChange)
                            {
                                if (ctrlMsg.Ctrl_Button_Del != null)
                                    ctrlMsg.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }
                            if (ctrlMsg.Ctrl_Button != null)
                                ctrlMsg.Ctrl_Button.Visibility = ViewStates.Visible;

                            // When Obj5 is "0" the field fills the available width. With screen
                            // 1080, margin 32, leftAdd 100 and rightAdd 120 it becomes 1080 - 32 -
                            // 100 - 120 - 5 = 823; with the image shown and Obj6 "1",
                            // GetAndroid_Width(350) replaces the screen width.
                            if ((string)ctrlMsg.Obj5 == "0")
                            {
                                if (IsDCtrl_ShowImage && ctrlMsg.Obj6.ToString() == "1")
                                {
                                    Ctrl_LongClick_EditText.LayoutParameters.Width =
                                        FunctionSet.GetAndroid_Width(350) - Ctrl_Margin - leftAdd - rightAdd-5;
                                }
                                else
                                {
                                    Ctrl_LongClick_EditText.LayoutParameters.Width =
                                        CommonVariable.Android_ScreenWidth -
                                        Ctrl_Margin - leftAdd - rightAdd - 5;
                                }
                            }
                            else
                            {
                                // A null Obj4 is treated as "0", and an Obj4 of "0" leaves the
                                // width unchanged in this branch.
                                if (ctrlMsg.Obj4 == null)
                                    ctrlMsg.Obj4 = "0";
                                if (ctrlMsg.Obj4.ToString() != "0")
                                {
                                    if ((string) ctrlMsg.Obj5 == "1")
                                    {
                                        // When Obj5 is "1", Obj4 is used as a fixed width minus
                                        // the button space: 600 - 100 - 120 - 5 = 375.
                                        Ctrl_LongClick_EditText.LayoutParameters.Width =
                                            Convert.ToInt32(ctrlMsg.Obj4) - leftAdd - rightAdd - 5;
                                    }
                                    else
                                    {
                                        // Any other Obj5 subtracts Obj4 from the screen width
                                        // after a further half margin: 1080 - 32 - 100 - 120 - 5 -
                                        // 16 - 300 = 507.
                                        Ctrl_LongClick_EditText.LayoutParameters.Width =
                                            CommonVariable.Android_ScreenWidth - Ctrl_Margin - leftAdd - rightAdd- 5 -
                                            (Ctrl_Margin/2) - Convert.ToInt32(ctrlMsg.Obj4);
                                    }
                                }
                            }
                        
                        }
                        else if (ctrlMsg.CtrlType.ToUpper() == "HLLTextView".ToUpper() || ctrlMsg.CtrlType.ToUpper() == "OcxEditText".ToUpper())
                        {
                            if (!IsChange)
                            {
                                if (ctrlMsg.Ctrl_Button_Del != null)
                                    ctrlMsg.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }

                            if (ctrlMsg.Ctrl_Button != null)
                                ctrlMsg.Ctrl_Button.Visibility = ViewStates.Visible;
                            if ((string) ctrlMsg.Obj5 == "0")
                            {
                                if (IsDCtrl_ShowImage && ctrlMsg.Obj6.ToString() == "1")
                                {
                                    Ctrl_LongClick_EditText.LayoutParameters.Width =
                                        FunctionSet.GetAndroid_Width(350) - Ctrl_Margin - rightAdd-5;
                                }
                                else
                                {
                                    Ctrl_LongClick_EditText.LayoutParameters.Width =
                                        CommonVariable.Android_ScreenWidth - Ctrl_Margin - rightAdd- 5;
                                }
                            }
                            else
                            {
                                if (ctrlMsg.Obj4 == null)
                                    ctrlMsg.Obj4 = "0";
                                if (ctrlMsg.Obj4.ToString() != "0")
                                {
                                    if ((string) ctrlMsg.Obj5 == "1")
                                    {
                                        Ctrl_LongClick_EditText.LayoutParameters.Width =
                                            Convert.ToInt32(ctrlMsg.Obj4) - rightAdd - 5;
                                    }
                                    else
                                    {
                                        Ctrl_LongClick_EditText.LayoutParameters.Width =
                                            CommonVariable.Android_ScreenWidth - Ctrl_Margin - rightAdd - 5 -
                                            (Ctrl_Margin/2) - Convert.ToInt32(ctrlMsg.Obj4);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // All other control types show at most the delete button, so their
                            // widths subtract no button space and no 5-pixel gap.
                            if (!IsChange)
                            {
                                if (ctrlMsg.Ctrl_Button_Del != null)
                                    ctrlMsg.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            }
                            // In this branch a null Obj5 is defaulted to "0" before it is
                            // compared.
                            if (ctrlMsg.Obj5 == null)
                                ctrlMsg.Obj5 = "0";
                            if (ctrlMsg.Obj5.ToString() == "0")
                            {
                                if (IsDCtrl_ShowImage && ctrlMsg.Obj6.ToString() == "1")
                                {
                                    Ctrl_LongClick_EditText.LayoutParameters.Width =
                                        FunctionSet.GetAndroid_Width(350) - Ctrl_Margin;
                                }
                                else
                                {
                                    Ctrl_LongClick_EditText.LayoutParameters.Width =
                                        CommonVariable.Android_ScreenWidth - Ctrl_Margin;
                                }
                            }
                            else
                            {
                                if (ctrlMsg.Obj4 == null)
                                    ctrlMsg.Obj4 = "0";
                                if (ctrlMsg.Obj4.ToString() != "0")
                                {
                                    if (ctrlMsg.Obj5.ToString() == "1")
                                    {
                                        Ctrl_LongClick_EditText.LayoutParameters.Width =
                                            Convert.ToInt32(ctrlMsg.Obj4);
                                    }
                                    else
                                    {
                                        Ctrl_LongClick_EditText.LayoutParameters.Width =
                                            CommonVariable.Android_ScreenWidth - Ctrl_Margin - (Ctrl_Margin/2) -
                                            Convert.ToInt32(ctrlMsg.Obj4);
                                    }
                                }
                                else
                                {
                                    // With Obj4 "0" this gives the same result as the formula
                                    // above minus zero, for example 1080 - 32 - 16 - 0 = 1032.
                                    Ctrl_LongClick_EditText.LayoutParameters.Width =
                                        CommonVariable.Android_ScreenWidth - Ctrl_Margin - (Ctrl_Margin/2) -
                                        Convert.ToInt32(ctrlMsg.Obj4);
                                }
                            }

                        }

                        #region 窗体存在某些指定控件则隐藏部分按钮

                        // For the goods-name control, editing mode (IsChange) hides all three
                        // buttons again. The record must then have all three, because they are set
                        // here without null checks.
                        if (ctrlMsg.Equals(Ctrl_D_GoodsName))
                        {
                            if (IsChange == true)
                            {
                                ctrlMsg.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                                ctrlMsg.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                                ctrlMsg.Ctrl_Button.Visibility = ViewStates.Gone;
                            }
                        }

                        // The price control never shows delete, and shows its selection button
                        // only when the user's IsPriceSelect privilege is set.
                        if (ctrlMsg.Equals(Ctrl_D_Price) && Ctrl_D_Price != null)
                        {
                            ctrlMsg.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                            if (!User_Privilege.IsPriceSelect)
                            {
                                ctrlMsg.Ctrl_Button.Visibility = ViewStates.Gone;
                            }
                        }

                        #endregion
                    }
                }
                else
                {
                    // Losing focus restores the normal row background and hides every button
                    // whatever the lock flag or control type.
                    Ctrl_LongClick_TableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                    if (ctrlMsg.Ctrl_Button_Enter != null)
                        ctrlMsg.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    if (ctrlMsg.Ctrl_Button_Del != null)
                        ctrlMsg.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    if (ctrlMsg.Ctrl_Button != null)
                        ctrlMsg.Ctrl_Button.Visibility = ViewStates.Gone;

                    // The null Obj5 is defaulted before the string cast, so a missing value takes
                    // the full-width path.
                    if (ctrlMsg.Obj5 == null)
                        ctrlMsg.Obj5 = "0";
                    if ((string)ctrlMsg.Obj5 == "0")
                     {
                        // These widths repeat the focused formulas without leftAdd, rightAdd and
                        // the 5-pixel gap, so the field grows back into the space the buttons
                        // used.
                        if (IsDCtrl_ShowImage && ctrlMsg.Obj6.ToString() == "1")
                        {
                            Ctrl_LongClick_EditText.LayoutParameters.Width =
                                FunctionSet.GetAndroid_Width(350) - Ctrl_Margin;
                        }
                        else
                        {
                            Ctrl_LongClick_EditText.LayoutParameters.Width =
                                CommonVariable.Android_ScreenWidth - Ctrl_Margin;
                        }
                       
                    }
                    else
                    {
                        if (ctrlMsg.Obj4 == null)
                            ctrlMsg.Obj4 = "0";
                        // Unlike the first two focused branches, an Obj4 of "0" still resets the
                        // width here, to screen minus one and a half margins.
                        if (ctrlMsg.Obj4.ToString() != "0")
                        {
                            if ((string) ctrlMsg.Obj5 == "1")
                            {
                                // Obj5 "1" restores the fixed Obj4 width unchanged, for example
                                // 600.
                                Ctrl_LongClick_EditText.LayoutParameters.Width = Convert.ToInt32(ctrlMsg.Obj4);
                            }
                            else
                            {
                                Ctrl_LongClick_EditText.LayoutParameters.Width =
                                    CommonVariable.Android_ScreenWidth - Ctrl_Margin - (Ctrl_Margin/2) -
                                    Convert.ToInt32(ctrlMsg.Obj4);
                            }
                        }
                        else
                        {
                            Ctrl_LongClick_EditText.LayoutParameters.Width =
                                CommonVariable.Android_ScreenWidth - Ctrl_Margin - (Ctrl_Margin/2) -
                                Convert.ToInt32(ctrlMsg.Obj4);
                        }
                    }
                }
                #endregion
                

            }
            catch
            {
                
            }
        }
    }
}
