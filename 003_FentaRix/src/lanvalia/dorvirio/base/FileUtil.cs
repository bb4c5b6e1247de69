/*
 * Copies Android assets and raw resources to files, writes byte arrays to files, and reads files
 * back into byte arrays. The copy methods open the source, recreate the target file with its
 * parent folders, and pass both streams to copyTo, which moves data in 4096-byte chunks and then
 * closes the streams. createFile writes through writeTo, and readFile reads through readFile1 and
 * readFrom. Caught failures are printed and reported as false or null.
 */
using System.Runtime.CompilerServices;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Java.IO;
using Java.Lang;
using File = Java.IO.File;

namespace lanvalia.dorvirio.@base
{
	public class FileUtil
	{
		/// <summary>
		/// The asset is opened first, so a missing asset gives false even when the target exists.
		/// The results of Delete, Mkdirs and CreateNewFile are only logged, so the copy goes ahead
		/// even when they return false, for example when the folder already exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool copyFileFromAssets(Context context, string assetFileName, string outPath, bool overWrite)
		{
			try
			{
				AssetFileDescriptor fileDescriptor = context.Assets.OpenFd(assetFileName);
				File outFile = new File(outPath);
				File dirFile = new File(outFile.Parent);
				if (outFile.Exists() & overWrite)
				{
					Log.Verbose(outFile.AbsolutePath, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4386) + outFile.Delete());
				}
				else if (outFile.Exists() && !overWrite)
				{
					return true;
				}
				Log.Verbose(dirFile.AbsolutePath, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4446) + dirFile.Mkdirs());
				Log.Verbose(outFile.AbsolutePath, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4464) + outFile.CreateNewFile());
				if (copyTo(fileDescriptor.CreateInputStream(), new FileOutputStream(outFile)))
				{
					return true;
				}
				return false;
			}
			catch (Exception e)
			{
				e.PrintStackTrace();
				return false;
			}
		}

		/// <summary>
		/// Unlike copyFileFromAssets, this always deletes an existing target before copying. A
		/// caught exception leaves result at false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool copyFileFromRaw(Context context, int srcId, string outPath)
		{
			bool result = false;
			try
			{
				AssetFileDescriptor assetFileDescriptor = context.Resources.OpenRawResourceFd(srcId);
				File file = new File(outPath);
				File file2 = new File(file.Parent);
				if (file.Exists())
				{
					Log.Verbose(file.AbsolutePath, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4496) + file.Delete());
				}
				Log.Verbose(file2.AbsolutePath, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4446) + file2.Mkdirs());
				Log.Verbose(file.AbsolutePath, le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(4464) + file.CreateNewFile());
				if (copyTo(assetFileDescriptor.CreateInputStream(), new FileOutputStream(file)))
				{
					return true;
				}
				return false;
			}
			catch (Exception e)
			{
				e.PrintStackTrace();
				return result;
			}
		}

		/// <summary>
		/// Reads ex until Read returns 0, writing and flushing each chunk. It returns false if a
		/// caught exception occurs during the copy. The finally block closes ex and then
		/// fileOutputStream, so callers must not reuse either stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool copyTo(System.IO.Stream ex, FileOutputStream fileOutputStream)
		{
			try
			{
				byte[] buffer = new byte[4096];
				int length = 0;
				int read = 0;
				while ((length = ex.Read(buffer, 0, buffer.Length)) > 0)
				{
					read = length;
					if (read != -1)
					{
						fileOutputStream.Write(buffer, 0, length);
						fileOutputStream.Flush();
					}
				}
			}
			catch (Exception e)
			{
				e.PrintStackTrace();
				return false;
			}
			finally
			{
				try
				{
					ex.Close();
					fileOutputStream.Close();
				}
				catch (Exception ex3)
				{
					ex3.PrintStackTrace();
				}
			}
			return true;
		}

		/// <summary>
		/// Null path, null data and empty data all give false. An existing file with overWrite set
		/// is deleted first. FileMode.Create then truncates or creates the file, and writeTo writes
		/// all of data.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool createFile(byte[] data, bool overWrite, string file)
		{
			if (file == null)
			{
				return false;
			}
			if (data == null)
			{
				return false;
			}
			if (data.Length == 0)
			{
				return false;
			}
			// When overWrite is false, an existing file is left untouched.
			if (System.IO.File.Exists(file) & overWrite)
			{
				System.IO.File.Delete(file);
			}
			else if (System.IO.File.Exists(file) && !overWrite)
			{
				return true;
			}
			try
			{
				if (!System.IO.File.Exists(file))
				{
					System.IO.File.Create(file).Dispose();
				}
				FileStream fileOutputStream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite);
				return writeTo(data, fileOutputStream);
			}
			catch (Exception e)
			{
				e.PrintStackTrace();
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool createFile(string file, byte[] data, bool overWrite)
		{
			if (CString.isNullOrEmpty(file))
			{
				return false;
			}
			return createFile(data, overWrite, file);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] readFile1(File file)
		{
			if (!file.Exists())
			{
				return null;
			}
			try
			{
				return readFrom(new FileInputStream(file), file.Length());
			}
			catch (Exception e)
			{
				e.PrintStackTrace();
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] readFile(string filePath)
		{
			if (CString.isNullOrEmpty(filePath))
			{
				return null;
			}
			return readFile1(new File(filePath));
		}

		/// <summary>
		/// Fills an array of size len by repeated Read calls, advancing head by each count until
		/// the array is full or Read returns a negative value. For len 10000 and reads of 4096,
		/// 4096 and 1808 bytes, head goes 4096, 8192, 10000. If the stream ends early, the rest of
		/// the array stays zero.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] readFrom(FileInputStream file, long len)
		{
			try
			{
				byte[] result = new byte[len];
				int head = 0;
				int n = 0;
				while (head < result.Length && (n = file.Read(result, head, result.Length - head)) >= 0)
				{
					head += n;
				}
				file.Close();
				return result;
			}
			catch (Java.IO.FileNotFoundException e)
			{
				e.PrintStackTrace();
				return null;
			}
			catch (Java.IO.IOException e2)
			{
				e2.PrintStackTrace();
				return null;
			}
		}

		/// <summary>
		/// Null or empty data, or a null stream, gives false without writing anything. Otherwise
		/// data is copied from a ByteArrayInputStream in 4096-byte chunks, each flushed, until that
		/// stream returns -1, and the FileStream is closed whether the copy succeeds or fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool writeTo(byte[] data, System.IO.FileStream fileOutputStream)
		{
			if (data == null)
			{
				return false;
			}
			if (data.Length == 0)
			{
				return false;
			}
			if (fileOutputStream == null)
			{
				return false;
			}
			ByteArrayInputStream input = new ByteArrayInputStream(data);
			try
			{
				input.Reset();
				byte[] buffer = new byte[4096];
				int read = 0;
				while ((read = input.Read(buffer, 0, buffer.Length)) != -1)
				{
					int length = read;
					if (length != -1)
					{
						fileOutputStream.Write(buffer, 0, read);
						fileOutputStream.Flush();
					}
				}
			}
			catch (Exception ex)
			{
				ex.PrintStackTrace();
				input.Close();
				fileOutputStream.Close();
				return false;
			}
			finally
			{
				try
				{
					input.Close();
					fileOutputStream.Close();
				}
				catch (Exception ex3)
				{
					ex3.PrintStackTrace();
				}
			}
			return true;
		}
	}
}
