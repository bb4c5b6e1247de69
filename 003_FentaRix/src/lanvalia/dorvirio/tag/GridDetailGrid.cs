/*
 * Describes a detail grid: its columns, title row, content row, record set, and the borders and
 * lines drawn around and between cells. Item dispatches each child by its Type. Record set,
 * content and title items are kept in their fields, and item lists go to ListItem, which appends
 * columns to ColumnList. setValue parses key/value text into border styles, line widths, line
 * visibility and three settings kept as raw strings. dispose frees the record set, the columns and
 * the title once, guarded by the disposed flag.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.control;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridDetailGrid : BaseGridItem
    {
        /// <summary>
        /// Set at the end of dispose; afterwards setValue, Item and ListItem ignore their input and
        /// later dispose calls skip the guarded cleanup.
        /// </summary>
        private bool disposed;
        public string AppendBlankRow;
        public List<GridBorderStyle> BorderStyles;
        public float BorderWidth;
        public GridColumnContent ColumnContent;
        public float ColumnLineWidth;
        public List<GridColumn> ColumnList;
        public GridColumnTitle ColumnTitle;
        public GridColumnGroup ColumnGroup;
        public string PageColumnCount;
        public string PageColumnSpacing;
        public GridRecordSet RecordSet;
        public float RowLineWidth;
        public bool ShowColumnLine;
        public bool ShowRowLine;

        /// <summary>
        /// Defaults apply until setValue overrides them: widths of 1, both line kinds shown, the
        /// three text settings empty, and an empty column list ready for ListItem.
        /// </summary>
        public GridDetailGrid()
        {
            this.PageColumnCount = "";
            this.PageColumnSpacing = "";
            this.AppendBlankRow = "";
            this.disposed = false;
            this.Type = GridItemType.DetailGrid;
            this.BorderWidth = 1f;
            this.ColumnLineWidth = 1f;
            this.RowLineWidth = 1f;
            this.ColumnList = new List<GridColumn>();
            this.ShowColumnLine = true;
            this.ShowRowLine = true;
        }

        /// <summary>
        /// base.dispose and the nulling of the three text settings run on every call, before the
        /// flag check. Only the first call disposes the record set, each column and the title row,
        /// then sets them to null.
        /// </summary>
        public override void dispose()
        {
            base.dispose();
            this.AppendBlankRow = null;
            this.PageColumnCount = null;
            this.PageColumnSpacing = null;
            if (this.disposed)
            {
                return;
            }
            if (this.BorderStyles != null)
            {
                this.BorderStyles.Clear();
            }
            this.BorderStyles = null;
            if (this.RecordSet != null)
            {
                this.RecordSet.dispose();
            }
            this.RecordSet = null;
            if (!CList.isNullOrEmptyColumns(this.ColumnList))
            {
                foreach (var column in this.ColumnList)
                {
                    column.dispose();
                }
                this.ColumnList.Clear();
            }
            this.ColumnList = null;
            if (this.ColumnTitle != null)
            {
                this.ColumnTitle.dispose();
            }
            this.ColumnTitle = null;
            this.disposed = true;
        }

        public override BaseGridItem Item
        {
            set
            {
                // Checks the child's Type against RecordSet, Items, ColumnContent and ColumnTitle
                // in turn; a match stores or forwards the value and stops. Any other type is
                // ignored.
                if (!this.disposed && (value != null))
                {
                    if (value.Type == GridItemType.RecordSet)
                    {
                        // A later record set replaces the earlier reference.
                        this.RecordSet = (GridRecordSet) value;
                        return;
                    }
                    if (value.Type == GridItemType.Items)
                    {
                        this.ListItem = (GridItemList) value;
                        return;
                    }
                    if (value.Type == GridItemType.ColumnContent)
                    {
                        this.ColumnContent = (GridColumnContent) value;
                        return;
                    }
                    if (value.Type == GridItemType.ColumnTitle)
                    {
                        this.ColumnTitle = (GridColumnTitle) value;
                    }
                }
            }
        }

        public override GridItemList ListItem
        {
            set
            {
                base.ListItem = value;
                // Only non-empty lists tagged Column are copied; each entry is cast to GridColumn
                // and appended, so columns from several lists accumulate in arrival order.
                if (!this.disposed && (value != null) && !CList.isNullOrEmptyItems(value.ItemList) &&
                    (value.ListType == GridItemType.Column) && (this.ColumnList != null))
                {
                    foreach (var item in value.ItemList)
                    {
                        this.ColumnList.Add((GridColumn) item);
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty key, or a disposed grid, changes nothing. Each key is matched against
        /// strings from the swSa8eg5Gr lookup.
        /// </summary>
        public override void setValue(string s, string s2)
        {
            if (!this.disposed && !CString.isNullOrEmpty(s))
            {
                // Two different keys, from swSa8eg5Gr(1134) and swSa8eg5Gr(850), both set
                // BorderStyles, and whichever arrives last wins.
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1134)))
                {
                    this.BorderStyles = GridBorderStyle.valueOfString(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(850)))
                {
                    this.BorderStyles = GridBorderStyle.valueOfString(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1162)))
                {
                    // The border and line widths use CFloat.valueOf with 1 as the second argument,
                    // the same value the constructor sets.
                    this.BorderWidth = CFloat.valueOf(s2, 1f);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1188)))
                {
                    // GridValueUtil.getBoolean turns the text into the visibility flags that the
                    // constructor sets to true.
                    this.ShowRowLine = GridValueUtil.getBoolean(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1214)))
                {
                    this.ShowColumnLine = GridValueUtil.getBoolean(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1240)))
                {
                    this.ColumnLineWidth = CFloat.valueOf(s2, 1f);
                    return;
                }
                // From here on the branches do not return, so after a match the remaining
                // comparisons are still made.
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1268)))
                {
                    this.RowLineWidth = CFloat.valueOf(s2, 1f);
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1296)))
                {
                    // AppendBlankRow, PageColumnCount and PageColumnSpacing are stored as strings
                    // through GridValueUtil.getString rather than converted to numbers or flags.
                    this.AppendBlankRow = GridValueUtil.getString(s2);
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1328)))
                {
                    this.PageColumnCount = GridValueUtil.getString(s2);
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1362)))
                {
                    this.PageColumnSpacing = GridValueUtil.getString(s2);
                }
            }
        }
    }
}
