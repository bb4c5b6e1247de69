/*
 * Renders a report's detail rows into page-wide Android bitmaps and saves each one through
 * GridBitmapUtil.saveGridBitmap, keeping the returned GridBitmapInfo entries in a list that
 * BitmapInfoList exposes. The constructor converts the printer's page size and margins to pixels
 * at the given DPI, and the public draw entry then picks a path. A single column with price-tag
 * printing goes to drawPriceTag or drawPriceTag_Two, a single column without it goes to the
 * chunked draw, and several columns go through draw_New into Create_Cell. Each path builds a
 * bitmap, shifts the canvas by the margins, draws the rows, trims spare height and may rotate or
 * write a debug PNG before saving and recycling it. Cell text comes from the JSON detail rows,
 * found through the column's content cell and the RecordSet field name.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using lanvalia.dorvirio.tag;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.control;
using System.IO;
using lanvalia.dorvirio.@base;
using ZXing.Common;
using Android.Widget;
using Android.Content;

namespace lanvalia.dorvirio.util
{
	public class GridCellDrawer : Disposable
	{
		
		/// <summary>
		/// Set by dispose, and read by the entry draw so that a disposed drawer returns without
		/// rendering.
		/// </summary>
		private bool _disposed = false;
		/// <summary>
		/// Gets one entry for each bitmap that saveGridBitmap saved, in drawing order; dispose
		/// clears it and sets it to null.
		/// </summary>
		private List<GridBitmapInfo> _BitmapInfoList;
        

        /// <summary>
        /// Used both for GridDrawUtil.toPixel and to scale font point sizes by DPI/72, e.g. a
        /// 12-point font at 203 DPI becomes 12 × 2.819 ≈ 33.8 px.
        /// </summary>
        private int DPI = 0;
        /// <summary>
        /// When true, bitmaps are Argb8888 on a white fill and each one is also written as a PNG by
        /// saveBitmapToLocal; when false they are Alpha8 on a fully transparent fill.
        /// </summary>
        private bool _IsDebugType = false;


        /// <summary>
        /// Prefixed only to the names saved by the two price-tag paths; the list paths name their
        /// bitmaps "t" plus a page number or chunk index.
        /// </summary>
        public string FileSuff = "";

        /// <summary>
        /// draw_New compares this with a fixed string, and only an exact match (together with the
        /// other checks there) lets a heading row be drawn.
        /// </summary>
        public string PrintType = "";

        /// <summary>
        /// Page height in pixels when a printer is configured; it stays 0 otherwise.
        /// </summary>
        public float mPageHeight = 0;
        /// <summary>
        /// Page width in pixels: it is the width of every bitmap, the upper limit for the summed
        /// column widths, the centre reference for getCellRect and the divisor for side-by-side tag
        /// offsets.
        /// </summary>
        public float mPageWidth = 0;



        /// <summary>
        /// Supplies the printer settings and the detail grid (columns, heading cells, content
        /// cells, record set) that every drawing method reads.
        /// </summary>
        private GridReport _Report;
		/// <summary>
		/// Left margin in pixels, applied by translating the canvas rather than by offsetting each
		/// coordinate.
		/// </summary>
		private float _MarginLeft = 0;
		/// <summary>
		/// Top margin in pixels; besides the canvas translation it is added to each bitmap's height
		/// so that shifted rows still fit.
		/// </summary>
		private float _MarginTop = 0;
		private Typeface mTypeface;

        /// <summary>
        /// Parameter and master data handed on to each control's draw call without being read here.
        /// </summary>
        private JObject _Paremeter_DataList = null;
        private JObject _M_DataList = null;
        /// <summary>
        /// Detail rows; row indexes such as start_Index and End_Index refer to positions in this
        /// array.
        /// </summary>
        private JArray _D_DataList = null;
        /// <summary>
        /// When true, the price-tag paths turn the finished bitmap by 180 degrees before saving it.
        /// </summary>
        private bool _isRotate = false;
        private bool _IsMM = false;
        /// <summary>
        /// When true, draw_New never draws a heading row, whatever PrintType holds.
        /// </summary>
        private bool _PriceTag = false;

        /// <summary>
        /// Stores the arguments by reference without copying the JSON data; page size and margins
        /// are computed only when both the report and its printer are non-null, otherwise they stay
        /// 0.
        /// </summary>
        public GridCellDrawer(GridReport mReport, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList, Typeface mTypeface,  int DPI, bool _IsDebugType, bool _isRotate,bool IsMM, string _PrintType, bool _PriceTag)
        {
            this._PriceTag = _PriceTag;
                this.PrintType = _PrintType;
            this._IsMM = IsMM;
            this._isRotate = _isRotate;
            this._IsDebugType = _IsDebugType;
            _disposed = false;
			_Report = mReport;
            _Paremeter_DataList = _Parameter_DataList;
            this._M_DataList = _M_DataList;
            this._D_DataList = _D_DataList;
            this.mTypeface = mTypeface;
            _BitmapInfoList = new List<GridBitmapInfo>();
            // DPI has to be set before the conversions below, because they read this.DPI.
            this.DPI = DPI;

            

            if (_Report != null)
            {
                if (_Report.Printer != null)
                {
                    // toPixel turns the printer's stored sizes into pixels at this DPI, so every
                    // later layout value is in bitmap pixels.
                    mPageWidth = GridDrawUtil.toPixel(_Report.Printer.Width, this.DPI);
                    mPageHeight = GridDrawUtil.toPixel(_Report.Printer.Height, this.DPI);
                    _MarginLeft = GridDrawUtil.toPixel(_Report.Printer.LeftMargin, this.DPI);
                    _MarginTop = GridDrawUtil.toPixel(_Report.Printer.TopMargin, this.DPI);
                }

            }
            
        }


        /// <summary>
        /// Draws the detail grid's configured borders and optional row line for one cell rectangle
        /// with the default paint, choosing each side by its entry in BorderStyles.
        /// </summary>
        private void onDrawCellLine(Canvas c, RectF rcCell)
		{
			float lineWidth = _Report.DetailGrid.BorderWidth;
			Paint p = GridDrawUtil.getDefaultPaint(null);
			p.SetStyle(Paint.Style.FillAndStroke);

			List<GridBorderStyle> borderStyle = _Report.DetailGrid.BorderStyles;
			if (borderStyle.Contains(GridBorderStyle.DrawLeft))
			{
				c.DrawLine(rcCell.Left, rcCell.Top, rcCell.Left + lineWidth, rcCell.Bottom, p);
			}
			if (borderStyle.Contains(GridBorderStyle.DrawRight))
			{
				c.DrawLine(rcCell.Right - lineWidth, rcCell.Top, rcCell.Right, rcCell.Bottom, p);
			}
			if (borderStyle.Contains(GridBorderStyle.DrawBottom))
			{
				// The bottom border is placed from the canvas height, so it sits at the bottom of
				// the whole bitmap rather than at the bottom of rcCell.
				c.DrawLine(rcCell.Left, c.Height - lineWidth, rcCell.Right, c.Height, p);
			}
			if (_Report.DetailGrid.ShowRowLine)
			{
				// The row line runs along the cell's own bottom edge, RowLineWidth thick in y.
				c.DrawLine(rcCell.Left, rcCell.Bottom - _Report.DetailGrid.RowLineWidth, rcCell.Right, rcCell.Bottom, p);
			}
		}

		/// <summary>
		/// Centres a rectangle of width n across the page with Top left at 0; e.g. page width 800
		/// and n = 600 give Left 100 and Right 700.
		/// </summary>
		public RectF getCellRect(float n, float bottom)
		{
			RectF rectF = new RectF(0, 0, 0, 0);
			float center = mPageWidth / 2;
			n = n / 2;
			rectF.Left = center - n;
			rectF.Right = center + n;
			rectF.Bottom = bottom;
			return rectF;
		}

		/// <summary>
		/// Repeated calls return at once; after the first call BitmapInfoList returns null, so
		/// callers must read the results before disposing.
		/// </summary>
		public virtual void dispose()
		{
			if (_disposed)
			{
				return;
			}
            this._Paremeter_DataList = null;
            this._M_DataList = null;
            this._D_DataList = null;
            _Report = null;
			mTypeface = null;
			_BitmapInfoList.Clear();

            this._BitmapInfoList = null;
            _disposed = true;
		}

        /// <param name="DataRow_HightNumber">帳票へ記述されているコントロールの列数</param>
        /// <param name="IsDrawingLine">線を引くかどうか。</param>
        /// <param name="start_Index">データソースの開始ページ数</param>
        /// <param name="End_Index">データソースの終了ページ数</param>
        /// <param name="PageNumber">ページ数</param>
        public virtual void draw(List<int> DataRow_HightNumber, bool IsDrawingLine, int start_Index, int End_Index, int PageNumber, bool PriceTagPrinting)
		{
			// Any missing piece (printer, detail grid, columns, record set, content cells) ends
			// the call with no bitmap added to the result list.
			if (_disposed || _Report == null || _Report.Printer == null || _Report.DetailGrid == null
				|| CList.isNullOrEmpty(_Report.DetailGrid.ColumnList) || _Report.DetailGrid.RecordSet == null
				|| _Report.DetailGrid.ColumnContent == null || CList.isNullOrEmpty(_Report.DetailGrid.ColumnContent.CellList))
			{
				return;
			}
                        
            // Exactly one column selects the single-column paths; two or more columns go to
            // draw_New below.
            if (_Report.DetailGrid.ColumnList.Count == 1)
            {
                // One content row's height in pixels, used as the row step by every path.
                float bottom = GridDrawUtil.toPixel(_Report.DetailGrid.ColumnContent.Height, DPI);
                float n = 0;
                foreach (GridColumn column in _Report.DetailGrid.ColumnList)
                {
                    // Column widths are summed in report units and converted once, then limited to
                    // the page width so the centred rectangle never goes past the page.
                    n += column.Width;
                }

                n = GridDrawUtil.toPixel(n, DPI);

                if (n > mPageWidth)
                    n = mPageWidth;

                RectF rect = getCellRect(n, bottom);

                // Rows per bitmap for the single-column list path.
                int _Count = 30;

                if (PriceTagPrinting)
                {
                    // A centred left edge over 20 px is halved, e.g. 100 becomes 50, which moves
                    // the tag toward the page's left edge.
                    if (rect.Left > 20)
                    {
                        rect.Left = rect.Left / 2;
                    }

                    // A range of rows is printed several tags to a bitmap only when
                    // PageColumnCount holds a value other than empty or "0"; Convert.ToInt32
                    // throws for a non-numeric value and nothing here catches it.
                    if (start_Index != End_Index)
                    {

                        if (_Report.DetailGrid.PageColumnCount != "" && _Report.DetailGrid.PageColumnCount != "0")
                        {
                            drawPriceTag_Two(bottom, rect, _D_DataList, Convert.ToInt32(_Report.DetailGrid.PageColumnCount), start_Index, End_Index);
                        }
                        else
                        {
                            // With no per-page column count, only the first row of the range is
                            // drawn.
                            drawPriceTag(bottom, rect, _D_DataList[start_Index], start_Index);
                        }
                        
                    }
                    else
                    {
                        drawPriceTag(bottom, rect, _D_DataList[start_Index], start_Index);
                    }
                }
                else
                {
                    // The number of bitmaps is the row count divided by 30, rounded up: e.g. 65
                    // rows give ceil(2.17) = 3 bitmaps, and a null detail list gives 0, so nothing
                    // is drawn.
                    draw(n, bottom, rect, _Count, (int)Math.Ceiling((_D_DataList?.Count ?? 0) / (float)_Count), 0);
                }

            }
            else
            {
                //複数行に対して
                float bottom = GridDrawUtil.toPixel(_Report.DetailGrid.ColumnContent.Height, DPI);
                float n = 0;
                foreach (GridColumn column in _Report.DetailGrid.ColumnList)
                {
                    n += column.Width;
                }

                n = GridDrawUtil.toPixel(n, DPI);

                if (n > mPageWidth)
                    n = mPageWidth;

                RectF rect = getCellRect(n, bottom);
                // The multi-column grid is pinned to x = 10 instead of being centred, and
                // Create_Cell lays its columns out from that edge.
                rect.Left = 10;

                draw_New(DataRow_HightNumber, bottom, rect, IsDrawingLine, start_Index, End_Index, PageNumber);
            }
		}


        /// <summary>
        /// Passes the heading height, truncated to whole pixels, only when the print type matches,
        /// price-tag mode is off, there are several columns and a heading exists; otherwise it
        /// passes 0 and no heading is drawn.
        /// </summary>
        public virtual void draw_New(List<int> DataRow_HightNumber,float bottom2, RectF rectF_old, bool IsDrawingLine, int start_Index,int End_Index, int PageNumber)
        {
            //見出しあり
            if (PrintType == "一覧表" && !_PriceTag && _Report.DetailGrid.ColumnList.Count > 1 && _Report.DetailGrid.ColumnTitle != null)
            {
                float Title_Height = GridDrawUtil.toPixel(_Report.DetailGrid.ColumnTitle.Height, DPI);
                Create_Cell(DataRow_HightNumber, bottom2, rectF_old, IsDrawingLine, start_Index, End_Index,PageNumber,(int)Title_Height);
            }
            else//見出しなし
            {
                Create_Cell(DataRow_HightNumber, bottom2, rectF_old, IsDrawingLine, start_Index, End_Index, PageNumber,0);
            }
        }

        /// <summary>
        /// Draws rows start_Index through End_Index, including both, into one bitmap named "t" plus
        /// PageNumber, with an optional heading above them and optional grid lines.
        /// </summary>
        public void Create_Cell(List<int> DataRow_HightNumber,float bottom2, RectF rectF_old, bool IsDrawingLine, int start_Index, int End_Index, int PageNumber, int Title_Height)
        {
            // Each row adds its height units from DataRow_HightNumber, and rows past the end of
            // that list add 1; e.g. [1,2,1] for rows 0–3 gives 1+2+1+1 = 5.
            int VarCount = 0;//データ行数 = VarCount×(商品コントロールの高さ)

            if (DataRow_HightNumber != null)
            {
                for (int i = start_Index; i <= End_Index; i++)
                {
                    if (i >= DataRow_HightNumber.Count)
                    {
                        VarCount++;
                    }
                    else
                    {
                        VarCount += DataRow_HightNumber[i];
                    }
                }

                // A total of 0 becomes 1, so the bitmap is never created with only margin and
                // heading height.
                if (VarCount == 0)
                {
                    VarCount = 1;
                }
            }
            else
            {
                VarCount = 1;
            }
            

            //新しいbitmapを作成（商品コントロールの行数分)
            Bitmap bitmap;
            if (!_IsDebugType)
            {
                // Height is rows × row height + top margin, truncated, plus the heading; e.g.
                // VarCount 5, row height 40, margin 12 and heading 30 give 200 + 12 + 30 = 242 px.
                bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(VarCount * bottom2 + _MarginTop) + Title_Height, Bitmap.Config.Alpha8);
            }
            else
            {
                bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(VarCount * bottom2 + _MarginTop) + Title_Height, Bitmap.Config.Argb8888);
            }


            Canvas c = new Canvas(bitmap);
            if (!_IsDebugType)
            {
                // Colour value 0 has every channel zero, so the Alpha8 bitmap starts fully
                // transparent.
                Android.Graphics.Color mColor = new Android.Graphics.Color(0);
                c.DrawColor(mColor);
            }
            else
            {
                c.DrawColor(Color.White);
            }

            // The margin is applied by translating the canvas, so every coordinate after this
            // point is relative to the printable area. The bitmap is made taller by the top
            // margin, so the shifted rows still fit; its width stays the page width.
            c.Translate(_MarginLeft, _MarginTop);

            // This paint is used only for the grid lines; its stroke width is switched to 3 for
            // the top rule and set back to 2.
            Paint p = new Paint();
            p.StrokeWidth = 2;

            if (Title_Height > 0)
            {
                // The heading rectangle copies the row rectangle (Top 0, Bottom = one row height),
                // so each heading is centred within one row's height.
                RectF rectF_Title = new RectF(rectF_old);
                int SpacingX = 10;
                rectF_Title.Left = rectF_Title.Left + SpacingX;

                //明細の最下部にもっていくための処理。
                if (End_Index == (_D_DataList?.Count ?? 0) - 1)
                {
                    //端差分 10f
                    rectF_Title.Top = rectF_Title.Top + 10f;
                }


                //見出し描画処理
                foreach (GridColumn item in _Report.DetailGrid.ColumnList)
                {
                    // The first column's right edge is measured from 0, and later columns add
                    // their widths to it; e.g. widths 100 and 150 px give spans 20–110 and
                    // 120–260, because each next Left is the previous Right plus 10.
                    if (_Report.DetailGrid.ColumnList[0] == item)
                    {
                        rectF_Title.Right = GridDrawUtil.toPixel(item.Width, DPI) + SpacingX;
                    }
                    else
                    {
                        rectF_Title.Right = rectF_Title.Right + GridDrawUtil.toPixel(item.Width, DPI);
                    }

                    GridColumnTitleCell _TitleCell = _Report.DetailGrid.ColumnTitle.findCellByName(item.Name);
                    // A column without a heading cell still moves the heading position on, so
                    // later headings keep their places.
                    if (_TitleCell == null)
                    {
                        rectF_Title.Left = rectF_Title.Right + SpacingX;
                        continue;
                    }
                    Paint _paint = GridDrawUtil.getDefaultPaint(mTypeface);
                    // Heading font sizes are in points and are turned into pixels with DPI/72.
                    _paint.TextSize = _TitleCell.Font.Size * (DPI / 72f);




                    //垂直
                    if (_TitleCell.TextAlign == GridTextAlign.MiddleCenter)
                    {
                        _paint.TextAlign = Paint.Align.Center;
                        var top = _paint.GetFontMetrics().Top;
                        var bottom = _paint.GetFontMetrics().Bottom;
                        // Top is negative and Bottom positive, so centreY − (Top+Bottom)/2 centres
                        // the glyph box; e.g. Top −30, Bottom 8 and centreY 50 give a baseline at
                        // 50 + 15 − 4 = 61.
                        int baseLineY = (int)(rectF_Title.CenterY() - top / 2 - bottom / 2);


                        // The x coordinate is the column centre moved left by half of |Top|, even
                        // though the paint is already centre-aligned.
                        int y = (int)(rectF_Title.CenterX() - Math.Abs(_paint.GetFontMetrics().Top) / 2);
                        //水平方向
                        c.DrawText(_TitleCell.Text, y, baseLineY, _paint);
                    }
                    else if (_TitleCell.TextAlign == GridTextAlign.MiddleRight)
                    {
                        _paint.TextAlign = Paint.Align.Right;
                        var top = _paint.GetFontMetrics().Top;
                        var bottom = _paint.GetFontMetrics().Bottom;
                        // Right-aligned text ends half a line height (Descent − Ascent) short of
                        // the column's right edge.
                        var d = _paint.GetFontMetrics().Descent - _paint.GetFontMetrics().Ascent;
                        float n = d / 2;
                        float n2 = rectF_Title.Right - n;
                        int baseLineY = (int)(rectF_Title.CenterY() - top / 2 - bottom / 2);
                        c.DrawText(_TitleCell.Text, n2, baseLineY, _paint);
                    }
                    else
                    {
                        _paint.TextAlign = Paint.Align.Left;
                        var top = _paint.GetFontMetrics().Top;
                        var bottom = _paint.GetFontMetrics().Bottom;
                        float n2 = rectF_Title.Left;
                        int baseLineY = (int)(rectF_Title.CenterY() - top / 2 - bottom / 2);
                        c.DrawText(_TitleCell.Text, n2, baseLineY, _paint);
                    }
                    rectF_Title.Left = rectF_Title.Right + SpacingX;
                }

            }


            // rectF_old is the caller's object, so moving it below the heading also changes the
            // caller's rectangle.
            rectF_old.Top = rectF_old.Top + Title_Height;
            rectF_old.Bottom = rectF_old.Bottom + Title_Height;
            RectF rectF_MainRow = new RectF(rectF_old);
            // The running bottom of the drawn rows starts at one row height and is replaced after
            // each row with the current row's bottom.
            rectF_MainRow.Bottom = bottom2;

            //商品セルの上限 下限
            RectF cell_masu = new RectF(rectF_old);

            // Indexes past the end of the detail data still take a row, but their text is empty,
            // so only grid lines appear there.
            for (int i = start_Index; i <= End_Index; i++)
            {
                List<GridColumn> GridColumnListS = _Report.DetailGrid.ColumnList;
                RectF cell_masu_Column = new RectF(cell_masu);
                

                //行の２重buttからの判定---------------
                bool Multiple_lines = false;
                // First pass: if any column's text plus one space measures wider than the column,
                // the whole row is drawn at double height.
                if (i < _D_DataList.Count)
                {
                    foreach (GridColumn item in GridColumnListS)
                    {
                        string n = Get_BindValue(item, i);

                        if (n != "")
                        {

                            // Text is measured with the heading cell's font size when the column
                            // has a title cell with the same name; otherwise, the default paint
                            // size is used.
                            GridColumnTitleCell _TitleCell = _Report.DetailGrid.ColumnTitle?.findCellByName(item.Name);
                            Paint _paint_R = GridDrawUtil.getDefaultPaint(mTypeface);
                            if (_TitleCell != null) _paint_R.TextSize = _TitleCell.Font.Size * (DPI / 72f);
                            float width_text = _paint_R.MeasureText(n + " ");

                            float width_A = GridDrawUtil.toPixel(item.Width, DPI);


                            if (width_text > width_A)
                            {
                                Multiple_lines = true;
                                break;
                            }
                        }
                    }
                }
                //------------------------------------------
                if (i != start_Index)
                {
                    cell_masu.Top = cell_masu.Bottom;
                    cell_masu.Bottom += bottom2;
                }
                
                cell_masu_Column.Top = cell_masu.Top;
                cell_masu_Column.Bottom = cell_masu.Bottom;
                // A double row takes an extra row height in both the row rectangle and the column
                // rectangle, so later rows start below it.
                if (Multiple_lines)
                {
                    rectF_MainRow.Bottom += bottom2 + bottom2;
                    cell_masu.Bottom += bottom2;
                    cell_masu_Column.Bottom += bottom2;
                }
                else
                {
                    rectF_MainRow.Bottom += bottom2;
                }
                
                // rectF_MainRow.Bottom tracks the lowest drawn row, and the bitmap is later
                // cropped to this height plus the top margin.
                rectF_MainRow.Bottom = cell_masu.Bottom;


                //明細の内容。
                foreach (GridColumn GridColumn_Data in GridColumnListS)
                {
                    //デザインを取得。
                    GridColumnTitleCell _CellTit = _Report.DetailGrid.ColumnTitle?.findCellByName(GridColumn_Data.Name);
                    string n = "";
                    if (i < _D_DataList.Count)
                    {

                        n = Get_BindValue(GridColumn_Data, i);
                        if (n == null)
                        {
                            n = "";
                        }
                    }
                    Paint _paint = GridDrawUtil.getDefaultPaint(mTypeface);

                    if (_CellTit != null) _paint.TextSize = _CellTit.Font.Size * (DPI / 72f);

                    float width_A = GridDrawUtil.toPixel(GridColumn_Data.Width, DPI);

                    bool Length2 = false;

                    // Column rectangles are placed side by side from Left = 10: widths 100 and 150
                    // px give spans 10–110 and 110–260.
                    if (_Report.DetailGrid.ColumnList[0] != GridColumn_Data)
                    {
                        cell_masu_Column.Left = cell_masu_Column.Right;
                        cell_masu_Column.Right = cell_masu_Column.Left + width_A;
                    }
                    else
                    {
                        cell_masu_Column.Right = cell_masu_Column.Left + width_A;

                    }
                    // Text is split only in a double row, and only in the columns that really
                    // overflow; the other cells in that row stay on one line.
                    if (Multiple_lines && n != "")
                    {
                        if (_paint.MeasureText(n + " ") > width_A)
                            Length2 = true;
                    }

                    if (Length2)
                    {
                        string STR_1D = "";
                        string STR_2D = "";

                        bool AA = false;
                        // Characters fill the first line while that line plus the next character
                        // and a space still fits; from the first character that does not fit, all
                        // the rest go to the second line, e.g. "ABCDEFG" where "ABCDE " overflows
                        // gives "ABCD" and "EFG".
                        for (int a = 0; a < n.Length; a++)
                        {
                            if (AA == false)
                            {
                                if (_paint.MeasureText(STR_1D + n[a].ToString() + " ") > width_A)
                                {
                                    STR_2D += n[a].ToString();
                                    AA = true;
                                }
                                else
                                {
                                    STR_1D += n[a].ToString();
                                }
                            }
                            else
                            {
                                STR_2D += n[a].ToString();
                            }
                        }


                        if (_CellTit?.TextAlign == GridTextAlign.MiddleCenter)
                        {
                            _paint.TextAlign = Paint.Align.Center;
                            var top = _paint.GetFontMetrics().Top;
                            var bottom = _paint.GetFontMetrics().Bottom;


                            // The two baselines are centred in the upper and lower halves; for Top
                            // 40 and Bottom 120 the half centres are (80+40)/2 = 60 and (80+120)/2
                            // = 100.
                            int baseLineY = (int)((cell_masu_Column.CenterY() + cell_masu_Column.Top) / 2 - top / 2 - bottom / 2);
                            int baseLineY2 = (int)((cell_masu_Column.CenterY() + cell_masu_Column.Bottom) / 2 - top / 2 - bottom / 2);
                            int y = (int)(cell_masu_Column.CenterX() - Math.Abs(_paint.GetFontMetrics().Top) / 2);

                            //水平方向
                            c.DrawText(STR_1D, y, baseLineY, _paint);
                            c.DrawText(STR_2D, y, baseLineY2, _paint);
                        }
                        else if (_CellTit?.TextAlign == GridTextAlign.MiddleRight)
                        {
                            //水平方向
                            _paint.TextAlign = Paint.Align.Right;
                            var top = _paint.GetFontMetrics().Top;
                            var bottom = _paint.GetFontMetrics().Bottom;
                            var d = _paint.GetFontMetrics().Descent - _paint.GetFontMetrics().Ascent;
                            float n2 = d / 2;
                            float n3 = cell_masu_Column.Right - n2;
                            int baseLineY = (int)((cell_masu_Column.CenterY() + cell_masu_Column.Top) / 2 - top / 2 - bottom / 2);
                            int baseLineY2 = (int)((cell_masu_Column.CenterY() + cell_masu_Column.Bottom) / 2 - top / 2 - bottom / 2);
                            c.DrawText(STR_1D, n3, baseLineY, _paint);
                            c.DrawText(STR_2D, n3, baseLineY2, _paint);
                        }
                        else
                        {
                            //水平方向
                            _paint.TextAlign = Paint.Align.Left;
                            var top = _paint.GetFontMetrics().Top;
                            var bottom = _paint.GetFontMetrics().Bottom;

                            int baseLineY = (int)((cell_masu_Column.CenterY() + cell_masu_Column.Top) / 2 - top / 2 - bottom / 2);
                            int baseLineY2 = (int)((cell_masu_Column.CenterY() + cell_masu_Column.Bottom) / 2 - top / 2 - bottom / 2);

                            float n2 = cell_masu_Column.Left;
                            c.DrawText(STR_1D, n2, baseLineY, _paint);
                            c.DrawText(STR_2D, n2, baseLineY2, _paint);
                        }
                    }
                    else
                    {
                        //バーコードの生成-start-------------------------------------------------
                        bool Barcode = false;

                        // Barcodes are drawn only for rows that exist in the detail data; blank
                        // rows go straight to text drawing with an empty string.
                        if (i < _D_DataList.Count)
                        {
                            // Any exception in barcode drawing is caught and ignored; if it comes
                            // before Barcode is set, the cell then falls back to text.
                            try
                            {
                                var CellDataList = _Report.DetailGrid.ColumnContent.findCellByName(GridColumn_Data.Name);
                                if (CellDataList != null && !lanvalia.dorvirio.@base.CList.isNullOrEmpty(CellDataList.ControlList))
                                {
                                    //バーコードの描画
                                    if (CellDataList.ControlList.Count == 1 && CellDataList.ControlList[0].ToString().Contains("lanvalia.dorvirio.control.GridBarcode"))
                                    {
                                        //バーコードの生成-Start-----------------------------------
                                        Barcode = true;
                                        RectF rect = new RectF(cell_masu_Column);
                                        // The barcode is inset 5 px on the left, right and top and
                                        // 10 px at the bottom within the cell.
                                        rect.Left = rect.Left + 5;
                                        rect.Bottom = rect.Bottom - 10;
                                        rect.Right = rect.Right - 5;
                                        rect.Top = rect.Top + 5;




                                        var n_Barcode = "";
                                        // A DataField gives the field's value; otherwise Text is
                                        // used, and if it holds the bind start, bind end and macro
                                        // prefix markers they are stripped and the rest is taken
                                        // as a field name. Null or empty Text leaves an empty
                                        // value.
                                        if (CellDataList.ControlList[0].DataField != "")
                                        {
                                            n_Barcode = GridValueUtil.getValue(_Report.DetailGrid.RecordSet.findFieldByName(CellDataList.ControlList[0].DataField), _D_DataList[i]);
                                        }
                                        else
                                        {
                                            if (CellDataList.ControlList[0].Text != null)
                                            {
                                                if (CellDataList.ControlList[0].Text != "")
                                                {
                                                    if (CellDataList.ControlList[0].Text.Contains(RC.Macro.Bind.Start) && CellDataList.ControlList[0].Text.Contains(RC.Macro.Bind.End) && CellDataList.ControlList[0].Text.Contains(RC.Macro.MacroPrefix))
                                                    {
                                                        n_Barcode = GridValueUtil.getValue(_Report.DetailGrid.RecordSet.findFieldByName(CellDataList.ControlList[0].Text.Replace(RC.Macro.Bind.End, "").Replace(RC.Macro.MacroPrefix, "").Replace(RC.Macro.Bind.Start, "")), _D_DataList[i]);
                                                    }
                                                    else
                                                    {
                                                        n_Barcode = CellDataList.ControlList[0].Text;
                                                    }
                                                }
                                            }
                                        }

                                        Bitmap _CreatedBarcode = GridDrawBarcodeUtil.generateBarcodeBitmap1(n_Barcode, (int)rect.Width(), (int)rect.Height(), ((GridBarcode)CellDataList.ControlList[0]).BarcodeType);
                                        // A null result draws nothing, and since Barcode is
                                        // already true, no text is drawn in that cell either.
                                        if (_CreatedBarcode != null)
                                        {
                                            c.DrawBitmap(_CreatedBarcode, rect.Left, rect.Top, null);
                                        }
                                        //バーコードの生成-End-----------------------------------
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        //バーコードの生成-end-------------------------------------------------
                        //上記で生成が出来なかったら、下の処理を行う
                        if (!Barcode)
                        {
                            if (_CellTit?.TextAlign == GridTextAlign.MiddleCenter)
                            {
                                _paint.TextAlign = Paint.Align.Center;
                                var top = _paint.GetFontMetrics().Top;
                                var bottom = _paint.GetFontMetrics().Bottom;
                                int baseLineY = (int)(cell_masu_Column.CenterY() - top / 2 - bottom / 2);


                                int y = (int)(cell_masu_Column.CenterX() - Math.Abs(_paint.GetFontMetrics().Top) / 2);
                                //水平方向
                                c.DrawText(n, y, baseLineY, _paint);
                            }
                            else if (_CellTit?.TextAlign == GridTextAlign.MiddleRight)
                            {
                                //水平方向
                                _paint.TextAlign = Paint.Align.Right;
                                var top = _paint.GetFontMetrics().Top;
                                var bottom = _paint.GetFontMetrics().Bottom;
                                var d = _paint.GetFontMetrics().Descent - _paint.GetFontMetrics().Ascent;
                                float n2 = d / 2;
                                float n3 = cell_masu_Column.Right - n2;
                                int baseLineY = (int)(cell_masu_Column.CenterY() - top / 2 - bottom / 2);
                                c.DrawText(n, n3, baseLineY, _paint);
                            }
                            else
                            {
                                //水平方向
                                _paint.TextAlign = Paint.Align.Left;
                                var top = _paint.GetFontMetrics().Top;
                                var bottom = _paint.GetFontMetrics().Bottom;

                                int baseLineY = (int)(cell_masu_Column.CenterY() - top / 2 - bottom / 2);

                                float n2 = cell_masu_Column.Left;
                                c.DrawText(n, n2, baseLineY, _paint);
                            }
                        }
                    }
                    //----------------

                }


                if (Title_Height > 0)
                {
                    if (IsDrawingLine && i == start_Index)
                    {
                        p.StrokeWidth = 3;
                        c.DrawLine(2, 0, cell_masu_Column.Right - 6, 0, p);
                        p.StrokeWidth = 2;
                        c.DrawLine(2, cell_masu.Top - 3, cell_masu_Column.Right - 6, cell_masu.Top - 3, p);
                    }
                }


                if (IsDrawingLine)
                {
                    // Each row gets a rule 3 px above its bottom, running from x = 2 to 6 px short
                    // of the last column's right edge.
                    c.DrawLine(2, cell_masu.Bottom - 3, cell_masu_Column.Right - 6, cell_masu.Bottom - 3, p);

                }

            }






            // Vertical rules go at x = 3 and then at 3 plus each running column width, from the
            // top down to 2 px above the last row's bottom.
            if (IsDrawingLine)
            {
                float n_x = 0;
                for (int _Lcount = 0; _Lcount < _Report.DetailGrid.ColumnList.Count; _Lcount++)
                {
                    n_x += GridDrawUtil.toPixel(_Report.DetailGrid.ColumnList[_Lcount].Width, DPI);
                    if (_Lcount == 0)
                    {
                        c.DrawLine(3, 0, 3, cell_masu.Bottom - 2, p);
                    }
                    c.DrawLine(3 + n_x, 0, 3 + n_x, cell_masu.Bottom - 2, p);
                }
            }
            //---------------------

            Bitmap bitmap2 = bitmap;
            // The bitmap is cut down to the drawn rows plus the top margin only when more than 10
            // px of height would be left unused.
            if (bitmap.Height - (rectF_MainRow.Bottom + _MarginTop) > 10f)
            {
                bitmap2 = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, (int)(rectF_MainRow.Bottom + _MarginTop));
            }
            if (_IsDebugType)
            {
                saveBitmapToLocal("t" + PageNumber + ".png", bitmap2);
            }

            GridBitmapInfo info = GridBitmapUtil.saveGridBitmap("t" + PageNumber, bitmap2);
            if (info != null)
            {
                _BitmapInfoList.Add(info);
            }
            // After Recycle the pixels can no longer be used, so saving and any debug copy must
            // come before this line.
            bitmap2.Recycle();

        }




        /// <summary>
        /// Returns a row's text for a column, or "" when the column has no value or a lookup fails.
        /// A single non-"nobind" control's field is tried first, then the cell's own DataField; if
        /// a field is not found the key "" is used.
        /// </summary>
        public string Get_BindValue(GridColumn gridColumn, int RowIndex)
        {
            string n_Bind = "";

            try
            {
                GridColumnContentCell _CellDataList = _Report.DetailGrid.ColumnContent.findCellByName(gridColumn.Name);

                if (_CellDataList != null && !lanvalia.dorvirio.@base.CList.isNullOrEmpty(_CellDataList.ControlList) && _CellDataList.ControlList.Count == 1)
                {


                    //Noバインドのときはnull表示。
                    if (_CellDataList.ControlList[0].CtrlType == "nobind")
                    {
                        n_Bind = "";
                    }
                    else
                    {
                        GridField _Field = _Report.DetailGrid.RecordSet.findFieldByName(_CellDataList.ControlList[0].DataField);
                        string _FName = "";
                        if (_Field != null)
                        {
                            _FName = _Field.DBFieldName;
                        }
                        // A row with no property of that name gives a null token, so ToString
                        // throws, and the catch returns whatever n_Bind held.
                        n_Bind = _D_DataList[RowIndex][_FName].ToString();
                    }
                }

                // If no content cell matches the column, reading DataField here throws, and the
                // method returns "" through the catch.
                if (n_Bind == "" && _CellDataList.DataField != null && _CellDataList.DataField != "")
                {

                    GridField _Field = _Report.DetailGrid.RecordSet.findFieldByName(_CellDataList.DataField);
                    string _FName = "";
                    if (_Field != null)
                    {
                        _FName = _Field.DBFieldName;
                    }
                    n_Bind = _D_DataList[RowIndex][_FName].ToString();

                }
            }
            catch
            {
            }

            return n_Bind;
        }

        /// <summary>
        /// Rotates the bitmap about its origin by the given angle. When a new bitmap is made, the
        /// source is recycled, so callers must only use the returned one.
        /// </summary>
        private Bitmap FlipBitmap(Bitmap bitmap, float degrees)
        {
            if (null == bitmap)
            {
                return null;
            }

            int bitmapWidth = bitmap.Width;
            int bitmapHeight = bitmap.Height;
            Matrix matrix = new Matrix();
            matrix.SetRotate(degrees);
            Bitmap flipBitmap = Bitmap.CreateBitmap(bitmap, 0, 0,
                    bitmapWidth, bitmapHeight, matrix, false);
            // CreateBitmap can hand back the source itself, and in that case it must not be
            // recycled.
            if (flipBitmap.Equals(bitmap))
            {
                return flipBitmap;
            }
            else
            {
                bitmap.Recycle();
                return flipBitmap;
            }
        }

        /// <summary>
        /// Draws up to _Count rows side by side in a bitmap one row tall, starting at start_Index;
        /// each tag is moved right by page width / _Count × its position, e.g. 800 px and 3 tags
        /// give offsets 0, 266.7 and 533.3.
        /// </summary>
        public virtual void drawPriceTag_Two(float bottom, RectF rectF, JArray _DataList, int _Count, int start_Index, int End_Index)
        {

            
            //新しいbitmapを作成（商品コントロールの行数分)
            Bitmap bitmap;
            if (!_IsDebugType)
            {
                bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(bottom + _MarginTop), Bitmap.Config.Alpha8);
            }
            else
            {
                bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(bottom + _MarginTop), Bitmap.Config.Argb8888);
            }
            Canvas c = new Canvas(bitmap);
            if (!_IsDebugType)
            {
                Android.Graphics.Color mColor = new Android.Graphics.Color(0);
                c.DrawColor(mColor);
            }
            else
            {
                c.DrawColor(Color.White);
            }

            c.Translate(_MarginLeft, _MarginTop);

            RectF rectF2 = new RectF(rectF);
            rectF2.Bottom = bottom;
            for (int i = 0; i < _Count; i++)
            {
                // Slots past the end of the data are left empty, so a short last page has fewer
                // tags.
                if (start_Index + i < _DataList.Count)
                {
                    float Correction_Value = (mPageWidth / _Count) * i;
                    draw_priceTwo(c, rectF2, _Paremeter_DataList, _M_DataList, _DataList[start_Index + i], Correction_Value);
                }
            }

            Bitmap bitmap2 = bitmap;
            if (bitmap.Height - (rectF2.Bottom + _MarginTop) > 10f)
            {
                bitmap2 = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, (int)(rectF2.Bottom + _MarginTop));
            }
            if (_IsDebugType)
            {
                saveBitmapToLocal(FileSuff + "t" + start_Index + ".png", bitmap2);
            }

            // Rotation happens after the debug copy, so the debug PNG shows the image unrotated.
            if (_isRotate)
            {
                bitmap2 = FlipBitmap(bitmap2, 180);
            }

            // Saved under FileSuff + "t" + start_Index, so the name follows the first row on the
            // bitmap.
            GridBitmapInfo info = GridBitmapUtil.saveGridBitmap(FileSuff + "t" + start_Index, bitmap2);
            if (info != null)
            {
                _BitmapInfoList.Add(info);
            }
            bitmap2.Recycle();

        }

        /// <summary>
        /// Draws one data row into a bitmap one row tall, then optionally rotates it and saves it
        /// as FileSuff + "t" + RowIndex.
        /// </summary>
        public virtual void drawPriceTag(float bottom, RectF rectF, JToken Row_DataList, int RowIndex)
        {


            //新しいbitmapを作成（商品コントロールの行数分)
            Bitmap bitmap;
            if (!_IsDebugType)
            {
                bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(bottom + _MarginTop), Bitmap.Config.Alpha8);
            }
            else
            {
                bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(bottom + _MarginTop), Bitmap.Config.Argb8888);
            }
            Canvas c = new Canvas(bitmap);
            if (!_IsDebugType)
            {
                Android.Graphics.Color mColor = new Android.Graphics.Color(0);
                c.DrawColor(mColor);
            }
            else
            {
                c.DrawColor(Color.White);
            }

            c.Translate(_MarginLeft, _MarginTop);

            RectF rectF2 = new RectF(rectF);
            rectF2.Bottom = bottom;
            // Calls the canvas overload of draw, which draws every column's controls for this
            // single row.
            draw(c, rectF2, _Paremeter_DataList, _M_DataList, Row_DataList);

            Bitmap bitmap2 = bitmap;
            if (bitmap.Height - (rectF2.Bottom + _MarginTop) > 10f)
            {
                bitmap2 = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, (int)(rectF2.Bottom + _MarginTop));
            }
            if (_IsDebugType)
            {
                saveBitmapToLocal(FileSuff + "t" + RowIndex + ".png", bitmap2);
            }

            if (_isRotate)
            {
                bitmap2 = FlipBitmap(bitmap2, 180);
            }

            GridBitmapInfo info = GridBitmapUtil.saveGridBitmap(FileSuff + "t"+ RowIndex, bitmap2);
            if (info != null)
            {
                _BitmapInfoList.Add(info);
            }
            bitmap2.Recycle();

        }

        /// <summary>
        /// Draws the detail rows into n3 bitmaps of up to n2 rows each; num is the row index across
        /// all chunks, so 65 rows at 30 a chunk give rows 0–29, 30–59 and 60–64.
        /// </summary>
        public virtual void draw(float n, float bottom, RectF rectF, int n2, int n3, int Add_RowCount)
        {
            int num = 0;
            for (int i = 0; i < n3; i++)
            {

                Bitmap bitmap;
                // A single chunk is sized for all rows (plus Add_RowCount in non-debug mode);
                // several chunks are each sized for n2 rows.
                if (n3 == 1)
                {
                    if (!_IsDebugType)
                    {
                        bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)((_D_DataList.Count + Add_RowCount) * bottom + _MarginTop), Bitmap.Config.Alpha8);
                    }
                    else
                    {
                        bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(_D_DataList.Count * bottom + _MarginTop), Bitmap.Config.Argb8888);
                    }
                }
                else
                {
                    if (!_IsDebugType)
                    {
                        bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(n2 * bottom + _MarginTop), Bitmap.Config.Alpha8);
                    }
                    else
                    {
                        bitmap = Bitmap.CreateBitmap((int)mPageWidth, (int)(n2 * bottom + _MarginTop), Bitmap.Config.Argb8888);
                    }
                }



                Canvas c = new Canvas(bitmap);
                if (!_IsDebugType)
                {
                    Android.Graphics.Color mColor = new Android.Graphics.Color(0);
                    c.DrawColor(mColor);
                }
                else
                {
                    c.DrawColor(Color.White);
                }

                c.Translate(_MarginLeft, _MarginTop);

                RectF rectF2 = new RectF(rectF);
                rectF2.Bottom = bottom;
                for (int j = 0; j < n2; j++)
                {
                    // The rectangle moves down only when a row is drawn, so the rows of a short
                    // last chunk stay together at the top.
                    if (num < _D_DataList.Count)
                    {
                        draw(c, rectF2, _Paremeter_DataList, _M_DataList, _D_DataList[num]);
                        rectF2.Top = rectF2.Bottom;
                        rectF2.Bottom = rectF2.Bottom + bottom;
                    }
                    num++;
                }

                Bitmap bitmap2 = bitmap;
                // After the loop rectF2.Bottom is one row below the last drawn row, so the trim
                // keeps one extra blank row; e.g. 5 rows of 40 px keep 240 px plus the margin.
                if (bitmap.Height - (rectF2.Bottom + _MarginTop) > 10f)
                {
                    bitmap2 = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, (int)(rectF2.Bottom + _MarginTop));
                }
                if (_IsDebugType)
                {
                    // Every chunk writes its debug copy under the same name, so each one replaces
                    // the one before.
                    saveBitmapToLocal("t.png", bitmap2);
                }
                // Chunks are saved as "t" plus the chunk index, starting at "t0".
                GridBitmapInfo info = GridBitmapUtil.saveGridBitmap("t" + i, bitmap2);
                if (info != null)
                {
                    _BitmapInfoList.Add(info);
                }
                bitmap2.Recycle();
            }
        }

        /// <summary>
        /// デバッグ用のイメージを保存。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="bitmap">イメージデータ</param>
        public static void saveBitmapToLocal(string fileName, Bitmap bitmap)
        {
            // Writes a PNG copy to a folder under external storage, creating the folder if needed;
            // any exception is printed to the console and not passed on.
            try
            {
                string filelocal = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/lanvalia_backup/";

                Java.IO.File file = new Java.IO.File(filelocal, fileName);

                if (!file.ParentFile.Exists())
                {
                    file.ParentFile.Mkdirs();
                }

                FileStream SDcard_txt;
                // The check is case-sensitive, so "t3.png" becomes "t3.png.PNG", while a name
                // already holding ".PNG" is kept as it is.
                if (fileName.Contains(".PNG"))
                {
                    SDcard_txt = System.IO.File.Create(filelocal + "/" + fileName ?? "");
                }
                else
                {
                    SDcard_txt = System.IO.File.Create(filelocal + "/" + fileName + ".PNG");
                }

                BufferedStream outStream = new BufferedStream(SDcard_txt);
                // PNG compression is lossless, so the quality value has no effect on the output.
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, outStream);
                outStream.Flush();
                // Closing the BufferedStream also closes the FileStream under it.
                outStream.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }
        }


		//描画部---------------------------------------------------------
		public virtual void draw(Canvas canvas, RectF rectF, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList)
		{
			// Draws one row across the columns from rectF.Left; each column that has controls
			// moves the rectangle on by its width. A GridMemoBox gets the whole detail array and
			// the full row range, while other controls get only this row's token.
			List<GridColumn> columnList = _Report.DetailGrid.ColumnList;

			rectF = new RectF(rectF);
			// A zero-width rectangle at Left, so the first column with controls starts exactly at
			// the given left edge.
			rectF.Right = rectF.Left;
			foreach (GridColumn item in columnList) {
                bool NobindControl = false;
				GridColumnContentCell _CellDataList = _Report.DetailGrid.ColumnContent.findCellByName(item.Name);
				if (_CellDataList != null && !lanvalia.dorvirio.@base.CList.isNullOrEmpty(_CellDataList.ControlList)) {
                    NobindControl = true;
					float width = GridDrawUtil.toPixel(item.Width, DPI);
					rectF.Left = rectF.Right;
					rectF.Right = rectF.Right + width;
					foreach (BaseGridControlItem item2 in _CellDataList.ControlList) {
                        if (item2.ToString() == "lanvalia.dorvirio.control.GridMemoBox")
                        {
                            ((GridMemoBox)item2).onDraw2(canvas, rectF, _Report, _Parameter_DataList, _M_DataList, this._D_DataList, mTypeface, DPI,false,0, this._D_DataList.Count - 1);
                        }
                        else
                        {
                            item2.draw(canvas, rectF, _Report, _Parameter_DataList, _M_DataList, _D_DataList, mTypeface, DPI,false);
                        }
					}
				}
				try {
                    // The text fallback is used only for columns without controls; rectF is moved
                    // on only for columns with controls, so this text uses the current rectangle
                    // as it stands.
                    if (!NobindControl)
                    {
                        if (_CellDataList != null && _CellDataList.DataField != null && _CellDataList.DataField != null)
                        {
                            GridColumnTitleCell CellTitle = _Report.DetailGrid.ColumnTitle.findCellByName(item.Name);
                            GridField _Field = _Report.DetailGrid.RecordSet.findFieldByName(_CellDataList.DataField);
                            string _FName = "";
                            if (_Field != null)
                            {
                                _FName = _Field.DBFieldName;
                            }
                            Paint _paint = GridDrawUtil.getDefaultPaint(mTypeface);
                            // A missing heading cell makes this throw, and the outer catch skips
                            // the column.
                            _paint.TextSize = CellTitle.Font.Size * (DPI / 72f);

                            try
                            {
                                
                                string n = "";
                                // A missing field name or property throws on ToString, and the
                                // inner catch leaves the cell blank.
                                n = _D_DataList[_FName].ToString();
                                _paint.TextAlign = Paint.Align.Left;
                                var top = _paint.GetFontMetrics().Top;
                                var bottom = _paint.GetFontMetrics().Bottom;
                                int baseLineY = (int)(rectF.CenterY() - top / 2 - bottom / 2);
                                canvas.DrawText(n, rectF.Left, baseLineY, _paint);
                            }
                            catch
                            {
                            }

                        }
                    }
				}
				catch {
				}
			}
		}

        /// <summary>
        /// 描画部（複数）
        /// </summary>
        public virtual void draw_priceTwo(Canvas canvas, RectF rectF, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList,float Correction_Value)
        {
            

            // Works like the canvas overload of draw, except that every control's rectangle is
            // moved right by Correction_Value so the tag lands in its slot; columns without
            // controls draw nothing.
            List<GridColumn> columnList = _Report.DetailGrid.ColumnList;

            rectF = new RectF(rectF);
            rectF.Right = rectF.Left;
            foreach (GridColumn item in columnList)
            {
                GridColumnContentCell cellDataList = _Report.DetailGrid.ColumnContent.findCellByName(item.Name);
                if (cellDataList != null && !lanvalia.dorvirio.@base.CList.isNullOrEmpty(cellDataList.ControlList))
                {
                    float width = GridDrawUtil.toPixel(item.Width, DPI);
                    rectF.Left = rectF.Right;
                    rectF.Right = rectF.Right + width;
                    foreach (BaseGridControlItem item2 in cellDataList.ControlList)
                    {
                        RectF rectF2 = new RectF(rectF);
                        rectF2.Left = rectF2.Left + Correction_Value; //余白分ほど加えてあげる。(列数によって調整。）
                        rectF2.Right = rectF2.Right + Correction_Value; //余白分ほど加えてあげる。(列数によって調整。）

                        if (item2.ToString() == "lanvalia.dorvirio.control.GridMemoBox")
                        {
                            ((GridMemoBox)item2).onDraw2(canvas, rectF2, _Report, _Parameter_DataList, _M_DataList, this._D_DataList, mTypeface, DPI,false,0, this._D_DataList.Count - 1);
                        }
                        else
                        {
                            item2.draw(canvas, rectF2, _Report, _Parameter_DataList, _M_DataList, _D_DataList, mTypeface, DPI,false);
                        }
                    }
                }
            }
        }

        #region -- getter/setter --



        /// <summary>
        /// Returns the list itself, not a copy, so it grows with later draw calls and is null after
        /// dispose.
        /// </summary>
        public virtual List<GridBitmapInfo> BitmapInfoList
        {
            get
            {
                return _BitmapInfoList;
            }
        }


        #endregion
    }
}
