/*
 * Records a bitmap's width and height plus the path of its saved copy; a null bitmap leaves both
 * at zero, and dispose() clears the path only on its first call.
 */
using Environment = Android.OS.Environment;

namespace lanvalia.dorvirio.util
{
	using lanvalia.dorvirio.@base;

	public class GridBitmapInfo : Disposable
	{
		public string FilePath;
		public int Height;
		public int Width;
		private bool disposed = false;

		public GridBitmapInfo(Android.Graphics.Bitmap bitmap)
		{
			if (bitmap == null)
			{
				return;
			}
			Width = bitmap.Width;
			Height = bitmap.Height;
		}

		public virtual void dispose()
		{
			if (disposed)
			{
				return;
			}
			FilePath = null;
			disposed = true;
		}
	}

	
}
