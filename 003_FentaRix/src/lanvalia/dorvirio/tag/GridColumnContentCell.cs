/*
 * Holds one grid column content cell: its data field, column name, border styles, a free-cell
 * flag, and the controls placed in it. setValue turns key/value text pairs into these fields.
 * Child items arrive through the Item setter, which passes only item lists on to ListItem, and
 * ListItem appends the entries of control lists to ControlList. dispose releases the controls and
 * clears the fields once. After that, the disposed flag makes every setter do nothing.
 */
using System;
using System.Collections.Generic;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridColumnContentCell : BaseGridItem
    {
        /// <summary>
        /// Set at the end of dispose. Once it is true, setValue, Item and ListItem ignore their
        /// input, and a second dispose skips the cleanup.
        /// </summary>
        private bool disposed;
        public string DataField;
        public string Column;
        public bool FreeCell;
        public List<GridBorderStyle> BorderStyles;
        public List<BaseGridControlItem> ControlList;

        public GridColumnContentCell()
        {
            this.DataField = "";
            this.disposed = false;
            this.Type = GridItemType.ColumnContentCell;
            this.ControlList = new List<BaseGridControlItem>();
        }

        /// <summary>
        /// base.dispose runs on every call, even after disposal; only the cleanup below is guarded
        /// by the flag. Each collected control is disposed before the list is cleared and dropped,
        /// so the cell owns the controls it gathered.
        /// </summary>
        public override void dispose()
        {
            base.dispose();
            if (this.disposed)
            {
                return;
            }
            if (this.BorderStyles != null)
            {
                this.BorderStyles.Clear();
            }
            this.DataField = null;
            this.BorderStyles = null;
            this.Column = null;
            if (!CList.isNullOrEmptyControlItems(this.ControlList))
            {
                foreach (var control in this.ControlList)
                {
                    control.dispose();
                }
                this.ControlList.Clear();
            }
            this.ControlList = null;
            this.disposed = true;
        }

        public override BaseGridItem Item
        {
            set
            {
                // Only values whose Type is Items are accepted; any other kind of child item is
                // silently ignored.
                if (!this.disposed && (value != null) && value.Type == GridItemType.Items)
                {
                    this.ListItem = (GridItemList) value;
                }
            }
        }

        public override GridItemList ListItem
        {
            set
            {
                // The base setter sees every list, whatever it holds; only lists tagged Control
                // with at least one entry are copied here.
                base.ListItem = value;
                if (!this.disposed && (value != null) && !CList.isNullOrEmptyItems(value.ItemList) &&
                    (value.ListType == GridItemType.Control) && (this.ControlList != null))
                {
                    foreach (var item in value.ItemList)
                    {
                        // Entries are appended, so two control lists assigned in turn are both
                        // kept, in arrival order. An entry that is not a BaseGridControlItem makes
                        // the cast throw InvalidCastException.
                        this.ControlList.Add((BaseGridControlItem) item);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the key s with strings from the swSa8eg5Gr lookup and stores the converted s2
        /// in the matching field. A null or empty key, an unknown key, or a disposed cell leaves
        /// everything unchanged.
        /// </summary>
        public override void setValue(string s, string s2)
        {
            if (!this.disposed && !CString.isNullOrEmpty(s))
            {
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1092)))
                {
                    this.DataField = GridValueUtil.getString(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(850)))
                {
                    // The same key sets BorderStyles in GridDetailGrid; the parsed list replaces
                    // any earlier one.
                    this.BorderStyles = GridBorderStyle.valueOfString(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(634)))
                {
                    this.Column = GridValueUtil.getString(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1114)))
                {
                    this.FreeCell = GridValueUtil.getBoolean(s2);
                }
            }
        }
    }
}
