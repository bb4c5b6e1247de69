/*
 * Shows a three-tab screen for barcode rules and fills every field from stored login settings. The
 * Save button checks the carton ranges, writes all fields back under the same keys, and then
 * rebuilds the shared static Struct_BarCodeRule. The struct is reset to zeros and empty strings,
 * then filled from the carton fields or the label fields, depending on which checkbox is checked.
 * A stored value of "0" marks the active rule. The two checkboxes are kept mutually exclusive by
 * handlers attached at the end of OnCreate. All views are locals in OnCreate, captured by the
 * click and checked-change lambdas.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;

namespace FentaRix
{
	/// <summary>
	/// The class has no fields of its own; all state lives in the view locals captured by
	/// OnCreate's lambdas and in the shared Struct_BarCodeRule and stored settings.
	/// </summary>
	[Activity(Label = "条码规则设置", Icon = "@drawable/Png14")]
	public class BarCodeRuleActivity : Activity
	{
		/// <summary>
		/// Setup runs in a fixed order: window features, layout, tabs, field loading, and only then
		/// the event handlers, so restoring stored state does not trigger the checkbox handlers.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// RequestWindowFeature has to run before SetContentView; Android rejects window
			// features requested after the content is set.
			this.RequestWindowFeature(WindowFeatures.NoTitle);
			this.SetContentView(Resource.Layout.BarCodeRule);
			this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			// Any exception during setup is swallowed by the empty catch at the bottom, so a
			// missing view id leaves the screen partly wired with no message.
			try
			{
				Button btn_Left = this.FindViewById<Button>(Resource.Id.BarCodeRule_BtnLeft);
				// Closes the screen without saving; edits are only persisted by the Save handler,
				// so unsaved changes are discarded.
				btn_Left.Click += delegate(object b, EventArgs c)
				{
					this.Finish();
				};
				TabHost tabHost = this.FindViewById<TabHost>(Resource.Id.BarCodeRule_tabHost1);
				// Setup must be called before AddTab when the TabHost is found with FindViewById
				// instead of being hosted by a TabActivity.
				tabHost.Setup();
				// Each tab shows an existing child layout by id, in the order Sign, Cut, K; the
				// GetChildAt(0..2) styling below relies on exactly these three tabs in this order.
				TabHost.TabSpec tabSpec = tabHost.NewTabSpec("Tab1");
				tabSpec.SetIndicator("标签规则设置");
				tabSpec.SetContent(Resource.Id.BarCodeRule_Sign_Layout);
				tabHost.AddTab(tabSpec);
				tabSpec = tabHost.NewTabSpec("Tab2");
				tabSpec.SetIndicator("纸箱规则设置");
				tabSpec.SetContent(Resource.Id.BarCodeRule_Cut_Layout);
				tabHost.AddTab(tabSpec);
				tabSpec = tabHost.NewTabSpec("Tab3");
				tabSpec.SetIndicator("卡板规则设置");
				tabSpec.SetContent(Resource.Id.BarCodeRule_K_Layout);
				tabHost.AddTab(tabSpec);
				// Each indicator's title view is found by a fixed framework id, cast to TextView,
				// and given size 20 and the shared edit text color.
				ViewGroup tabHostGroup = tabHost.TabWidget;
				((TextView)tabHostGroup.GetChildAt(0).FindViewById(16908310)).TextSize = 20f;
				((TextView)tabHostGroup.GetChildAt(1).FindViewById(16908310)).TextSize = 20f;
				((TextView)tabHostGroup.GetChildAt(2).FindViewById(16908310)).TextSize = 20f;
				((TextView)tabHostGroup.GetChildAt(0).FindViewById(16908310)).SetTextColor(CommonVariable.EditTextColor);
				((TextView)tabHostGroup.GetChildAt(1).FindViewById(16908310)).SetTextColor(CommonVariable.EditTextColor);
				((TextView)tabHostGroup.GetChildAt(2).FindViewById(16908310)).SetTextColor(CommonVariable.EditTextColor);
				// Carton-tab fields: most come in pairs, where 1 is the lower and 2 the upper
				// bound compared on save; ALLCount, Number3 and Price3 are single values.
				EditText Edit_Cut_ALLCount = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_ALLCount);
				EditText Edit_Cut_BarCode1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_BarCode1);
				EditText Edit_Cut_BarCode2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_BarCode2);
				EditText Edit_Cut_Code1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Code1);
				EditText Edit_Cut_Code2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Code2);
				EditText Edit_Cut_Number1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Number1);
				EditText Edit_Cut_Number2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Number2);
				EditText Edit_Cut_Number3 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Number3);
				EditText Edit_Cut_Price1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Price1);
				EditText Edit_Cut_Price2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Price2);
				EditText Edit_Cut_Price3 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Price3);
				EditText Edit_Cut_BatchNo1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_BatchNo1);
				EditText Edit_Cut_BatchNo2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_BatchNo2);
				EditText Edit_Cut_SN1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_SN1);
				EditText Edit_Cut_SN2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_SN2);
				CheckBox Edit_Cut_IsState = this.FindViewById<CheckBox>(Resource.Id.BarCodeRule_Cut_IsState);
				EditText Edit_Cut_Color1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Color1);
				EditText Edit_Cut_Color2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Color2);
				EditText Edit_Cut_Size1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Size1);
				EditText Edit_Cut_Size2 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Cut_Size2);
				// K_ fields are kept as text throughout and are never parsed as numbers on save.
				EditText K_BarCode31 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_K_BarCode31);
				EditText K_BarCode32 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_K_BarCode32);
				// Each field is loaded from the stored setting whose key matches its resource id
				// name, defaulting to an empty string; the Save handler writes back under the same
				// keys, so changing a key on only one side loses the value.
				Edit_Cut_ALLCount.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_ALLCount", "");
				Edit_Cut_BarCode1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_BarCode1", "");
				Edit_Cut_BarCode2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_BarCode2", "");
				Edit_Cut_Number1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Number1", "");
				Edit_Cut_Number2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Number2", "");
				Edit_Cut_Number3.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Number3", "");
				Edit_Cut_Price1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Price1", "");
				Edit_Cut_Price2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Price2", "");
				Edit_Cut_Price3.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Price3", "");
				Edit_Cut_BatchNo1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_BatchNo1", "");
				Edit_Cut_BatchNo2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_BatchNo2", "");
				Edit_Cut_SN1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_SN1", "");
				Edit_Cut_SN2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_SN2", "");
				Edit_Cut_Code1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Code1", "");
				Edit_Cut_Code2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Code2", "");
				K_BarCode31.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_K_BarCode31", "");
				K_BarCode32.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_K_BarCode32", "");
				Edit_Cut_Color1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Color1", "");
				Edit_Cut_Color2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Color2", "");
				Edit_Cut_Size1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Size1", "");
				Edit_Cut_Size2.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_Size2", "");
				// Only the two K_ fields get a numeric keyboard here. The Cut_ and Sign_ fields
				// keep their layout input type, so non-numeric text in them is caught only when
				// Save converts it.
				K_BarCode31.InputType = Android.Text.InputTypes.ClassNumber;
				K_BarCode32.InputType = Android.Text.InputTypes.ClassNumber;
				// A stored "0" means the carton rule is active; any other value, including the
				// empty default, leaves the box unchecked.
				if (FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Cut_IsState", "").ToString() == "0")
				{
					Edit_Cut_IsState.Checked = true;
				}
				Edit_Cut_IsState.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				// Label-tab fields are single values with no upper-bound partners, so Save runs no
				// range checks on any of them.
				EditText Edit_Sign_Code = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Code);
				EditText Edit_Sign_BarCode1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_BarCode1);
				EditText Edit_Sign_Number1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Number1);
				EditText Edit_Sign_Number3 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Number3);
				EditText Edit_Sign_Price1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Price1);
				EditText Edit_Sign_Price3 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Price3);
				EditText Edit_Sign_BatchNo1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_BatchNo1);
				EditText Edit_Sign_Color1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Color1);
				EditText Edit_Sign_Size1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Size1);
				EditText Edit_Sign_SN1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_SN1);
				CheckBox Edit_Sign_IsState = this.FindViewById<CheckBox>(Resource.Id.BarCodeRule_SignIsState);
				// The Save button is found in the label tab's layout, yet it saves the fields of
				// all three tabs.
				Button btnSave = this.FindViewById<Button>(Resource.Id.BarCodeRule_Sign_BtnSave);
				EditText Edit_Sign_Code1 = this.FindViewById<EditText>(Resource.Id.BarCodeRule_Sign_Code1);
				Edit_Sign_Code.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Code", "");
				Edit_Sign_BarCode1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_BarCode1", "");
				Edit_Sign_Number1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Number1", "");
				Edit_Sign_Number3.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Number3", "");
				Edit_Sign_Price1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Price1", "");
				Edit_Sign_Price3.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Price3", "");
				Edit_Sign_BatchNo1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_BatchNo1", "");
				Edit_Sign_SN1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_SN1", "");
				Edit_Sign_Color1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Color1", "");
				Edit_Sign_Size1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Size1", "");
				Edit_Sign_Code1.Text = FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_Code1", "");
				// Loaded before the checked-change handlers exist, so if both stored flags hold
				// "0", both boxes start checked.
				if (FunctionSet.ReadLoginSetValue(this, "BarCodeRule_Sign_IsState", "").ToString() == "0")
				{
					Edit_Sign_IsState.Checked = true;
				}
				// Clears only the label code field; nothing is stored until Save is pressed.
				this.FindViewById<Button>(Resource.Id.BarCodeRule_Sign_Code_Del).Click += delegate(object s, EventArgs e)
				{
					Edit_Sign_Code.Text = "";
				};
				Edit_Sign_IsState.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				// Validates, then persists, then rebuilds Struct_BarCodeRule. The range checks run
				// in the nested order below and stop at the first failing pair, before any setting
				// is written.
				btnSave.Click += delegate(object ss, EventArgs ee)
				{
					try
					{
						// A pair is compared only when both sides are non-blank; &&
						// short-circuits, so Convert.ToInt32 never sees a blank. Example: BarCode1
						// "12" and BarCode2 "8" gives 12 > 8, shows the error, and saves nothing.
						// "5" and "" skips the check. Text that is non-numeric or outside int
						// range throws, and the catch below reports a save failure.
						if (Edit_Cut_BarCode1.Text.Trim() != "" && Edit_Cut_BarCode2.Text.Trim() != "" && Convert.ToInt32(Edit_Cut_BarCode1.Text.Trim()) > Convert.ToInt32(Edit_Cut_BarCode2.Text.Trim()))
						{
							FunctionSet.MessgeError(this, null, "条码值起 不能大于 条码值止！", "", "", true);
						}
						else
						{
							if (Edit_Cut_Number1.Text.Trim() != "" && Edit_Cut_Number2.Text.Trim() != "" && Convert.ToInt32(Edit_Cut_Number1.Text.Trim()) > Convert.ToInt32(Edit_Cut_Number2.Text.Trim()))
							{
								FunctionSet.MessgeError(this, null, "流水号起 不能大于 流水号止！", "", "", true);
							}
							else
							{
								// Price1 and Price2 are compared like the other pairs; Price3 has
								// no partner and is never range-checked.
								if (Edit_Cut_Price1.Text.Trim() != "" && Edit_Cut_Price2.Text.Trim() != "" && Convert.ToInt32(Edit_Cut_Price1.Text.Trim()) > Convert.ToInt32(Edit_Cut_Price2.Text.Trim()))
								{
									FunctionSet.MessgeError(this, null, "SCALE 不能大于 SCALE MAX！", "", "", true);
								}
								else
								{
									if (Edit_Cut_BatchNo1.Text.Trim() != "" && Edit_Cut_BatchNo2.Text.Trim() != "" && Convert.ToInt32(Edit_Cut_BatchNo1.Text.Trim()) > Convert.ToInt32(Edit_Cut_BatchNo2.Text.Trim()))
									{
										FunctionSet.MessgeError(this, null, "批号起 不能大于 批号止！", "", "", true);
									}
									else
									{
										if (Edit_Cut_SN1.Text.Trim() != "" && Edit_Cut_SN2.Text.Trim() != "" && Convert.ToInt32(Edit_Cut_SN1.Text.Trim()) > Convert.ToInt32(Edit_Cut_SN2.Text.Trim()))
										{
											FunctionSet.MessgeError(this, null, "SN起 不能大于 SN止！", "", "", true);
										}
										else
										{
											if (Edit_Cut_Color1.Text.Trim() != "" && Edit_Cut_Color2.Text.Trim() != "" && Convert.ToInt32(Edit_Cut_Color1.Text.Trim()) > Convert.ToInt32(Edit_Cut_Color2.Text.Trim()))
											{
												FunctionSet.MessgeError(this, null, "颜色起 不能大于 颜色止！", "", "", true);
											}
											else
											{
												if (Edit_Cut_Size1.Text.Trim() != "" && Edit_Cut_Size2.Text.Trim() != "" && Convert.ToInt32(Edit_Cut_Size1.Text.Trim()) > Convert.ToInt32(Edit_Cut_Size2.Text.Trim()))
												{
													FunctionSet.MessgeError(this, null, "规格起 不能大于 规格止！", "", "", true);
												}
												else
												{
													// Every field is written as raw, untrimmed text,
													// including Code1, Code2 and all Sign_ values, which
													// no check above covers.
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Code1", Edit_Cut_Code1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Code2", Edit_Cut_Code2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_ALLCount", Edit_Cut_ALLCount.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_BarCode1", Edit_Cut_BarCode1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_BarCode2", Edit_Cut_BarCode2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Number1", Edit_Cut_Number1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Number2", Edit_Cut_Number2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Number3", Edit_Cut_Number3.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Price1", Edit_Cut_Price1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Price2", Edit_Cut_Price2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Price3", Edit_Cut_Price3.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_BatchNo1", Edit_Cut_BatchNo1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_BatchNo2", Edit_Cut_BatchNo2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_SN1", Edit_Cut_SN1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_SN2", Edit_Cut_SN2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Color1", Edit_Cut_Color1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Color2", Edit_Cut_Color2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Size1", Edit_Cut_Size1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_Size2", Edit_Cut_Size2.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Code1", Edit_Sign_Code1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Code", Edit_Sign_Code.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_BarCode1", Edit_Sign_BarCode1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Number1", Edit_Sign_Number1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Number3", Edit_Sign_Number3.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Price1", Edit_Sign_Price1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Price3", Edit_Sign_Price3.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_BatchNo1", Edit_Sign_BatchNo1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_SN1", Edit_Sign_SN1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Color1", Edit_Sign_Color1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_Size1", Edit_Sign_Size1.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_K_BarCode31", K_BarCode31.Text, false, "");
													FunctionSet.SaveLoginSetValue(this, "BarCodeRule_K_BarCode32", K_BarCode32.Text, false, "");
													// The shared struct is reset field by field before
													// refilling, so values from a previously active rule
													// do not remain when the other rule or neither is
													// chosen. K_BarCode1 and K_BarCode2 are the
													// exception: they take the untrimmed K_ text
													// whatever the checkboxes say.
													Struct_BarCodeRule.RuleType = "";
													Struct_BarCodeRule.ALLCount = 0;
													Struct_BarCodeRule.BarCode1 = 0;
													Struct_BarCodeRule.BarCode2 = 0;
													Struct_BarCodeRule.BatchNo1 = 0;
													Struct_BarCodeRule.BatchNo2 = 0;
													Struct_BarCodeRule.Number1 = 0;
													Struct_BarCodeRule.Number2 = 0;
													Struct_BarCodeRule.Number3 = 0;
													Struct_BarCodeRule.Price1 = 0;
													Struct_BarCodeRule.Price2 = 0;
													Struct_BarCodeRule.Price3 = 0;
													Struct_BarCodeRule.SN1 = 0;
													Struct_BarCodeRule.SN2 = 0;
													Struct_BarCodeRule.Code1 = 0;
													Struct_BarCodeRule.Code2 = 0;
													Struct_BarCodeRule.Sign_Code = "";
													Struct_BarCodeRule.K_BarCode1 = K_BarCode31.Text;
													Struct_BarCodeRule.K_BarCode2 = K_BarCode32.Text;
													Struct_BarCodeRule.Color1 = 0;
													Struct_BarCodeRule.Color2 = 0;
													Struct_BarCodeRule.Size1 = 0;
													Struct_BarCodeRule.Size2 = 0;
													// An unchecked carton box clears its stored flag. A
													// checked one clears the label flag and stores "0"
													// for the carton flag, so only one rule is restored
													// as active next time. It then parses each Cut_
													// field as an int, with a blank giving 0.
													if (!Edit_Cut_IsState.Checked)
													{
														FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_IsState", "", false, "");
													}
													else
													{
														FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_IsState", "", false, "");
														FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_IsState", "0", false, "");
														Struct_BarCodeRule.RuleType = "Carton";
														// A non-numeric value in a field the range checks
														// skipped, such as ALLCount or Number3, throws here.
														// By then the settings are already written and the
														// struct reset, so the catch reports the failure and
														// the struct stays partly filled.
														Struct_BarCodeRule.ALLCount = ((Edit_Cut_ALLCount.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_ALLCount.Text.Trim()) : 0);
														Struct_BarCodeRule.BarCode1 = ((Edit_Cut_BarCode1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_BarCode1.Text.Trim()) : 0);
														Struct_BarCodeRule.BarCode2 = ((Edit_Cut_BarCode2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_BarCode2.Text.Trim()) : 0);
														Struct_BarCodeRule.BatchNo1 = ((Edit_Cut_BatchNo1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_BatchNo1.Text.Trim()) : 0);
														Struct_BarCodeRule.BatchNo2 = ((Edit_Cut_BatchNo2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_BatchNo2.Text.Trim()) : 0);
														Struct_BarCodeRule.Number1 = ((Edit_Cut_Number1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Number1.Text.Trim()) : 0);
														Struct_BarCodeRule.Number2 = ((Edit_Cut_Number2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Number2.Text.Trim()) : 0);
														Struct_BarCodeRule.Number3 = ((Edit_Cut_Number3.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Number3.Text.Trim()) : 0);
														Struct_BarCodeRule.Price1 = ((Edit_Cut_Price1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Price1.Text.Trim()) : 0);
														Struct_BarCodeRule.Price2 = ((Edit_Cut_Price2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Price2.Text.Trim()) : 0);
														Struct_BarCodeRule.Price3 = ((Edit_Cut_Price3.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Price3.Text.Trim()) : 0);
														Struct_BarCodeRule.SN1 = ((Edit_Cut_SN1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_SN1.Text.Trim()) : 0);
														Struct_BarCodeRule.SN2 = ((Edit_Cut_SN2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_SN2.Text.Trim()) : 0);
														Struct_BarCodeRule.Code1 = ((Edit_Cut_Code1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Code1.Text.Trim()) : 0);
														Struct_BarCodeRule.Code2 = ((Edit_Cut_Code2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Code2.Text.Trim()) : 0);
														Struct_BarCodeRule.Size1 = ((Edit_Cut_Size1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Size1.Text.Trim()) : 0);
														Struct_BarCodeRule.Size2 = ((Edit_Cut_Size2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Size2.Text.Trim()) : 0);
														Struct_BarCodeRule.Color1 = ((Edit_Cut_Color1.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Color1.Text.Trim()) : 0);
														Struct_BarCodeRule.Color2 = ((Edit_Cut_Color2.Text.Trim() != "") ? Convert.ToInt32(Edit_Cut_Color2.Text.Trim()) : 0);
													}
													// The label branch runs after the carton branch. If
													// both boxes are checked, it sets RuleType to Label
													// and replaces the shared fields it assigns, while
													// carton-only fields such as BarCode2 keep their
													// carton values. Only these final Sign_IsState
													// writes pass true as the fourth argument; every
													// earlier save passes false.
													if (!Edit_Sign_IsState.Checked)
													{
														FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_IsState", "", true, "");
													}
													else
													{
														FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Cut_IsState", "", false, "");
														FunctionSet.SaveLoginSetValue(this, "BarCodeRule_Sign_IsState", "0", true, "");
														Struct_BarCodeRule.RuleType = "Label";
														// Sign_Code is stored as trimmed text, not parsed.
														// Label mode fills the first field of each pair plus
														// Number3 and Price3, leaving the upper bounds at
														// the reset value of 0.
														Struct_BarCodeRule.Sign_Code = Edit_Sign_Code.Text.Trim();
														Struct_BarCodeRule.BarCode1 = ((Edit_Sign_BarCode1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_BarCode1.Text.Trim()) : 0);
														Struct_BarCodeRule.BatchNo1 = ((Edit_Sign_BatchNo1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_BatchNo1.Text.Trim()) : 0);
														Struct_BarCodeRule.Number1 = ((Edit_Sign_Number1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_Number1.Text.Trim()) : 0);
														Struct_BarCodeRule.Number3 = ((Edit_Sign_Number3.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_Number3.Text.Trim()) : 0);
														Struct_BarCodeRule.Price1 = ((Edit_Sign_Price1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_Price1.Text.Trim()) : 0);
														Struct_BarCodeRule.Price3 = ((Edit_Sign_Price3.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_Price3.Text.Trim()) : 0);
														Struct_BarCodeRule.SN1 = ((Edit_Sign_SN1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_SN1.Text.Trim()) : 0);
														Struct_BarCodeRule.Code1 = ((Edit_Sign_Code1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_Code1.Text.Trim()) : 0);
														Struct_BarCodeRule.Color1 = ((Edit_Sign_Color1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_Color1.Text.Trim()) : 0);
														Struct_BarCodeRule.Size1 = ((Edit_Sign_Size1.Text.Trim() != "") ? Convert.ToInt32(Edit_Sign_Size1.Text.Trim()) : 0);
													}
													// Reached only when every range check and every
													// conversion has succeeded.
													Toast.MakeText(this, "条码规则保存成功！", ToastLength.Short).Show();
												}
											}
										}
									}
								}
							}
						}
					}
					catch (Exception exception)
					{
						// Any exception from the checks, conversions or saves ends up here;
						// settings written before the throw are not rolled back.
						FunctionSet.MessgeError(this, exception, "", "保存数据失败！", "保存条码规则", true);
					}
				};
				// Attached after the stored flags are applied, so loading cannot trigger it.
				// Checking one box unchecks the other. Unchecking does nothing, so both boxes may
				// end unchecked, which saves neither rule as active.
				Edit_Cut_IsState.CheckedChange += delegate(object ss, CompoundButton.CheckedChangeEventArgs ee)
				{
					if (Edit_Cut_IsState.Checked)
					{
						Edit_Sign_IsState.Checked = false;
					}
				};
				// Setting Checked to false on the carton box fires its handler, which does nothing
				// because that box is now unchecked, so the two handlers never loop.
				Edit_Sign_IsState.CheckedChange += delegate(object ss, CompoundButton.CheckedChangeEventArgs ee)
				{
					if (Edit_Sign_IsState.Checked)
					{
						Edit_Cut_IsState.Checked = false;
					}
				};
			}
			catch
			{
			}
		}

		public void SaveRule()
		{
		}
	}
}
