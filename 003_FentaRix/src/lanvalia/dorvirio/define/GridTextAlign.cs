/*
 * Models the nine text placements as a fixed set of shared instances, each with a name, an ordinal
 * and an InnerEnum value. calculate turns a placement into the top-left point of a content box
 * inside a container box. valueForBarcodeCaption and valueOfString map configuration strings to
 * instances and fall back to a default when nothing matches. valueOf looks up an instance by exact
 * name and throws when none matches. The static constructor fills the list returned by values once
 * every instance field is set.
 */
using Android.Graphics;
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.define
{
    public sealed class GridTextAlign
    {
        /// <summary>
        /// Ordinals follow this declaration order, from 0 for BottomCenter to 8 for TopRight, and
        /// match the InnerEnum numbers; reordering these lines changes ordinal().
        /// </summary>
        public static readonly GridTextAlign BottomCenter = new GridTextAlign("BottomCenter", InnerEnum.BottomCenter);
        public static readonly GridTextAlign BottomLeft = new GridTextAlign("BottomLeft", InnerEnum.BottomLeft);
        public static readonly GridTextAlign BottomRight = new GridTextAlign("BottomRight", InnerEnum.BottomRight);
        public static readonly GridTextAlign MiddleCenter = new GridTextAlign("MiddleCenter", InnerEnum.MiddleCenter);
        public static readonly GridTextAlign MiddleLeft = new GridTextAlign("MiddleLeft", InnerEnum.MiddleLeft);
        public static readonly GridTextAlign MiddleRight = new GridTextAlign("MiddleRight", InnerEnum.MiddleRight);
        public static readonly GridTextAlign TopCenter = new GridTextAlign("TopCenter", InnerEnum.TopCenter);
        public static readonly GridTextAlign TopLeft = new GridTextAlign("TopLeft", InnerEnum.TopLeft);
        public static readonly GridTextAlign TopRight = new GridTextAlign("TopRight", InnerEnum.TopRight);

        private static readonly System.Collections.Generic.List<GridTextAlign> nestedInstances = new System.Collections.Generic.List<GridTextAlign>();
        private readonly string mName;
        private readonly int mOrdinal;
        private readonly InnerEnum mInnerEnumValue;
        /// <summary>
        /// C# runs static initializers in textual order, so the instances above are built while
        /// this field still holds its default 0. This initializer then sets it back to 0 after all
        /// nine instances have taken their ordinals.
        /// </summary>
        private static int nextOrdinal = 0;

        /// <summary>
        /// Runs after all static field initializers, so the list and the nine instances already
        /// exist, and the list keeps the declaration order.
        /// </summary>
        static GridTextAlign()
        {
            nestedInstances.Add(BottomCenter);
            nestedInstances.Add(BottomLeft);
            nestedInstances.Add(BottomRight);
            nestedInstances.Add(MiddleCenter);
            nestedInstances.Add(MiddleLeft);
            nestedInstances.Add(MiddleRight);
            nestedInstances.Add(TopCenter);
            nestedInstances.Add(TopLeft);
            nestedInstances.Add(TopRight);
        }

        private GridTextAlign(string name, InnerEnum innerEnum)
        {
            mName = name;
            mOrdinal = nextOrdinal++;
            mInnerEnumValue = innerEnum;
        }

        /// <summary>
        /// Returns the top-left point at which a box the size of rectF2 sits inside rectF for the
        /// given placement; only the width and height of rectF2 are used. Example: rectF from (0,0)
        /// to (100,50), a 40 by 10 box and BottomCenter give X = 50 - 20 = 30 and Y = 50 - 10 = 40.
        /// </summary>
        public static PointF calculate(RectF rectF, RectF rectF2, GridTextAlign gridTextAlign)
        {
            PointF point = new PointF(0f, 0f);
            // A null gridTextAlign throws NullReferenceException here. All nine InnerEnum values
            // have a case, so the default (0,0) is reached only by a value outside them.
            switch (gridTextAlign.InnerEnumValue())
            {
                default:
                    return point;

                case InnerEnum.TopLeft:
                    point.X = rectF.Left;
                    point.Y = rectF.Top;
                    return point;

                case InnerEnum.TopCenter:
                    point.X = rectF.CenterX() - rectF2.Width() / 2f;
                    point.Y = rectF.Top;
                    return point;

                case InnerEnum.TopRight:
                    point.X = rectF.Right - rectF2.Width();
                    point.Y = rectF.Top;
                    return point;

                case InnerEnum.MiddleLeft:
                    point.X = rectF.Left;
                    point.Y = rectF.CenterY() - rectF2.Height() / 2f;
                    return point;

                case InnerEnum.MiddleCenter:
                    point.X = rectF.CenterX() - rectF2.Width() / 2f;
                    point.Y = rectF.CenterY() - rectF2.Height() / 2f;
                    return point;

                case InnerEnum.MiddleRight:
                    point.X = rectF.Right - rectF2.Width();
                    point.Y = rectF.CenterY() - rectF2.Height() / 2f;
                    return point;

                case InnerEnum.BottomLeft:
                    point.X = rectF.Left;
                    point.Y = rectF.Bottom - rectF2.Height();
                    return point;

                case InnerEnum.BottomCenter:
                    point.X = rectF.CenterX() - rectF2.Width() / 2f;
                    point.Y = rectF.Bottom - rectF2.Height();
                    return point;

                case InnerEnum.BottomRight:
                    point.X = rectF.Right - rectF2.Width();
                    point.Y = rectF.Bottom - rectF2.Height();
                    return point;
            }
        }

        /// <summary>
        /// s is the horizontal setting (Left, Center, Right) and s2 the vertical one (Top, Bottom,
        /// Hide), matched exactly and case-sensitively. Empty inputs default to Center and Bottom,
        /// and Hide returns null whatever s is. Any other combination falls back to BottomCenter,
        /// so no Middle placement is ever returned. Example: (Right, null) gives BottomRight.
        /// </summary>
        public static GridTextAlign valueForBarcodeCaption(string s, string s2)
        {
            string a = s;
            string b = s2;
            if (CString.isNullOrEmpty(s))
            {
                a = "Center";
            }
            if (CString.isNullOrEmpty(s2))
            {
                b = "Bottom";
            }
            if (b.Equals("Hide"))
            {
                return null;
            }
            if (a.Equals("Left") && b.Equals("Top"))
            {
                return TopLeft;
            }
            if (a.Equals("Center") && b.Equals("Top"))
            {
                return TopCenter;
            }
            if (a.Equals("Right") && b.Equals("Top"))
            {
                return TopRight;
            }
            if (a.Equals("Left") && b.Equals("Bottom"))
            {
                return BottomLeft;
            }
            if (a.Equals("Center") && b.Equals("Bottom"))
            {
                return BottomCenter;
            }
            if (a.Equals("Right") && b.Equals("Bottom"))
            {
                return BottomRight;
            }
            return BottomCenter;
        }

        /// <summary>
        /// Null, empty or unrecognised strings give MiddleLeft instead of throwing, unlike valueOf,
        /// and names must match exactly.
        /// </summary>
        public static GridTextAlign valueOfString(string s)
        {
            if (CString.isNullOrEmpty(s))
            {
                return MiddleLeft;
            }
            if (s.Equals("TopLeft"))
            {
                return TopLeft;
            }
            if (s.Equals("TopCenter"))
            {
                return TopCenter;
            }
            if (s.Equals("TopRight"))
            {
                return TopRight;
            }
            if (s.Equals("MiddleLeft"))
            {
                return MiddleLeft;
            }
            if (s.Equals("MiddleCenter"))
            {
                return MiddleCenter;
            }
            if (s.Equals("MiddleRight"))
            {
                return MiddleRight;
            }
            if (s.Equals("BottomLeft"))
            {
                return BottomLeft;
            }
            if (s.Equals("BottomCenter"))
            {
                return BottomCenter;
            }
            if (s.Equals("BottomRight"))
            {
                return BottomRight;
            }
            return MiddleLeft;
        }

        /// <summary>
        /// Returns the shared list itself, so a caller that changes it also changes what later
        /// calls and valueOf see.
        /// </summary>
        public static System.Collections.Generic.List<GridTextAlign> values()
        {
            return nestedInstances;
        }

        public enum InnerEnum
        {
            BottomCenter = 0,
            BottomLeft = 1,
            BottomRight = 2,
            MiddleCenter = 3,
            MiddleLeft = 4,
            MiddleRight = 5,
            TopCenter = 6,
            TopLeft = 7,
            TopRight = 8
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
        /// Searches in declaration order by exact name. When nothing matches, including when name
        /// is null, it throws ArgumentException carrying the name.
        /// </summary>
        public static GridTextAlign valueOf(string name)
        {
            foreach (GridTextAlign enumInstance in GridTextAlign.nestedInstances)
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
