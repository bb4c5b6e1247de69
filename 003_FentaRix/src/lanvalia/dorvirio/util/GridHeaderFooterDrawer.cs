/*
 * Renders a report's header or footer bands into one bitmap per band for a page, and gathers the
 * GridBitmapInfo entries from GridBitmapUtil.saveGridBitmap in BitmapInfoList. The constructor
 * turns the printer's centimetre size and margins into pixels. draw picks the band lists and calls
 * drawControlList once per band, which draws every control of the band, stores the bitmap and
 * recycles it. dispose drops the references and the list.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using Android.Graphics;
using Android.OS;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.tag;

namespace lanvalia.dorvirio.util {
public class GridHeaderFooterDrawer : Disposable {

    /// <summary>
    /// Set by dispose so that a second dispose call does nothing.
    /// </summary>
    private Boolean mDisposed = false;
    private List<GridBitmapInfo> mBitmapInfoList;
    private int mDpi;
    private Boolean mIsDebug;
    private float mLeftMargin;
    private float mHeight;
    private float mWidth;

    public GridReport mReport;

    private float mTopMargin;
    public Typeface mTypeface;

    private JObject mParameterData;
    private JObject mMasterData;
    private JArray mDetailData;
    private Boolean mIsRotate;
    public Boolean Ismm;

    /// <summary>
    /// If the report or its Printer is null, width, height and margins stay zero.
    /// </summary>
    public GridHeaderFooterDrawer(GridReport mReport, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList, Typeface mTypeface, int DPI, Boolean _IsDebugType, Boolean _IsRotate, Boolean IsMM) {
        Ismm = IsMM;
        mIsRotate = _IsRotate;
        this.mIsDebug = _IsDebugType;

        this.mParameterData = _Parameter_DataList;
        this.mMasterData = _M_DataList;
        this.mDetailData = _D_DataList;

        mDisposed = false;

        this.mReport = mReport;
        this.mTypeface = mTypeface;
        this.mBitmapInfoList = new List<GridBitmapInfo>();
        this.mDpi = DPI;
        if (this.mReport != null && this.mReport.Printer != null) {
            this.mWidth = GridDrawUtil.toPixel(this.mReport.Printer.Width, this.mDpi);
            this.mHeight = GridDrawUtil.toPixel(this.mReport.Printer.Height, this.mDpi);
            this.mLeftMargin = GridDrawUtil.toPixel(this.mReport.Printer.LeftMargin, this.mDpi);
            this.mTopMargin = GridDrawUtil.toPixel(this.mReport.Printer.TopMargin, this.mDpi);
        }
    }


    private void drawControlList(List<BaseGridControlItem> controlList, string name, float height, int pageIndex, int pageNum, int startIndex, int endIndex) {
        // Band height comes in centimetres and is changed to pixels at the drawer's dpi.
        height = GridDrawUtil.toPixel(height, mDpi);

        Bitmap bitmap;
        // Normal output keeps only an alpha channel on a transparent background; debug mode uses
        // full colour on white so the saved image can be viewed.
        if (mIsDebug == false) { bitmap = Bitmap.CreateBitmap((int)mWidth, (int)height, Bitmap.Config.Alpha8); }
        else { bitmap = Bitmap.CreateBitmap((int)mWidth, (int)height, Bitmap.Config.Argb8888); }

        Canvas canvas = new Canvas(bitmap);

        if (!mIsDebug) { Color transparent = new Color(0); canvas.DrawColor(transparent); }
        else { canvas.DrawColor(Color.White); }

        // Controls are offset by the printer margins, while rectf below still spans the whole
        // bitmap from 0,0.
        canvas.Translate(mLeftMargin, mTopMargin);

        RectF rectf = new RectF(0, 0, bitmap.Width, bitmap.Height);

        // Controls are matched by comparing the string ToString returns with full type names.
        var enumerator = controlList.GetEnumerator();
while (enumerator.MoveNext()) {
    try {
            // Print_Value is cleared first so a page value set for an earlier page does not carry
            // over. One system variable keeps it empty, one gets pageNum, and another one or an
            // empty name gets pageIndex.
            if (enumerator.Current.ToString() == "lanvalia.dorvirio.control.GridSystemVarBox") {
                ((control.GridSystemVarBox)(enumerator.Current)).Print_Value = "";

                if (((control.GridSystemVarBox)(enumerator.Current)).SystemVar == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(496)) {
                } else if (((control.GridSystemVarBox)(enumerator.Current)).SystemVar == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(530)) {
                    ((control.GridSystemVarBox)(enumerator.Current)).Print_Value = pageNum + "";
                } else if (((control.GridSystemVarBox)(enumerator.Current)).SystemVar == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(552) || ((control.GridSystemVarBox)(enumerator.Current)).SystemVar == "") {
                    ((control.GridSystemVarBox)(enumerator.Current)).Print_Value=pageIndex + "";
                }
            } else if (enumerator.Current.ToString() == "lanvalia.dorvirio.control.GridSummaryBox" || enumerator.Current.ToString() == "lanvalia.dorvirio.control.GridMemoBox") {
                // Summary and memo boxes get the detail data and the startIndex..endIndex range
                // through draw2, and skip the plain draw below; every other control is drawn with
                // null detail data.
                enumerator.Current.draw2(canvas, rectf, mReport, mParameterData, mMasterData, mDetailData, mTypeface, mDpi, false, startIndex, endIndex);
                continue;
            }
            enumerator.Current.draw(canvas, rectf, mReport, mParameterData, mMasterData, null, mTypeface, mDpi, false);
    } catch{
            }

        }

        if (mIsDebug) {
            // Debug copies use the header prefix when the band name contains it, else the footer
            // prefix, plus the page index.
            if (name.Contains(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(426))) { saveBitmapToLocal(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(426) + pageIndex + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(170), bitmap); }
            else { saveBitmapToLocal(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(442) + pageIndex + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(170), bitmap); }
        }

        // A null info is left out of the list. The bitmap is recycled right after saving and must
        // not be used afterwards.
        var bitmapInfo = GridBitmapUtil.saveGridBitmap(name, bitmap); if (bitmapInfo != null) { this.mBitmapInfoList.Add(bitmapInfo); }
        bitmap.Recycle();
    }

    public virtual void dispose() {
        // Safe to call twice; after the first call BitmapInfoList returns null.
        if (this.mDisposed) { return; }

        this.mReport = null;
        this.mParameterData = null;
        this.mMasterData = null;
        this.mDetailData = null;
        this.mTypeface = null;
        this.mBitmapInfoList.Clear();
        this.mBitmapInfoList = null;

        this.mDisposed = true;
    }

    /// <summary>
    /// When b is true the header lists are drawn, otherwise the footer lists. Each band gets a name
    /// built from the header or footer prefix, the band index, a separator and PageIndex, and its
    /// bitmap info is added to BitmapInfoList.
    /// </summary>
    public virtual void draw(Boolean b, int PageIndex, int PageNum, int stateIndex, int EndIndex) {
        // With no sections, the report-level header or footer lists are drawn instead of the
        // section's.
        if (this.mDisposed || CList.isNullOrEmptySections(this.mReport.SectionList) == true) {
            if (b == true) {
                if (CList.isNullOrEmptyHeaders(this.mReport.ReportHeaderList) == false) {
                    for (int i = 0; i < this.mReport.ReportHeaderList.Count; i++) {
                        GridReportHeader gridReportHeader = this.mReport.ReportHeaderList[i];
                        this.drawControlList(gridReportHeader.ControlList, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(426) + i + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(576) + PageIndex, gridReportHeader.Height, PageIndex, PageNum, stateIndex, EndIndex);
                    }
                    return;
                }
            } else if (CList.isNullOrEmptyFooters(this.mReport.ReportFooterList) == false) {
                for (int j = 0; j < this.mReport.ReportFooterList.Count; j++) {
                    GridReportFooter gridReportFooter = this.mReport.ReportFooterList[j];
                    this.drawControlList(gridReportFooter.ControlList, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(442) + j + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(576) + PageIndex, gridReportFooter.Height, PageIndex, PageNum, stateIndex, EndIndex);
                }
            }
            return;
        }
        // Only the first section's bands are drawn; any further sections are ignored.
        GridSection gridSection = this.mReport.SectionList[0];
        if (b == true) {
            if (CList.isNullOrEmptyHeaders(gridSection.HeaderList) == false) {
                for (int k = 0; k < gridSection.HeaderList.Count; k++) {
                    GridReportHeader gridReportHeader2 = gridSection.HeaderList[k];

                    this.drawControlList(gridReportHeader2.ControlList, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(426) + k + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(576) + PageIndex, gridReportHeader2.Height, PageIndex, PageNum, stateIndex, EndIndex);
                }
            }
        } else if (CList.isNullOrEmptyFooters(gridSection.FooterList) == false) {
            for (int l = 0; l < gridSection.FooterList.Count; l++) {
                GridReportFooter gridReportFooter2 = gridSection.FooterList[l];
                this.drawControlList(gridReportFooter2.ControlList, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(442) + l + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(576) + PageIndex, gridReportFooter2.Height, PageIndex, PageNum, stateIndex, EndIndex);
            }
        }
    }

    /// <summary>
    /// The list grows with every band drawn over the drawer's life; it is not cleared between
    /// pages.
    /// </summary>
    public virtual List<GridBitmapInfo> BitmapInfoList {
        get { return this.mBitmapInfoList; }
    }

    public static void saveBitmapToLocal(String fileName, Bitmap bitmap) {
        try {
            // Files go into a fixed folder under external storage; its parent folders are made
            // when they are missing.
            String directory = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(232);

            Java.IO.File file = new Java.IO.File(directory, fileName).ParentFile;
            if (!file.Exists()) {
                file.Mkdirs();
            }

            // A suffix is added to the name unless the name already contains a certain string.
            var fileStream = System.IO.File.Create(fileName.Contains(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(260)) ? (directory + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(102) + fileName) ?? "" : directory + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(102) + fileName + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(266));

            System.IO.BufferedStream outputStream = new System.IO.BufferedStream(fileStream);
            // PNG is lossless, so the quality value 100 has no effect.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, outputStream);

            outputStream.Flush();
            outputStream.Close();
        } catch (Java.Lang.Exception e) {
            e.PrintStackTrace();
        } catch (System.Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException) {
            Console.WriteLine(e);
        }
    }
}
}
