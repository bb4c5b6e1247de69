/*
 * Builds the bill-check settings dialog and handles taps on the goods list to show a product's
 * serial numbers, both as part of the Bill_SN_Check_Activity partial class. Each setting is a
 * checkbox stored through FunctionSet under the key BillName+"->"+name, with "1" meaning on. A
 * setting is loaded when the dialog opens and written back by its CheckedChange handler as soon as
 * it is toggled. Both handlers share CommonVariable.System_IsDialogState as a guard: a call that
 * finds it set only clears it and returns. Only a call that finds it clear sets it and goes on.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database.Sqlite;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;


namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity:Activity
	{
		
		/// <summary>
		/// Opens the settings dialog. Layout views come from BillFrm_Seting, and three more
		/// checkbox rows are built in code. An optional billCheckHandler can add its own button and
		/// can hide the examine section.
		/// </summary>
		private void OnSettingButtonClick(object e,EventArgs i)
		{
			try {
				// If the shared dialog flag is set, this click only clears it and returns without
				// showing anything, so the next click opens the dialog.
				if(CommonVariable.System_IsDialogState){
					CommonVariable.System_IsDialogState=false;
					return;
				}
				CommonVariable.System_IsDialogState=true;
				//创建一个线性布局对象，用来包含标题布局
				LinearLayout Dialog_MainLayout=new LinearLayout(this);
				// Inflating with attachToRoot false means Dialog_Setting is not added to
				// Dialog_MainLayout; it is handed to the dialog later through SetMessageView.
				View Dialog_Setting=LayoutInflater.Inflate(Resource.Layout.BillFrm_Seting,Dialog_MainLayout,false);
				LinearLayout Dialog_Seting_Child=Dialog_Setting.FindViewById<LinearLayout>(Resource.Id.BillFrm_SetIng_LayOut_M);
				TableLayout Dialog_Seting_Examine=Dialog_Setting.FindViewById<TableLayout>(Resource.Id.BillFrm_Seting_Examine_TableLayOut);
				//条码，店铺编号布局，暂时隐藏
				Dialog_Setting.FindViewById<LinearLayout>(Resource.Id.BillFrm_Seting_BarCode_LinearLayout22).Visibility=ViewStates.Gone;
				Button Seting_Bluetooth_Print=Dialog_Setting.FindViewById<Button>(Resource.Id.BillFrm_Seting_Bluetooth_Print);
				Button Seting_PC_Print=Dialog_Setting.FindViewById<Button>(Resource.Id.BillFrm_Seting_PC_Print);
				Button Seting_Examine=Dialog_Setting.FindViewById<Button>(Resource.Id.BillFrm_Seting_Examine);
				CheckBox Seting_FastBarCode=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_FastBarCode);
				Seting_FastBarCode.SetTextColor(CommonVariable.EditTextColor);
				// A stored value counts as checked only when it equals "1"; any other value,
				// including the empty default for a missing key, leaves the box unchecked.
				Seting_FastBarCode.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Alert_1","").ToString()=="1"?true:false;
				Seting_FastBarCode.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Button Seting_GridSet=Dialog_Setting.FindViewById<Button>(Resource.Id.BillFrm_Seting_GridSet);
				Seting_Bluetooth_Print.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
				Seting_PC_Print.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
				Seting_Examine.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
				Seting_GridSet.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
				
				//调整按钮宽度
				Dialog_Setting.FindViewById<Button>(Resource.Id.BillFrm_Seting_Bluetooth_Print).LayoutParameters.Width=FunctionSet.GetAndroid_Width(80);
				Dialog_Setting.FindViewById<Button>(Resource.Id.BillFrm_Seting_PC_Print).LayoutParameters.Width=FunctionSet.GetAndroid_Width(80);
				Dialog_Setting.FindViewById<Button>(Resource.Id.BillFrm_Seting_Examine).LayoutParameters.Width=FunctionSet.GetAndroid_Width(80);
	
				CheckBox Check_Bluetooth_Print=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_Bluetooth_Check1); 
				CheckBox Check_Bluetooth_Print_Yrn=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_Bluetooth_Check2);
				CheckBox Check_PC_Print=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_PC_Check1);
				CheckBox Check_PC_Print_Yrn=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_PC_Check2);
				CheckBox Check_Examine=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_Examine_Check1);
				CheckBox Check_Examine_Yrn=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_Examine_Check2); 
				CheckBox Check_Bar_Code=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_ChBox_IsBarCodeRule); 
				CheckBox Check_Bar_Code_GoodsCode=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_ChBox_IsBarCode_GoodsCode);
				
				//序列号设置
				CheckBox Check_Bar_Code_SN=Dialog_Setting.FindViewById<CheckBox>(Resource.Id.BillFrm_Seting_ChBox_IsBarCode_SN);
				// When serial-number barcodes are not enabled for this bill, the checkbox is only
				// hidden. Its stored value is still loaded below and its change handler is still
				// attached.
				if(SN_ChangeClass.IsBarCode_SN_Bill(BillName)==false){
					//没有启用
					Check_Bar_Code_SN.Visibility=ViewStates.Gone;
				}
				// The goods-code prefix option is shown only when LastSearchText is not empty;
				// otherwise the row is hidden while its value and handler are still set up.
				if(LastSearchText!=""){
					Check_Bar_Code_GoodsCode.Text="只扫描以前缀["+LastFilterText;
				}else{
					Check_Bar_Code_GoodsCode.Visibility=ViewStates.Gone;
				}
				
				//颜色设置
				//选项
				((View)Check_Bluetooth_Print.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
				((View)Check_PC_Print.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
				((View)Check_Examine.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
				((View)Check_Bar_Code.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
				((View)Seting_GridSet.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
				
				Check_Bluetooth_Print.SetTextColor(CommonVariable.EditTextColor);
				Check_Bluetooth_Print_Yrn.SetTextColor(CommonVariable.EditTextColor);
				Check_PC_Print.SetTextColor(CommonVariable.EditTextColor);
				Check_PC_Print_Yrn.SetTextColor(CommonVariable.EditTextColor);
				Check_Examine.SetTextColor(CommonVariable.EditTextColor);
				Check_Examine_Yrn.SetTextColor(CommonVariable.EditTextColor);
				Check_Bar_Code.SetTextColor(CommonVariable.EditTextColor);
				Check_Bar_Code_GoodsCode.SetTextColor(CommonVariable.EditTextColor);
				Seting_Bluetooth_Print.SetTextColor(CommonVariable.EditTextColor);
				Seting_PC_Print.SetTextColor(CommonVariable.EditTextColor);
				Seting_Examine.SetTextColor(CommonVariable.EditTextColor);
				Seting_GridSet.SetTextColor(CommonVariable.EditTextColor);
				
				//条码按启用
				Check_Bar_Code_SN.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Bar_Code_SN_Enable","").ToString()=="1"?true:false;
				// Each box reads its own key under the same BillName prefix, so each bill keeps a
				// separate set of options.
				Check_Bluetooth_Print.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Bluetooth_Print","").ToString()=="1"?true:false;
				Check_Bluetooth_Print_Yrn.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Bluetooth_Print_Yrn","").ToString()=="1"?true:false;
				Check_PC_Print.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_PC_Print","").ToString()=="1"?true:false;
				Check_PC_Print_Yrn.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_PC_Print_Yrn","").ToString()=="1"?true:false;
				Check_Examine.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Examine","").ToString()=="1"?true:false;
				Check_Examine_Yrn.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Examine_Yrn","").ToString()=="1"?true:false;
				Check_Bar_Code.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Bar_Code","").ToString()=="1"?true:false;
				Check_Bar_Code_GoodsCode.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Bar_Code_GoodsCode","").ToString()=="1"?true:false;
				
				//Check按钮颜色		
				Check_Bar_Code_SN.SetTextColor(CommonVariable.EditTextColor);
				Check_Bar_Code_SN.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_Bluetooth_Print.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_Bluetooth_Print_Yrn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_PC_Print.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_PC_Print_Yrn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_Examine.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_Examine_Yrn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_Bar_Code.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				Check_Bar_Code_GoodsCode.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				
				// Seting_Title and Seting_Title_Button are passed by ref so the handler can fill
				// them in. An empty title after the call means no extra button row is added.
				string Seting_Title="";
				Button Seting_Title_Button=new Button(this);
				if(billCheckHandler!=null){
					//继承类提供的。继承类添加按钮
					billCheckHandler.IsAdd_SetInge_Button(this,ref Dialog_Seting_Child,ref Seting_Title,ref Seting_Title_Button);
				}
				
				// The extra button takes Seting_GridSet's layout parameters, background and text
				// color so it matches the built-in buttons, and its row is 60 scaled units high.
				if((Seting_Title!="")){
					LinearLayout Seting_Title_LinearLayout=new LinearLayout(this);
					Seting_Title_LinearLayout.AddView(Seting_Title_Button);
					Seting_Title_Button.LayoutParameters=Seting_GridSet.LayoutParameters;
					Seting_Title_LinearLayout.SetBackgroundResource(Resource.Drawable.Layout_ALL);
					Seting_Title_Button.Text=Seting_Title;
					Seting_Title_Button.SetTextColor(CommonVariable.EditTextColor);
					Seting_Title_Button.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
					// Rows are inserted at index 4 of Dialog_Seting_Child, so each later insert
					// pushes the earlier ones down. Here the handler's row goes in first.
					Dialog_Seting_Child.AddView(Seting_Title_LinearLayout,4);
					Seting_Title_LinearLayout.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);	
					Seting_Title_Button.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);		
				}
				
				// Built in code rather than in the layout file; it reuses Check_Bluetooth_Print's
				// layout parameters so it lines up with the other checkboxes.
				LinearLayout LinLayout_Accurate=new LinearLayout(this);
				CheckBox Check_Accurate_Check=new CheckBox(this);
				LinLayout_Accurate.AddView(Check_Accurate_Check);
				Check_Accurate_Check.LayoutParameters=Check_Bluetooth_Print.LayoutParameters;
				LinLayout_Accurate.SetBackgroundResource(Resource.Drawable.Layout_ALL);
				Check_Accurate_Check.Text="快速核验";
				Check_Accurate_Check.SetTextColor(CommonVariable.EditTextColor);
				// Check_Accurate_Check, Check_GoodsNumber_Enter, Check_Only_GoodsNumber,
				// Seting_FastBarCode, Check_Bar_Code_SN and Check_Bar_Code_GoodsCode read
				// their stored values here; handlers below write their changes back.
				Check_Accurate_Check.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Accurate_Check","").ToString()=="1"?true:false;
				Check_Accurate_Check.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				// Also inserted at index 4, so it lands above the handler's row when one was
				// added.
				Dialog_Seting_Child.AddView(LinLayout_Accurate,4);
				LinLayout_Accurate.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);
				Check_Accurate_Check.Gravity=GravityFlags.CenterVertical;
				Check_Accurate_Check.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);	
				
				// Same row pattern as the quick-check row, with its own key
				// Check_GoodsNumber_Enter.
				LinearLayout LinLayout_GoodsNumber_Enter=new LinearLayout(this);
				CheckBox Check_GoodsNumber_Enter=new CheckBox(this);
				LinLayout_GoodsNumber_Enter.AddView(Check_GoodsNumber_Enter);
				Check_GoodsNumber_Enter.LayoutParameters=Check_Bluetooth_Print.LayoutParameters;
				LinLayout_GoodsNumber_Enter.SetBackgroundResource(Resource.Drawable.Layout_ALL);
				Check_GoodsNumber_Enter.Text="货号回车确定数量";
				Check_GoodsNumber_Enter.SetTextColor(CommonVariable.EditTextColor);
				Check_GoodsNumber_Enter.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_GoodsNumber_Enter","").ToString()=="1"?true:false;
				Check_GoodsNumber_Enter.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				// Inserting at index 4 again places this row above the quick-check row.
				Dialog_Seting_Child.AddView(LinLayout_GoodsNumber_Enter,4);
				LinLayout_GoodsNumber_Enter.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);
				Check_GoodsNumber_Enter.Gravity=GravityFlags.CenterVertical;
				Check_GoodsNumber_Enter.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);	
				
				// Same row pattern, keyed Check_Only_GoodsNumber.
				LinearLayout LinLayout_Only_GoodsNumber=new LinearLayout(this);
				CheckBox Check_Only_GoodsNumber=new CheckBox(this);
				LinLayout_Only_GoodsNumber.AddView(Check_Only_GoodsNumber);
				Check_Only_GoodsNumber.LayoutParameters=Check_Bluetooth_Print.LayoutParameters;
				LinLayout_Only_GoodsNumber.SetBackgroundResource(Resource.Drawable.Layout_ALL);
				Check_Only_GoodsNumber.Text="打印标签未入货数量";
				Check_Only_GoodsNumber.SetTextColor(CommonVariable.EditTextColor);
				Check_Only_GoodsNumber.Checked=FunctionSet.ReadLoginSetValue(this,BillName+"->Check_Only_GoodsNumber","").ToString()=="1"?true:false;
				Check_Only_GoodsNumber.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
				// This is the last insert at index 4, so the final order from index 4 down is:
				// this row, the Enter-quantity row, the quick-check row, then the handler's row if
				// present. For example, with a handler row, they end at 4, 5, 6 and 7.
				Dialog_Seting_Child.AddView(LinLayout_Only_GoodsNumber,4);
				LinLayout_Only_GoodsNumber.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);
				Check_Only_GoodsNumber.Gravity=GravityFlags.CenterVertical;
				Check_Only_GoodsNumber.LayoutParameters.Height=FunctionSet.GetAndroid_Height(60);	
				
				
				//条码事件
				Check_Bar_Code.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						//当改变选中视图设置
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Bar_Code",e1.IsChecked==true?"1":"0");	
				};
				
				//条码打印机改变事件
				Check_Bluetooth_Print.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						//当改变选中视图设置
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Bluetooth_Print",e1.IsChecked==true?"1":"0");	
				};
				
				// Each handler below writes "1" or "0" under the same key its box was loaded from.
				// A changed key in only one of the two places would break the round trip.
				Check_Bluetooth_Print_Yrn.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						//当改变选中视图设置
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Bluetooth_Print_Yrn",e1.IsChecked==true?"1":"0");	
				};
				
				Check_PC_Print.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						//当改变选中视图设置
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_PC_Print",e1.IsChecked==true?"1":"0");	
				};	
				
				Check_PC_Print_Yrn.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						//当改变选中视图设置
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_PC_Print_Yrn",e1.IsChecked==true?"1":"0");	
				};
				
				Check_Examine.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						//当改变选中视图设置
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Examine",e1.IsChecked==true?"1":"0");	
				};
				
				Check_Examine_Yrn.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						//当改变选中视图设置
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Examine_Yrn",e1.IsChecked==true?"1":"0");	
				};
				
				Check_Accurate_Check.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						// Saved immediately on toggle, like the others, so the value persists even
						// if the dialog is dismissed without pressing Save.
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Accurate_Check",e1.IsChecked==true?"1":"0");
				};
				
				Check_GoodsNumber_Enter.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_GoodsNumber_Enter",e1.IsChecked==true?"1":"0");
				};
				
				Check_Only_GoodsNumber.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Only_GoodsNumber",e1.IsChecked==true?"1":"0");
				};
				
				Seting_FastBarCode.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						// The fast-barcode checkbox is stored under Alert_1, not under a key named
						// after the checkbox; reading and writing must both use Alert_1.
						FunctionSet.WriteLoginSetValue(this,BillName+"->Alert_1",e1.IsChecked==true?"1":"0");
				};
				
				Check_Bar_Code_SN.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						// The key ends in _Enable, matching the read above, not the checkbox's own
						// name.
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Bar_Code_SN_Enable",e1.IsChecked==true?"1":"0");
				};
				
				Check_Bar_Code_GoodsCode.CheckedChange+=delegate(object sender, CompoundButton.CheckedChangeEventArgs e1)
				{
						FunctionSet.WriteLoginSetValue(this,BillName+"->Check_Bar_Code_GoodsCode",e1.IsChecked==true?"1":"0");
				};
				
				// The examine table is removed for users without the bill-check privilege. When
				// the privilege is present, billCheckHandler is consulted only if it is set,
				// as with the earlier call at line 127.
				if(User_Privilege.IsBill_Check==false){
					//不是验单员
					Dialog_Seting_Child.RemoveView(Dialog_Seting_Examine);
				}else if(billCheckHandler!=null&&billCheckHandler.IsBill_Check_Jurisdiction(this,BillName)==false){
					//不是验单员
					Dialog_Seting_Child.RemoveView(Dialog_Seting_Examine);
				}
				
				//继承类监测在此之上
				User_Dialog Dialog_Setting_Class=new User_Dialog(this,Resource.Style.MyDialog);
				// The inflated settings view becomes the dialog body. Every row must be added and
				// every view removed before this point.
				Dialog_Setting_Class.SetMessageView(Dialog_Setting);
				Dialog_Setting_Class.SetTitle("验单参数设置");
				// Save only calls System_SetDialogFontSize on the sender. The settings themselves
				// have already been written by the CheckedChange handlers.
				Dialog_Setting_Class.SetButton1("保存",(sender, k) =>
				     {
						FunctionSet.System_SetDialogFontSize(sender);
				     });
				// The second button runs Dialog_ButtonBill_Setting_Seting_2_Click, whose behavior
				// is defined elsewhere in the class.
				Dialog_Setting_Class.SetButton2("测试过账提示音",Dialog_ButtonBill_Setting_Seting_2_Click);
				// Click handlers for the setting buttons are attached after Show; they take effect
				// for any tap the user makes on the shown dialog.
				Dialog_Setting_Class.Show();
				
				Seting_Bluetooth_Print.Click+=new EventHandler(Seting_Bluetooth_Print_Click);
				//串口标签打印设置
				Seting_PC_Print.Click+=new EventHandler(Seting_PC_Print_Click);
				//局域网验单设置
				Seting_Examine.Click+=new EventHandler(Seting_Examine_Click);
				// Opens the grid settings through Seting_Grid_Click. Its row keeps the height set
				// in the layout file.
				Seting_GridSet.Click +=new EventHandler(Seting_Grid_Click);
			
			} catch (Exception Err) {
				// Any exception while building the dialog is reported through MessgeError with
				// BillName. In that case the dialog may not have been shown, while the shared flag
				// may already be set.
				FunctionSet.MessgeError(this,Err,"","Button_Goods_Setting_Click",BillName,true);
	
			}
		}
		
		//标签显示序列号
		protected virtual void Goods_ListView_ItemClick(object send,AdapterView.ItemClickEventArgs e)
		{
			// A virtual method, so a subclass can replace this tap behavior. It shows serial
			// numbers only for serial-tracked goods.
			try {
				// A null SN_Privilege lets the tap through. A non-null one with an empty
				// SN_TableName ends the tap here.
				if(SN_Privilege!=null){
					if(SN_Privilege.SN_TableName==""){
						return;
					}
				}
				// e.Position indexes D_DataTable directly, so the list rows must be in the same
				// order and count as the table rows.
				DataRow DataRows=D_DataTable.Rows[e.Position];
			
				//加载商品序列号
				if(SN_ChangeClass.Get_Goods_IsSN(this,BillName,ref DataRows,D_DataTable.Rows[e.Position][D_GoodsID_ColumnName]+"")==false){
					return;	//商品非序列号商品
				}
				// The dialog flag is checked only after the serial-number test, so taps on goods
				// that are not serial-tracked never change it.
				if(CommonVariable.System_IsDialogState){
					CommonVariable.System_IsDialogState=false;
					return;
				}
				CommonVariable.System_IsDialogState=true;
				// Shows the serial numbers for the tapped row using the same position that indexed
				// D_DataTable.
				Goods_ListView_ItemClick_ShowSN(e.Position);
				
			} catch (Exception Err) {
				// Errors from the row lookup or the serial-number load are reported with the
				// method name and BillName, and the tap ends.
				FunctionSet.MessgeError(this,Err,"","Goods_ListView_ItemClick",BillName+"",true);
	
			}
		}
	}
}
