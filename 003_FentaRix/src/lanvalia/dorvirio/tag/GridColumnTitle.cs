/*
 * Describes the title row of a grid's columns: its height, its font, and one title cell per
 * column. Item keeps a font directly and hands item lists to ListItem, which appends title cells
 * to CellList. findCellByName looks a cell up by the column it belongs to. dispose releases the
 * font and every cell once, after which the disposed flag turns the setters and the lookup into
 * no-ops.
 */
using System;
using System.Collections.Generic;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.control;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridColumnTitle : BaseGridItem
    {
        /// <summary>
        /// Set by dispose; once it is true, every setter and findCellByName do nothing.
        /// </summary>
        private bool disposed;
        public List<GridColumnTitleCell> CellList;
        public GridFont Font;
        public float Height;

        public GridColumnTitle()
        {
            this.disposed = false;
            this.Type = GridItemType.ColumnTitle;
            this.CellList = new List<GridColumnTitleCell>();
        }

        /// <summary>
        /// base.dispose runs on every call; the font and each title cell are disposed only the
        /// first time, and the cell list is then cleared and dropped.
        /// </summary>
        public override void dispose()
        {
            base.dispose();
            if (this.disposed)
            {
                return;
            }
            if (this.Font != null)
            {
                this.Font.dispose();
            }
            this.Font = null;
            if (!CList.isNullOrEmptyTitleCells(this.CellList))
            {
                foreach (var cell in this.CellList)
                {
                    cell.dispose();
                }
                this.CellList.Clear();
            }
            this.CellList = null;
            this.disposed = true;
        }

        /// <summary>
        /// Unlike GridColumnGroup's search, this one matches s against each cell's Column rather
        /// than its Name, and returns the first match in list order. Returns null when disposed,
        /// when the list is empty, when s is null or empty, or when no cell matches.
        /// </summary>
        public virtual GridColumnTitleCell findCellByName(string s)
        {
            if (this.disposed || CList.isNullOrEmptyTitleCells(this.CellList) || CString.isNullOrEmpty(s))
            {
                return null;
            }
            foreach (GridColumnTitleCell cell in this.CellList)
            {
                if (s.Equals(cell.Column))
                {
                    return cell;
                }
            }
            return null;
        }

        public override BaseGridItem Item
        {
            set
            {
                if (!this.disposed && (value != null))
                {
                    if (value.Type == GridItemType.Font)
                    {
                        // A later font item replaces the earlier reference.
                        this.Font = (GridFont) value;
                        return;
                    }
                    if (value.Type == GridItemType.Items)
                    {
                        this.ListItem = (GridItemList) value;
                    }
                }
            }
        }

        public override GridItemList ListItem
        {
            set
            {
                base.ListItem = value;
                // Only non-empty lists tagged ColumnTitleCell are copied; each entry is cast to
                // GridColumnTitleCell and appended after any cells already present.
                if (!this.disposed && (value != null) && !CList.isNullOrEmptyItems(value.ItemList) &&
                    (value.ListType == GridItemType.ColumnTitleCell) && (this.CellList != null))
                {
                    foreach (var item in value.ItemList)
                    {
                        this.CellList.Add((GridColumnTitleCell) item);
                    }
                }
            }
        }

        /// <summary>
        /// Height comes from the same key and conversion as in GridColumnGroup; other keys are
        /// ignored.
        /// </summary>
        public override void setValue(string s, string s2)
        {
            if (!this.disposed && !CString.isNullOrEmpty(s) &&
                s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1076)))
            {
                this.Height = CFloat.valueOf(s2, 5f);
            }
        }
    }
}
