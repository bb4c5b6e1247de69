/*
 * Draws an image file into the top-left corner of the control's bound, cropped to fit. The file is
 * found by its bare file name under external storage. setValue passes each pair to the base class
 * first, then stores the text, size mode or image path. Every failure in drawing is swallowed, so
 * a bad file leaves only the base drawing.
 */
using Android.Graphics;
using le4viLpgdpvkrbBtOh;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;
using System;
using static Android.OS.Environment;

namespace lanvalia.dorvirio.control
{
	public class GridPictureBox : BaseGridControlItem
	{
		private bool disposed;

		public string SizeMode;

		public string ImageFile;

		public override BaseGridItem Item
		{
			set
			{
				base.Item = value;
			}
		}

		public GridPictureBox()
		{
			SizeMode = "";
			ImageFile = "";
			disposed = false;
			base.ControlType = GridControlType.StaticBox;
		}

		public override void dispose()
		{
			base.dispose();
			if (disposed)
			{
				return;
			}
			SizeMode = null;
			ImageFile = null;
			Text = null;
			disposed = true;
		}

		protected internal override void onDraw(Canvas canvas, RectF rectF, GridReport @set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
		{
			base.onDraw(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);
			try
			{
				if (!(ImageFile == ""))
				{
					// Keeps only the part after the last backslash; for example "C:\img\a.png"
					// gives "a.png".
					string[] array = ImageFile.Split('\\');
					string text = array[array.Length - 1];
					if (text != "")
					{
						// The bare name is joined to the external storage root, with a fixed
						// segment between them.
						text = ExternalStorageDirectory.AbsolutePath + eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3868) + text;
					}
					// DecodeFile returns null for a missing or undecodable file, and then nothing
					// is drawn.
					Bitmap bitmap = BitmapFactory.DecodeFile(text);
					if (bitmap != null)
					{
						// Crops without scaling. A 100x50 bound with an 80x120 bitmap copies an
						// 80x50 area from the bitmap's top-left corner.
						int width = ((int)base.Bound.Width() > bitmap.Width) ? bitmap.Width : (int)base.Bound.Width();
						int height = ((int)base.Bound.Height() > bitmap.Height) ? bitmap.Height : (int)base.Bound.Height();
						Bitmap source = Bitmap.CreateBitmap(bitmap, 0, 0, width, height);
						canvas.DrawBitmap(source, base.Bound.Left, base.Bound.Top, null);
						// Both bitmaps are disposed right after each draw; none is cached between
						// draws.
						source.Dispose();
						bitmap.Dispose();
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public override void setValue(string s, string s2)
		{
			base.setValue(s, s2);
			if (!disposed && !CString.isNullOrEmpty(s))
			{
				if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3402)))
				{
					Text = GridValueUtil.getString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3898)))
				{
					SizeMode = GridValueUtil.getString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3918)))
				{
					ImageFile = GridValueUtil.getString(s2);
				}
			}
		}
	}
}
