/*
 * Builds the activity's right-hand settings menu inside ContentLayout, as a vertical run of
 * checkbox rows, action buttons and thin white divider lines. Each setting checkbox carries a Java
 * string in its Tag, shares the Right_Menu_CheckBox_Save click handler and is recorded in
 * Right_Menu_CtrlList. Once everything is built, Right_Menu_Ctrl_SetValue runs over that list.
 * Some sections depend on conditions: user privilege and the bill handler, ExtraInfo,
 * Global_Variables.Is_ColorSize, the bill type and the pay setting. The optional billHandler can
 * add its own views and a button. Any failure outside the handler's own guarded calls ends in a
 * single error message.
 */
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
	public partial class Bill_SN_Activity : Activity
	{
		/// <summary>
		/// Clears and rebuilds the whole menu on each call, so calling it again replaces the menu
		/// instead of adding a second copy. The order of the AddView calls fixes the top-to-bottom
		/// order of the sections.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void Right_Menu_Set()
		{
			try
			{
				// The menu is cleared first. Without this, each call would add another full set of
				// rows under the old ones.
				ContentLayout.RemoveAllViews();
				// One row height is computed from Right_Menu_Ctrl_Height and reused for every
				// checkbox and button below, so all rows stay the same height.
				int height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
				// In a horizontal row the first checkbox gets width -2 (WRAP_CONTENT) and the
				// second gets -1 (MATCH_PARENT). The first takes only the width it needs and the
				// second fills the rest of the row.
				LinearLayout linearLayout = new LinearLayout(this)
				{
					Orientation = Orientation.Horizontal
				};
				CheckBox checkBox = new CheckBox(this);
				CheckBox checkBox2 = new CheckBox(this);
				// The children are added before their LayoutParameters are touched. A view only
				// gets default layout params when it is added to a parent, so the Width and Height
				// settings below would fail on a view that was never added.
				linearLayout.AddView(checkBox);
				linearLayout.AddView(checkBox2);
				checkBox.Text = Licensing.Core.ResourceStrings.ReadStoredString(1896);
				checkBox2.Text = Licensing.Core.ResourceStrings.ReadStoredString(1912);
				// View.Tag holds a Java object, so the tag text is wrapped in Java.Lang.String.
				// Right_Menu_CheckBox_Save and the other code reading Right_Menu_CtrlList can then
				// tell the checkboxes apart by this tag.
				checkBox.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(1924));
				checkBox2.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(1944));
				checkBox.Click += Right_Menu_CheckBox_Save;
				checkBox2.Click += Right_Menu_CheckBox_Save;
				// Every setting checkbox goes into Right_Menu_CtrlList, so
				// Right_Menu_Ctrl_SetValue at the end can reach it.
				Right_Menu_CtrlList.Add(checkBox);
				Right_Menu_CtrlList.Add(checkBox2);
				checkBox.LayoutParameters.Width = -2;
				checkBox.LayoutParameters.Height = height;
				checkBox2.LayoutParameters.Width = -1;
				checkBox2.LayoutParameters.Height = height;
				checkBox.SetTextColor(Android.Graphics.Color.White);
				checkBox2.SetTextColor(Android.Graphics.Color.White);
				checkBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				checkBox2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				// The row is added to ContentLayout before its own params are set, for the same
				// reason as its children. Width -1 stretches it across the menu, and height -2
				// fits the checkbox height.
				ContentLayout.AddView(linearLayout);
				linearLayout.LayoutParameters.Width = -1;
				linearLayout.LayoutParameters.Height = -2;
				Button button = new Button(this);
				ContentLayout.AddView(button);
				button.Text = Licensing.Core.ResourceStrings.ReadStoredString(1964);
				button.SetTextColor(Android.Graphics.Color.White);
				button.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
				button.LayoutParameters.Width = -1;
				button.LayoutParameters.Height = height;
				// This button runs PrintBill. It has no tag and is not added to
				// Right_Menu_CtrlList.
				button.Click += PrintBill;
				// A divider is an empty LinearLayout 2 pixels high with a white background, with 8
				// pixels of margin above and below. The cast needs ContentLayout to hand out
				// margin-capable layout params. If it does not, the exception goes to the outer
				// catch.
				LinearLayout divider = new LinearLayout(this);
				ContentLayout.AddView(divider);
				divider.LayoutParameters.Width = -1;
				divider.LayoutParameters.Height = 2;
				divider.SetBackgroundColor(Android.Graphics.Color.White);
				((ViewGroup.MarginLayoutParams)divider.LayoutParameters).SetMargins(0, 8, 0, 8);
				// A second checkbox row, built the same way as the first. The first two texts
				// match the first row, but the tags differ, so the saved settings stay separate.
				LinearLayout linearLayout2 = new LinearLayout(this)
				{
					Orientation = Orientation.Horizontal
				};
				CheckBox checkBox3 = new CheckBox(this);
				CheckBox checkBox4 = new CheckBox(this);
				linearLayout2.AddView(checkBox3);
				linearLayout2.AddView(checkBox4);
				checkBox3.Text = Licensing.Core.ResourceStrings.ReadStoredString(1896);
				checkBox4.Text = Licensing.Core.ResourceStrings.ReadStoredString(1912);
				checkBox3.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(1976));
				checkBox4.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(1996));
				checkBox3.Click += Right_Menu_CheckBox_Save;
				checkBox4.Click += Right_Menu_CheckBox_Save;
				Right_Menu_CtrlList.Add(checkBox3);
				Right_Menu_CtrlList.Add(checkBox4);
				checkBox3.LayoutParameters.Width = -2;
				checkBox3.LayoutParameters.Height = height;
				checkBox4.LayoutParameters.Width = -1;
				checkBox4.LayoutParameters.Height = height;
				checkBox3.SetTextColor(Android.Graphics.Color.White);
				checkBox4.SetTextColor(Android.Graphics.Color.White);
				checkBox3.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				checkBox4.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				ContentLayout.AddView(linearLayout2);
				linearLayout2.LayoutParameters.Width = -1;
				linearLayout2.LayoutParameters.Height = -2;
				Button button2 = new Button(this);
				ContentLayout.AddView(button2);
				// The text comes from the PC_Print_BtnText field instead of a stored string, and a
				// click runs OnPrintClick.
				button2.Text = PC_Print_BtnText;
				button2.SetTextColor(Android.Graphics.Color.White);
				button2.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
				button2.LayoutParameters.Width = -1;
				button2.LayoutParameters.Height = height;
				button2.Click += OnPrintClick;
				LinearLayout divider2 = new LinearLayout(this);
				ContentLayout.AddView(divider2);
				divider2.LayoutParameters.Width = -1;
				divider2.LayoutParameters.Height = 2;
				divider2.SetBackgroundColor(Android.Graphics.Color.White);
				((ViewGroup.MarginLayoutParams)divider2.LayoutParameters).SetMargins(0, 8, 0, 8);
				// The check section is shown only when both tests pass.
				// User_Privilege.IsBill_Check must be true. Then, if a billHandler exists,
				// IsBill_Check_Jurisdiction must also accept this bill. With no handler, the
				// privilege alone decides. For example, privilege true and handler null gives flag
				// true.
				bool flag = true;
				if (!Bill_SN_Activity.User_Privilege.IsBill_Check)
				{
					flag = false;
				}
				else if (billHandler != null && !billHandler.IsBill_Check_Jurisdiction(this, BillName))
				{
					flag = false;
				}
				// When flag is false the whole block is skipped: its checkbox row, the
				// OnCheckClick button and its divider. Those two checkboxes then never enter
				// Right_Menu_CtrlList.
				if (flag)
				{
					LinearLayout linearLayout3 = new LinearLayout(this)
					{
						Orientation = Orientation.Horizontal
					};
					CheckBox checkBox5 = new CheckBox(this);
					CheckBox checkBox6 = new CheckBox(this);
					linearLayout3.AddView(checkBox5);
					linearLayout3.AddView(checkBox6);
					checkBox5.Text = Licensing.Core.ResourceStrings.ReadStoredString(1896);
					checkBox6.Text = Licensing.Core.ResourceStrings.ReadStoredString(2016);
					checkBox5.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2028));
					checkBox6.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2048));
					checkBox5.Click += Right_Menu_CheckBox_Save;
					checkBox6.Click += Right_Menu_CheckBox_Save;
					Right_Menu_CtrlList.Add(checkBox5);
					Right_Menu_CtrlList.Add(checkBox6);
					checkBox5.LayoutParameters.Width = -2;
					checkBox5.LayoutParameters.Height = height;
					checkBox6.LayoutParameters.Width = -1;
					checkBox6.LayoutParameters.Height = height;
					checkBox5.SetTextColor(Android.Graphics.Color.White);
					checkBox6.SetTextColor(Android.Graphics.Color.White);
					checkBox5.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
					checkBox6.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
					ContentLayout.AddView(linearLayout3);
					linearLayout3.LayoutParameters.Width = -1;
					linearLayout3.LayoutParameters.Height = -2;
					Button button3 = new Button(this);
					ContentLayout.AddView(button3);
					button3.Text = Licensing.Core.ResourceStrings.ReadStoredString(2068);
					button3.SetTextColor(Android.Graphics.Color.White);
					button3.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
					button3.LayoutParameters.Width = -1;
					button3.LayoutParameters.Height = height;
					button3.Click += OnCheckClick;
					LinearLayout divider3 = new LinearLayout(this);
					ContentLayout.AddView(divider3);
					divider3.LayoutParameters.Width = -1;
					divider3.LayoutParameters.Height = 2;
					divider3.SetBackgroundColor(Android.Graphics.Color.White);
					((ViewGroup.MarginLayoutParams)divider3.LayoutParameters).SetMargins(0, 8, 0, 8);
				}
				// Single full-width checkboxes are added straight to ContentLayout, with no row
				// wrapper, each followed by its own divider.
				CheckBox checkBox7 = new CheckBox(this);
				ContentLayout.AddView(checkBox7);
				checkBox7.SetTextColor(Android.Graphics.Color.White);
				checkBox7.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				checkBox7.LayoutParameters.Width = -1;
				checkBox7.LayoutParameters.Height = height;
				checkBox7.Text = Licensing.Core.ResourceStrings.ReadStoredString(2080);
				checkBox7.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2106));
				checkBox7.Click += Right_Menu_CheckBox_Save;
				Right_Menu_CtrlList.Add(checkBox7);
				LinearLayout divider4 = new LinearLayout(this);
				ContentLayout.AddView(divider4);
				divider4.LayoutParameters.Width = -1;
				divider4.LayoutParameters.Height = 2;
				divider4.SetBackgroundColor(Android.Graphics.Color.White);
				((ViewGroup.MarginLayoutParams)divider4.LayoutParameters).SetMargins(0, 8, 0, 8);
				CheckBox checkBox8 = new CheckBox(this);
				ContentLayout.AddView(checkBox8);
				checkBox8.SetTextColor(Android.Graphics.Color.White);
				checkBox8.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				checkBox8.LayoutParameters.Width = -1;
				checkBox8.LayoutParameters.Height = height;
				checkBox8.Text = Licensing.Core.ResourceStrings.ReadStoredString(2142);
				checkBox8.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2166));
				checkBox8.Click += Right_Menu_CheckBox_Save;
				Right_Menu_CtrlList.Add(checkBox8);
				LinearLayout divider5 = new LinearLayout(this);
				ContentLayout.AddView(divider5);
				divider5.LayoutParameters.Width = -1;
				divider5.LayoutParameters.Height = 2;
				divider5.SetBackgroundColor(Android.Graphics.Color.White);
				((ViewGroup.MarginLayoutParams)divider5.LayoutParameters).SetMargins(0, 8, 0, 8);
				// This row is built in a different statement order from the earlier rows, with the
				// click handlers attached after the list entry. The result is the same because
				// nothing fires before the method returns.
				LinearLayout linearLayout4 = new LinearLayout(this)
				{
					Orientation = Orientation.Horizontal
				};
				CheckBox checkBox9 = new CheckBox(this);
				CheckBox checkBox10 = new CheckBox(this);
				linearLayout4.AddView(checkBox9);
				linearLayout4.AddView(checkBox10);
				checkBox9.Text = Licensing.Core.ResourceStrings.ReadStoredString(2204);
				checkBox10.Text = Licensing.Core.ResourceStrings.ReadStoredString(2220);
				checkBox9.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2232));
				checkBox10.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2262));
				Right_Menu_CtrlList.Add(checkBox9);
				Right_Menu_CtrlList.Add(checkBox10);
				checkBox9.LayoutParameters.Width = -2;
				checkBox9.LayoutParameters.Height = height;
				checkBox10.LayoutParameters.Width = -1;
				checkBox10.LayoutParameters.Height = height;
				checkBox9.SetTextColor(Android.Graphics.Color.White);
				checkBox10.SetTextColor(Android.Graphics.Color.White);
				checkBox9.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				checkBox10.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				checkBox9.Click += Right_Menu_CheckBox_Save;
				checkBox10.Click += Right_Menu_CheckBox_Save;
				ContentLayout.AddView(linearLayout4);
				linearLayout4.LayoutParameters.Width = -1;
				linearLayout4.LayoutParameters.Height = -2;
				LinearLayout divider6 = new LinearLayout(this);
				ContentLayout.AddView(divider6);
				divider6.LayoutParameters.Width = -1;
				divider6.LayoutParameters.Height = 2;
				divider6.SetBackgroundColor(Android.Graphics.Color.White);
				((ViewGroup.MarginLayoutParams)divider6.LayoutParameters).SetMargins(0, 8, 0, 8);
				// The second checkbox of this row is always created and listed. When ExtraInfo is
				// not empty, its text becomes a stored prefix plus ExtraValue. Otherwise it is set
				// to Gone, which hides it and frees its space, but it stays in
				// Right_Menu_CtrlList.
				if (ExtraInfo != "")
				{
					checkBox10.Text = Licensing.Core.ResourceStrings.ReadStoredString(2304) + ExtraValue;
				}
				else
				{
					checkBox10.Visibility = ViewStates.Gone;
				}
				// The caption and three-checkbox row appear only when
				// Global_Variables.Is_ColorSize is false. The first two checkboxes wrap their
				// content and the third fills the remaining width.
				if (!Global_Variables.Is_ColorSize)
				{
					TextView textView = new TextView(this);
					ContentLayout.AddView(textView);
					textView.SetTextColor(Android.Graphics.Color.White);
					textView.Text = Licensing.Core.ResourceStrings.ReadStoredString(2312);
					textView.LayoutParameters.Width = -1;
					textView.LayoutParameters.Height = -2;
					LinearLayout linearLayout5 = new LinearLayout(this)
					{
						Orientation = Orientation.Horizontal
					};
					CheckBox checkBox11 = new CheckBox(this);
					CheckBox checkBox12 = new CheckBox(this);
					CheckBox checkBox13 = new CheckBox(this);
					linearLayout5.AddView(checkBox11);
					linearLayout5.AddView(checkBox12);
					linearLayout5.AddView(checkBox13);
					checkBox11.Text = Licensing.Core.ResourceStrings.ReadStoredString(2336);
					checkBox12.Text = Licensing.Core.ResourceStrings.ReadStoredString(2348);
					checkBox13.Text = Licensing.Core.ResourceStrings.ReadStoredString(2360);
					checkBox11.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2372));
					checkBox12.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2396));
					checkBox13.Tag = new Java.Lang.String(Licensing.Core.ResourceStrings.ReadStoredString(2422));
					checkBox11.Click += Right_Menu_CheckBox_Save;
					checkBox12.Click += Right_Menu_CheckBox_Save;
					checkBox13.Click += Right_Menu_CheckBox_Save;
					Right_Menu_CtrlList.Add(checkBox11);
					Right_Menu_CtrlList.Add(checkBox12);
					Right_Menu_CtrlList.Add(checkBox13);
					checkBox11.LayoutParameters.Width = -2;
					checkBox11.LayoutParameters.Height = height;
					checkBox12.LayoutParameters.Width = -2;
					checkBox12.LayoutParameters.Height = height;
					checkBox13.LayoutParameters.Width = -1;
					checkBox13.LayoutParameters.Height = height;
					checkBox11.SetTextColor(Android.Graphics.Color.White);
					checkBox12.SetTextColor(Android.Graphics.Color.White);
					checkBox13.SetTextColor(Android.Graphics.Color.White);
					checkBox11.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
					checkBox12.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
					checkBox13.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
					ContentLayout.AddView(linearLayout5);
					linearLayout5.LayoutParameters.Width = -1;
					linearLayout5.LayoutParameters.Height = -2;
					LinearLayout divider7 = new LinearLayout(this);
					ContentLayout.AddView(divider7);
					divider7.LayoutParameters.Width = -1;
					divider7.LayoutParameters.Height = 2;
					divider7.SetBackgroundColor(Android.Graphics.Color.White);
					((ViewGroup.MarginLayoutParams)divider7.LayoutParameters).SetMargins(0, 8, 0, 8);
				}
				// From here on, items are added through the Right_Menu_CheckBox_Add helper, which
				// takes a text and a tag value. This first item is added only when
				// SN_ChangeClass.IsBarCode_SN_Bill accepts the current BillName.
				if (SN_ChangeClass.IsBarCode_SN_Bill(BillName))
				{
					Right_Menu_CheckBox_Add(this, Licensing.Core.ResourceStrings.ReadStoredString(2450), Licensing.Core.ResourceStrings.ReadStoredString(2464));
				}
				Right_Menu_CheckBox_Add(this, Licensing.Core.ResourceStrings.ReadStoredString(2492), Licensing.Core.ResourceStrings.ReadStoredString(2508));
				Right_Menu_CheckBox_Add(this, Licensing.Core.ResourceStrings.ReadStoredString(2534), Licensing.Core.ResourceStrings.ReadStoredString(2550));
				// IsShow_Pay reports through a ref argument that starts as false. The payment
				// button that opens ShowPaymentDialog is added only when it sets the value to
				// true.
				bool Is_Pay = false;
				XH_Bill.User_ChangeClass.IsShow_Pay(ref Is_Pay);
				if (Is_Pay)
				{
					Right_Menu_Button_Add(this, Licensing.Core.ResourceStrings.ReadStoredString(2598), ShowPaymentDialog);
				}
				// The handler's extra views go in their own empty catch. An exception there is
				// ignored instead of reaching the outer catch, so the rest of the menu is still
				// built and Right_Menu_Ctrl_SetValue still runs.
				try
				{
					if (billHandler != null)
					{
						billHandler.IsAdd_Right_SetInge_View(this, ref ContentLayout);
					}
				}
				catch
				{
				}
				// billHandler is read once into a local, and only that copy is used for the null
				// test and the call.
				IBill_SN_Activity handler = billHandler;
				if (handler != null)
				{
					try
					{
						// The handler can fill in Btn_Text and set up btnnew through the ref
						// arguments. An empty Btn_Text means it declined, and the prepared button
						// is then dropped without being added.
						string Btn_Text = "";
						Button btnnew = new Button(this);
						handler.IsAdd_SetInge_Button(this, ref ContentLayout, ref Btn_Text, ref btnnew);
						if (Btn_Text != "")
						{
							// The text is set on the button and also passed to
							// Right_Menu_Button_Add together with the button itself.
							btnnew.Text = Btn_Text;
							Right_Menu_Button_Add(this, Btn_Text, btnnew);
						}
					}
					catch
					{
					}
				}
				// Runs last, after every checkbox has been registered in Right_Menu_CtrlList,
				// including those added through the helpers and by the handler.
				Right_Menu_Ctrl_SetValue();
			}
			catch
			{
				// Any exception outside the two guarded handler blocks lands here. It shows a
				// single error message through MessgeError, and the menu is left as far as it had
				// been built.
				Global_Variables.FunctionSet.MessgeError(this, null, Licensing.Core.ResourceStrings.ReadStoredString(2610), "", "", true);
			}
		}
	}
}
