/*
 * Adds the selected goods to the bill by colour and size, from an event handler that starts with
 * the row stored in SelectRow. It builds colour and size tables from the colour and size controls;
 * when a control has no visible text, the table gets every option that control offers. If both a
 * colour ID and a size ID are known, it adds the goods directly, either as one row or as a full
 * colour-by-size grid when the bill extension asks for that. Otherwise it looks up stock for the
 * goods and opens a quantity dialog. The shared flag CommonVariable.System_IsDialogState stops the
 * dialog from stacking.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static FentaRix.Struct_Class;
using System.Data;
using static FentaRix.Global_Variables;
using XH_Bill;
namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        #region 重载函数（功能键加数量，回车键加数量实现的方法）
        //加数量
        public virtual void Add_Goods_Enter_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Every branch below reads the goods ID from SelectRow, so the handler does
                // nothing until a row is selected.
                if (SelectRow == null) { return; }
                // Both tables use SizeColor_Class column names so that the grid builder and the
                // dialog view can read them by the same keys.
                DataTable ColorLists = new DataTable();
                ColorLists.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                ColorLists.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                DataTable SizeLists = new DataTable();
                SizeLists.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                SizeLists.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));
                #region  处理颜色
                if (Ctrl_D_Color != null)
                {
                    //颜色
                    SizeColor_Privilege.GoodsColorID = Ctrl_D_Color.ReturnID.ToString();
                    // The text shown, not the ID, decides whether one option was picked; with
                    // empty text every colour in the control's data table is listed.
                    if (Ctrl_D_Color.ShowText.ToString() != "")
                    {
                        ColorLists.Rows.Add(new object[] { Ctrl_D_Color.ReturnID.ToString(), Ctrl_D_Color.ShowText });
                    }
                    else//如果未选就加载全部颜色
                    {
                        for (int k = 0; k < Ctrl_D_Color.ComBoxDataTable.Rows.Count; k++)
                        {
                            ColorLists.Rows.Add(new object[] { Ctrl_D_Color.ComBoxDataTable.Rows[k][SizeColor_Privilege.ColorColumn_ID].ToString(), Ctrl_D_Color.ComBoxDataTable.Rows[k]["ColorName"].ToString() });
                        }
                    }
                }
                #endregion
                #region  处理尺码
                if (Ctrl_D_Size != null)
                {
                    //尺码
                    SizeColor_Privilege.GoodsSizeID = Ctrl_D_Size.ReturnID.ToString();
                    // Same rule as for colour: visible text means one size, empty text means every
                    // size row in the control's data table.
                    if (Ctrl_D_Size.ShowText.ToString() != "")
                    {
                        SizeLists.Rows.Add(new object[] { Ctrl_D_Size.ReturnID.ToString(), Ctrl_D_Size.ShowText });
                    }
                    else//如果未选就加载全部尺码
                    {
                        for (int k = 0; k < Ctrl_D_Size.ComBoxDataTable.Rows.Count; k++)
                        {
                            SizeLists.Rows.Add(new object[] { Ctrl_D_Size.ComBoxDataTable.Rows[k][SizeColor_Privilege.SizeColumn_ID].ToString(), Ctrl_D_Size.ComBoxDataTable.Rows[k]["SizeName"].ToString() });
                        }
                    }
                }
                #endregion
                // The IDs here may come from the controls above or, when a control is null, from
                // values already held in SizeColor_Privilege; an empty ID on either side sends the
                // flow to the dialog.
                if (SizeColor_Privilege.GoodsColorID != "" && SizeColor_Privilege.GoodsSizeID != "")
                {
                    // This stays false unless billExtension exists and sets it through the ref
                    // argument.
                    bool Is_LoaclColor = false;
                    //先处理开窗，后处理加数量
                    if (billExtension != null)
                    {
                        billExtension.Add_GoodsSizeColor_ALLNumber(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), ref Is_LoaclColor);
                    }
                    if (Is_LoaclColor)
                    {
                        // The tables built above are replaced by the full option lists, so a
                        // single picked colour or size still yields a whole grid.
                        ColorLists.Clear();
                        for (int k = 0; k < Ctrl_D_Color.ComBoxDataTable.Rows.Count; k++)
                        {
                            ColorLists.Rows.Add(new object[] { Ctrl_D_Color.ComBoxDataTable.Rows[k][SizeColor_Privilege.ColorColumn_ID].ToString(), Ctrl_D_Color.ComBoxDataTable.Rows[k]["ColorName"].ToString() });
                        }
                        SizeLists.Clear();
                        for (int k = 0; k < Ctrl_D_Size.ComBoxDataTable.Rows.Count; k++)
                        {
                            SizeLists.Rows.Add(new object[] { Ctrl_D_Size.ComBoxDataTable.Rows[k][SizeColor_Privilege.SizeColumn_ID].ToString(), Ctrl_D_Size.ComBoxDataTable.Rows[k]["SizeName"].ToString() });
                        }
                        //增加数量列
                        DataTable AddDataTable = new DataTable();
                        AddDataTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                        AddDataTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                        AddDataTable.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                        AddDataTable.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));
                        AddDataTable.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));
                        // Builds the cross product of colours and sizes, where only the cell that
                        // matches the current IDs carries the typed quantity. For example, 2
                        // colours and 3 sizes give 6 rows, with the quantity in one row and "0" in
                        // the other five.
                        for (int k = 0; k < ColorLists.Rows.Count; k++)
                        {
                            for (int n = 0; n < SizeLists.Rows.Count; n++)
                            {
                                // IDs are trimmed on both sides before comparing, so padding in
                                // stored IDs does not prevent a match.
                                if (SizeColor_Privilege.GoodsColorID.Trim() == ColorLists.Rows[k][SizeColor_Class.FZ_ColorIDName].ToString().Trim() &&
                                    SizeColor_Privilege.GoodsSizeID.Trim()  == SizeLists.Rows[n][SizeColor_Class.FZ_SizeIDName].ToString().Trim())
                                {
                                    AddDataTable.Rows.Add(new object[] { ColorLists.Rows[k][SizeColor_Class.FZ_ColorIDName].ToString(), ColorLists.Rows[k][SizeColor_Class.FZ_ColorName].ToString(), SizeLists.Rows[n][SizeColor_Class.FZ_SizeIDName].ToString(), SizeLists.Rows[n][SizeColor_Class.FZ_SizeName].ToString(), Ctrl_D_GoodsNumber.ShowText.Trim() });
                                }
                                else
                                {
                                    AddDataTable.Rows.Add(new object[] { ColorLists.Rows[k][SizeColor_Class.FZ_ColorIDName].ToString(), ColorLists.Rows[k][SizeColor_Class.FZ_ColorName].ToString(), SizeLists.Rows[n][SizeColor_Class.FZ_SizeIDName].ToString(), SizeLists.Rows[n][SizeColor_Class.FZ_SizeName].ToString(), "0" });
                                }
                            }
                        }
                        // The whole grid is passed as one table and the colour and size arguments
                        // are null.
                        AddGoodsList(this, AddDataTable, null, -1);
                    }
                    else
                    {
                        #region 判断是否设置数量为0
                        // When the bill type does not allow zero quantities, only the exact text
                        // "0" is rejected here, before any row is added.
                        if (!User_ChangeClass.Bill_Number_IsZero(BillName))
                        {
                            if (Ctrl_D_GoodsNumber.ShowText == "0")
                            {
                                FunctionSet.MessgeError(this, null, "商品数量必须大于0!", "", "", true);
                                return;
                            }
                        }
                        #endregion
                        // Passing null for the table leaves AddGoodsList to take its values from
                        // the current controls.
                        AddGoodsList(this, null, null, -1);
                    }
                }
                else
                {
                    #region 获取库存数量
                    // The detail-line stock control takes priority over the bill-level one, and a
                    // null ID becomes empty so the stock query always gets a string.
                    string StockID = "";
                    if (Ctrl_D_Stock != null)
                    {
                        StockID = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        StockID = Ctrl_Bill_Stock.ReturnID;
                    }
                    if (StockID == null) { StockID = ""; }
                    // The empty final arguments ask for stock across colours and sizes, and the
                    // result is shown next to the quantity inputs.
                    DataTable StockNum = SizeColor_ChangeClass.Get_GoodsColor_StockNum(null, BillName, StockID, SelectRow[D_GoodsID_ColumnName].ToString(), "", "");
                    #endregion
                    List<EditText> EditList = new List<EditText>();
                    // EditList is filled by reference with the inputs that the builder creates;
                    // the entered quantities are later read from FZ_Class collections.
                    View v = FZ_Class.Get_ColorSizeView(this, ref EditList, ColorLists, SizeLists, true, null, StockNum);
                    if (v != null)
                    {
                        // A trigger that arrives while the flag is set clears the flag and opens
                        // no second dialog, so the next trigger can open one again.
                        if (CommonVariable.System_IsDialogState)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        CommonVariable.System_IsDialogState = true;
                        FentaRix.User_Dialog Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        Dialog.SetMessageView(v);
                        Dialog.SetTitle("请输入商品数量");
                        Dialog.SetButton1("是", (sender1, e1) =>
                        {
                            // The first button only resets the flag and closes the dialog, and
                            // adds nothing.
                            CommonVariable.System_IsDialogState = false;
                            //隐藏数量控件
                            ((Dialog)sender1).Dismiss();
                        });
                        Dialog.SetButton2("否", (sender1, e1) =>
                        {
                            CommonVariable.System_IsDialogState = false;
                            try
                            {
                                if (!User_ChangeClass.Bill_Number_IsZero(BillName))
                                {
                                    // Every entered quantity is checked first, so one "0" aborts
                                    // before any row is added and no partial set reaches the bill.
                                    for (int k = 0; k < FZ_Class.Color_FZ.Count; k++)
                                    {
                                        if (FZ_Class.N_ColorFZ[FZ_Class.Color_FZ[k]] == "0")
                                        {
                                            FunctionSet.MessgeError(this, null, "商品数量必须大于0!", "", "", true);
                                            return;
                                        }
                                    }
                                }
                                //获取并且清除数量
                                for (int k = 0; k < FZ_Class.Color_FZ.Count; k++)
                                {
                                    // Color_FZ lists the keys, and C_ColorFZ, S_ColorFZ and
                                    // N_ColorFZ map each key to its colour ID, size ID and
                                    // quantity.
                                    string BarCode = FZ_Class.Color_FZ[k];
                                    string Cur_GoodsColorID = FZ_Class.C_ColorFZ[BarCode];
                                    string Cur_GoodsSizeID = FZ_Class.S_ColorFZ[BarCode];
                                    string Cur_GoodsNumber = FZ_Class.N_ColorFZ[BarCode];
                                    //判断是否保存了ID,如果没有则保存
                                    if (SizeColor_Privilege.GoodsColorID == "" || SizeColor_Privilege.GoodsSizeID == "")
                                    {
                                        //如果直接开颜色、尺码单据窗口，只录入加工费处理
                                        SizeColor_Privilege.GoodsColorID = Cur_GoodsColorID;
                                        // Only the first entry can reach this branch, because it
                                        // stores that entry's IDs, and that entry's call then gets
                                        // empty colour and size. With three entries, the first
                                        // call gets empty IDs and the other two get their own IDs.
                                        SizeColor_Privilege.GoodsSizeID = Cur_GoodsSizeID;
                                        Cur_GoodsSizeID = "";
                                        Cur_GoodsColorID = "";
                                    }
                                    //产生新行
                                    AddGoodsList(this, null, Cur_GoodsColorID, Cur_GoodsSizeID, Cur_GoodsNumber);
                                }
                            }
                            catch (Exception ex)
                            {
                                // The flag was already cleared at the start of the handler; this
                                // repeats it before the error is shown.
                                CommonVariable.System_IsDialogState = false;
                                FunctionSet.MessgeError(this, ex, "点击保存失败!", BillName, "", true);
                            }
                        });
                        // Making the dialog non-cancelable means it closes only through its
                        // buttons, and each button clears the shared flag.
                        Dialog.SetCancelable(false);
                        Dialog.Show();
                    }
                }
                
            }
            catch (System.Exception ex)
            {
                // BillName may be null here, so it falls back to an empty string for the error
                // message.
                FunctionSet.MessgeError(this, ex, "", "追加行到单据失败!", BillName ?? "", true);
            }
        }
        #endregion
    }
}
