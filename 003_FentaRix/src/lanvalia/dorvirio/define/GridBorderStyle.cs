/*
 * Defines the four border sides as a class-based enumeration and uses them in two ways.
 * valueOfString parses a wrapped, '|'-separated string into a list of sides.
 * calculateBoundWithBorder then uses such a list to move the matching edges of a RectF inward by a
 * border width. Names, ordinals, the shared value list and valueOf follow the same pattern as the
 * other define types.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.define
{
    public sealed class GridBorderStyle
    {
        /// <summary>
        /// Ordinals follow this order: DrawBottom 0, DrawLeft 1, DrawRight 2, DrawTop 3.
        /// </summary>
        public static readonly GridBorderStyle DrawBottom = new GridBorderStyle(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2400), InnerEnum.DrawBottom);
        public static readonly GridBorderStyle DrawLeft = new GridBorderStyle(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2424), InnerEnum.DrawLeft);
        public static readonly GridBorderStyle DrawRight = new GridBorderStyle(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2444), InnerEnum.DrawRight);
        public static readonly GridBorderStyle DrawTop = new GridBorderStyle(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2466), InnerEnum.DrawTop);

        private static readonly List<GridBorderStyle> valueList = new List<GridBorderStyle>();

        static GridBorderStyle()
        {
            valueList.Add(DrawBottom);
            valueList.Add(DrawLeft);
            valueList.Add(DrawRight);
            valueList.Add(DrawTop);
        }

        public enum InnerEnum
        {
            DrawBottom,
            DrawLeft,
            DrawRight,
            DrawTop
        }

        private readonly string nameValue;
        private readonly int ordinalValue;
        private readonly InnerEnum innerEnumValue;

        private static int nextOrdinal = 0;

        private GridBorderStyle(string name, InnerEnum innerEnum)
        {
            nameValue = name;
            ordinalValue = nextOrdinal++;
            innerEnumValue = innerEnum;
        }

        /// <summary>
        /// Changes the passed RectF in place and returns the same object. Each side present in the
        /// list moves that edge inward by n, and because Contains is used, a side listed twice
        /// still moves only once. For example, a rectangle of (0,0,100,50) with DrawLeft and
        /// DrawBottom and n = 2 becomes (2,0,100,48). A negative n moves edges outward instead.
        /// </summary>
        public static RectF calculateBoundWithBorder(RectF rectF, List<GridBorderStyle> list, float n)
        {
            // A null rectangle, a null or empty list, or a zero width skips every change, and the
            // input comes back as it was.
            if (rectF != null && !CList.isNullOrEmpty(list) && n != 0f)
            {
                if (list.Contains(DrawLeft))
                {
                    rectF.Left += n;
                }
                if (list.Contains(DrawTop))
                {
                    rectF.Top += n;
                }
                if (list.Contains(DrawRight))
                {
                    rectF.Right -= n;
                }
                if (list.Contains(DrawBottom))
                {
                    rectF.Bottom -= n;
                }
            }
            return rectF;
        }

        /// <summary>
        /// Always returns a new list and never null. The list is empty when s is null, empty, or
        /// not wrapped by the two marker strings.
        /// </summary>
        public static List<GridBorderStyle> valueOfString(string s)
        {
            List<GridBorderStyle> arrayList = new List<GridBorderStyle>();

            if (!CString.isNullOrEmpty(s) && s.StartsWith(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(146), StringComparison.Ordinal) && s.EndsWith(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(152), StringComparison.Ordinal))
            {
                // Removes exactly one character from each end before splitting on '|'. Each piece
                // is then matched against the side names.
                string[] split = s.Substring(1, s.Length - 1 - 1).Split('|');
                int i = split.Length;
                for (int i2 = 0; i2 < i; i2++)
                {
                    string gridBarcodeStyle = split[i2];

                    // Pieces that match no name are skipped silently. Repeated names are added
                    // again, so the list can hold duplicates in input order.
                    if (gridBarcodeStyle.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2424)))
                    {
                        arrayList.Add(DrawLeft);
                    }
                    else if (gridBarcodeStyle.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2466)))
                    {
                        arrayList.Add(DrawTop);
                    }
                    else if (gridBarcodeStyle.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2444)))
                    {
                        arrayList.Add(DrawRight);
                    }
                    else if (gridBarcodeStyle.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(2400)))
                    {
                        arrayList.Add(DrawBottom);
                    }
                }
            }
            return arrayList;
        }

        public static List<GridBorderStyle> values()
        {
            return valueList;
        }

        public InnerEnum InnerEnumValue()
        {
            return innerEnumValue;
        }

        public int ordinal()
        {
            return ordinalValue;
        }

        public override string ToString()
        {
            return nameValue;
        }

        /// <summary>
        /// Throws ArgumentException carrying the name when no side's name matches exactly.
        /// </summary>
        public static GridBorderStyle valueOf(string name)
        {
            foreach (GridBorderStyle enumInstance in GridBorderStyle.values())
            {
                if (enumInstance.nameValue == name)
                {
                    return enumInstance;
                }
            }
            throw new System.ArgumentException(name);
        }
    }
}
