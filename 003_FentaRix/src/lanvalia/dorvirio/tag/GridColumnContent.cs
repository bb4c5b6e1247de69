/*
 * Holds the content row under a grid's columns: a row height, an optional font and a list of
 * cells, each naming the column it belongs to. The parser attaches a font through the Item setter
 * and hands over lists of cells, whose entries are copied into CellList. findCellByName then looks
 * up the cell for a column. After dispose releases the font and every cell, lookups return null
 * and the setters do nothing.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.control;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Java.Util;

namespace lanvalia.dorvirio.tag
{
    public class GridColumnContent : BaseGridItem
    {
        public List<GridColumnContentCell> CellList;
        public GridFont Font;
        public float Height;

        private bool mDisposed = false;

        public GridColumnContent() : base()
        {
            mDisposed = false;
            Type = GridItemType.ColumnContent;
            CellList = new List<GridColumnContentCell>();
        }

        /// <summary>
        /// base.dispose runs on each call, ahead of the guard. The font and cells are disposed only
        /// the first time, and both fields are left null.
        /// </summary>
        public override void  dispose()
        {
            base.dispose();
		
            if (mDisposed)
                return;
			
            if (Font != null)
            {
                Font.dispose();
            }
			
            Font = null;
			
            if (!CList.isNullOrEmptyContentCells(CellList))
            {
                foreach (GridColumnContentCell i in CellList)
                {
                    i.dispose();
                }
				
                CellList.Clear();
            }
			
            CellList = null;
			
            mDisposed = true;
        }

        /// <summary>
        /// Returns the first cell whose Column equals s exactly (ordinal, case-sensitive). It
        /// returns null when disposed, when there are no cells, when s is empty or when nothing
        /// matches.
        /// </summary>
        public virtual GridColumnContentCell findCellByName(String s)
        {
            if (mDisposed || CList.isNullOrEmptyContentCells(CellList) || CString.isNullOrEmpty(s))
            {
                return null;
            }
			
            foreach (GridColumnContentCell c in CellList)
            {
                if (s.Equals(c.Column))
                {
                    return c;
                }
            }
			
            return null;
        }
		
        /// <summary>
        /// Only a font or an item list is taken, and other item types and null are ignored. A
        /// second font replaces the first without disposing it.
        /// </summary>
        public override BaseGridItem Item
        {
            set
            {
                if (!mDisposed && value != null)
                {
                    if (value.Type == GridItemType.Font)
                    {
                        Font = (GridFont)value;
                    }
                    else if (value.Type == GridItemType.Items)
                    {
                        ListItem = (GridItemList)value;
                    }
                }
            }
        }

        /// <summary>
        /// The base setter always runs, even after dispose. The cells are copied out at once
        /// because GridParser disposes a finished list right after handing it over.
        /// </summary>
        public override GridItemList ListItem
        {
            set
            {
                base.ListItem = value;
			
                if (!mDisposed && value != null && !CList.isNullOrEmptyItems(value.ItemList))
                {
                    if (value.ListType == GridItemType.ColumnContentCell)
                    {
                        if (CellList != null)
                        {
                            foreach (BaseGridItem i in value.ItemList)
                            {
							
                                // Cells are appended, so several cell lists accumulate in order.
                                // Each entry is cast, so a list typed ColumnContentCell must hold
                                // only GridColumnContentCell objects or the cast throws.
                                CellList.Add((GridColumnContentCell)i);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only the case-sensitive key "Height" is stored, and other keys are ignored.
        /// </summary>
        public override void setValue(String s, String s2)
        {
            if (!mDisposed)
            {
                if (CString.isNullOrEmpty(s))
                {
					
                }
                else
                {
                    if (s.Equals("Height"))
                    {
                        Height = CFloat.valueOf(s2, 5);
                    }
                }
            }
        }
    }
}
