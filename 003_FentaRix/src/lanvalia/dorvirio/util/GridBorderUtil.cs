using System;
using System.Collections.Generic;


namespace lanvalia.dorvirio.util
{
	using lanvalia.dorvirio.@base;
	using lanvalia.dorvirio.define;

	public class GridBorderUtil
	{
		/// <summary>
		/// Draws only the sides listed; nothing is drawn for a null canvas or rect, an empty list,
		/// or n of 0.
		/// </summary>
		public static void draw(Android.Graphics.Canvas canvas, Android.Graphics.RectF rectF, List<GridBorderStyle> list, float n)
		{
			if (canvas != null && rectF != null && !CList.isNullOrEmptyBorderStyles(list) && n != 0f)
			{
				Android.Graphics.Paint defaultPaint = GridDrawUtil.getDefaultPaint(null);
				if (list.Contains(GridBorderStyle.DrawLeft))
				{
					// Each side is drawn as a band along its edge, n wide, so n sets how
					// far the stroke reaches into the cell.
					canvas.DrawRect(rectF.Left, rectF.Top, rectF.Left + n, rectF.Bottom, defaultPaint);
				}
				if (list.Contains(GridBorderStyle.DrawTop))
				{
					canvas.DrawRect(rectF.Left, rectF.Top, rectF.Right, rectF.Top + n, defaultPaint);
				}
				if (list.Contains(GridBorderStyle.DrawRight))
				{
					canvas.DrawRect(rectF.Right - n, rectF.Top, rectF.Right, rectF.Bottom, defaultPaint);
				}
				if (list.Contains(GridBorderStyle.DrawBottom))
				{
					canvas.DrawRect(rectF.Left, rectF.Bottom - n, rectF.Right, rectF.Bottom, defaultPaint);
				}
			}
		}
	}
}
