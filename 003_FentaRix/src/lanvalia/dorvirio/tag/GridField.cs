/*
 * Describes one field of a grid record: its name, value type, display format and database column
 * name, all set from key/value text by setValue. A field takes no child items, so its Item setter
 * discards whatever is assigned. dispose clears the fields once and sets the disposed flag, after
 * which setValue does nothing.
 */
using System;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
    public class GridField : BaseGridItem
    {
        private bool disposed;
        public string DBFieldName;
        public string Format;
        public GridValueType ValueType;

        public GridField()
        {
            this.disposed = false;
            this.Type = GridItemType.Field;
            this.ValueType = GridValueType.GridString;
        }

        /// <summary>
        /// base.dispose runs on every call; the fields are cleared only the first time. ValueType
        /// is also set to null, replacing the GridString default.
        /// </summary>
        public override void dispose()
        {
            base.dispose();
            if (this.disposed)
            {
                return;
            }
            this.ValueType = null;
            this.Format = null;
            this.DBFieldName = null;
            this.disposed = true;
        }

        /// <summary>
        /// A field has no children, so any assigned item is dropped.
        /// </summary>
        public override BaseGridItem Item
        {
            set
            {
            }
        }

        /// <summary>
        /// Each key is compared as the lookup string's Equals(s), and the first match sets its
        /// field and returns. Unknown, null or empty keys, or a disposed field, leave everything
        /// unchanged.
        /// </summary>
        public override void setValue(string s, string s2)
        {
            if (!this.disposed && !CString.isNullOrEmpty(s))
            {
                if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1050).Equals(s))
                {
                    this.Name = GridValueUtil.getString(s2);
                    return;
                }
                if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(838).Equals(s))
                {
                    // GridValueType.valueOfString parses the text into the value type that
                    // replaces the GridString default.
                    this.ValueType = GridValueType.valueOfString(s2);
                    return;
                }
                if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1400).Equals(s))
                {
                    this.Format = GridValueUtil.getString(s2);
                    return;
                }
                if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1416).Equals(s))
                {
                    this.DBFieldName = GridValueUtil.getString(s2);
                }
            }
        }
    }
}
