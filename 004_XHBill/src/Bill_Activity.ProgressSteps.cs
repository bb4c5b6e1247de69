/*
 * Progress, error and barcode-entry helpers for Bill_Activity. Progress messages show a one-based
 * row position over a table's row count. Error paths dismiss the shared UShowDialog before
 * reporting. Scanned text moves from an edit box into an adapter list, and closing the
 * fast-barcode dialog rebinds either the grid or the list view to the detail data, depending on
 * Global_Variables.Is_DataGridView. Most dialog calls swallow their own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Content;
using Android.Provider;
using Android.Util;
using Android.Media;
using Android.Graphics;

using FentaRix;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;


namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        private void ShowStateError(Exception ex){try{UShowDialog.Dismiss();}catch{}FunctionSet.MessgeError(this, ex, "", "", "下一收货状态设置出错...Bill_Activity.cs" + BillName, true);}
		/// <summary>
		/// A is a zero-based row index, so A=0 with 5 rows shows "1/5".
		/// </summary>
		private void ShowQueryProgress(DataTable Sale_Table, int A){try{UShowDialog.SetMessage("正在查询明细,请稍等..." + (A+1).ToString() + "/" + Sale_Table.Rows.Count.ToString() + "...");}catch{}}
		private void ShowDetailError(Exception ex){try{UShowDialog.Dismiss();}catch{}FunctionSet.MessgeError(this, ex, "", "", "下一收货状态设置出错...Bill_Activity.cs" + BillName, true);}
		private void ShowAddProgress(DataTable Sale_Table, int D){try{UShowDialog.SetMessage("正在添加明细行,请稍等..." + (D+1).ToString() + "/" + Sale_Table.Rows.Count.ToString() + "...");}catch{}}
		/// <summary>
		/// Scanner input ends in a newline, which is stripped before the text becomes a new adapter
		/// item and the box is cleared. Each Text assignment raises this handler again, so the
		/// second empty check stops a nested run from adding a blank item.
		/// </summary>
		private void BarEdit_TextChanged(EditText Edit_Barcode, ComboxItemAdapter Barcode_Adapter, object e,EventArgs i){try{if(Edit_Barcode.Text.Trim()!=""){try{if(Edit_Barcode.Text[Edit_Barcode.Text.Length-1].ToString()=="\n"){Edit_Barcode.Text = Edit_Barcode.Text.Remove(Edit_Barcode.Text.Length - 1, 1);}}catch{}if(Edit_Barcode.Text.Trim()==""){return;}ComBoxItemData Item=new ComBoxItemData();Item.ItemText=Edit_Barcode.Text;Barcode_Adapter.ListItem.Add(Item);Barcode_Adapter.NotifyDataSetChanged();Edit_Barcode.Text="";}}catch{}}
        /// <summary>
        /// Returns true for every key that reaches the check, so the event counts as handled. Only
        /// an Enter key-down clicks Btn_Enter.
        /// </summary>
        private bool BarEdit_KeyPress(Button Btn_Enter, View v, KeyEvent Key_e)
        {
            try
            {if (Key_e.KeyCode == Keycode.Enter && Key_e.Action == KeyEventActions.Down){Btn_Enter.CallOnClick();}return true;}
            catch
            {
            }
            return false;
        }
		/// <summary>
		/// IsColse is reset to false first, so the dialog stays open unless a branch allows
		/// closing. It closes when no barcode has been read, or once IsDoubleClick_FastBarcodeClose
		/// has passed 2. Otherwise the counter is raised and a warning is shown.
		/// </summary>
		private void Item_DialogClick(ComboxItemAdapter Barcode_Adapter, User_Dialog Dialog_Fast_Barcode, object e,EventArgs i){try{Dialog_Fast_Barcode.IsColse=false;if(Barcode_Adapter.ListItem.Count==0 || IsDoubleClick_FastBarcodeClose>2){Dialog_Fast_Barcode.IsColse=true;Is_FastBarcode=false;try{if(Global_Variables.Is_DataGridView){GridView1.Set_SourceDataTable(D_DataTable,false,"",0,0,0,"","");}else {Goods_ListView.Adapter=NewAdapter;NewAdapter.NotifyDataSetChanged();}}catch{}}else{IsDoubleClick_FastBarcodeClose = IsDoubleClick_FastBarcodeClose + 1;FunctionSet.MessgeError(this,null,"关闭前，请先读入一条扫描条码","","",true);}}catch{}}
		
		
        private void Add_ErrorBarcode(string ErrorBarcode)
        {
            try
            {
                // Sound and vibration alert the user before the barcode is added to List_Error.
                FunctionSet.Play_Error_Sound(this, "Error.mp3");
                FunctionSet.Start_Vibration(this);

                                // List_Error's adapter must be a ComboxItemAdapter; a failed cast
                                // is reported through the catch below.
                                ComBoxItemData Item = new ComBoxItemData();
                Item.ItemText = ErrorBarcode;

                ((ComboxItemAdapter)List_Error.Adapter).ListItem.Add(Item);
                ((ComboxItemAdapter)List_Error.Adapter).NotifyDataSetChanged();
            }
            catch(Exception ee)
            {
                FunctionSet.MessgeError(this, ee,"","","",false);
            }
        }
        /// <summary>
        /// The total comes from the global SelectDataTable, not from a passed table.
        /// </summary>
        private void ShowSelectProgress(User_ProgressBarDialog BarDialog, int i){try{string Msg = "正在添加明细行,请稍等..." + (i + 1).ToString() + "/" + Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count.ToString() + "...";BarDialog.SetMessage(Msg);}catch{}}
        private void DismissBarDialog(User_ProgressBarDialog BarDialog){try{BarDialog.Dismiss();}catch{}}
        /// <summary>
        /// Each stage has its own try, so a failure in one does not skip the rest. The stages run
        /// in order: dismiss the dialog, clear the detail controls when isc is true, refresh the
        /// view, then call Multi_AddGoodsRow_Last.
        /// </summary>
        private void AddRows_Finish(User_ProgressBarDialog BarDialog, Context context, bool isc){try{BarDialog.Dismiss();}catch{}try{if(isc){try{Clear_D_CtrlListText_Value(true, 0);Clear_D_CtrlListText_UI(true, 0);}catch{}}try{if(Global_Variables.Is_DataGridView){GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");}else {Goods_ListView.Adapter = NewAdapter;NewAdapter.NotifyDataSetChanged();}}catch{}}catch{}try{if(BillCommand != null){BillCommand.Multi_AddGoodsRow_Last(context, BillName);}}catch{}}
        /// <summary>
        /// The two helpers differ only in the flag passed: true here, false in GotoHandGoods.
        /// </summary>
        private void GotoPresetGoods(User_ProgressBarDialog NewShowDialog)
        {
            Goto_Preset_Goods_Activity(this, true, NewShowDialog);
        }
        
        
        private void GotoHandGoods(User_ProgressBarDialog NewShowDialog)
        {
            Goto_Preset_Goods_Activity(this, false, NewShowDialog);
        }

        private void DismissProgressBar(User_ProgressBarDialog PBar)
        {
            try
            {
                // Any exception from Dismiss is ignored.
                PBar.Dismiss();
            }
            catch
            {
            }
        }
    }
}
