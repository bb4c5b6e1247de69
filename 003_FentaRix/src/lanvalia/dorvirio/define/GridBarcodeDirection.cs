/*
 * Defines four fixed direction values as a class-based enumeration. Each instance holds a name
 * string fetched from le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7 by key, an ordinal taken from a shared
 * counter, and a matching InnerEnum member for use in switch statements. The static list is filled
 * in the static constructor and backs values and valueOf, while valueOfString maps a name back to
 * an instance and falls back to LeftToRight.
 */
using System;
using System.Collections.Generic;
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.define
{
    public sealed class GridBarcodeDirection
    {
        /// <summary>
        /// Ordinals follow declaration order, so BottomToTop is 0, LeftToRight 1, RightToLeft 2 and
        /// TopToBottom 3, because each of these initializers takes the next counter value.
        /// </summary>
        public static readonly GridBarcodeDirection BottomToTop = new GridBarcodeDirection(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1654), InnerEnum.BottomToTop);
        public static readonly GridBarcodeDirection LeftToRight = new GridBarcodeDirection(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1680), InnerEnum.LeftToRight);
        public static readonly GridBarcodeDirection RightToLeft = new GridBarcodeDirection(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1706), InnerEnum.RightToLeft);
        public static readonly GridBarcodeDirection TopToBottom = new GridBarcodeDirection(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1732), InnerEnum.TopToBottom);

        private static readonly List<GridBarcodeDirection> valueList = new List<GridBarcodeDirection>();

        static GridBarcodeDirection()
        {
            valueList.Add(BottomToTop);
            valueList.Add(LeftToRight);
            valueList.Add(RightToLeft);
            valueList.Add(TopToBottom);
        }

        public enum InnerEnum
        {
            BottomToTop,
            LeftToRight,
            RightToLeft,
            TopToBottom
        }

        private readonly string nameValue;
        private readonly int ordinalValue;
        private readonly InnerEnum innerEnumValue;

        /// <summary>
        /// Static initializers run in textual order, so this assignment runs after the four
        /// instances above have already advanced the counter from its default of zero to 4; it
        /// resets the counter but does not renumber them.
        /// </summary>
        private static int nextOrdinal = 0;

        private GridBarcodeDirection(string name, InnerEnum innerEnum)
        {
            nameValue = name;
            ordinalValue = nextOrdinal++;
            innerEnumValue = innerEnum;
        }

        /// <summary>
        /// Compares s with the same keys the constructors use, using case-sensitive ordinal
        /// equality. Null, empty and unmatched strings all give LeftToRight, and the LeftToRight
        /// name itself is never tested because it reaches the same fallback.
        /// </summary>
        public GridBarcodeDirection valueOfString(string s)
        {
            if (CString.isNullOrEmpty(s))
            {
                return LeftToRight;
            }

            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1706)))
            {
                return RightToLeft;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1732)))
            {
                return TopToBottom;
            }
            if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1654)))
            {
                return BottomToTop;
            }
            return LeftToRight;
        }

        /// <summary>
        /// Returns the shared list itself rather than a copy, in declaration order.
        /// </summary>
        public static List<GridBarcodeDirection> values()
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
        /// Searches linearly for an exact name; unlike valueOfString it throws ArgumentException
        /// carrying the name instead of falling back.
        /// </summary>
        public static GridBarcodeDirection valueOf(string name)
        {
            foreach (GridBarcodeDirection enumInstance in GridBarcodeDirection.values())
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
