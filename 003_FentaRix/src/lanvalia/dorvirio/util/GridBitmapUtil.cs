/*
 * Saves a bitmap's raw pixel bytes, with no header, to a file named from s inside CacheDir on
 * external storage. It returns a GridBitmapInfo holding the bitmap's size and the file's absolute
 * path. A null or empty s, a null bitmap or a Java exception yields null.
 */
using System.IO;


using Exception = Java.Lang.Exception;
using ByteBuffer = Java.Nio.ByteBuffer;
using Environment = Android.OS.Environment;

namespace lanvalia.dorvirio.util
{
	using lanvalia.dorvirio.@base;

	public class GridBitmapUtil
	{
		public static readonly string CacheDir = Environment.ExternalStorageDirectory + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(70);

		public static GridBitmapInfo saveGridBitmap(string s, Android.Graphics.Bitmap bitmap)
		{
			if (!CString.isNullOrEmpty(s) && bitmap != null)
			{
				Java.IO.File file1 = new Java.IO.File(CacheDir);
				if (!file1.Exists())
				{
					file1.Mkdirs();
				}
				// Any earlier file with this name is deleted so CreateNewFile starts from an empty
				// file.
				Java.IO.File file2 = new Java.IO.File(CacheDir + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(102) + s + le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(108));
				if (file2.Exists())
				{
					file2.Delete();
				}
				// Any Java exception is printed and null is returned; the loop ends after a single
				// attempt.
				while (true)
				{
					try
					{
						file2.CreateNewFile();
						ByteBuffer byteBuffer = ByteBuffer.Allocate(bitmap.ByteCount);
						bitmap.CopyPixelsToBuffer(byteBuffer);
						Java.IO.FileOutputStream fileOutputStream = new Java.IO.FileOutputStream(file2);
						// CopyPixelsToBuffer leaves the position at the end; Clear resets it to
						// zero without erasing data, so Get reads every byte from the start.
						byteBuffer.Clear();
						byte[] array = new byte[byteBuffer.Capacity()];
						byteBuffer.Get(array, 0, array.Length);
						fileOutputStream.Write(array, 0, array.Length);
						fileOutputStream.Flush();
						fileOutputStream.Close();
						GridBitmapInfo result = new GridBitmapInfo(bitmap);
						result.FilePath = file2.AbsolutePath;
						return result;
					}
					catch (Exception ex)
					{
						ex.PrintStackTrace();
						return null;
					}
				}
			}
			return null;
		}
	}
}
