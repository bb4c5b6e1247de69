/*
 * Represents one grid column read from a layout file. GridParser creates it for an Item in a
 * Column list and passes each key=value property to setValue, which keeps only the column name and
 * width; child items are ignored.
 */
using System;

using Android.Graphics;
using Android.Content.Res;
using Android.Database;

using lanvalia.dorvirio.define;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridColumn : BaseGridItem
    {
        private bool mDisposed = false;
        public float Width;
        public Paint.Align ColumnAlign;

        public GridColumn() : base()
        {
            this.mDisposed = false;
            Type = GridItemType.Column;
        }

        /// <summary>
        /// The base dispose runs on every call, before the guard. Once the flag is set, setValue
        /// does nothing.
        /// </summary>
        public override void  dispose()
        {
            base.dispose();
		
            if (mDisposed)
                return;

            mDisposed = true;
        }

        public override BaseGridItem Item
        {
            // Assigning a child item has no effect, so tokens nested under a column are dropped.
            set
            {
                
            }
        }

        /// <summary>
        /// Keys match exactly and case-sensitively, and an empty or unknown key is ignored. The
        /// "Name" value has its surrounding quotes removed by getString.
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
                    if (s.Equals("Name"))
                    {
                        Name = GridValueUtil.getString(s2);
                    }
                    else if (s.Equals("Width"))
                    {
                        Width = CFloat.valueOf(s2, 5);
                    }
                }
            }
        }
    }
}
