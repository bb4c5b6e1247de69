/*
 * Turns a grid report and its JSON data into printer output and sends it over the shared Bluetooth
 * service. The constructor builds four drawers over the same report and data: header, column
 * title, cell and footer. draw() then takes one of two paths. On the price-tag path, each detail
 * row (or a group of PageColumnCount rows) becomes one label, sent as ESC bitmap blocks or as TSPL
 * bytes. On the report path, Computing_Pagination first splits the rows into pages. Each page's
 * header, column title, cell and footer bitmaps are then printed in that order, once per copy.
 * dispose() releases the drawers and makes later draw() calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using com.garvinor.io;
using System.IO;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.control;
using lanvalia.dorvirio.bitmap;
using lanvalia.dorvirio.@base;
using Newtonsoft.Json.Linq;
using static FentaRix.Global_Variables;

namespace lanvalia.dorvirio.util
{
    /// <summary>
    /// Coordinates the header, column, cell and footer drawers and turns their bitmaps into printer
    /// bytes. It keeps the paging state (PageMessage and DataRow_HightNumber) and the buffered TSPL
    /// label data between calls.
    /// </summary>
    public class GridDrawer : Disposable
    {
        private Context m_context;

        /// <summary>
        /// Every TSPL label byte block produced during the current tag run, in order. draw()
        /// replays it for each copy after the first.
        /// </summary>
        public List<byte[]> TSC_Price_Data_ALL;

        /// <summary>
        /// TSPL blocks not yet sent. They are flushed to the printer once two are pending, and
        /// again at the end of a run.
        /// </summary>
        public List<byte[]> TSC_Price_Data;

        public bool IsUSB = true;

        /**
         * 打印份数
         */
        public int PrintNum = 1;
        /// <summary>
        /// When true, start, end and bitmap output send nothing, and print_Data keeps the bitmap
        /// files instead of deleting them.
        /// </summary>
        public bool IsDebugType;
        /// <summary>
        /// Passed to the bitmap encoders. In tag mode it also adds 2 to the printer height used in
        /// the start command.
        /// </summary>
        public bool PrinterSize;
        public bool IsDrawingLine = true;
        public int mDPI;
        public string PrintType = "tsc";
        public bool PriceTagPrinting = true;
        public bool Ismm;
        public bool IsRotate;
        private bool _has_dispose = false;
        private List<GridBitmapInfo> _BitmapInfoList;
        public GridCellDrawer mCellDrawer;
        public GridColumnDrawer mColumnDrawer;
        private JObject mDetailParameter_DataList;
        private JObject mMaster_DataList;
        private JArray mDetail_DataList;
        public GridHeaderFooterDrawer mFooterDrawer;
        public GridHeaderFooterDrawer mHeaderDrawer;
        public GridReport mReport;
        private Typeface m_typeface;
        public string Header_RepeatOnPage = "";
        public string Footer_RepeatOnPage = "";
        /// <summary>
        /// Pages as inclusive row-index pairs [first, last] into the detail data. The pair [0, -1]
        /// stands for a report with no rows.
        /// </summary>
        public List<int[]> PageMessage = new List<int[]>();
        /// <summary>
        /// One entry per detail row: 1 when every bound value fits its column width, 2 when some
        /// value is too wide. Hight_Ine_RowNumber counts a 2 as two row heights.
        /// </summary>
        public List<int> DataRow_HightNumber = new List<int>();
        /// <summary>
        /// Counts ESC bitmaps sent in tag mode; it starts at 1 and only grows.
        /// </summary>
        private int PrintPageNo = 1;

        /// <summary>
        /// Stores the print options and data. It picks the typeface from path s and creates the
        /// four drawers, which all share the same report, parameter and master data. The column
        /// drawer gets null instead of the detail rows, and the header and footer use two separate
        /// GridHeaderFooterDrawer instances.
        /// </summary>
        public GridDrawer(Context _context, GridReport mReport, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList, string _PrintType, bool _PriceTagPrinting, int _mDPI, bool _IsDrawingLine, bool _PrinterSize, bool _IsDebugType, int _PrintNum, string s, bool _isUsb, bool _IsRotate, bool IsMM)
        {
            this.m_context = _context;
            this.TSC_Price_Data = new List<byte[]>();
            this.TSC_Price_Data_ALL = new List<byte[]>();
            this.IsRotate = _IsRotate;
            this.mDPI = _mDPI;
            this.PrintType = _PrintType;
            this.PriceTagPrinting = _PriceTagPrinting;
            this.IsDrawingLine = _IsDrawingLine;
            this.PrinterSize = _PrinterSize;
            this.IsDebugType = _IsDebugType;
            this.PrintNum = _PrintNum;
            this.Header_RepeatOnPage = "";
            this.Footer_RepeatOnPage = "";
            _has_dispose = false;
            this.mReport = mReport;
            this.mDetailParameter_DataList = _Parameter_DataList;
            this.mMaster_DataList = _M_DataList;
            this.mDetail_DataList = _D_DataList;
            this.IsUSB = _isUsb;
            this.Ismm = IsMM;
            // Falls back to the default typeface when s is null, empty, or names no existing file
            // or directory. Otherwise the font is loaded from s.
            bool flag = CString.isNullOrEmpty(s) || (!Directory.Exists(s) && !File.Exists(s));
            if (flag)
            {
                this.m_typeface = Typeface.Default;
            }
            else
            {
                this.m_typeface = Typeface.CreateFromFile(s);
            }
            this._BitmapInfoList = new List<GridBitmapInfo>();
            this.mHeaderDrawer = new GridHeaderFooterDrawer(this.mReport, this.mDetailParameter_DataList, this.mMaster_DataList, this.mDetail_DataList, this.m_typeface, this.mDPI, this.IsDebugType, this.IsRotate, this.Ismm);
            this.mColumnDrawer = new GridColumnDrawer(this.mReport, this.mDetailParameter_DataList, this.mMaster_DataList, (JObject)null, this.m_typeface, this.mDPI, this.IsDebugType, this.IsRotate, this.Ismm);
            this.mCellDrawer = new GridCellDrawer(this.mReport, this.mDetailParameter_DataList, this.mMaster_DataList, this.mDetail_DataList, this.m_typeface, this.mDPI, this.IsDebugType, this.IsRotate, this.Ismm, this.PrintType, this.PriceTagPrinting);
            this.mFooterDrawer = new GridHeaderFooterDrawer(this.mReport, this.mDetailParameter_DataList, this.mMaster_DataList, this.mDetail_DataList, this.m_typeface, this.mDPI, this.IsDebugType, this.IsRotate, this.Ismm);
        }

        /// <summary>
        /// Marks each detail row as single or double height. For every column it measures the bound
        /// text plus the character 元 against the column width in pixels. The row is marked 2 at the
        /// first value that does not fit, and further columns are skipped. Entries are appended, so
        /// the list holds one entry per row only when it starts empty.
        /// </summary>
        public void Computing_DataRowNumber()
        {
            for (int i = 0; i < this.mDetail_DataList.Count; i++)
            {
                int num = 1;
                foreach (GridColumn current in this.mReport.DetailGrid.ColumnList)
                {
                    string a = this.Get_BindValue(current, i);
                    // Empty values, including those Get_BindValue returns after a failed lookup,
                    // are never measured and cannot widen a row.
                    if (a != "")
                    {
                        Paint defaultPaint = GridDrawUtil.getDefaultPaint(this.m_typeface);
                        GridColumnTitleCell gridColumnTitleCell = this.mReport.DetailGrid.ColumnTitle?.findCellByName(current.Name);
                        // Font size is in points, so it is scaled by dpi/72. For example, 10 pt at
                        // 203 dpi is about 28.2 px. A column without a title cell keeps the
                        // default paint size.
                        if (gridColumnTitleCell != null) defaultPaint.TextSize = gridColumnTitleCell.Font.Size * (this.mDPI / 72f);
                        float num2 = defaultPaint.MeasureText(a + "元");
                        float num3 = GridDrawUtil.toPixel(current.Width, this.mDPI);
                        bool flag2 = num2 <= num3;
                        if (!flag2)
                        {
                            num++;
                            break;
                        }
                    }
                }
                this.DataRow_HightNumber.Add(num);
            }
        }

        /// <summary>
        /// Fills PageMessage with [first, last] row ranges for draw(). With no repeating header or
        /// footer, it uses fixed pages of 19 rows. When both a repeating header and a repeating
        /// footer exist, it fills each page by height. Any exception is swallowed, so PageMessage
        /// can be left partly filled.
        /// </summary>
        public void Computing_Pagination()
        {
            try
            {
                // A null or empty detail list still gives one page, [0, -1], so the header and
                // footer are printed once.
                if (this.mDetail_DataList == null)
                {
                    this.PageMessage.Add(new int[]
                    {
                        0,
                        -1
                    });
                }
                else
                {
                    bool flag2 = this.mDetail_DataList.Count == 0;
                    if (flag2)
                    {
                        this.PageMessage.Add(new int[]
                        {
                            0,
                            -1
                        });
                    }
                    else
                    {
                        // Row heights must be known before the height-based paging below calls
                        // Hight_Ine_RowNumber.
                        this.Computing_DataRowNumber();
                        this.Header_RepeatOnPage = "";
                        this.Footer_RepeatOnPage = "";
                        // num and num3 sum the heights of the repeating header and footer bands;
                        // num2 and num4 sum all header and footer bands. num5 is the column title
                        // height.
                        float num = 0f;
                        float num2 = 0f;
                        float num3 = 0f;
                        float num4 = 0f;
                        float num5 = 0f;
                        // Header and footer heights are only gathered when the column title has
                        // more than one cell. Otherwise the repeat markers stay empty, and the
                        // fixed paging branch is taken.
                        bool flag3 = this.mHeaderDrawer.mReport.DetailGrid.ColumnTitle != null && this.mHeaderDrawer.mReport.DetailGrid.ColumnTitle.CellList.Count > 1;
                        if (flag3)
                        {
                            try
                            {
                                for (int i = 0; i < this.mHeaderDrawer.mReport.ReportHeaderList.Count; i++)
                                {
                                    // A band repeats on every page when its RepeatOnPage text,
                                    // trimmed and upper-cased, equals 是. Any such band sets the
                                    // matching marker.
                                    bool flag4 = this.mHeaderDrawer.mReport.ReportHeaderList[i].RepeatOnPage.ToUpper().Trim() == "是".ToUpper().Trim();
                                    if (flag4)
                                    {
                                        this.Header_RepeatOnPage = "是";
                                        num += this.mHeaderDrawer.mReport.ReportHeaderList[i].Height;
                                    }
                                    num2 += this.mHeaderDrawer.mReport.ReportHeaderList[i].Height;
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                for (int j = 0; j < this.mFooterDrawer.mReport.ReportFooterList.Count; j++)
                                {
                                    bool flag5 = this.mFooterDrawer.mReport.ReportFooterList[j].RepeatOnPage.ToUpper().Trim() == "是".ToUpper().Trim();
                                    if (flag5)
                                    {
                                        this.Footer_RepeatOnPage = "是";
                                        num3 += this.mFooterDrawer.mReport.ReportFooterList[j].Height;
                                    }
                                    num4 += this.mFooterDrawer.mReport.ReportFooterList[j].Height;
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                num5 = this.mColumnDrawer.mReport.DetailGrid.ColumnTitle.Height;
                            }
                            catch
                            {
                            }
                        }
                        // Height-based paging needs both a repeating header and a repeating
                        // footer; if either is missing, rows are split by count.
                        bool flag6 = this.Header_RepeatOnPage == "" || this.Footer_RepeatOnPage == "";
                        if (flag6)
                        {
                            // Up to 20 rows fit on one page. Beyond that, pages hold 19 rows each.
                            // For example, 45 rows give [0,18], [19,37] and [38,44], and 21 rows
                            // give [0,18] and [19,20].
                            bool flag7 = this.mDetail_DataList.Count > 20;
                            if (flag7)
                            {
                                for (int k = 0; k < this.mDetail_DataList.Count;)
                                {
                                    int PageNumber = 19;
                                    bool flag8 = k + PageNumber >= this.mDetail_DataList.Count;
                                    if (flag8)
                                    {
                                        this.PageMessage.Add(new int[]
                                        {
                                            k,
                                            this.mDetail_DataList.Count - 1
                                        });
                                    }
                                    else
                                    {
                                        this.PageMessage.Add(new int[]
                                        {
                                            k,
                                            k + PageNumber - 1
                                        });
                                    }
                                    k += PageNumber;
                                }
                            }
                            else
                            {
                                this.PageMessage.Add(new int[]
                                {
                                    0,
                                    this.mDetail_DataList.Count - 1
                                });
                            }
                        }
                        else
                        {
                            // Usable height is the printer height minus the repeating header, the
                            // repeating footer and the column title. It is converted to pixels to
                            // match the row heights in Hight_Ine_RowNumber.
                            float num6 = this.mReport.Printer.Height - num - num3 - num5;
                            num6 = GridDrawUtil.toPixel(num6, this.mDPI);
                            int num7 = this.Hight_Ine_RowNumber(0, num6);
                            // The first call returns how many rows fit from row 0. If that count
                            // equals Count - 1, all rows are put on one page.
                            bool flag9 = num7 == this.mDetail_DataList.Count - 1;
                            if (flag9)
                            {
                                this.PageMessage.Add(new int[]
                                {
                                    0,
                                    this.mDetail_DataList.Count - 1
                                });
                            }
                            else
                            {
                                this.PageMessage.Add(new int[]
                                {
                                    0,
                                    num7 - 1
                                });
                                while (num7 < this.mDetail_DataList.Count)
                                {
                                    // Math.Max(1, ...) forces at least one row per page, so num7
                                    // always moves forward and the loop ends. This holds even when
                                    // a double-height row alone is taller than the usable height.
                                    int num8 = Math.Max(1, this.Hight_Ine_RowNumber(num7, num6));
                                    this.PageMessage.Add(new int[]
                                    {
                                        num7,
                                        num7 + num8 - 1
                                    });
                                    num7 += num8;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Counts how many rows, starting at RowIndex, fit in Data_Hight pixels. Each row uses one
        /// content-row height, or two if DataRow_HightNumber marks it 2. For example, with 30 px
        /// rows, 200 px available and single rows, six rows use 180 px. The seventh would need 210
        /// px, so counting stops at 6, and the final step below lowers this to 5.
        /// </summary>
        public int Hight_Ine_RowNumber(int RowIndex, float Data_Hight)
        {
            int result = 0;
            // One row unit in pixels, taken from the grid's content row height.
            float num = GridDrawUtil.toPixel(this.mReport.DetailGrid.ColumnContent.Height, this.mDPI);
            int num2 = 0;
            bool flag = false;
            // num2 keeps the running total of row units. Data_Hight is compared with num * num2,
            // so a double-height row uses two units.
            for (int i = RowIndex; i < this.DataRow_HightNumber.Count; i++)
            {
                num2++;
                if (this.DataRow_HightNumber[i] == 2)
                {
                    num2++;
                }
                if (Data_Hight < num * num2)
                {
                    flag = true;
                    break;
                }
                result++;
                // After the last real row, AppendBlankRow equal to 是 lets up to 100 single-unit
                // blank rows count toward the result. This fills the remaining height.
                bool flag4 = i == this.DataRow_HightNumber.Count - 1 && this.mReport.DetailGrid.AppendBlankRow == "是";
                if (flag4)
                {
                    for (int j = 0; j < 100; j++)
                    {
                        num2++;
                        if (Data_Hight < num * num2)
                        {
                            flag = true;
                            break;
                        }
                        result++;
                    }
                }
            }
            // When counting stopped because space ran out and more than two rows fit, one row is
            // dropped from the count. A page that fits everything keeps its full count.
            bool flag6 = result > 2 & flag;
            if (flag6)
            {
                result--;
            }
            return result;
        }

        /// <summary>
        /// Returns the detail value shown in a column for one row, or "" when none can be found. It
        /// first tries the cell's single non-Label control; its DataField is mapped through the
        /// record set to a DB field name, which keys the row JObject. If that gives "", it falls
        /// back to the cell's own DataField. Any exception, such as a missing cell or a key absent
        /// from the row, leaves "".
        /// </summary>
        public string Get_BindValue(GridColumn gridColumn, int RowIndex)
        {
            string text = "";
            try
            {
                GridColumnContentCell gridColumnContentCell = this.mReport.DetailGrid.ColumnContent.findCellByName(gridColumn.Name);
                // Only a cell with exactly one control uses this path. Cells with several controls
                // or none go straight to the DataField fallback.
                if (gridColumnContentCell != null && !CList.isNullOrEmpty(gridColumnContentCell.ControlList) && gridColumnContentCell.ControlList.Count == 1)
                {
                    // A Label control shows fixed text and is bound to no data, so it contributes
                    // "".
                    bool flag2 = gridColumnContentCell.ControlList[0].CtrlType == "Label";
                    if (flag2)
                    {
                        text = "";
                    }
                    else
                    {
                        GridField gridField = this.mReport.DetailGrid.RecordSet.findFieldByName(gridColumnContentCell.ControlList[0].DataField);
                        string name = "";
                        // If the field is not in the record set, the row is indexed with an empty
                        // key.
                        bool flag3 = gridField != null;
                        if (flag3)
                        {
                            name = gridField.DBFieldName;
                        }
                        text = this.mDetail_DataList[RowIndex][name].ToString();
                    }
                }
                // Reached with gridColumnContentCell null when no cell matches the column name.
                // The resulting NullReferenceException is caught below, and "" is returned.
                bool flag4 = text == "" && gridColumnContentCell.DataField != null && gridColumnContentCell.DataField != "";
                if (flag4)
                {
                    GridField gridField2 = this.mReport.DetailGrid.RecordSet.findFieldByName(gridColumnContentCell.DataField);
                    string name2 = "";
                    if (gridField2 != null)
                    {
                        name2 = gridField2.DBFieldName;
                    }
                    text = this.mDetail_DataList[RowIndex][name2].ToString();
                }
            }
            catch
            {
            }
            return text;
        }

        /// <summary>
        /// Runs only once, guarded by _has_dispose. It empties and releases the TSC buffers, drops
        /// the report and data, and disposes all four child drawers. After this, draw() returns at
        /// once.
        /// </summary>
        public virtual void dispose()
        {
            bool has_dispose = this._has_dispose;
            if (!has_dispose)
            {
                if (this.TSC_Price_Data != null)
                {
                    this.TSC_Price_Data.Clear();
                    this.TSC_Price_Data = null;
                }
                if (this.TSC_Price_Data_ALL != null)
                {
                    this.TSC_Price_Data_ALL.Clear();
                    this.TSC_Price_Data_ALL = null;
                }
                this.mReport = null;
                this.mDetailParameter_DataList = null;
                this.mMaster_DataList = null;
                this.mDetail_DataList = null;
                this.m_typeface = null;
                this._BitmapInfoList = null;
                this.mHeaderDrawer.dispose();
                this.mHeaderDrawer = null;
                this.mColumnDrawer.dispose();
                this.mColumnDrawer = null;
                this.mCellDrawer.dispose();
                this.mCellDrawer = null;
                this.mFooterDrawer.dispose();
                this.mFooterDrawer = null;
                this._has_dispose = true;
            }
        }

        /// <summary>
        /// Prints the report, or one label per row group, through the drawers. It throws if no
        /// report is set. It first tags every header and footer control with its location, then
        /// takes either the price-tag path, which returns early, or the paginated report path.
        /// Calls after dispose() do nothing.
        /// </summary>
        public virtual void draw()
        {
            bool has_dispose = this._has_dispose;
            if (!has_dispose)
            {
                // The constructor stores whatever report it gets, so this catches a null report
                // before any drawer is used.
                if (this.mReport == null)
                {
                    throw new Exception("没有先执行setReport");
                }
                // Each of the four tagging passes has its own try, so a missing header or footer
                // list skips only that pass.
                try
                {
                    for (int i = 0; i < this.mReport.ReportHeaderList.Count; i++)
                    {
                        for (int j = 0; j < this.mReport.ReportHeaderList[i].ControlList.Count; j++)
                        {
                            this.mReport.ReportHeaderList[i].ControlList[j].Ctrl_Local = "Header";
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    for (int k = 0; k < this.mReport.ReportFooterList.Count; k++)
                    {
                        for (int l = 0; l < this.mReport.ReportFooterList[k].ControlList.Count; l++)
                        {
                            this.mReport.ReportFooterList[k].ControlList[l].Ctrl_Local = "Footer";
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    // Only the first section's header and footer lists are tagged here. The
                    // report-level lists are tagged in the two blocks above.
                    GridSection gridSection = this.mReport.SectionList[0];
                    if (!CList.isNullOrEmpty(gridSection.HeaderList))
                    {
                        for (int m = 0; m < gridSection.HeaderList.Count; m++)
                        {
                            GridReportHeader gridReportHeader = gridSection.HeaderList[m];
                            for (int n = 0; n < gridReportHeader.ControlList.Count; n++)
                            {
                                gridReportHeader.ControlList[n].Ctrl_Local = "Header";
                            }
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    GridSection gridSection2 = this.mReport.SectionList[0];
                    if (!CList.isNullOrEmpty(gridSection2.FooterList))
                    {
                        for (int num = 0; num < gridSection2.FooterList.Count; num++)
                        {
                            GridReportFooter gridReportFooter = gridSection2.FooterList[num];
                            for (int num2 = 0; num2 < gridReportFooter.ControlList.Count; num2++)
                            {
                                gridReportFooter.ControlList[num2].Ctrl_Local = "Footer";
                            }
                        }
                    }
                }
                catch
                {
                }
                // Price-tag printing: a single start command, then labels, then a single end
                // command. The report path below is never reached in this mode.
                bool priceTagPrinting = this.PriceTagPrinting;
                if (priceTagPrinting)
                {
                    this.PrintData_start();
                    // ESC path: for each copy, every label is drawn, its first bitmap is printed,
                    // and the cell drawer's list is cleared before the next label.
                    if (this.PrintType == "tag")
                    {
                        for (int num3 = 0; num3 < this.PrintNum; num3++)
                        {
                            bool flag5 = this.mCellDrawer.BitmapInfoList != null;
                            if (flag5)
                            {
                                this.mCellDrawer.BitmapInfoList.Clear();
                            }
                            // When PageColumnCount is empty or 元, each detail row is its own
                            // label. Any other value is parsed as a row count per label, and
                            // Convert.ToInt32 throws here if it is not numeric.
                            bool flag6 = this.mReport.DetailGrid.PageColumnCount == "" || this.mReport.DetailGrid.PageColumnCount == "元";
                            if (flag6)
                            {
                                for (int num4 = 0; num4 < this.mDetail_DataList.Count; num4++)
                                {
                                    this.PrintData_PriceStart_Row();
                                    this.mCellDrawer.draw((List<int>)null, this.IsDrawingLine, num4, num4, 1, this.PriceTagPrinting);
                                    bool flag7 = this.mCellDrawer.BitmapInfoList != null && this.mCellDrawer.BitmapInfoList.Count > 0;
                                    if (flag7)
                                    {
                                        // Only the very first label of each copy is printed with
                                        // IsStart true.
                                        bool flag8 = num4 == 0;
                                        if (flag8)
                                        {
                                            this.print_Data(this.mCellDrawer.BitmapInfoList[0], this.PrinterSize, true);
                                        }
                                        else
                                        {
                                            this.print_Data(this.mCellDrawer.BitmapInfoList[0], this.PrinterSize, false);
                                        }
                                        this.PrintData_PriceEnd_Row();
                                        this.mCellDrawer.BitmapInfoList.Clear();
                                    }
                                }
                            }
                            else
                            {
                                // Labels cover N rows each. For example, N = 3 over 7 rows draws
                                // ranges [0,2], [3,5] and [6,8]; the cell drawer gets the last
                                // range past the data.
                                int num5 = Convert.ToInt32(this.mReport.DetailGrid.PageColumnCount);
                                int num6 = 0;
                                while (num6 < this.mDetail_DataList.Count)
                                {
                                    this.PrintData_PriceStart_Row();
                                    this.mCellDrawer.draw((List<int>)null, this.IsDrawingLine, num6, num6 + num5 - 1, 1, this.PriceTagPrinting);
                                    bool flag9 = this.mCellDrawer.BitmapInfoList != null && this.mCellDrawer.BitmapInfoList.Count > 0;
                                    if (flag9)
                                    {
                                        bool flag10 = num6 == 0;
                                        if (flag10)
                                        {
                                            this.print_Data(this.mCellDrawer.BitmapInfoList[0], this.PrinterSize, true);
                                        }
                                        else
                                        {
                                            this.print_Data(this.mCellDrawer.BitmapInfoList[0], this.PrinterSize, false);
                                        }
                                        this.PrintData_PriceEnd_Row();
                                        this.mCellDrawer.BitmapInfoList.Clear();
                                    }
                                    num6 += num5;
                                }
                            }
                        }
                    }
                    else
                    {
                        // TSC path: all labels are built once, and the first copy is sent while
                        // they are built. Later copies resend the stored bytes.
                        bool flag11 = this.PrintType == "tsc";
                        if (flag11)
                        {
                            bool flag12 = this.mCellDrawer.BitmapInfoList != null;
                            if (flag12)
                            {
                                this.mCellDrawer.BitmapInfoList.Clear();
                            }
                            // Both buffers are replaced fresh, so data from an earlier draw() is
                            // not resent.
                            this.TSC_Price_Data = new List<byte[]>();
                            this.TSC_Price_Data_ALL = new List<byte[]>();
                            bool flag13 = this.mReport.DetailGrid.PageColumnCount == "" || this.mReport.DetailGrid.PageColumnCount == "元";
                            if (flag13)
                            {
                                for (int y = 0; y < this.mDetail_DataList.Count; y++)
                                {
                                    this.PrintData_PriceStart_Row();
                                    this.TSC_Task_Create_Data(null, this.IsDrawingLine, y, y, 1, this.PriceTagPrinting);
                                }
                            }
                            else
                            {
                                int x = Convert.ToInt32(this.mReport.DetailGrid.PageColumnCount);
                                int num7 = 0;
                                while (num7 < this.mDetail_DataList.Count)
                                {
                                    this.PrintData_PriceStart_Row();
                                    this.TSC_Task_Create_Data(null, this.IsDrawingLine, num7, num7 + x - 1, 1, this.PriceTagPrinting);
                                    num7 += x;
                                }
                            }
                            // TSC_Task_Create_Data sends pending blocks in pairs, so an odd last
                            // label is still waiting here and is flushed now.
                            bool flag14 = this.TSC_Price_Data.Count > 0;
                            if (flag14)
                            {
                                this.print_Data_TSC(this.TSC_Price_Data);
                                this.TSC_Price_Data.Clear();
                            }
                            // Starts at 1 because the first copy was already sent. For example,
                            // PrintNum = 3 resends every stored label twice.
                            for (int num8 = 1; num8 < this.PrintNum; num8++)
                            {
                                bool flag15 = this.TSC_Price_Data_ALL.Count > 0;
                                if (flag15)
                                {
                                    this.print_Data_TSC(this.TSC_Price_Data_ALL);
                                }
                            }
                        }
                    }
                    this.PrintData_End();
                    return;
                }
                // Report path: pages are computed once, and each copy is then printed from the
                // same PageMessage.
                this.Computing_Pagination();
                for (int i = 0; i < this.PrintNum; i++)
                {
                    // Bitmap lists from the previous copy are cleared so they are not printed
                    // again.
                    if (this.mHeaderDrawer.BitmapInfoList != null)
                    {
                        this.mHeaderDrawer.BitmapInfoList.Clear();
                    }
                    if (this.mCellDrawer.BitmapInfoList != null)
                    {
                        this.mCellDrawer.BitmapInfoList.Clear();
                    }
                    if (this.mFooterDrawer.BitmapInfoList != null)
                    {
                        this.mFooterDrawer.BitmapInfoList.Clear();
                    }
                    // Without a repeating header and footer, the header prints once, then all
                    // pages of cells follow, then the footer once. All of it goes under a single
                    // start command.
                    bool flag19 = this.Header_RepeatOnPage == "" || this.Footer_RepeatOnPage == "";
                    if (flag19)
                    {
                        this.PrintData_start();
                        // The header is drawn as page 1 of 1 over the full row range [0, Count -
                        // 1]. The range is [0, -1] when there is no detail data.
                        this.mHeaderDrawer.draw(true, 1, 1, 0, this.mDetail_DataList == null ? -1 : this.mDetail_DataList.Count - 1);
                        if (!CList.isNullOrEmpty(this.mHeaderDrawer.BitmapInfoList))
                        {
                            for (int j = 0; j < this.mHeaderDrawer.BitmapInfoList.Count; j++)
                            {
                                this.print_Data(this.mHeaderDrawer.BitmapInfoList[j], this.PrinterSize, false);
                            }
                        }
                        this.mColumnDrawer.draw(this.IsDrawingLine);
                        if (this.mColumnDrawer.BitmapInfo != null)
                        {
                            // On this path PriceTagPrinting is already false. So the column title
                            // is skipped only in tag mode when the grid has more than one column
                            // and a title row.
                            bool flag22 = this.PrintType != "tag" || this.PriceTagPrinting || this.mReport.DetailGrid.ColumnList.Count <= 1 || this.mReport.DetailGrid.ColumnTitle == null;
                            if (flag22)
                            {
                                this.print_Data(this.mColumnDrawer.BitmapInfo, this.PrinterSize, false);
                            }
                        }
                        // A grid with one column draws all rows in one cell-drawer call and
                        // ignores PageMessage.
                        bool flag23 = this.mReport.DetailGrid.ColumnList.Count == 1;
                        if (flag23)
                        {
                            this.mCellDrawer.draw(this.DataRow_HightNumber, this.IsDrawingLine, 0, this.mDetail_DataList == null ? -1 : this.mDetail_DataList.Count - 1, 1, false);
                            if (!CList.isNullOrEmpty(this.mCellDrawer.BitmapInfoList))
                            {
                                for (int k = 0; k < this.mCellDrawer.BitmapInfoList.Count; k++)
                                {
                                    this.print_Data(this.mCellDrawer.BitmapInfoList[k], this.PrinterSize, false);
                                }
                            }
                        }
                        else
                        {
                            // The cell list is cleared before each page so that only that page's
                            // bitmaps are printed.
                            for (int l = 0; l < this.PageMessage.Count; l++)
                            {
                                if (this.mCellDrawer.BitmapInfoList != null)
                                {
                                    this.mCellDrawer.BitmapInfoList.Clear();
                                }
                                int[] array = this.PageMessage[l];
                                this.mCellDrawer.draw(this.DataRow_HightNumber, this.IsDrawingLine, array[0], array[1], l + 1, false);
                                if (!CList.isNullOrEmpty(this.mCellDrawer.BitmapInfoList))
                                {
                                    for (int m = 0; m < this.mCellDrawer.BitmapInfoList.Count; m++)
                                    {
                                        this.print_Data(this.mCellDrawer.BitmapInfoList[m], this.PrinterSize, false);
                                    }
                                }
                            }
                        }
                        this.mFooterDrawer.draw(false, 1, 1, 0, this.mDetail_DataList == null ? -1 : this.mDetail_DataList.Count - 1);
                        if (!CList.isNullOrEmpty(this.mFooterDrawer.BitmapInfoList))
                        {
                            for (int n = 0; n < this.mFooterDrawer.BitmapInfoList.Count; n++)
                            {
                                this.print_Data(this.mFooterDrawer.BitmapInfoList[n], this.PrinterSize, false);
                            }
                        }
                    }
                    else
                    {
                        // With both a repeating header and a repeating footer, each page is a full
                        // unit: start command, header, column title, cells, footer and end
                        // command.
                        for (int num = 0; num < this.PageMessage.Count; num++)
                        {
                            this.PrintData_start();
                            int[] array2 = this.PageMessage[num];
                            if (this.mHeaderDrawer.BitmapInfoList != null)
                            {
                                this.mHeaderDrawer.BitmapInfoList.Clear();
                            }
                            if (this.mCellDrawer.BitmapInfoList != null)
                            {
                                this.mCellDrawer.BitmapInfoList.Clear();
                            }
                            if (this.mFooterDrawer.BitmapInfoList != null)
                            {
                                this.mFooterDrawer.BitmapInfoList.Clear();
                            }
                            // Page number and page count are passed so the header and footer can
                            // show them for this page's row range.
                            this.mHeaderDrawer.draw(true, num + 1, this.PageMessage.Count, array2[0], array2[1]);
                            if (!CList.isNullOrEmpty(this.mHeaderDrawer.BitmapInfoList))
                            {
                                for (int num2 = 0; num2 < this.mHeaderDrawer.BitmapInfoList.Count; num2++)
                                {
                                    this.print_Data(this.mHeaderDrawer.BitmapInfoList[num2], this.PrinterSize, false);
                                }
                            }
                            // The column title is drawn only once; later pages and later copies
                            // reuse the stored bitmap.
                            bool flag32 = this.mColumnDrawer.BitmapInfo == null;
                            if (flag32)
                            {
                                this.mColumnDrawer.draw(this.IsDrawingLine);
                            }
                            if (this.mColumnDrawer.BitmapInfo != null)
                            {
                                bool flag34 = this.PrintType != "tag" || this.PriceTagPrinting || this.mReport.DetailGrid.ColumnList.Count <= 1 || this.mReport.DetailGrid.ColumnTitle == null;
                                if (flag34)
                                {
                                    this.print_Data(this.mColumnDrawer.BitmapInfo, this.PrinterSize, false);
                                }
                            }
                            this.mCellDrawer.draw(this.DataRow_HightNumber, this.IsDrawingLine, array2[0], array2[1], num + 1, false);
                            if (!CList.isNullOrEmpty(this.mCellDrawer.BitmapInfoList))
                            {
                                for (int num3 = 0; num3 < this.mCellDrawer.BitmapInfoList.Count; num3++)
                                {
                                    this.print_Data(this.mCellDrawer.BitmapInfoList[num3], this.PrinterSize, false);
                                }
                            }
                            this.mFooterDrawer.draw(false, num + 1, this.PageMessage.Count, array2[0], array2[1]);
                            if (!CList.isNullOrEmpty(this.mFooterDrawer.BitmapInfoList))
                            {
                                for (int num4 = 0; num4 < this.mFooterDrawer.BitmapInfoList.Count; num4++)
                                {
                                    this.print_Data(this.mFooterDrawer.BitmapInfoList[num4], this.PrinterSize, false);
                                }
                            }
                            this.PrintData_End();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws one label's rows and converts its first bitmap to TSPL bytes. The bytes go into
        /// both the pending and the all-labels buffers. Pending blocks are sent as soon as two are
        /// waiting, so with five labels the sends happen after labels 2 and 4, and draw() flushes
        /// label 5. Exceptions are swallowed, so a label that fails to draw or encode is skipped.
        /// </summary>
        public void TSC_Task_Create_Data(List<int> DataRow_HightNumber, bool IsDrawingLine, int start_Index, int End_Index, int PageNumber, bool PriceTagPrinting)
        {
            try
            {
                this.mCellDrawer.draw(DataRow_HightNumber, IsDrawingLine, start_Index, End_Index, PageNumber, PriceTagPrinting);
                if (this.mCellDrawer.BitmapInfoList != null && this.mCellDrawer.BitmapInfoList.Count > 0)
                {
                    byte[] item = this.TSC_GET_ByteData(this.mCellDrawer.BitmapInfoList[0], this.PrinterSize);
                    // Removing the used bitmap keeps the cell drawer's list from growing across
                    // labels.
                    this.mCellDrawer.BitmapInfoList.RemoveAt(0);
                    bool flag2 = item != null;
                    // TSC_GET_ByteData returns null when encoding fails. Such a label is left out
                    // of both buffers and is never printed or resent.
                    if (flag2)
                    {
                        this.TSC_Price_Data.Add(item);
                        this.TSC_Price_Data_ALL.Add(item);
                    }
                    bool flag3 = this.TSC_Price_Data.Count > 1;
                    if (flag3)
                    {
                        this.print_Data_TSC(this.TSC_Price_Data);
                        this.TSC_Price_Data.Clear();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the tag-mode start sequence and does nothing in debug mode or for other print
        /// types. The fourth command carries a two-byte value computed from the printer height, low
        /// byte first. For example, a height of 10 with PrinterSize true becomes 12, and 12 / 2.54
        /// * 60 is about 283.46. That gives a high byte of 283 / 256 = 1 and a low byte of 27.
        /// </summary>
        public void PrintData_start()
        {
            bool isDebugType = this.IsDebugType;
            if (!isDebugType)
            {
                if (this.PrintType == "tag")
                {
                    this.PrintfData(new byte[]
                    {
                        27,
                        64
                    });
                    bool printerSize = this.PrinterSize;
                    if (printerSize)
                    {
                        // PrinterSize adds 2 to the height before conversion; the else branch uses
                        // the height unchanged.
                        float num = (float)(this.mReport.Printer.Height + 2);
                        byte b = (byte)((int)((double)num / 2.54 * 60.0) / 256);
                        byte b2 = (byte)((double)num / 2.54 * 60.0 % 256.0);
                        this.PrintfData(new byte[]
                        {
                            27,
                            40,
                            85,
                            1,
                            0,
                            60
                        });
                        this.PrintfData(new byte[]
                        {
                            27,
                            40,
                            67,
                            2,
                            0,
                            b2,
                            b
                        });
                        this.PrintfData(new byte[]
                        {
                            27,
                            51,
                            24
                        });
                    }
                    else
                    {
                        byte b3 = (byte)((int)(this.mReport.Printer.Height / 2.54 * 60.0) / 256);
                        byte b4 = (byte)(this.mReport.Printer.Height / 2.54 * 60.0 % 256.0);
                        this.PrintfData(new byte[]
                        {
                            27,
                            40,
                            85,
                            1,
                            0,
                            60
                        });
                        this.PrintfData(new byte[]
                        {
                            27,
                            40,
                            67,
                            2,
                            0,
                            b4,
                            b3
                        });
                        this.PrintfData(new byte[]
                        {
                            27,
                            51,
                            24
                        });
                    }
                }
            }
        }

        public void PrintData_PriceStart_Row()
        {
            bool isDebugType = this.IsDebugType;
            if (!isDebugType)
            {
                if (this.PrintType == "tag")
                {
                    bool flag2 = this.PrintType == "tsc";
                }
            }
        }

        public void PrintData_PriceEnd_Row()
        {
            bool isDebugType = this.IsDebugType;
            if (!isDebugType)
            {
                if (this.PrintType == "tag")
                {
                    bool flag2 = this.PrintType == "tsc";
                }
            }
        }

        /// <summary>
        /// Sends the single byte 12 in tag mode, whether or not PrinterSize is set. Debug mode and
        /// other print types send nothing.
        /// </summary>
        public void PrintData_End()
        {
            bool isDebugType = this.IsDebugType;
            if (!isDebugType)
            {
                if (this.PrintType == "tag")
                {
                    bool printerSize = this.PrinterSize;
                    if (printerSize)
                    {
                        this.PrintfData(new byte[]
                        {
                            12
                        });
                    }
                    else
                    {
                        this.PrintfData(new byte[]
                        {
                            12
                        });
                    }
                }
                else
                {
                    bool flag2 = this.PrintType == "tsc";
                }
            }
        }

        /// <summary>
        /// Sends the current pending TSC buffer once per copy. Debug mode sends nothing.
        /// </summary>
        public void print_Data_TSC_batch()
        {
            bool isDebugType = this.IsDebugType;
            if (!isDebugType)
            {
                for (int i = 0; i < this.PrintNum; i++)
                {
                    this.print_Data_TSC(this.TSC_Price_Data);
                }
            }
        }

        /// <summary>
        /// Copies the bytes into a 1024-byte buffer and writes it through PrintfData each time it
        /// fills. The final write always sends the whole 1024-byte buffer.
        /// </summary>
        public void print_Data_TSC(byte[] PrintDataBytes)
        {
            byte[] array = PrintDataBytes;
            byte[] array2 = new byte[1024];

            for (int i = 0; i < 1024; i++)
            {
                array2[i] = 0;
            }
            int num = 0;
            for (int j = 0; j < array.Length; j++)
            {
                if (num == 1024)
                {
                    num = 0;
                    this.PrintfData(array2);
                }
                array2[num] = array[j];
                num++;
            }

            this.PrintfData(array2);
        }

        /// <summary>
        /// Writes each block in 512-byte chunks straight to the Bluetooth service, so an override
        /// of PrintfData does not see these bytes. The final partial chunk is copied into an array
        /// of its own size. For example, 1300 bytes go out as 512, 512 and 276, and an empty block
        /// sends nothing.
        /// </summary>
        public void print_Data_TSC(List<byte[]> PrintDataBytes)
        {
            for (int i = 0; i < PrintDataBytes.Count; i++)
            {
                byte[] array = PrintDataBytes[i];
                int num = 512;
                byte[] array2 = new byte[num];
                for (int j = 0; j < num; j++)
                {
                    array2[j] = 0;
                }
                int num2 = 0;
                for (int k = 0; k < array.Length; k++)
                {
                    if (num2 == num)
                    {
                        num2 = 0;
                        CommonVariable.BlueTooth_chatService.Write(array2);
                    }
                    array2[num2] = array[k];
                    num2++;
                }
                // A block whose length is an exact multiple of 512 still ends here with num2 =
                // 512, so its last full chunk is sent by this branch.
                if (num2 != 0)
                {
                    byte[] array3 = new byte[num2];
                    for (int l = 0; l < num2; l++)
                    {
                        array3[l] = array2[l];
                    }
                    CommonVariable.BlueTooth_chatService.Write(array3);
                }
            }
        }

        /// <summary>
        /// Encodes one bitmap as a TSPL label. The width is the printer width converted to pixels
        /// at mDPI, the height is fixed at 800, and the label detect, gap, offset and repeat
        /// settings are fixed. Returns null if any step throws.
        /// </summary>
        public byte[] TSC_GET_ByteData(GridBitmapInfo _GridBitmapInfo, bool _PrinterSize)
        {
            byte[] array = null;
            try
            {
                A8Bitmap a8Bitmap = new A8Bitmap(_GridBitmapInfo);
                int width = NetMessage.getPx1(this.mDPI, this.mReport.Printer.Width);
                var height = 800;
                TSPLBitmap tSPLBitmap = new TSPLBitmap(a8Bitmap, width, height, Ismm);

                array = tSPLBitmap.setLabelDetectType(0).setLabelGap(2).setLabelGapOffset(0).setPrintRepeat(1).nextBlock();
                a8Bitmap.dispose();
            }
            catch
            {
            }
            return array;
        }

        /// <summary>
        /// Sends one drawn bitmap to the printer and then deletes its file. In tag mode the bitmap
        /// is encoded as ESC blocks; in tsc mode it is encoded as one TSPL block and written
        /// straight to Bluetooth. Debug mode sends nothing and keeps the file.
        /// </summary>
        public void print_Data(GridBitmapInfo _GridBitmapInfo, bool _PrinterSize, bool IsStart = false)
        {
            bool isDebugType = this.IsDebugType;
            if (!isDebugType)
            {
                // A single byte, 10, written after every ESC block in both PrinterSize branches.
                byte[] array = new byte[]
                {
                    10
                };
                if (this.PrintType == "tag")
                {
                    A8Bitmap a8Bitmap = new A8Bitmap(_GridBitmapInfo);
                    int num = 1;
                    ESCBitmap eSCBitmap;
                    // The image width in pixels comes from the printer width and mDPI. The block
                    // height passed to the encoder is 24.
                    int width = NetMessage.getPx1(this.mDPI, this.mReport.Printer.Width);
                    int num2 = 24;
                    bool flag2 = num == 1;

                    if (flag2)
                    {
                        eSCBitmap = new ESC1Bitmap(a8Bitmap, width, num2);
                        (eSCBitmap as ESC1Bitmap).PrinterSize = _PrinterSize;
                    }
                    else
                    {
                        eSCBitmap = new ESC2Bitmap(a8Bitmap, width, num2);
                    }
                    a8Bitmap.dispose();
                    int num3 = 2048;

                    bool flag4 = !this.IsUSB;
                    if (flag4)
                    {
                        num3 = 2048;
                    }

                    // nextBlock returns successive encoded slices until it returns null, and each
                    // slice is sent before the next is requested.
                    byte[] array3 = eSCBitmap.nextBlock();
                    while (array3 != null)
                    {
                        // Slices longer than 2048 bytes are written in pieces. For example, 5000
                        // bytes go out as 2048, 2048 and a 904-byte copy of the remainder.
                        bool flag5 = array3.Length > num3;
                        if (flag5)
                        {
                            byte[] array4 = new byte[num3];
                            int num5 = 0;
                            for (int i = 0; i < array3.Length; i++)
                            {
                                // num5 != 0 keeps index 0 from flushing an empty buffer. After
                                // that, each multiple of 2048 sends the full buffer.
                                bool flag6 = num5 != 0 && i % num3 == 0;

                                if (flag6)
                                {
                                    this.PrintfData(array4);
                                    array4 = new byte[num3];
                                    num5 = 0;
                                }
                                array4[num5] = array3[i];
                                num5++;
                            }
                            bool flag8 = num5 != 0;
                            if (flag8)
                            {
                                byte[] array5 = new byte[num5];
                                for (int j = 0; j < num5; j++)
                                {
                                    array5[j] = array4[j];
                                }
                                this.PrintfData(array5);
                            }
                        }
                        else
                        {
                            this.PrintfData(array3);
                        }
                        bool printerSize = this.PrinterSize;
                        if (printerSize)
                        {
                            this.PrintfData(array);
                        }
                        else
                        {
                            this.PrintfData(array);
                        }
                        array3 = eSCBitmap.nextBlock();
                    }
                    //A8位图画图使用完成需要释放内存
                    eSCBitmap.dispose();
                    this.PrintPageNo++;
                }
                else
                {
                    bool flag9 = this.PrintType == "tsc";
                    if (flag9)
                    {
                        A8Bitmap a8Bitmap2 = new A8Bitmap(_GridBitmapInfo);
                        int width2 = NetMessage.getPx1(this.mDPI, this.mReport.Printer.Width);
                        int height = 800;

                        // The TSPL settings and fixed height match TSC_GET_ByteData, so tsc output
                        // from here and from the batch path uses the same label setup.
                        byte[] array6 = new TSPLBitmap(a8Bitmap2, width2, height, Ismm).setLabelDetectType(0).setLabelGap(2).setLabelGapOffset(0).setPrintRepeat(1).nextBlock();

                        CommonVariable.BlueTooth_chatService.Write(array6);
                        a8Bitmap2.dispose();
                    }
                }
                try
                {
                    // Files whose path contains Temporary_Files are kept; any other drawn bitmap
                    // file is deleted once sent. A failed delete is ignored.
                    if (!(this.IsDebugType || _GridBitmapInfo.FilePath.Contains("Temporary_Files")))
                    {
                        File.Delete(_GridBitmapInfo.FilePath);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The single sink for start, end and ESC output. Subclasses can override it to send the
        /// bytes elsewhere. It always reports true.
        /// </summary>
        public virtual bool PrintfData(byte[] data)
        {
            CommonVariable.BlueTooth_chatService.Write(data);
            return true;
        }

        /// <summary>
        /// Stacks Bitmap2 under Bitmap1 in a new bitmap as wide as Bitmap1 and as tall as both
        /// together, copying pixel by pixel. The result is Alpha8, so only each pixel's alpha is
        /// kept. If Bitmap2 is wider than Bitmap1, SetPixel goes past the right edge.
        /// </summary>
        public Bitmap MergeBitmap(Bitmap Bitmap1, Bitmap Bitmap2)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(Bitmap1.Width, Bitmap1.Height + Bitmap2.Height, Bitmap.Config.Alpha8);
            for (int i = 0; i <= Bitmap1.Width - 1; i++)
            {
                for (int j = 0; j <= Bitmap1.Height - 1; j++)
                {
                    int pixel = Bitmap1.GetPixel(i, j);
                    bitmap.SetPixel(i, j, new Android.Graphics.Color(pixel));
                }
            }
            for (int k = 0; k <= Bitmap2.Width - 1; k++)
            {
                for (int l = 0; l <= Bitmap2.Height - 1; l++)
                {
                    int pixel2 = Bitmap2.GetPixel(k, l);
                    bitmap.SetPixel(k, l + Bitmap1.Height, new Android.Graphics.Color(pixel2));
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Returns the list created in the constructor, which becomes null after dispose(). The
        /// child drawers keep their own separate lists.
        /// </summary>
        public virtual List<GridBitmapInfo> BitmapInfoList
        {
            get
            {
                return this._BitmapInfoList;
            }
        }
    }
}
