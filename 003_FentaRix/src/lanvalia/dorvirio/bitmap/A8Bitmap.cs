/*
 * Holds a one-byte-per-pixel image in a ByteBuffer, row after row without padding, so pixel (x, y)
 * is byte width × y + x. It is filled from an Alpha8 Android bitmap or from a raw file, and the
 * printer bitmap classes read it through getPixels.
 */
using Android.Graphics;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.util;

using System;

using Console = System.Console;
using System.Runtime.CompilerServices;
using Java.Nio;
using Java.Util;

namespace lanvalia.dorvirio.bitmap
{
	public class A8Bitmap : Disposable
	{
		private bool mDisposed;

		private ByteBuffer mBuffer;

		private int mHeight;

		private int mWidth;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public A8Bitmap(Bitmap bitmap)
		{
			mDisposed = false;
			// Any other config returns here, leaving the buffer null and both sizes 0.
			if (bitmap.GetConfig() != Bitmap.Config.Alpha8)
			{
				return;
			}
			bitmap.CopyPixelsToBuffer((Java.Nio.Buffer)(mBuffer = ByteBuffer.Allocate(bitmap.ByteCount)));
			mWidth = bitmap.Width;
			mHeight = bitmap.Height;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public A8Bitmap(GridBitmapInfo gridBitmapInfo)
		{
			mDisposed = false;
			mWidth = gridBitmapInfo.Width;
			mHeight = gridBitmapInfo.Height;
			((Java.Nio.Buffer)(mBuffer = ByteBuffer.Allocate(mWidth * mHeight))).Position(0);
			// The bytes are written from position 0, then the position is rewound so the relative
			// reads in getPixels1 begin at the first row.
			mBuffer.Put(FileUtil.readFile(gridBitmapInfo.FilePath));
			((Java.Nio.Buffer)mBuffer).Position(0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void dispose()
		{
			if (mDisposed)
			{
				return;
			}
			mBuffer = null;
			mDisposed = true;
		}

		public virtual int Height
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mHeight;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual sbyte getPixel(int n, int n2)
		{
			// Absolute read that leaves the position alone; at width 300, pixel (5, 2) is byte
			// 605.
			return mBuffer.Get(mWidth * n2 + n);
		}

		/// <summary>
		/// Copies an n4 by n5 rectangle starting at (n2, n3) into array at offset n, row by row; n4
		/// = 1 gives one vertical strip.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void getPixels(byte[] array, int n, int n2, int n3, int n4, int n5)
		{
			for (int i = 0; i < n5; i++)
			{
				for (int j = 0; j < n4; j++)
				{
					array[i * n4 + j + n] = (byte)this.getPixel(n2 + j, n3 + i);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void getPixels1(byte[] array, int lenght, int offest, int lineNum)
		{
			byte[] array2 = new byte[lenght];
			Arrays.Fill(array2, 0);

			for (int i = 0; i < lineNum; i++)
			{
				this.mBuffer.Get(array2, 0, this.mWidth);
				array2.CopyTo(array, lenght * i);
			}
		}

		public virtual int Width
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mWidth;
			}
		}
	}
}
