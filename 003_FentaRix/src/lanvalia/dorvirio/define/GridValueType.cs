/*
 * Models the four value kinds (date-time, float, integer and string) as shared instances with a
 * name, an ordinal and an InnerEnum value. valueOfString maps configuration words to a kind,
 * values exposes the shared list, and valueOf finds an instance by its exact name.
 */
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.define
{
    public sealed class GridValueType
    {
        private static readonly System.Collections.Generic.List<GridValueType> nestedInstances = new System.Collections.Generic.List<GridValueType>();
        /// <summary>
        /// Ordinals follow declaration order (GridDateTime 0, GridFloat 1, GridInteger 2,
        /// GridString 3) and match InnerEnum.
        /// </summary>
        public static readonly GridValueType GridDateTime = new GridValueType("GridDateTime", InnerEnum.GridDateTime);
        public static readonly GridValueType GridFloat = new GridValueType("GridFloat", InnerEnum.GridFloat);
        public static readonly GridValueType GridInteger = new GridValueType("GridInteger", InnerEnum.GridInteger);
        public static readonly GridValueType GridString = new GridValueType("GridString", InnerEnum.GridString);
        private readonly string mName;

        private readonly int mOrdinal;
        private readonly InnerEnum mInnerEnumValue;
        /// <summary>
        /// The instances count up from the default 0 before this initializer runs, because static
        /// initializers run in textual order; it then sets the field to 0 again.
        /// </summary>
        private static int nextOrdinal = 0;

        static GridValueType()
        {
            nestedInstances.Add(GridDateTime);
            nestedInstances.Add(GridFloat);
            nestedInstances.Add(GridInteger);
            nestedInstances.Add(GridString);
        }

        private GridValueType(string name, InnerEnum innerEnum)
        {
            mName = name;
            mOrdinal = nextOrdinal++;
            mInnerEnumValue = innerEnum;
        }

        /// <summary>
        /// Only the exact words Int, Float and DateTime select a numeric or date kind. Null, empty
        /// and any other text, including other casing such as "int", give GridString.
        /// </summary>
        public static GridValueType valueOfString(string s)
        {
            if (CString.isNullOrEmpty(s))
            {
                return GridString;
            }
            if (s.Equals("Int"))
            {
                return GridInteger;
            }
            if (s.Equals("Float"))
            {
                return GridFloat;
            }
            if (s.Equals("DateTime"))
            {
                return GridDateTime;
            }
            return GridString;
        }

        /// <summary>
        /// Returns the shared list itself, not a copy.
        /// </summary>
        public static System.Collections.Generic.List<GridValueType> values()
        {
            return nestedInstances;
        }

        public enum InnerEnum
        {
            GridDateTime = 0,
            GridFloat = 1,
            GridInteger = 2,
            GridString = 3
        }

        public InnerEnum InnerEnumValue()
        {
            return mInnerEnumValue;
        }

        public int ordinal()
        {
            return mOrdinal;
        }

        public override string ToString()
        {
            return mName;
        }

        /// <summary>
        /// Throws ArgumentException carrying the name when no instance's name matches exactly.
        /// </summary>
        public static GridValueType valueOf(string name)
        {
            foreach (GridValueType enumInstance in GridValueType.nestedInstances)
            {
                if (enumInstance.mName == name)
                {
                    return enumInstance;
                }
            }
            throw new System.ArgumentException(name);
        }
    }
}
