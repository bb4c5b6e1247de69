/*
 * Renders the detail grid's column title row of a GridReport into one page-wide bitmap, saves it
 * as a PNG through GridBitmapUtil and keeps the result for the BitmapInfo property. The
 * constructor converts the printer's height, width and margins to pixels at the given DPI. draw
 * sums the column widths and lays the title cells out left to right, handing each to the
 * GridColumnTitleCell of the same name together with the parameter, master and detail JSON data.
 * BitmapInfo stays null until draw has run. After dispose, draw returns without drawing and
 * BitmapInfo is null.
 */
using Android.Graphics;
using System;
using System.IO;
using System.Collections.Generic;
using lanvalia.dorvirio.@base;
using static FentaRix.Global_Variables;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.define;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.control;
using Android.OS;
using Android.Content.Res;

namespace lanvalia.dorvirio.util
{
    /**
     * @about Grid列标题绘制器，真正的绘制过程根据传入的相关对象来绘制，不起“代理者”角色；
     * 
     *        绘制完之后可以调用 BitmapInfo 属性获取绘制之后的信息；
     * @usage 使用方式，请参看帮助说明；
     * 
     */
    public class GridColumnDrawer : Disposable
    {

        /// <summary>
        /// Set only by dispose; once true, draw and dispose return at once.
        /// </summary>
        bool mHasDisposed;

        /// <summary>
        /// Null until draw reaches the save step; dispose resets it to null.
        /// </summary>
        GridBitmapInfo bitmapInfo;
        int DPI;
        /// <summary>
        /// Page size in pixels; stays 0 when the constructor gets no report or no printer.
        /// </summary>
        float canvasHeight;
        float canvasWidth;
        float MarginLeft;
        float MarginTop;
        public GridReport mReport;
        /// <summary>
        /// These JSON objects are not read here; each title cell receives them unchanged.
        /// </summary>
        JObject oParameter;
        JObject oMaster;
        JObject oDetil;
        Typeface mTypeface;
        bool IsRotate;
        bool mIsMM;
        /// <summary>
        /// When true, draw makes an opaque white ARGB bitmap and also writes an extra copy under
        /// PrintView, instead of a transparent Alpha8 bitmap.
        /// </summary>
        bool IsDebugType;

        public GridColumnDrawer(GridReport mReport, JObject _Parameter_DataList, JObject _M_DataList, JObject _D_DataList, Typeface mTypeface, int DPI, bool _IsDebugType, bool _IsRotate, bool IsMM)
        {
            mIsMM = IsMM;
            IsRotate = _IsRotate;
            IsDebugType = _IsDebugType;
            mHasDisposed = false;

            this.mReport = mReport;
            oParameter = _Parameter_DataList;
            oMaster = _M_DataList;
            oDetil = _D_DataList;
            this.mTypeface = mTypeface;
            this.bitmapInfo = null;
            this.DPI = DPI;

            // Without a printer, the page size and margins keep their default of 0.
            if (this.mReport != null && this.mReport.Printer != null)
            {
                canvasHeight = GridDrawUtil.toPixel(this.mReport.Printer.Height, DPI);
                canvasWidth = GridDrawUtil.toPixel(this.mReport.Printer.Width, DPI);
                MarginLeft = GridDrawUtil.toPixel(this.mReport.Printer.LeftMargin, DPI);
                MarginTop = GridDrawUtil.toPixel(this.mReport.Printer.TopMargin, DPI);
            }
        }
        private void DrawColumnCell(GridColumn gridColumn, RectF rectF, Canvas canvas, bool isDrawingBg)
        {
            // Title cells are matched to columns by name; a column with no title cell of that name
            // is skipped silently.
            GridColumnTitleCell gridColumnTitleCell = mReport.DetailGrid.ColumnTitle.findCellByName(gridColumn.Name);
            if (gridColumnTitleCell == null)
            {
                return;
            }
            gridColumnTitleCell.draw(canvas, rectF, mReport, oParameter, oMaster, oDetil, mTypeface, DPI, isDrawingBg);
        }

        /// <summary>
        /// Draws one black line with the given stroke width, shifting both x coordinates 3 pixels
        /// right. The ref canvas is only read, never replaced.
        /// </summary>
        private void DrawRectLine(ref Canvas c, float left, float top, float right, float bottom, float width = 2.0f)
        {
            Paint paintLine = new Paint();
            paintLine.StrokeWidth = width;    //线宽
            paintLine.Color = Color.Black;
            c.DrawLine(left + 3f, top, right + 3f, bottom, paintLine);
        }
        /**
         * @about 绘制每行的上下边框线；
         */
        private void drawBorderLineForEachRow(Canvas canvas, RectF rectF)
        {
            float borderWidth = mReport.DetailGrid.BorderWidth;

            Paint paint = GridDrawUtil.getDefaultPaint(null);
            paint.SetStyle(Paint.Style.FillAndStroke);
            // Each border style in the list adds one line with the default paint. A null list
            // skips the borders, but the row line below is still checked.
            List<GridBorderStyle> mGridBorderStyle = mReport.DetailGrid.BorderStyles;
            if (mGridBorderStyle != null)
            {
                if (mGridBorderStyle.Contains(GridBorderStyle.DrawTop))
                {
                    canvas.DrawLine(rectF.Left, 0f, rectF.Right, rectF.Top + borderWidth, paint);
                }
                if (mGridBorderStyle.Contains(GridBorderStyle.DrawLeft))
                {
                    canvas.DrawLine(0f, 0f, borderWidth, rectF.Bottom, paint);
                }
                if (mGridBorderStyle.Contains(GridBorderStyle.DrawRight))
                {
                    canvas.DrawLine(rectF.Left - borderWidth, 0f, rectF.Right, rectF.Bottom, paint);
                }
            }

            if (mReport.DetailGrid.ShowRowLine)
            {
                // 绘制行分隔阴影；
                canvas.DrawLine(rectF.Left, rectF.Bottom - mReport.DetailGrid.RowLineWidth, rectF.Right, rectF.Bottom, paint);
            }
        }

        /// <summary>
        /// Centers a rectangle drawTotalWidth wide in the page width, spanning y 0 to the given
        /// height; e.g. page 800 and total 600 give left 100, right 700. The parameter hides the
        /// canvasHeight field; draw passes the title height.
        /// </summary>
        private RectF calcDestRect(float drawTotalWidth, float canvasHeight)
        {
            float left = canvasWidth / 2 - (drawTotalWidth / 2);
            float top = 0;
            float right = left + drawTotalWidth;
            float bottom = canvasHeight;
            return new RectF(left, top, right, bottom);
        }

        /// <summary>
        /// 释放内存;
        /// </summary>
        public virtual void dispose()
        {
            // A repeat call does nothing; dispose only drops references and recycles no bitmap.
            if (mHasDisposed)
            {
                return;
            }
            mReport = null;
            oParameter = null;
            oMaster = null;
            oDetil = null;
            mTypeface = null;
            bitmapInfo = null;

            mHasDisposed = true;
        }

        /**
         * @about 非常重要的动作，使用该方式绘制位图；
         * 
         *        如果直接用 draw(Canvas) 时，Android3.0及之后版本会报错：
         *        Software rendering doesn't support hardware bitmaps；
         */
        public virtual void draw(bool IsDrawingLine)
        {
            if (mHasDisposed)
            {
                return;
            }
            // With no report, no columns or no title cells, nothing is drawn and BitmapInfo keeps
            // its earlier value.
            if (mReport == null || mReport.DetailGrid == null || CList.isNullOrEmpty(mReport.DetailGrid.ColumnList) || mReport.DetailGrid.ColumnTitle == null || CList.isNullOrEmpty(mReport.DetailGrid.ColumnTitle.CellList))
            {
                return;
            }

            // A title height that converts to 0 pixels ends drawing here.
            float columnTitleHeight = GridDrawUtil.toPixel(mReport.DetailGrid.ColumnTitle.Height, DPI);
            if (columnTitleHeight == 0)
            {
                return;
            }
            float drawTotalWidth = 0f;
            // Widths are summed in report units and converted once. The total is capped at the
            // page width, so the centered rectangle never runs past the page.
            foreach (GridColumn oGridColumn in mReport.DetailGrid.ColumnList)
            {
                drawTotalWidth += oGridColumn.Width;
            }
            drawTotalWidth = GridDrawUtil.toPixel(drawTotalWidth, DPI);
            if (drawTotalWidth > canvasWidth)
            {
                drawTotalWidth = canvasWidth;
            }

            Bitmap bitmap;
            Canvas canvas;
            if (!IsDebugType)
            {
                // Alpha8 stores only alpha, so clearing with color 0 leaves a fully transparent
                // background and only what the cells draw shows up. The height adds MarginTop so
                // the full row still fits after the canvas is translated down.
                bitmap = Bitmap.CreateBitmap((int)canvasWidth, (int)(columnTitleHeight + MarginTop), Bitmap.Config.Alpha8);
                canvas = new Canvas(bitmap);
                Color color = new Color(0);
                canvas.DrawColor(color);
            }
            else  //不透明;
            {
                bitmap = Bitmap.CreateBitmap((int)canvasWidth, (int)(columnTitleHeight + MarginTop), Bitmap.Config.Argb8888);
                canvas = new Canvas(bitmap);
                canvas.DrawColor(Color.White);
            }
            // 设置画布左边距和上边距,与绘制区域一致;
            canvas.Translate(MarginLeft, MarginTop);

            // rectF supplies only the width and height for the frame lines. drawRect always starts
            // at x 10 regardless of centering; e.g. a first column of 120 pixels gives 10..130.
            RectF rectF = calcDestRect(drawTotalWidth, columnTitleHeight);
            RectF drawRect = new RectF(rectF);
            drawRect.Left = 10;
            drawRect.Right = drawRect.Left;
            drawRect.Right += GridDrawUtil.toPixel(mReport.DetailGrid.ColumnList[0].Width, DPI);
            // Holds the start offset of 10, so each vertical separator is drawn at the column's
            // left edge minus 10; the first one lands at x 0.
            float tempcolWidth = drawRect.Left;
            if (IsDrawingLine)
                DrawRectLine(ref canvas, 0, 2, rectF.Width(), 2);
            // A single column is drawn with isDrawingBg false and gets no separators or bottom
            // line.
            if (mReport.DetailGrid.ColumnList.Count == 1)
            {
                DrawColumnCell(mReport.DetailGrid.ColumnList[0], drawRect, canvas, false);
            }
            else
            {

                foreach (GridColumn oGridColumn in mReport.DetailGrid.ColumnList)
                {
                    if (IsDrawingLine)
                        DrawRectLine(ref canvas, drawRect.Left - tempcolWidth, 2, drawRect.Left - tempcolWidth, rectF.Height());
                    // The first column was already sized above. Each later column starts at the
                    // previous Right and widens Right by its own width; e.g. widths 120 and 80
                    // give 10..130 and 130..210.
                    if (mReport.DetailGrid.ColumnList[0] == oGridColumn)
                    {
                        DrawColumnCell(oGridColumn, drawRect, canvas, true);
                    }
                    else
                    {
                        drawRect.Right += GridDrawUtil.toPixel(oGridColumn.Width, DPI);
                        DrawColumnCell(oGridColumn, drawRect, canvas, true);
                    }
                    drawRect.Left = drawRect.Right;
                    // After the last column, a closing vertical line is drawn at the full rectF
                    // width.
                    if (mReport.DetailGrid.ColumnList[mReport.DetailGrid.ColumnList.Count - 1] == oGridColumn)
                    {
                        if (IsDrawingLine)
                            DrawRectLine(ref canvas, rectF.Width(), 2, rectF.Width(), rectF.Height() - 2);
                    }
                }
                if (IsDrawingLine)
                    DrawRectLine(ref canvas, 0, rectF.Height() - 2, rectF.Width(), rectF.Height() - 2);
            }
            if (IsDebugType)
            {
                saveBitmapToLocal("绘制位图列标题_00A.png", bitmap);
            }
            // The page bitmap is saved as Col_Title.png. It is recycled right after, so only the
            // saved file and BitmapInfo remain usable.
            bitmapInfo = GridBitmapUtil.saveGridBitmap("Col_Title.png", bitmap);
            bitmap.Recycle();
        }




        /// <summary>
        /// 绘制信息;
        /// </summary>
        public virtual GridBitmapInfo BitmapInfo
        {
            get
            {
                return bitmapInfo;
            }
        }




        /// <summary>
        /// Writes a PNG at quality 100 into a PrintView folder under external storage, creating the
        /// folder if needed. Java and .NET exceptions are both logged and swallowed.
        /// </summary>
        public static void saveBitmapToLocal(String fileName, Bitmap bitmap)
        {

            try
            {

                //这里就不要用openFileOutput了,那个是往手机内存中写数据的  
                String sdCardDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + Java.IO.File.Separator + "PrintView/";
                Java.IO.File file2 = new Java.IO.File(sdCardDir, fileName);
                Java.IO.File parentFile = file2.ParentFile;
                if (!parentFile.Exists())
                {
                    parentFile.Mkdirs();
                }
                FileStream stream;
                // Contains, not EndsWith, decides the suffix, so any name with ".png" anywhere in
                // it gets no extra extension.
                if (fileName.Contains(".png"))
                {
                    stream = System.IO.File.Create(sdCardDir + Java.IO.File.Separator + fileName + "");

                }
                else
                {
                    stream = System.IO.File.Create(sdCardDir + Java.IO.File.Separator + fileName + ".png");
                }

                // Disposing the buffered stream also closes the file stream it wraps.
                using (BufferedStream output = new BufferedStream(stream))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, output);
                    output.Flush();
                }

            }
            catch (Java.Lang.Exception e)
            {
                e.PrintStackTrace();
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
        }

        /// <summary>
        /// An empty path falls back to CommonVariable.Sdcard_Path. File.Create runs outside the
        /// try, so its errors reach the caller, while compression errors are swallowed.
        /// </summary>
        public static void SaveBitmapFile(Bitmap bitmap, System.String FileName, System.String _SavePath = "")
        {

            if (_SavePath == "")
            {
                _SavePath = CommonVariable.Sdcard_Path;
            }

            FileStream stream;
            if (FileName.Contains(".png"))
            {
                stream = System.IO.File.Create(_SavePath + Java.IO.File.Separator + FileName + "");
            }
            else
            {
                stream = System.IO.File.Create(_SavePath + Java.IO.File.Separator + FileName + ".png");
            }
            try
            {

                BufferedStream output = new BufferedStream(stream);
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, output);
                output.Flush();
                output.Close();
            }
            catch (System.Exception)
            {

            }

        }
    }

}
