/*
 * Describes a group footer of a grid: its name, its height and the controls placed in it. Item
 * hands item lists to ListItem, which appends control entries to ControlList.
 * GridColumnGroup.findCellByName later searches these controls by name. dispose releases each
 * control once, and the disposed flag then makes setValue and both setters do nothing.
 */
using System;
using System.Collections.Generic;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridGroupFooter : BaseGridItem
    {
        private bool disposed;
        public List<BaseGridControlItem> ControlList;
        public float Height;

        public GridGroupFooter()
        {
            this.disposed = false;
            this.Type = GridItemType.ReportFooter;
            this.ControlList = new List<BaseGridControlItem>();
        }

        /// <summary>
        /// base.dispose runs on every call. On the first call only, each control is disposed, then
        /// the list is cleared and set to null.
        /// </summary>
        public override void dispose()
        {
            base.dispose();
            if (this.disposed)
            {
                return;
            }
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
                // Only values whose Type is Items are forwarded; all other child items are
                // ignored.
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
                base.ListItem = value;
                // Unlike the other list setters, this one has no empty-list check, so an empty
                // control list simply adds nothing. Entries are cast to BaseGridControlItem and
                // appended.
                if (!this.disposed && (value != null) && (value.ListType == GridItemType.Control) &&
                    (this.ControlList != null))
                {
                    foreach (var item in value.ItemList)
                    {
                        this.ControlList.Add((BaseGridControlItem) item);
                    }
                }
            }
        }

        /// <summary>
        /// The key from swSa8eg5Gr(1050) sets Name, which GridField and GridFont read from the same
        /// key. The key from swSa8eg5Gr(1076) sets Height, as in GridColumnGroup.
        /// </summary>
        public override void setValue(string s, string s2)
        {
            if (!this.disposed && !CString.isNullOrEmpty(s))
            {
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1050)))
                {
                    this.Name = GridValueUtil.getString(s2);
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1076)))
                {
                    this.Height = CFloat.valueOf(s2, 5f);
                }
            }
        }
    }
}
