/*
 * Describes a font used by grid items: a name, a point size and a bold flag parsed from key/value
 * text. getTypeface applies the bold flag to a typeface supplied by the caller. The font takes no
 * child items, and dispose only sets the disposed flag, which stops setValue.
 */
using System;
using Android.Graphics;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridFont : BaseGridItem
    {
        private bool disposed;
        public bool Bold;
        public float Size;

        public GridFont()
        {
            this.disposed = false;
            this.Type = define.GridItemType.Font;
            this.Size = 9f;
        }

        public override void dispose()
        {
            base.dispose();
            if (this.disposed)
            {
                return;
            }
            this.disposed = true;
        }

        /// <summary>
        /// Returns the given typeface unchanged when Bold is false. Otherwise Typeface.Create
        /// builds a bold variant of it.
        /// </summary>
        public virtual Typeface getTypeface(Typeface typeface)
        {
            if (!this.Bold)
            {
                return typeface;
            }
            return Typeface.Create(typeface, TypefaceStyle.Bold);
        }

        public override BaseGridItem Item
        {
            set
            {
            }
        }

        /// <summary>
        /// Unlike GridField, the name is stored as given, without passing through
        /// GridValueUtil.getString.
        /// </summary>
        public override void setValue(string s, string name)
        {
            if (!this.disposed && !CString.isNullOrEmpty(s))
            {
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1050)))
                {
                    this.Name = name;
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1442)))
                {
                    // Only the text before the first comma is read, and the number is divided by
                    // 10000. For example, "120000,0" gives 12. The second argument, 90000, divides
                    // to 9, the constructor's default size.
                    this.Size = CFloat.valueOf(name.Split(new char[] {','})[0], 90000f) / 10000f;
                    return;
                }
                if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1454)))
                {
                    this.Bold = GridValueUtil.getBoolean(name);
                }
            }
        }
    }
}
