/*
 * Describes a column group of a grid: its height, its font, and lists of group headers and
 * footers. Child items come in through Item. Item keeps a font directly and hands item lists to
 * ListItem, where lists of group footers are appended to GroupFooterList. findCellByName then
 * searches the controls of those footers by name. dispose releases the font, every header and
 * every footer once, and the disposed flag then makes the setters and the search do nothing.
 */
using System;
using System.Collections.Generic;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridColumnGroup : BaseGridItem
    {
        /// <summary>
        /// Becomes true at the end of dispose. After that, findCellByName returns null and
        /// setValue, Item and ListItem ignore their input.
        /// </summary>
        private bool disposed;
        public List<GridGroupHeader> GroupHeaderList;
        public List<GridGroupFooter> GroupFooterList;
        public GridFont Font;
        public float Height;

        public GridColumnGroup()
        {
            this.disposed = false;
            this.Type = GridItemType.Group;
            this.GroupHeaderList = new List<GridGroupHeader>();
            this.GroupFooterList = new List<GridGroupFooter>();
        }

        /// <summary>
        /// base.dispose runs on every call; the rest runs only the first time. The font is disposed
        /// first, then each header and each footer. Both lists are cleared and set to null, so the
        /// group owns everything it collected.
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
            if (!CList.isNullOrEmpty(this.GroupHeaderList))
            {
                foreach (var header in this.GroupHeaderList)
                {
                    header.dispose();
                }
                this.GroupHeaderList.Clear();
            }
            this.GroupHeaderList = null;
            if (!CList.isNullOrEmpty(this.GroupFooterList))
            {
                foreach (var footer in this.GroupFooterList)
                {
                    footer.dispose();
                }
                this.GroupFooterList.Clear();
            }
            this.GroupFooterList = null;
            this.disposed = true;
        }

        /// <summary>
        /// Walks the footers in list order and, within each, its ControlList in order, returning
        /// the first control whose Name equals s exactly. For example, if two footers each hold a
        /// control named "Total", the one in the first footer is returned. Returns null when
        /// disposed, when there are no footers, when s is null or empty, or when nothing matches.
        /// </summary>
        public virtual BaseGridControlItem findCellByName(string s)
        {
            if (this.disposed || CList.isNullOrEmpty(this.GroupFooterList) || CString.isNullOrEmpty(s))
            {
                return null;
            }
            foreach (GridGroupFooter footer in this.GroupFooterList)
            {
                foreach (var control in footer.ControlList)
                {
                    if (s.Equals(control.Name))
                    {
                        return control;
                    }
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
                // Only non-empty lists tagged GroupFooter are copied; other lists reach only the
                // base setter. Entries are appended, so footers from several lists accumulate.
                if (!this.disposed && (value != null) && !CList.isNullOrEmptyItems(value.ItemList) &&
                    (value.ListType == GridItemType.GroupFooter) && (this.GroupFooterList != null))
                {
                    foreach (var item in value.ItemList)
                    {
                        this.GroupFooterList.Add((GridGroupFooter) item);
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the key from swSa8eg5Gr(1076), converting s2 with CFloat.valueOf and 5 as its
        /// second argument. GridColumnTitle and GridGroupFooter set their Height from the same key.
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
