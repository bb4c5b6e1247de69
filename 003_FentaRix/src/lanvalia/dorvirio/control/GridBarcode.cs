/*
 * Draws a barcode with a caption for one report cell, and takes its settings as name and value
 * string pairs. setValue stores each named property and combines CaptionAlignment and
 * CaptionPosition into CaptionAlign through GridTextAlign.valueForBarcodeCaption. onDraw then
 * picks the value to encode. A non-empty DataField is looked up as a record-set field; otherwise
 * Text is used as written or resolved from a ${Parameter.}, ${Master.} or ${Detail.} reference,
 * and Ctrl_Local decides which data list is read. A non-empty value is drawn inside Bound as
 * caption text and then as a barcode, and an empty one draws nothing.
 */
using Android.Graphics;
using Android.Text;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;
using lanvalia.dorvirio.@base;
namespace lanvalia.dorvirio.control
{
    public class GridBarcode : BaseGridControlItem
    {
        /// <summary>
        /// Set from the BarcodeType key through GridBarcodeType.valueOfString and passed to the
        /// barcode drawer; the constructor leaves it null.
        /// </summary>
        public GridBarcodeType BarcodeType;

        /// <summary>
        /// Caption placement derived from CaptionAlignment and CaptionPosition. It is null when
        /// CaptionPosition is Hide. The default BottomCenter is also what two empty strings would
        /// give.
        /// </summary>
        public GridTextAlign CaptionAlign;

        /// <summary>
        /// Raw horizontal caption setting as received (Left, Center or Right are recognised), kept
        /// so CaptionAlign can be rebuilt when CaptionPosition arrives later.
        /// </summary>
        public string CaptionAlignment;

        /// <summary>
        /// Raw vertical caption setting (Top, Bottom or Hide), kept so CaptionAlign can be rebuilt
        /// when CaptionAlignment arrives later.
        /// </summary>
        public string CaptionPosition;

        /// <summary>
        /// When non-empty, this takes precedence over Text in onDraw.
        /// </summary>
        public string DataField;

        public GridBarcodeDirection Direction;

        public string Text;

        /// <summary>
        /// Lets dispose clear fields only once, and makes setValue do nothing after disposal.
        /// </summary>
        private bool isDisposed;

        public GridBarcode()
        {
            DataField = "";
            Text = "";
            Name = "";
            isDisposed = false;
            Font = new GridFont();
            Font.Size = 11f;
            Direction = GridBarcodeDirection.LeftToRight;
            CaptionAlign = GridTextAlign.BottomCenter;
        }

        public override void dispose()
        {
            base.dispose();
            // base.dispose has already run at this point, so repeated calls still reach the base
            // class; only this class's own fields are cleared just once.
            if (isDisposed)
            {
                return;
            }
            BarcodeType = null;
            DataField = null;
            Text = null;
            Direction = null;
            CaptionAlignment = null;
            CaptionPosition = null;
            CaptionAlign = null;
            isDisposed = true;
        }

        protected internal override void onDraw(Canvas canvas, RectF rectF, GridReport set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
        {
            base.onDraw(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);
            // Turning null into an empty string lets the single comparison below choose between
            // the DataField path and the Text path.
            if (DataField == null)
            {
                DataField = "";
            }
            string a = "";
            TextPaint c;
            String e;
            if (!(DataField != ""))
            {
                if (Text != null && Text != "")
                {
                    // f is the reference name with its wrappers removed, so "${Parameter.Code}"
                    // becomes "Code"; $PageNo is removed as well.
                    string f = Text.Replace("${Parameter.", "").Replace("${Master.", "").Replace("${Detail.", "").Replace("}", "").Replace("$PageNo", "");
                    e = Ctrl_Local;
                    // The three grid-view kinds use the branch below and read _M_DataList for
                    // field references, while "" and ShortGridViewByDataList read _D_DataList. Any
                    // other Ctrl_Local leaves a empty, so nothing is drawn.
                    if (!(e == "RelationGridView") && !(e == "ShortGridView") && !(e == "GridView"))
                    {
                        if (e == "" || e == "ShortGridViewByDataList")
                        {
                            // A parameter lookup happens when Text holds a ${Parameter. reference
                            // closed by "}". Detail and master references are looked up as fields,
                            // and any other text is printed as written.
                            if (Text.Contains("${Parameter.") && Text.Contains("}"))
                            {
                                a = GridValueUtil.getValue(set.findParameterByName(f), _Parameter_DataList);
                            }
                            else if (Text.Contains("${Detail.") || Text.Contains("${Master."))
                            {
                                // Here the prefixes and the closing brace are removed to give the
                                // field name passed to findFieldByName.
                                a = GridValueUtil.getValue(set.DetailGrid.RecordSet.findFieldByName(Text.Replace("${Parameter.", "").Replace("${Master.", "").Replace("${Detail.", "").Replace("}", "")), _D_DataList);
                            }
                            else
                            {
                                a = Text;
                            }
                        }
                    }
                    else if (Text.Contains("${Parameter.") && Text.Contains("}"))
                    {
                        a = GridValueUtil.getValue(set.findParameterByName(f), _Parameter_DataList);
                    }
                    else if (Text.Contains("${Detail.") || Text.Contains("${Master."))
                    {
                        a = GridValueUtil.getValue(set.DetailGrid.RecordSet.findFieldByName(Text.Replace("${Parameter.", "").Replace("${Master.", "").Replace("${Detail.", "").Replace("}", "")), _M_DataList);
                    }
                    else
                    {
                        a = Text;
                    }
                }
                if (CString.isNullOrEmpty(a))
                {
                    return;
                }
                // The caption is drawn first and the barcode second, and both get the same paint,
                // alignment and direction.
                c = GridDrawUtil.getTextPaint(Font.getTypeface(typeface), Font.Size, n);
                GridDrawTextUtil.drawForBarcodeCaption(a, canvas, Bound, c, CaptionAlign, Direction);
                GridDrawBarcodeUtil.draw(a, canvas, Bound, c.GetFontMetrics(), Direction, BarcodeType, CaptionAlign);
                return;
            }
            e = Ctrl_Local;
            // For grid views the master list is read first and the parameter list only when that
            // read gives null; an empty string does not trigger the second read.
            if (e == "RelationGridView" || e == "ShortGridView" || e == "GridView")
            {
                a = GridValueUtil.getValue(set.DetailGrid.RecordSet.findFieldByName(DataField), _M_DataList);
                if (a == null)
                {
                    a = GridValueUtil.getValue(set.DetailGrid.RecordSet.findFieldByName(DataField), _Parameter_DataList);
                }
            }
            else
            {
                // Any Ctrl_Local outside these five values leaves a empty, so the method returns
                // without drawing.
                if (e == "" || e == "ShortGridViewByDataList")
                {
                    a = GridValueUtil.getValue(set.DetailGrid.RecordSet.findFieldByName(DataField), _D_DataList);
                }
            }
            if (CString.isNullOrEmpty(a))
            {
                return;
            }
            c = GridDrawUtil.getTextPaint(Font.getTypeface(typeface), Font.Size, n);
            GridDrawTextUtil.drawForBarcodeCaption(a, canvas, Bound, c, CaptionAlign, Direction);
            GridDrawBarcodeUtil.draw(a, canvas, Bound, c.GetFontMetrics(), Direction, BarcodeType, CaptionAlign);
        }

        public override void setValue(string s, string s2)
        {
            base.setValue(s, s2);
            // The base class has already received the pair, so disposed instances and empty keys
            // stop here.
            if (isDisposed || CString.isNullOrEmpty(s))
            {
                return;
            }
            if (s.Equals("BarcodeType"))
            {
                BarcodeType = GridBarcodeType.valueOfString(s2);
                return;
            }
            if (s.Equals("DataField"))
            {
                DataField = GridValueUtil.getString(s2);
                return;
            }
            if (s.Equals("Text"))
            {
                Text = GridValueUtil.getString(s2);
                return;
            }
            // Both caption keys rebuild CaptionAlign from the two stored strings, so the order
            // they arrive in does not matter. CaptionAlignment "Left" on its own gives BottomLeft,
            // and a later CaptionPosition "Top" turns it into TopLeft.
            if (s.Equals("CaptionAlignment"))
            {
                CaptionAlignment = s2;
                CaptionAlign = GridTextAlign.valueForBarcodeCaption(CaptionAlignment, CaptionPosition);
                return;
            }
            if (s.Equals("CaptionPosition"))
            {
                CaptionPosition = s2;
                CaptionAlign = GridTextAlign.valueForBarcodeCaption(CaptionAlignment, CaptionPosition);
            }
            if (s.Equals("Name"))
            {
                Name = GridValueUtil.getString(s2);
                return;
            }
            if (s.Equals("CtrlType"))
            {
                CtrlType = GridValueUtil.getString(s2);
            }
        }
    }
}
