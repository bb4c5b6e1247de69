/*
 * Null-or-empty checks for lists. Each method returns true when its argument is null or has a
 * Count of zero, and false otherwise, so callers can test a list before reading it without writing
 * a separate null check. The public method takes any non-generic IList. The internal methods
 * repeat the same two-part test for typed List or IList arguments of the grid types, so a typed
 * list needs no cast. The methods share no state and can be called in any order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using lanvalia.dorvirio.control;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.@base
{
	public class CList
	{
		/// <summary>
		/// Takes the non-generic IList, so an array or any List&lt;T&gt; can be passed. The null
		/// test comes first, so Count is never read on a null reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool isNullOrEmpty(IList list)
		{
			if (list == null || list.Count == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same test as isNullOrEmpty, typed to a List of GridColumn. A list holding only null
		/// entries still counts as non-empty, because only Count is checked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyColumns(List<GridColumn> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyHeaders(List<GridReportHeader> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyContentCells(List<GridColumnContentCell> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyBorderStyles(List<GridBorderStyle> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyFooters(List<GridReportFooter> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyFields(List<GridField> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyParameters(List<GridParameter> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyControlItems(List<BaseGridControlItem> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyItems(List<BaseGridItem> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptySections(List<GridSection> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyTitleCells(List<GridColumnTitleCell> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes the IList&lt;ContentValues&gt; interface, while isNullOrEmptyValueList below takes
		/// a concrete List of the same element type. Both give the same answer for the same list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyValues(IList<ContentValues> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyValueList(List<ContentValues> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyBitmapList(List<GridBitmapInfo> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// IList counterpart of isNullOrEmptyBitmapList, so an array of GridBitmapInfo can be
		/// passed here without conversion.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool isNullOrEmptyBitmaps(IList<GridBitmapInfo> b)
		{
			if (b == null || b.Count == 0)
			{
				return true;
			}
			return false;
		}
	}
}
