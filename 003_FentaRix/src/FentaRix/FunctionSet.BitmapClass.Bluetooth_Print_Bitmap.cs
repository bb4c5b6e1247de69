/*
 * Turns a receipt layout stored in db_id.Sys_PrintSet_E into an Android bitmap and hands it to
 * BluetoothChat.POS_PrintPicture. Three queries load the layout for one bill name: a settings row
 * that fixes page size and spacing, the visible elements with their positions, and the calculation
 * settings that Bluetooth_DataSet uses to turn each element key into text. A first pass over the
 * elements measures the table formed by the E_Voice columns and picks one of three renderings:
 * paged grids with a fixed number of detail rows per image, one image with each detail record
 * stacked as its own block, or one grid image holding every record. Each rendering resets the
 * printer, paints a white canvas through Canvas_String, Canvas_Bitmap and Canvas_Line, and places
 * code images from Create_BarCode_2_Bitmap and Create_BarCode_1_Bitmap. Every printed bitmap is
 * also saved with GridColumnDrawer.SaveBitmapFile, and the method returns false on missing layout
 * data or any exception.
 */
using System;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using System.Data;
using Android.Graphics;
using Android.Media;
using Android.Graphics.Drawables;

using Android.Hardware;
using Android.Opengl;
using Android.Database;
using Android.Provider;
using Android.Net;
using ZXing;
using Android.Database.Sqlite;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Java.Interop;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            public partial class BitmapClass
            {
                #region  透過藍牙打印 -- 使用 Bitmap
                /// <summary>
                /// Prints one document from the header data in M_Table and the detail records in
                /// D_Table, using the layout named by Print_BillName (or E_TableName for the
                /// calculation settings when IsBill is false). Returns true after the last image
                /// has been passed to POS_PrintPicture. Returns false after showing an error
                /// message when the layout tables are null or empty, and returns false silently
                /// when anything in the body throws.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public static bool Bluetooth_Print_Bitmap
                    (Context context, DataTable M_Table, DataTable D_Table, string GoodsID_Column, string Print_BillName,
                    bool IsBill, string E_TableName)
                {
                    // Everything below runs inside this try, so a FormatException from
                    // Convert.ToInt32 on a blank or non-numeric layout cell ends the print and
                    // returns false without any message.
                    try
                    {
                        //単票の場合
                        DataTable All_Table;
                        // DrawString_Table holds one row per visible element in print order:
                        // Print_Column gives the kind (E_Name, E_Name_2 or E_Voice), Print_Align
                        // is X, Print_AppendStr is Y, Print_EssCalc is a font offset, Print_Scale
                        // is a width or code size, and Print_ExpandCol2 picks text or a code
                        // image.
                        DataTable DrawString_Table;
                        // EssentialCalculationStatus_Table is never read here; it is only passed
                        // through to every Bluetooth_DataSet call.
                        DataTable EssentialCalculationStatus_Table;

                        // Doubling single quotes keeps a name that contains an apostrophe inside
                        // the SQL string literal, and the null fallback keeps Replace from
                        // throwing on a null argument.
                        string BillName_Sql = (Print_BillName ?? "").Replace("'", "''");
                        string TableName_Sql = (E_TableName ?? "").Replace("'", "''");

                        // Both branches run the same first two queries; they differ only in the
                        // third, which filters the calculation settings by E_TableName instead of
                        // Print_BillName when IsBill is false.
                        if (IsBill == true)
                        {
                            // Only row 0 of this result is ever read. Its Print_Align sets the
                            // vertical scale, Print_AppendStr the height of one table row,
                            // Print_Column the paging switch, Print_ExpandCol1 the image width and
                            // Print_ExpandCol3 the detail rows per page.
                            All_Table = FunctionSet.ExecuteFill(context, "select Print_Column,Print_Align,Print_AppendStr,Print_ExpandCol1,Print_ExpandCol3 from db_id.Sys_PrintSet_E where ShowHide = '是' and Print_BillName = '" + BillName_Sql + "' order by Print_RowNo, Print_ColNo, FullColNum", null, true, false);

                            DrawString_Table = FunctionSet.ExecuteFill(context, "select Print_Column,Print_ShowCol,Print_AppendStr,Print_EssCalc,Print_Align,Print_Scale,Print_ExpandCol2,Print_EmpDiscount from db_id.Sys_PrintSet_E where ShowHide = '是' and Print_BillName = '" + BillName_Sql + "' order by Print_RowNo, Print_ColNo, FullColNum", null, true, false);

                            EssentialCalculationStatus_Table = FunctionSet.ExecuteFill(context, "select Print_Column,Print_ShowCol,Print_PriceAddScale,Print_QtyControl,Print_ScaleDown,Print_BoldPrint,Print_EmpDiscount,Print_PriceAdd,Print_RoundUpDown,Print_UnitCount,Print_SetText from db_id.Sys_PrintSet_E where ShowHide = '是' and Print_BillName = '" + BillName_Sql + "' order by Print_RowNo, Print_ColNo, FullColNum", null, true, false);
                        }
                        else
                        {
                            All_Table = FunctionSet.ExecuteFill(context, "select Print_Column,Print_Align,Print_AppendStr,Print_ExpandCol1,Print_ExpandCol3 from db_id.Sys_PrintSet_E where ShowHide = '是' and Print_BillName = '" + BillName_Sql + "' order by Print_RowNo, Print_ColNo, FullColNum", null, true, false);

                            DrawString_Table = FunctionSet.ExecuteFill(context, "select Print_Column,Print_ShowCol,Print_AppendStr,Print_EssCalc,Print_Align,Print_Scale,Print_ExpandCol2,Print_EmpDiscount from db_id.Sys_PrintSet_E where ShowHide = '是' and Print_BillName = '" + BillName_Sql + "' order by Print_RowNo, Print_ColNo, FullColNum", null, true, false);

                            // The only query that differs from the IsBill branch: the calculation
                            // settings are selected with the escaped E_TableName.
                            EssentialCalculationStatus_Table = FunctionSet.ExecuteFill(context, "select Print_Column,Print_ShowCol,Print_PriceAddScale,Print_QtyControl,Print_ScaleDown,Print_BoldPrint,Print_EmpDiscount,Print_PriceAdd,Print_RoundUpDown,Print_UnitCount,Print_SetText from db_id.Sys_PrintSet_E where ShowHide = '是' and Print_BillName = '" + TableName_Sql + "' order by Print_RowNo, Print_ColNo, FullColNum", null, true, false);
                        }

                        //ボード情報が無い場合
                        if (All_Table == null)
                        {
                            // A null All_Table shows the generic "data is empty, set it in the
                            // parameter settings" message and stops before any printer reset.
                            FunctionSet.MessgeError(context, null, "数据为空,请在参数设置中设置相关选项", "", "", true);
                            return false;
                        }

                        if (All_Table.Rows.Count == 0)
                        {
                            // An empty result gets the same advice plus a note that no receipt
                            // parameters are set; row 0 is indexed unconditionally below, so this
                            // check must stay ahead of that access.
                            FunctionSet.MessgeError(context, null, "当前机型没有设置单据,请在参数设置中设置相关选项" + "；没有小票参数设置。", "", "", true);
                            return false;
                        }

                        //本体情報が無い場合
                        if (DrawString_Table == null)
                        {
                            // DrawString_Table goes through the same pair of checks, while
                            // EssentialCalculationStatus_Table gets none.
                            FunctionSet.MessgeError(context, null, "数据为空,请在参数设置中设置相关选项", "", "", true);
                            return false;
                        }

                        if (DrawString_Table.Rows.Count == 0)
                        {
                            FunctionSet.MessgeError(context, null, "当前机型没有设置单据,请在参数设置中设置相关选项" + "；没有小票参数设置。", "", "", true);
                            return false;
                        }

                        // Overwritten at the Line_Height step below; the starting value never
                        // reaches the height calculation.
                        int Body_Show_Column = 1;

                        // Stays true only while every E_Voice row has the same Print_Align,
                        // meaning the table columns are stacked vertically at one X.
                        bool Show_One = true;//检验是否显示在一行
                        // Stays true only while every E_Voice row has the same Print_AppendStr,
                        // meaning all column headers sit on one horizontal line.
                        bool Align_Balanced = true;

                        // Counts the E_Voice rows, so it ends up as the number of table columns.
                        int HLargetChar_Count = 0;

                        // Start_X and Start_Y anchor on the first nonzero Print_Align and
                        // Print_AppendStr of an E_Voice row, and End_X and End_Y keep the largest
                        // of each.
                        int Start_X = 0;
                        int Start_Y = 0;
                        int End_X = 0;
                        int End_Y = 0;

                        // Width of the column that sets End_X, so End_X + String_Width is the
                        // right edge of the rightmost column.
                        int String_Width = 0;
                        // Largest Print_AppendStr over every element, not only E_Voice ones, so it
                        // reflects the lowest element in the layout.
                        int Line_Height = 0;
                        int String_Height = 0;
                        // Despite the suffixes, Start_Line_X keeps the smallest Print_AppendStr (a
                        // vertical value) and Start_Line_Y the smallest Print_Align (a horizontal
                        // value) among the E_Voice rows; the grid lines below use them that way.
                        int Start_Line_X = 0;
                        int Start_Line_Y = 0;
                        // Set once from Print_ExpandCol1 below and used both as the bitmap width
                        // and as the width passed to the printer.
                        int Print_Width = 0;

                        //检验本体中每个项目是显示在一行还是显示在两行
                        for (int i = 0; i < DrawString_Table.Rows.Count; i++)
                        {
                            // Only table-column rows update the column statistics; the Line_Height
                            // check after this block reads every row.
                            if (DrawString_Table.Rows[i]["Print_Column"].ToString() == "E_Voice")
                            {
                                HLargetChar_Count++;

                                // Zero means "not yet set", so a first column whose Print_Align is
                                // 0 leaves the anchor open and the next nonzero X becomes the
                                // anchor instead.
                                if (Start_X == 0)
                                {
                                    Start_X = Convert.ToInt32(DrawString_Table.Rows[i]["Print_Align"].ToString());
                                }

                                if (Start_Y == 0)
                                {
                                    Start_Y = Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString());
                                }

                                // Any column whose X differs from the anchor clears Show_One; for
                                // example X values 10, 10, 10 keep it true, while 10, 110, 210
                                // clear it.
                                if (Start_X != Convert.ToInt32(DrawString_Table.Rows[i]["Print_Align"].ToString()))
                                {
                                    Show_One = false;
                                }

                                // Any column header on a different Y from the anchor clears
                                // Align_Balanced, which later decides whether the grid layout is
                                // used.
                                if (Start_Y != Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString()))
                                {
                                    Align_Balanced = false;
                                }

                                // End_Y tracks the lowest header Y; elements whose Y exceeds it
                                // are later treated as sitting below the table and are pushed
                                // down.
                                if (End_Y < Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString()))
                                {
                                    End_Y = Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString());
                                }

                                // String_Width is taken from the same row that raises End_X; for
                                // example End_X 300 with Print_Scale 120 gives a right edge of
                                // 420.
                                if (End_X < Convert.ToInt32(DrawString_Table.Rows[i]["Print_Align"].ToString()))
                                {
                                    End_X = Convert.ToInt32(DrawString_Table.Rows[i]["Print_Align"].ToString());
                                    String_Width = Convert.ToInt32(DrawString_Table.Rows[i]["Print_Scale"].ToString());
                                }

                                // A minimum where 0 means unset: Y values 60, 40, 60 leave
                                // Start_Line_X at 40, the top of the header row.
                                if (Start_Line_X > Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString())
                                    || Start_Line_X == 0)
                                {
                                    Start_Line_X = Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString());
                                }

                                // Same minimum over Print_Align, giving the left edge of the grid;
                                // String_Height is stored from the same row.
                                if (Start_Line_Y > Convert.ToInt32(DrawString_Table.Rows[i]["Print_Align"].ToString())
                                    || Start_Line_Y == 0)
                                {
                                    Start_Line_Y = Convert.ToInt32(DrawString_Table.Rows[i]["Print_Align"].ToString());
                                    String_Height = Convert.ToInt32(DrawString_Table.Rows[i]["Print_Scale"].ToString());
                                }
                            }

                            // Runs for every element, so a footer far below the table raises
                            // Line_Height and with it the body height.
                            if (Line_Height < Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString()))
                            {
                                Line_Height = Convert.ToInt32(DrawString_Table.Rows[i]["Print_AppendStr"].ToString());
                            }
                        }

                        // Converts the lowest Y into a count of 40-unit bands: a maximum Y of 130
                        // becomes 120, then 120 / 40 + 1 = 4 bands.
                        Line_Height -= 10;

                        Body_Show_Column = (Line_Height / 40) + 1;

                        // Load_Left_X, from the settings row, is both the height of one band in
                        // Print_Height and the vertical scale applied as Load_Left_X / 40 to every
                        // element Y.
                        int Load_Left_X;
                        // Loak_Right_X, from the settings row, is the height of one table row: it
                        // spaces detail rows, offsets code images and sets the grid line spacing.
                        int Loak_Right_X;
                        // Have_End_X is the number of table rows including the header row; it
                        // sizes the image and bounds the row and line loops.
                        int Have_End_X;

                        Have_End_X = 0;

                        //进行赋值
                        Load_Left_X = Convert.ToInt32(All_Table.Rows[0]["Print_Align"].ToString());
                        // The settings row's Print_AppendStr is used as a pixel row height here,
                        // unlike the per-element Print_AppendStr, which is a Y position.
                        Loak_Right_X = Convert.ToInt32(All_Table.Rows[0]["Print_AppendStr"].ToString());

                        // Becomes true only in the paged grid case, which is the only one that
                        // prints several images.
                        bool Have_End_Bool = false;

                        // With no E_Voice rows both Have_End_X and Have_End_Bool stay 0/false and
                        // the general branch at the end prints a single image with no table rows.
                        if (HLargetChar_Count != 0)
                        {
                            if (Align_Balanced == true)
                            {
                                // A settings Print_Column of "1" turns on paging: Have_End_X
                                // becomes the rows per page from Print_ExpandCol3 plus one for the
                                // header, so 3 rows per page gives 4.
                                if (All_Table.Rows[0]["Print_Column"].ToString() == "1")
                                {
                                    Have_End_Bool = true;

                                    Have_End_X = Convert.ToInt32(All_Table.Rows[0]["Print_ExpandCol3"].ToString()) + 1;
                                }
                                else
                                {
                                    // Without paging the grid holds every detail record plus the
                                    // header: 5 records give Have_End_X 6.
                                    Have_End_X = D_Table.Rows.Count + 1;
                                }
                            }
                            else if (Show_One == true)
                            {
                                // Vertically stacked columns add one band and reserve
                                // HLargetChar_Count rows per extra record: 3 columns and 5 records
                                // give 3 * 4 = 12 rows.
                                Body_Show_Column++;
                                Have_End_X = HLargetChar_Count * (D_Table.Rows.Count - 1);
                            }
                        }

                        // Worked case: 4 bands of Load_Left_X 40 give 160, plus Have_End_X 4 times
                        // Loak_Right_X 30 gives 120, for a bitmap 280 high.
                        double Print_Height = Convert.ToDouble(Body_Show_Column) * Convert.ToDouble(Load_Left_X);
                        Print_Height += Have_End_X * Loak_Right_X;

                        // The settings width is multiplied by a fixed factor and rounded to the
                        // nearest integer: 48 gives 1465.65, so the bitmap is 1466 pixels wide.
                        Print_Width = Convert.ToInt32(Convert.ToDouble((All_Table.Rows[0]["Print_ExpandCol1"].ToString())) * 30.534351145);

                        // Paged grid branch: the header, footer and grid are redrawn on every
                        // page, and each page shows the next slice of detail rows.
                        if (Have_End_Bool == true)
                        {
                            int Print_Times_d1 = 0;

                            // Page count is detail rows divided by rows per page, rounded up: 7
                            // rows at 3 per page give 2.33 and so 3 pages, while 6 rows give
                            // exactly 2.
                            double Print_Times_d2 = Convert.ToDouble(D_Table.Rows.Count) / Convert.ToDouble(All_Table.Rows[0]["Print_ExpandCol3"].ToString());

                            // Manual ceiling; a fractional part means a partly filled last page
                            // needs its own image.
                            if (Print_Times_d2 > (int)Print_Times_d2)
                            {
                                Print_Times_d1 = (int)Print_Times_d2 + 1;
                            }
                            else
                            {
                                Print_Times_d1 = (int)Print_Times_d2;
                            }

                            // Each page builds its own bitmap and sends it as a separate print
                            // job.
                            for (int f1 = 0; f1 < Print_Times_d1; f1++)
                            {
                                // Resets the printer before each page, so earlier print state does
                                // not carry over into the next image.
                                Global_Variables.CommonVariable.Bluetooth_Print.ESC_PrinterReset();

                                //創建圖片內容（保存的區域）
                                Bitmap myBitmap = Bitmap.CreateBitmap(Print_Width, (int)Print_Height,
                                    Android.Graphics.Bitmap.Config.Argb8888);

                                //畫布綁定圖片(這樣就可以對畫布上的內容進行操作 最終都影響和顯示在圖片上)
                                Canvas myCanvas = new Canvas(myBitmap);

                                // A new Argb8888 bitmap starts fully transparent, so it is painted
                                // white first and areas that are never drawn print as white
                                // background.
                                myCanvas.DrawColor(Color.White);

                                // Walks every visible element on every page, so header and footer
                                // fields repeat on each page.
                                for (int f2 = 0; f2 < DrawString_Table.Rows.Count; f2++)
                                {
                                    // Convert.ToInt32 on the raw cell accepts numeric column types
                                    // as well as numeric strings; a blank cell throws and ends the
                                    // print through the catch.
                                    int Canvas_X = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_Align"]);
                                    int Canvas_Y = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"]);
                                    int Canvas_Font_Size = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_EssCalc"]);
                                    string Type_Name = DrawString_Table.Rows[f2]["Print_Column"].ToString();
                                    string Align_Text = DrawString_Table.Rows[f2]["Print_ExpandCol2"].ToString();

                                    // Normalizes the render mode: blank means plain text, the 条码
                                    // (barcode) label means "2" and the 二维码 (QR code) label means
                                    // "1"; any other value stays as it is and falls to the text
                                    // branch unless it is already "1" or "2".
                                    if (Align_Text == "")
                                    {
                                        Align_Text = "0";
                                    }
                                    else if (Align_Text == "条码")
                                    {
                                        Align_Text = "2";
                                    }
                                    else if (Align_Text == "二维码")
                                    {
                                        Align_Text = "1";
                                    }

                                    // Print_Scale doubles as the edge length passed to
                                    // Create_BarCode_2_Bitmap and as the second size argument to
                                    // Create_BarCode_1_Bitmap.
                                    int ExpandCol3_One = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_Scale"]);

                                    // Scales the configured Y by Load_Left_X / 40: with
                                    // Load_Left_X 50 a Y of 80 becomes 100, and with Load_Left_X
                                    // 40 the Y stays unchanged.
                                    Canvas_Y = Convert.ToInt32((Convert.ToDouble(Load_Left_X) / 40.0) * Convert.ToDouble(Canvas_Y));

                                    string Draw_Value_s1;
                                    string Draw_Value_s2;
                                    string Draw_Value;

                                    // Only the three element kinds below are drawn; a row with any
                                    // other Print_Column value adds nothing to the image.
                                    switch (Type_Name)
                                    {
                                        case "E_Name":

                                            // An E_Name element has two parts: the Print_ShowCol
                                            // text as a label and the element's Print_AppendStr
                                            // text as the value.
                                            Draw_Value_s1 = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();
                                            Draw_Value_s2 = DrawString_Table.Rows[f2]["Print_AppendStr"].ToString();
                                            //データ演算処理
                                            Draw_Value_s1 = Bluetooth_DataSet(
                                                true, f1, Print_Times_d1,
                                                Draw_Value_s1, EssentialCalculationStatus_Table,
                                                M_Table, D_Table, 0);
                                            Draw_Value_s2 = Bluetooth_DataSet(
                                                true, f1, Print_Times_d1,
                                                Draw_Value_s2, EssentialCalculationStatus_Table,
                                                M_Table, D_Table, 0);

                                            // Label and value are joined with no separator for the
                                            // plain-text case.
                                            Draw_Value = Draw_Value_s1 + Draw_Value_s2;

                                            // Elements lower than the header row are pushed below
                                            // the detail rows: Have_End_X 4 and Loak_Right_X 30
                                            // give 3 * 30 + 4 / 2 + (30 - 40) = 82 pixels.
                                            if (Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"].ToString()) > End_Y)
                                            {
                                                Canvas_Y = Canvas_Y + ((Have_End_X - 1) * Loak_Right_X) + (Have_End_X / 2) + (Loak_Right_X - 40);
                                            }
                                            else
                                            {
                                                Canvas_Y = Canvas_Y;
                                            }

                                            Canvas_X = Canvas_X;

                                            // In barcode mode the code is drawn from the value
                                            // alone, and the label is written next to it.
                                            if (Align_Text == "2")
                                            {
                                                if (Draw_Value_s2 != "")
                                                {
                                                    // The code image is square, with Print_Scale as both
                                                    // width and height.
                                                    Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                        Draw_Value_s2, ExpandCol3_One, ExpandCol3_One, 0);

                                                    // A null image from the generator is skipped, while
                                                    // the label is still drawn.
                                                    if (BmpcodeString != null)
                                                    {
                                                        // Shifts the code right by about 10 pixels per label
                                                        // character plus one: a 3-character label starting
                                                        // at X 20 puts the code at X 60, and it is raised by
                                                        // Loak_Right_X - 5 to sit on the text line.
                                                        Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + (Draw_Value_s1.Length + 1) * 10,
                                                            Canvas_Y - (Loak_Right_X - 5));
                                                    }
                                                }

                                                // The label's font size is Print_EssCalc + 11, so an
                                                // offset of 9 gives size 20.
                                                Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Draw_Value_s1,
                                                    (20 + Canvas_Font_Size - 9), 1);
                                            }
                                            else if (Align_Text == "1")
                                            {
                                                if (Draw_Value_s2 != "")
                                                {
                                                    // The first size is three quarters of the row height
                                                    // using integer division: Loak_Right_X 30 gives 30 /
                                                    // 4 = 7, then 7 * 3 = 21 rather than 22.5.
                                                    Bitmap BmpcodeString = Create_BarCode_1_Bitmap(Draw_Value_s2, Loak_Right_X / 4 * 3,
                                                        ExpandCol3_One);

                                                    if (BmpcodeString != null)
                                                    {
                                                        // The code starts right after the label (10 pixels
                                                        // per character, with no extra gap) and is lifted by
                                                        // half a row height.
                                                        Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + Draw_Value_s1.Length * 10,
                                                            Canvas_Y - (Loak_Right_X / 2));
                                                    }
                                                }

                                                Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Draw_Value_s1,
                                                    (20 + Canvas_Font_Size - 9), 1);
                                            }
                                            else
                                            {
                                                // Plain text mode prints label and value as one
                                                // string at the element's position.
                                                Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Draw_Value, (20 + Canvas_Font_Size - 9), 1);
                                            }

                                            break;
                                        case "E_Name_2":

                                            //データ演算処理
                                            Draw_Value_s1 = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();
                                            // E_Name_2 shows a single value resolved from
                                            // Print_ShowCol with no separate label.
                                            Draw_Value_s1 = Bluetooth_DataSet(
                                                true, f1, Print_Times_d1,
                                                Draw_Value_s1, EssentialCalculationStatus_Table,
                                                M_Table, D_Table, 0);

                                            // Uses the same shift below the detail rows as E_Name,
                                            // so both kinds keep their relative spacing under the
                                            // table.
                                            if (Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"].ToString()) > End_Y)
                                            {
                                                Canvas_Y = Canvas_Y + ((Have_End_X - 1) * Loak_Right_X) + (Have_End_X / 2) + (Loak_Right_X - 40);
                                            }
                                            else
                                            {
                                                Canvas_Y = Canvas_Y;
                                            }

                                            Canvas_X = Canvas_X;

                                            // Code images for E_Name_2 sit 5 pixels right of the
                                            // element's X, and the code modes draw no text at all.
                                            if (Align_Text == "2")
                                            {
                                                if (Draw_Value_s1 != "")
                                                {
                                                    Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                        Draw_Value_s1, ExpandCol3_One, ExpandCol3_One, 0);

                                                    if (BmpcodeString != null)
                                                    {
                                                        Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                            Canvas_Y - (Loak_Right_X - 5));
                                                    }
                                                }
                                            }
                                            else if (Align_Text == "1")
                                            {
                                                if (Draw_Value_s1 != "")
                                                {
                                                    Bitmap BmpcodeString = Create_BarCode_1_Bitmap(Draw_Value_s1, Loak_Right_X / 4 * 3,
                                                        ExpandCol3_One);

                                                    if (BmpcodeString != null)
                                                    {
                                                        Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                            Canvas_Y - (Loak_Right_X / 2));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // In text mode only the resolved value is drawn.
                                                Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Draw_Value_s1,
                                                    (20 + Canvas_Font_Size - 9), 1);
                                            }

                                            break;

                                        // E_Voice is one table column: its Print_ShowCol is the
                                        // header text and its Print_AppendStr names the detail
                                        // field shown in each row below it.
                                        case "E_Voice":

                                            string E_Voice;
                                            string E_Voice_Name;

                                            E_Voice = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();
                                            E_Voice_Name = DrawString_Table.Rows[f2]["Print_AppendStr"].ToString();

                                            // Insets the header 5 pixels right and down inside its
                                            // grid cell.
                                            Canvas_Y = Canvas_Y + 5;
                                            Canvas_X = Canvas_X + 5;

                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, E_Voice,
                                                (20 + Canvas_Font_Size - 9), 1);

                                            // Runs Have_End_X - 1 times because one of the
                                            // Have_End_X rows is the header, so 4 gives 3 detail
                                            // rows per page.
                                            for (int F = 0; F < Have_End_X - 1; F++)
                                            {
                                                // Each detail row sits one Loak_Right_X below the
                                                // previous one: with a header at Y 100 and row
                                                // height 30, rows land at 130, 160 and 190.
                                                int Goods_Y = Canvas_Y + (Loak_Right_X * (F + 1));

                                                int First_Data = 0;

                                                // Page f1 starts at record f1 * (Have_End_X - 1):
                                                // with 3 rows per page, page 1 row 2 reads record 2
                                                // + 3 = 5; for page 0 the formula gives F as well.
                                                if (f1 == 0)
                                                {
                                                    First_Data = F;
                                                }
                                                else
                                                {
                                                    First_Data = F + (f1 * (Have_End_X - 1));
                                                }

                                                // Detail cells are resolved with the first flag
                                                // false and the record index computed above, rather
                                                // than the fixed row 0 used for header fields.
                                                string GoodsVoice = Bluetooth_DataSet(
                                                   false, f1, Print_Times_d1,
                                                   E_Voice_Name, EssentialCalculationStatus_Table,
                                                   M_Table, D_Table, First_Data);

                                                if (Align_Text == "2")
                                                {
                                                    if (GoodsVoice != "")
                                                    {
                                                        Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                            GoodsVoice, ExpandCol3_One, ExpandCol3_One, 0);
                                                        if (BmpcodeString != null)
                                                        {
                                                            Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                                Goods_Y - (Loak_Right_X - 5));
                                                        }
                                                    }
                                                }
                                                else if (Align_Text == "1")
                                                {
                                                    if (GoodsVoice != "")
                                                    {
                                                        // Code images inside table cells are drawn 6 units
                                                        // smaller than the configured size and start 3
                                                        // pixels in, to stay inside the grid lines.
                                                        Bitmap BmpcodeString = Create_BarCode_1_Bitmap(GoodsVoice, Loak_Right_X / 4 * 3,
                                                            (ExpandCol3_One - 6));

                                                        if (BmpcodeString != null)
                                                        {
                                                            Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 3,
                                                                Goods_Y - (Loak_Right_X / 2));
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Text cells use the element's font offset and the
                                                    // row's own Goods_Y.
                                                    Canvas_String(ref myCanvas, Canvas_X, Goods_Y, GoodsVoice,
                                                        (20 + Canvas_Font_Size - 9), 1);
                                                }
                                            }

                                            break;
                                    }
                                }

                                // As in the other Canvas_Line calls, the first and third arguments
                                // are horizontal positions and the second and fourth vertical
                                // ones; this line is the top edge, half a row above the header,
                                // from the left edge to End_X + String_Width.
                                Canvas_Line(ref myCanvas, Start_Line_Y, Start_Line_X - (Loak_Right_X / 2), End_X + String_Width,
                                    End_Y - (Loak_Right_X / 2), 1);

                                // Draws Have_End_X more horizontal lines one row apart, closing
                                // the header and every detail row; these line positions use the
                                // raw Print_AppendStr values while text uses the scaled Canvas_Y,
                                // so the two share one scale only when Load_Left_X is 40.
                                for (int e = 0; e < Have_End_X; e++)
                                {
                                    Canvas_Line(ref myCanvas, Start_Line_Y, Start_Line_X - (Loak_Right_X / 2) + (Loak_Right_X) * (e + 1),
                                        End_X + String_Width, End_Y - (Loak_Right_X / 2) + (Loak_Right_X) * (e + 1), 1);
                                }

                                // Left border, from the top edge down through all Have_End_X rows.
                                Canvas_Line(ref myCanvas, Start_Line_Y, Start_Line_X - (Loak_Right_X / 2),
                                    Start_Line_Y, End_Y - (Loak_Right_X / 2) + (Loak_Right_X) * (Have_End_X), 1);

                                // Accumulates column widths so each divider is drawn at the right
                                // edge of one column.
                                int Line_LeftX = 0;

                                // Dividers follow E_Voice rows in query order (Print_RowNo,
                                // Print_ColNo, FullColNum), assuming columns are adjacent: widths
                                // 100, 80 and 120 put lines at left + 100, + 180 and + 300.
                                for (int b = 0; b < DrawString_Table.Rows.Count; b++)
                                {
                                    if (DrawString_Table.Rows[b]["Print_Column"].ToString() == "E_Voice")
                                    {
                                        int Line_Width_One = Convert.ToInt32(DrawString_Table.Rows[b]["Print_Scale"]);

                                        Line_LeftX = Line_LeftX + Line_Width_One;

                                        Canvas_Line(ref myCanvas, Start_Line_Y + Line_LeftX, Start_Line_X - (Loak_Right_X / 2), Start_Line_Y + Line_LeftX,
                                            End_Y - (Loak_Right_X / 2) + (Loak_Right_X) * (Have_End_X), 1);
                                    }
                                }

                                // Sends the finished page with Print_Width; the value 39 is passed
                                // through as it stands.
                                BluetoothChat.POS_PrintPicture(context, 39, Print_Width, myBitmap);

                                // Saves a copy of each page under a name that includes the page
                                // index, so pages 0, 1 and 2 get separate files.
                                lanvalia.dorvirio.util.GridColumnDrawer.SaveBitmapFile(myBitmap, "E_AllPrint" + f1.ToString(), "");

                                // Blocks the calling thread for one second after every page, so a
                                // three-page bill takes at least three seconds.
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                        else if (Show_One == true && HLargetChar_Count != 0)
                        {
                            // In single-line mode (table columns that all start at one X), all
                            // records go into one image, each on its own block of lines.
                            Global_Variables.CommonVariable.Bluetooth_Print.ESC_PrinterReset();

                            //創建圖片內容（保存的區域）
                            Bitmap myBitmap = Bitmap.CreateBitmap(Print_Width, (int)Print_Height, Android.Graphics.Bitmap.Config.Argb8888);

                            //畫布綁定圖片(這樣就可以對畫布上的內容進行操作 最終都影響和顯示在圖片上)
                            Canvas myCanvas = new Canvas(myBitmap);

                            myCanvas.DrawColor(Color.White);

                            // Single-line mode is also taken when Align_Balanced and Show_One are
                            // both true without paging, for example with a single E_Voice column,
                            // even though Have_End_X was then sized as record count plus one.
                            DataTable DrawString_Table_PrintOne = new DataTable();

                            // Rows whose Print_EmpDiscount is 是 are left out of the per-record
                            // block and only appear through the header and footer pass below.
                            DrawString_Table.DefaultView.RowFilter = "Print_EmpDiscount<>'是'";

                            // ToTable copies the filtered view into an independent table, so
                            // clearing the filter next does not change the copy.
                            DrawString_Table_PrintOne = DrawString_Table.DefaultView.ToTable();

                            // Clears the filter so DefaultView is unfiltered again for any later
                            // user; the Rows loop below reads every row whatever the filter is.
                            DrawString_Table.DefaultView.RowFilter = "";

                            // Ensures the top rule is drawn only once, above the first field of
                            // the first record.
                            bool Loak_First = true;

                            // Counts every field drawn across all records; after the loops it sets
                            // how far footer elements are pushed down.
                            int Line_ShowDrawSum = 0;

                            // Each detail record gets its own block of fields in the same image,
                            // with no paging.
                            for (int f1 = 0; f1 < D_Table.Rows.Count; f1++)
                            {
                                // Both hold the position of the last field drawn in the current
                                // record, which the separator line after the record uses.
                                int Draw_Size_YCount = 0;
                                int TitleCol_NoCount = 0;

                                for (int f2 = 0; f2 < DrawString_Table_PrintOne.Rows.Count; f2++)
                                {
                                    Line_ShowDrawSum += 1;

                                    int Canvas_X = Convert.ToInt32(DrawString_Table_PrintOne.Rows[f2]["Print_Align"]);
                                    int Canvas_Y = Convert.ToInt32(DrawString_Table_PrintOne.Rows[f2]["Print_AppendStr"]);
                                    int Canvas_Font_Size = Convert.ToInt32(DrawString_Table_PrintOne.Rows[f2]["Print_EssCalc"]);
                                    int ExpandCol3_One = Convert.ToInt32(DrawString_Table_PrintOne.Rows[f2]["Print_Scale"]);

                                    // The same Load_Left_X / 40 vertical scale as the grid
                                    // branches, applied before the record offset is added.
                                    Canvas_Y = Convert.ToInt32((Convert.ToDouble(Load_Left_X) / 40.0) * Convert.ToDouble(Canvas_Y));

                                    string Show_Text = DrawString_Table_PrintOne.Rows[f2]["Print_ShowCol"].ToString();
                                    string Size_Text = DrawString_Table_PrintOne.Rows[f2]["Print_AppendStr"].ToString();
                                    string Align_Text = DrawString_Table_PrintOne.Rows[f2]["Print_ExpandCol2"].ToString();

                                    if (Align_Text == "")
                                    {
                                        Align_Text = "0";
                                    }
                                    else if (Align_Text == "条码")
                                    {
                                        Align_Text = "2";
                                    }
                                    else if (Align_Text == "二维码")
                                    {
                                        Align_Text = "1";
                                    }

                                    // Each record is moved down by one block of Loak_Right_X times
                                    // the column count: row height 30, 3 columns and record 2 give
                                    // an offset of 180.
                                    Draw_Size_YCount = Canvas_Y + (Loak_Right_X * HLargetChar_Count * f1);
                                    // Text starts 5 pixels right of the configured X, matching the
                                    // cell inset of the grid branches.
                                    TitleCol_NoCount = Canvas_X + 5;
                                    // Fields are resolved with the first flag false, page 0 of 1,
                                    // and the current record index f1.
                                    string Draw_Value = Bluetooth_DataSet(
                                        false, 0, 1,
                                        Size_Text, EssentialCalculationStatus_Table,
                                        M_Table, D_Table, f1);

                                    if (Loak_First == true)
                                    {
                                        Loak_First = false;

                                        // The top rule sits a half plus a quarter row above the
                                        // first field: Loak_Right_X 30 gives 15 + 7 = 22 pixels,
                                        // running to 10 pixels short of the image width.
                                        Canvas_Line(ref myCanvas, TitleCol_NoCount,
                                            Draw_Size_YCount - (Loak_Right_X / 2) - (Loak_Right_X / 4),
                                            Print_Width - 10, Draw_Size_YCount - (Loak_Right_X / 2) - (Loak_Right_X / 4), 1);
                                    }

                                    // Code modes work as in the E_Name case of the grid branches:
                                    // the code is drawn from the value and the label text beside
                                    // it.
                                    if (Align_Text == "2")
                                    {
                                        if (Draw_Value != "")
                                        {
                                            Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                Draw_Value, ExpandCol3_One, ExpandCol3_One, 0);
                                            if (BmpcodeString != null)
                                            {
                                                Canvas_Bitmap(ref myCanvas, BmpcodeString, TitleCol_NoCount + (Show_Text.Length + 1) * 10,
                                                    Draw_Size_YCount - (Loak_Right_X - 5));
                                            }
                                        }

                                        Canvas_String(ref myCanvas, TitleCol_NoCount, Draw_Size_YCount, Show_Text,
                                            (20 + Canvas_Font_Size - 9), 1);
                                    }
                                    else if (Align_Text == "1")
                                    {
                                        if (Draw_Value != "")
                                        {
                                            Bitmap BmpcodeString = Create_BarCode_1_Bitmap(Draw_Value, Loak_Right_X / 4 * 3, ExpandCol3_One);
                                            if (BmpcodeString != null)
                                            {
                                                Canvas_Bitmap(ref myCanvas, BmpcodeString, TitleCol_NoCount + Show_Text.Length * 10,
                                                    Draw_Size_YCount - (Loak_Right_X / 2));
                                            }
                                        }

                                        Canvas_String(ref myCanvas, TitleCol_NoCount, Draw_Size_YCount, Show_Text,
                                            (20 + Canvas_Font_Size - 9), 1);
                                    }
                                    else
                                    {
                                        // Text mode prints the label and value separated by the
                                        // full-width 。 character.
                                        Canvas_String(ref myCanvas, TitleCol_NoCount, Draw_Size_YCount, Show_Text + "。" + Draw_Value,
                                               (20 + Canvas_Font_Size - 9), 1);
                                    }
                                }

                                // Draws a separator a quarter row below the last field of each
                                // record; HLargetChar_Count is never zero inside this branch, so
                                // it is drawn after every record.
                                if (HLargetChar_Count != 0)
                                {
                                    Canvas_Line(ref myCanvas, TitleCol_NoCount, Draw_Size_YCount + Loak_Right_X / 4,
                                        Print_Width - 10, Draw_Size_YCount + Loak_Right_X / 4, 1);
                                }
                            }

                            // Removes one record's worth of fields: 5 records of 3 fields give 15,
                            // leaving 12, the number of rows the footer is pushed down.
                            Line_ShowDrawSum = Line_ShowDrawSum - DrawString_Table_PrintOne.Rows.Count;

                            // Second pass over the full element table for header and footer
                            // fields; E_Voice rows have no case here and are not drawn in this
                            // pass.
                            for (int f2 = 0; f2 < DrawString_Table.Rows.Count; f2++)
                            {
                                int Canvas_X = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_Align"]);
                                int Canvas_Y = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"]);
                                Canvas_Y = Convert.ToInt32((Convert.ToDouble(Load_Left_X) / 40.0) * Convert.ToDouble(Canvas_Y));
                                int Canvas_Font_Size = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_EssCalc"]);
                                string Type_Name = DrawString_Table.Rows[f2]["Print_Column"].ToString();

                                int ExpandCol3_One = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_Scale"]);
                                string Align_Text = DrawString_Table.Rows[f2]["Print_ExpandCol2"].ToString();

                                if (Align_Text == "")
                                {
                                    Align_Text = "0";
                                }
                                else if (Align_Text == "条码")
                                {
                                    Align_Text = "2";
                                }
                                else if (Align_Text == "二维码")
                                {
                                    Align_Text = "1";
                                }

                                string Voice = "";
                                string Size_Str = "";

                                switch (Type_Name)
                                {
                                    case "E_Name":

                                        Voice = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();
                                        Size_Str = DrawString_Table.Rows[f2]["Print_AppendStr"].ToString();

                                        // Header and footer values use the first flag true, page 0
                                        // of 1 and record 0.
                                        Voice = Bluetooth_DataSet(
                                            true, 0, 1,
                                            Voice, EssentialCalculationStatus_Table,
                                            M_Table, D_Table, 0);

                                        Size_Str = Bluetooth_DataSet(
                                            true, 0, 1,
                                            Size_Str, EssentialCalculationStatus_Table,
                                            M_Table, D_Table, 0);

                                        string Draw_Value = Voice + Size_Str;

                                        if (Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"].ToString()) > End_Y)
                                        {
                                            // Footer elements move down by the counted rows: 12
                                            // rows of 30 pixels give 360; Print_Height reserves
                                            // HLargetChar_Count * (records - 1) rows, which
                                            // matches this only when the filtered table has as
                                            // many rows as there are E_Voice columns.
                                            Canvas_Y = Canvas_Y + (Line_ShowDrawSum * Loak_Right_X);
                                        }
                                        else
                                        {
                                            Canvas_Y = Canvas_Y;
                                        }

                                        // Same barcode, QR and text handling as in the grid
                                        // branches, using Voice as the label and Size_Str as the
                                        // coded value.
                                        if (Align_Text == "2")
                                        {
                                            if (Size_Str != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                    Size_Str, ExpandCol3_One, ExpandCol3_One, 0);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + (Voice.Length + 1) * 10,
                                                        Canvas_Y - (Loak_Right_X - 5));
                                                }
                                            }

                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Voice, (20 + Canvas_Font_Size - 9), 1);
                                        }
                                        else if (Align_Text == "1")
                                        {
                                            if (Size_Str != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_1_Bitmap(Size_Str, Loak_Right_X / 4 * 3, ExpandCol3_One);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + Voice.Length * 10,
                                                        Canvas_Y - (Loak_Right_X / 2));
                                                }
                                            }

                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Voice, (20 + Canvas_Font_Size - 9), 1);
                                        }
                                        else
                                        {
                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Draw_Value, (20 + Canvas_Font_Size - 9), 1);
                                        }

                                        break;
                                    // E_Name_2 draws only its resolved value, with the same footer
                                    // shift as E_Name.
                                    case "E_Name_2":

                                        Voice = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();

                                        Voice = Bluetooth_DataSet(
                                            true, 0, 1,
                                            Voice, EssentialCalculationStatus_Table,
                                            M_Table, D_Table, 0);

                                        if (Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"].ToString()) > End_Y)
                                        {
                                            Canvas_Y = Canvas_Y + (Line_ShowDrawSum * Loak_Right_X);
                                        }
                                        else
                                        {
                                            Canvas_Y = Canvas_Y;
                                        }

                                        if (Align_Text == "2")
                                        {
                                            if (Voice != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                    Voice, ExpandCol3_One, ExpandCol3_One, 0);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                        Canvas_Y - (Loak_Right_X - 5));
                                                }
                                            }
                                        }
                                        else if (Align_Text == "1")
                                        {
                                            if (Voice != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_1_Bitmap(Voice, Loak_Right_X / 4 * 3, ExpandCol3_One);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                        Canvas_Y - (Loak_Right_X / 2));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Voice, (20 + Canvas_Font_Size - 9), 1);
                                        }
                                        break;
                                }
                            }

                            // One print job holds every record; unlike the paged branch there is
                            // no pause afterwards.
                            BluetoothChat.POS_PrintPicture(context, 39, Print_Width, myBitmap);

                            // Saved under a fixed name, so each print in this mode replaces the
                            // previous saved copy, provided SaveBitmapFile overwrites same-named
                            // files.
                            lanvalia.dorvirio.util.GridColumnDrawer.SaveBitmapFile(myBitmap, "DataAllPrint", "");
                        }
                        else
                        {
                            // General branch: one grid image holding all records, or a plain
                            // header-only image when there are no E_Voice rows or the columns are
                            // neither aligned nor stacked.
                            Global_Variables.CommonVariable.Bluetooth_Print.ESC_PrinterReset();

                            //創建圖片內容（保存的區域）
                            Bitmap myBitmap = Bitmap.CreateBitmap(Print_Width, (int)Print_Height, Android.Graphics.Bitmap.Config.Argb8888);

                            //畫布綁定圖片(這樣就可以對畫布上的內容進行操作 最終都影響和顯示在圖片上)
                            Canvas myCanvas = new Canvas(myBitmap);

                            myCanvas.DrawColor(Color.White);

                            // Renders every element once with page 0 of 1; apart from that and the
                            // record index it draws exactly as a single page of the paged branch.
                            for (int f2 = 0; f2 < DrawString_Table.Rows.Count; f2++)
                            {
                                int Canvas_X = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_Align"]);
                                int Canvas_Y = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"]);
                                int Canvas_Font_Size = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_EssCalc"]);

                                string Type_Name = DrawString_Table.Rows[f2]["Print_Column"].ToString();

                                int ExpandCol3_One = Convert.ToInt32(DrawString_Table.Rows[f2]["Print_Scale"]);

                                // Applies the Load_Left_X / 40 vertical scale before any shift
                                // below the table.
                                Canvas_Y = Convert.ToInt32((Convert.ToDouble(Load_Left_X) / 40.0) * Convert.ToDouble(Canvas_Y));

                                string Align_Text = DrawString_Table.Rows[f2]["Print_ExpandCol2"].ToString();

                                if (Align_Text == "")
                                {
                                    Align_Text = "0";
                                }
                                else if (Align_Text == "条码")
                                {
                                    Align_Text = "2";
                                }
                                else if (Align_Text == "二维码")
                                {
                                    Align_Text = "1";
                                }

                                string Voice = "";
                                string Size_Str = "";

                                switch (Type_Name)
                                {
                                    case "E_Name":

                                        Voice = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();
                                        Size_Str = DrawString_Table.Rows[f2]["Print_AppendStr"].ToString();

                                        Voice = Bluetooth_DataSet(
                                            true, 0, 1,
                                            Voice, EssentialCalculationStatus_Table,
                                            M_Table, D_Table, 0);

                                        Size_Str = Bluetooth_DataSet(
                                            true, 0, 1,
                                            Size_Str, EssentialCalculationStatus_Table,
                                            M_Table, D_Table, 0);

                                        string Draw_Value = Voice + Size_Str;

                                        if (Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"].ToString()) > End_Y)
                                        {
                                            // When there are no E_Voice rows, End_Y and Have_End_X
                                            // are both 0, so any element with a positive Y takes
                                            // this branch and the shift works out to -30 + 0 + 30
                                            // - 40 = -40 for a row height of 30.
                                            Canvas_Y = Canvas_Y + ((Have_End_X - 1) * Loak_Right_X) + (Have_End_X / 2) + (Loak_Right_X - 40);
                                        }
                                        else
                                        {
                                            Canvas_Y = Canvas_Y;
                                        }

                                        if (Align_Text == "2")
                                        {
                                            if (Size_Str != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                    Size_Str, ExpandCol3_One, ExpandCol3_One, 0);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + (Voice.Length + 1) * 10,
                                                        Canvas_Y - (Loak_Right_X - 5));
                                                }
                                            }

                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Voice, (20 + Canvas_Font_Size - 9), 1);
                                        }
                                        else if (Align_Text == "1")
                                        {
                                            if (Size_Str != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_1_Bitmap(Size_Str, Loak_Right_X / 4 * 3, ExpandCol3_One);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + Voice.Length * 10,
                                                        Canvas_Y - (Loak_Right_X / 2));
                                                }
                                            }

                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Voice, (20 + Canvas_Font_Size - 9), 1);
                                        }
                                        else
                                        {
                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Draw_Value, (20 + Canvas_Font_Size - 9), 1);
                                        }

                                        break;
                                    case "E_Name_2":

                                        Voice = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();

                                        Voice = Bluetooth_DataSet(
                                            true, 0, 1,
                                            Voice, EssentialCalculationStatus_Table,
                                            M_Table, D_Table, 0);

                                        if (Convert.ToInt32(DrawString_Table.Rows[f2]["Print_AppendStr"].ToString()) > End_Y)
                                        {
                                            // Same below-table shift for E_Name_2; it depends only
                                            // on Have_End_X and Loak_Right_X, not on the element.
                                            Canvas_Y = Canvas_Y + ((Have_End_X - 1) * Loak_Right_X) + (Have_End_X / 2) + (Loak_Right_X - 40);
                                        }
                                        else
                                        {
                                            Canvas_Y = Canvas_Y;
                                        }

                                        if (Align_Text == "2")
                                        {
                                            if (Voice != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                    Voice, ExpandCol3_One, ExpandCol3_One, 0);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                        Canvas_Y - (Loak_Right_X - 5));
                                                }
                                            }
                                        }
                                        else if (Align_Text == "1")
                                        {
                                            if (Voice != "")
                                            {
                                                Bitmap BmpcodeString = Create_BarCode_1_Bitmap(Voice, Loak_Right_X / 4 * 3, ExpandCol3_One);
                                                if (BmpcodeString != null)
                                                {
                                                    Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                        Canvas_Y - (Loak_Right_X / 2));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, Voice, (20 + Canvas_Font_Size - 9), 1);
                                        }
                                        break;

                                    // Column header and its detail cells; with Have_End_X =
                                    // records + 1 every record gets one row.
                                    case "E_Voice":

                                        string E_Voice;
                                        string E_Voice_Name;

                                        E_Voice = DrawString_Table.Rows[f2]["Print_ShowCol"].ToString();
                                        E_Voice_Name = DrawString_Table.Rows[f2]["Print_AppendStr"].ToString();

                                        Canvas_Y = Canvas_Y + 5;
                                        Canvas_X = Canvas_X + 5;

                                        Canvas_String(ref myCanvas, Canvas_X, Canvas_Y, E_Voice,
                                            (20 + Canvas_Font_Size - 9), 1);

                                        // F is used directly as the record index because this
                                        // image holds all rows starting from record 0.
                                        for (int F = 0; F < Have_End_X - 1; F++)
                                        {
                                            int Goods_Y = Canvas_Y + (Loak_Right_X * (F + 1));

                                            string GoodsVoice = Bluetooth_DataSet(
                                               false, 0, 1,
                                               E_Voice_Name, EssentialCalculationStatus_Table,
                                               M_Table, D_Table, F);

                                            if (Align_Text == "2")
                                            {
                                                if (GoodsVoice != "")
                                                {
                                                    Bitmap BmpcodeString = Create_BarCode_2_Bitmap(
                                                        GoodsVoice, ExpandCol3_One, ExpandCol3_One, 0);
                                                    if (BmpcodeString != null)
                                                    {
                                                        Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 5,
                                                            Goods_Y - (Loak_Right_X - 5));
                                                    }
                                                }
                                            }
                                            else if (Align_Text == "1")
                                            {
                                                if (GoodsVoice != "")
                                                {
                                                    // Table-cell QR codes are drawn 6 units smaller and
                                                    // 3 pixels in, as on the paged pages.
                                                    Bitmap BmpcodeString = Create_BarCode_1_Bitmap(GoodsVoice, Loak_Right_X / 4 * 3,
                                                        (ExpandCol3_One - 6));

                                                    if (BmpcodeString != null)
                                                    {
                                                        Canvas_Bitmap(ref myCanvas, BmpcodeString, Canvas_X + 3,
                                                            Goods_Y - (Loak_Right_X / 2));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Canvas_String(ref myCanvas, Canvas_X, Goods_Y, GoodsVoice,
                                                    (20 + Canvas_Font_Size - 9), 1);
                                            }
                                        }

                                        break;
                                }
                            }

                            // Grid drawing matches the paged branch; with Have_End_X 0 only the
                            // top edge and a zero-length left border are drawn.
                            Canvas_Line(ref myCanvas, Start_Line_Y, Start_Line_X - (Loak_Right_X / 2),
                                                                    End_X + String_Width, End_Y - (Loak_Right_X / 2), 1);

                            for (int e = 0; e < Have_End_X; e++)
                            {
                                Canvas_Line(ref myCanvas, Start_Line_Y, Start_Line_X - (Loak_Right_X / 2) + (Loak_Right_X) * (e + 1),
                                End_X + String_Width, End_Y - (Loak_Right_X / 2) + (Loak_Right_X) * (e + 1), 1);
                            }

                            Canvas_Line(ref myCanvas, Start_Line_Y, Start_Line_X - (Loak_Right_X / 2),
                                            Start_Line_Y, End_Y - (Loak_Right_X / 2) + (Loak_Right_X) * (Have_End_X), 1);

                            int Line_LeftX = 0;

                            // Column dividers at running sums of the E_Voice widths, in query
                            // order.
                            for (int b = 0; b < DrawString_Table.Rows.Count; b++)
                            {
                                if (DrawString_Table.Rows[b]["Print_Column"].ToString() == "E_Voice")
                                {
                                    int Line_Width_One = Convert.ToInt32(DrawString_Table.Rows[b]["Print_Scale"]);

                                    Line_LeftX = Line_LeftX + Line_Width_One;

                                    Canvas_Line(ref myCanvas, Start_Line_Y + Line_LeftX, Start_Line_X - (Loak_Right_X / 2), Start_Line_Y + Line_LeftX,
                                        End_Y - (Loak_Right_X / 2) + (Loak_Right_X) * (Have_End_X), 1);
                                }
                            }

                            // Sends the single image with the same arguments as the other
                            // branches.
                            BluetoothChat.POS_PrintPicture(context, 39, Print_Width, myBitmap);

                            lanvalia.dorvirio.util.GridColumnDrawer.SaveBitmapFile(myBitmap, "DataAllPrint", "");
                        }

                        // Reached after whichever branch ran; true means the images were handed to
                        // POS_PrintPicture without an exception.
                        return true;
                    }
                    catch (Exception)
                    {
                        // Any failure, including SQL errors, bad numeric settings or bitmap
                        // creation errors, is swallowed here and reported only as false.
                        return false;
                    }
                }
                #endregion
            }
        }
    }
}
