using System;

using System.Runtime.CompilerServices;

using Android.Content;
using Android.OS;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Views.InputMethods;

using static FentaRix.Global_Variables;

using static FentaRix.Struct_Class;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Activity.cs
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Activity : Activity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
                return;

            try
            {
                EditText Edit = (EditText)sender;
                // Tag holds the control's index as text or a number; non-numeric, empty or
                // out-of-range tags throw here and the outer catch silently drops the event.
                int Obj = Convert.ToInt16(Edit.Tag);
                CtrlMessage ctrl;

                #region 設置Ctrl物件

                if (Obj >= 0)
                    ctrl = M_CtrlList[Obj];
                else
                {
                    // Negative tags mark detail-row controls, encoded as -(index + 100); for
                    // example, tag -103 selects D_CtrlList[3]. Tags from -1 to -99 would give a
                    // negative index and throw.
                    Obj = Math.Abs(Obj) - 100;
                    ctrl = D_CtrlList[Obj];
                }

                #endregion

                #region 计算控件长度

                // Len1 is the combined horizontal margin of the reference view, subtracted from
                // every width so the field fits beside it.
                int Len1 = ((ViewGroup.MarginLayoutParams)Margin_Ref_View.LayoutParameters).LeftMargin +
                      ((ViewGroup.MarginLayoutParams)Margin_Ref_View.LayoutParameters).RightMargin;
                // The row is the edit's grandparent, so the edit must sit inside a container that
                // is a direct child of a TableRow, or the cast throws.
                TableRow tbrow = (TableRow)Edit.Parent.Parent; ;
                // Obj6 is normalised to an empty string because the width branches below call
                // ToString on it.
                if (ctrl.Obj6 == null)
                    ctrl.Obj6 = "";

                #endregion

                #region 获取焦点改变背景颜色，并进行相关设置

                if (Edit.IsFocused == true)
                {
                    tbrow.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);

                    #region 获取项目长度值

                    // Len2 and Len3 are the full footprint of each optional button (both margins
                    // plus width), zero when the button is absent, so the field shrinks by exactly
                    // the space the visible buttons take.
                    int Len2 = 0;
                    if (ctrl.Ctrl_Button_Enter != null)
                        Len2 = ((ViewGroup.MarginLayoutParams)ctrl.Ctrl_Button_Enter.LayoutParameters).LeftMargin +
                              ((ViewGroup.MarginLayoutParams)ctrl.Ctrl_Button_Enter.LayoutParameters).RightMargin +
                              ctrl.Ctrl_Button_Enter.LayoutParameters.Width;

                    int Len3 = 0;
                    if (ctrl.Ctrl_Button != null)
                        Len3 = ((ViewGroup.MarginLayoutParams)ctrl.Ctrl_Button.LayoutParameters).LeftMargin +
                              ((ViewGroup.MarginLayoutParams)ctrl.Ctrl_Button.LayoutParameters).RightMargin +
                              ctrl.Ctrl_Button.LayoutParameters.Width;

                    #endregion

                    // All buttons are hidden first, and each control-type branch then re-shows
                    // only the ones it uses, so no button stays visible from a previous type.
                    if (ctrl.Ctrl_Button_Enter != null)
                        ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;

                    if (ctrl.Ctrl_Button_Del != null)
                        ctrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;

                    if (ctrl.Ctrl_Button != null)
                        ctrl.Ctrl_Button.Visibility = ViewStates.Gone;

                    // Read-only fields (IsView true) get the highlight but keep their buttons
                    // hidden and their width unchanged.
                    if (!(Convert.ToBoolean(ctrl.Ctrl_DataRow["IsView"])))
                    {
                        if (ctrl.CtrlType.ToUpper() == "AutoTextView".ToUpper())
                        {
                            #region 是自动完成控件，进行处理

                            if (ctrl.Ctrl_Button_Enter != null)
                                ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Visible;

                            if ((IsExistingBill == false) && (ctrl.Ctrl_Button_Del != null))
                                ctrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;

                            if (ctrl.Ctrl_Button != null)
                                ctrl.Ctrl_Button.Visibility = ViewStates.Visible;

                            // Obj5 "1" sizes the field to the full available width; otherwise Obj4
                            // holds a pixel value, and "1" there means leave the width alone. For
                            // example, with screen width 1080, Len1 20, Len2 60, Len3 60, the
                            // width becomes 1080 - 20 - 60 - 60 - 5 = 935.
                            if ((string)ctrl.Obj5 == "1")
                            {
                                if ((IsDCtrl_ShowImage == true) && (ctrl.Obj6.ToString() == "0"))
                                    Edit.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Len1 - Len2 - Len3 - 5;
                                else
                                    Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1 - Len2 - Len3 - 5;
                            }
                            else
                            {
                                // A missing Obj4 is treated as "1", so the width is left unchanged
                                // instead of passing null to the conversion.
                                if (ctrl.Obj4 == null)
                                    ctrl.Obj4 = "1";

                                if (ctrl.Obj4.ToString() != "1")
                                {
                                    // Obj5 "0" uses Obj4 as the field's own width. Any other value
                                    // subtracts Obj4 from the screen width, also subtracting the
                                    // margins and a further half margin.
                                    if ((string)ctrl.Obj5 == "0")
                                        Edit.LayoutParameters.Width = Convert.ToInt32(ctrl.Obj4) - Len2 - Len3 - 5;
                                    else
                                        Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1 - Len2 - Len3 - 5 - Len1 / 2 - Convert.ToInt32(ctrl.Obj4);
                                }
                            }

                            #endregion
                        }
                        else if ((ctrl.CtrlType.ToUpper() == "NumberTextView".ToUpper()) || (ctrl.CtrlType.ToUpper() == "TwoNumberTextView".ToUpper()))
                        {
                            #region 是数字控件，进行处理

                            // Number fields never show the enter button, so only Len3 is
                            // subtracted.
                            if ((IsExistingBill == false) && (ctrl.Ctrl_Button_Del != null))
                                ctrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;

                            if (ctrl.Ctrl_Button != null)
                                ctrl.Ctrl_Button.Visibility = ViewStates.Visible;

                            if ((string)ctrl.Obj5 == "1")
                            {
                                if ((IsDCtrl_ShowImage == true) && (ctrl.Obj6.ToString() == "0"))
                                    Edit.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Len1 - Len3 - 5;
                                else
                                    Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1 - Len3 - 5;
                            }
                            else
                            {
                                if (ctrl.Obj4 == null)
                                    ctrl.Obj4 = "1";

                                if (ctrl.Obj4.ToString() != "1")
                                {
                                    if ((string)ctrl.Obj5 == "0")
                                        Edit.LayoutParameters.Width = Convert.ToInt32(ctrl.Obj4) - Len3 - 5;
                                    else
                                        Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1 - Len3 - 5 - Len1 / 2 - Convert.ToInt32(ctrl.Obj4);
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            #region 是其他控件，进行处理

                            // Other field types show no side buttons, so only the margins are
                            // removed from the width.
                            if ((IsExistingBill == false) && (ctrl.Ctrl_Button_Del != null))
                                ctrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;

                            if ((string)ctrl.Obj5 == "1")
                            {
                                if ((IsDCtrl_ShowImage == true) && (ctrl.Obj6.ToString() == "0"))
                                    Edit.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Len1;
                                else
                                    Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1;
                            }
                            else
                            {
                                if (ctrl.Obj4 == null)
                                    ctrl.Obj4 = "1";

                                if (ctrl.Obj4.ToString() != "1")
                                {
                                    if ((string)ctrl.Obj5 == "0")
                                        Edit.LayoutParameters.Width = Convert.ToInt32(ctrl.Obj4);
                                    else
                                        Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1 - Len1 / 2 - Convert.ToInt32(ctrl.Obj4);
                                }
                            }

                            #endregion
                        }

                        #region 通用处理

                        // These overrides run after the type branches so they take precedence over
                        // the visibility those branches set.
                        if (ctrl.Equals(Ctrl_D_GoodsName))
                        {
                            if (IsExistingBill == true)
                            {
                                // These lines call the buttons without null checks, so the
                                // goods-name control must have all three buttons.
                                ctrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                                ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                                ctrl.Ctrl_Button.Visibility = ViewStates.Gone;
                            }
                        }

                        // ctrl.Equals runs before the null check on Ctrl_D_Price, so the null
                        // check does not prevent a call on a null value. Only users with the
                        // IsPriceSelect right keep the price selection button.
                        if ((ctrl.Equals(Ctrl_D_Price)) && (Ctrl_D_Price != null))
                        {
                            ctrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;

                            if (Bill_Activity.User_Privilege.IsPriceSelect == false)
                                ctrl.Ctrl_Button.Visibility = ViewStates.Gone;
                        }

                        // The custom handler runs last, after layout and visibility are settled.
                        // Any exception it throws is swallowed so it cannot stop the rest of focus
                        // handling.
                        if (User_Change != null)
                        {
                            try
                            {
                                User_Change.Edit_IsFocused(this, ctrl);
                            }
                            catch
                            {
                            }
                        }

                        #endregion
                    }
                }
                else
                {
                    // On losing focus every button is hidden and the width is reset using the same
                    // Obj4/Obj5 rules with no button space, mirroring the "other control" branch.
                    tbrow.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);

                    if (ctrl.Ctrl_Button_Enter != null)
                        ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;

                    if (ctrl.Ctrl_Button_Del != null)
                        ctrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;

                    if (ctrl.Ctrl_Button != null)
                        ctrl.Ctrl_Button.Visibility = ViewStates.Gone;

                    #region 还原控件长度

                    if ((string)ctrl.Obj5 == "1")
                    {
                        if ((IsDCtrl_ShowImage == true) && (ctrl.Obj6.ToString() == "0"))
                            Edit.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350) - Len1;
                        else
                            Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1;
                    }
                    else
                    {
                        if (ctrl.Obj4 == null)
                            ctrl.Obj4 = "1";

                        if (ctrl.Obj4.ToString() != "1")
                        {
                            if ((string)ctrl.Obj5 == "0")
                                Edit.LayoutParameters.Width = Convert.ToInt32(ctrl.Obj4);
                            else
                                Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Len1 - Len1 / 2 - Convert.ToInt32(ctrl.Obj4);
                        }
                    }

                    #endregion
                }

                #endregion
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void StockNumber_OnClick(object sender, EventArgs e)
        {

        }
    }
}
