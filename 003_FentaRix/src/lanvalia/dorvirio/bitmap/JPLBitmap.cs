/*
 * Turns an A8Bitmap into banded print data. The width is capped at 576 and padded to a multiple of
 * 8, the height is cut into bands of up to 800 rows, and buildBuffer packs every row into one
 * buffer. nextBlock then wraps each band in its own header, a sub-header for every 10 rows and a
 * trailer, and reset rewinds for another pass. Both constructors compute the same layout.
 */
using System.Runtime.CompilerServices;

using Android.Print;
using Java.Nio;
using Java.Util;

using lanvalia.dorvirio.@base;

using System;

using Console = System.Console;

namespace lanvalia.dorvirio.bitmap
{
	public class JPLBitmap : BasePrinterBitmap
	{
		private bool mDisposed;

		private int mHeight;

		private int mWidth;

		private ByteBuffer mBuffer;

		private int[] mBlockHeightArray;

		private int mBlockCounter;

		private int mPrintWidth;

		private int mLineWidth;

		/// <summary>
		/// The parameters are reused as scratch: mBitmapWidth holds the capped width, then the row
		/// padding, then the band count, while n holds the last band's height. The base constructor
		/// has already received the original values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public JPLBitmap(A8Bitmap a8Bitmap, int mBitmapWidth, int n) : base(a8Bitmap, mBitmapWidth, n)
		{
			mDisposed = false;
			if (a8Bitmap == null)
			{
				return;
			}
			mWidth = a8Bitmap.Width;
			mHeight = a8Bitmap.Height;
			if (mWidth > 576)
			{
				mBitmapWidth = 576;
			}
			else
			{
				mBitmapWidth = mWidth;
			}
			mPrintWidth = mBitmapWidth;
			if (mPrintWidth % 8 == 0)
			{
				mBitmapWidth = 0;
			}
			else
			{
				mBitmapWidth = 8 - mPrintWidth % 8;
			}
			mLineWidth = mPrintWidth + mBitmapWidth;
			// Height 1700 gives 3 bands, [800, 800, 100].
			mBitmapWidth = (int)Math.Ceiling(mHeight / 800f);
			n = mHeight % 800;
			Arrays.Fill(mBlockHeightArray = new int[mBitmapWidth], 800);
			if (n != 0)
			{
				int num = mBlockHeightArray.Length - 1;
				mBlockHeightArray[num] = n;
			}
			buildBuffer(a8Bitmap);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public JPLBitmap(A8Bitmap a8Bitmap, PrinterInfo printerInfo) : base(a8Bitmap, printerInfo)
		{
			int num = 576;
			mDisposed = false;
			if (a8Bitmap == null)
			{
				return;
			}
			mWidth = a8Bitmap.Width;
			mHeight = a8Bitmap.Height;
			if (mWidth <= 576)
			{
				num = mWidth;
			}
			mPrintWidth = num;
			int num2;
			if (mPrintWidth % 8 == 0)
			{
				num2 = 0;
			}
			else
			{
				num2 = 8 - mPrintWidth % 8;
			}
			// Width 300 gives 4 padding columns and a 304-pixel line; width 1000 is cut to 576.
			mLineWidth = mPrintWidth + num2;
			int num3 = (int)Math.Ceiling(mHeight / 800f);
			int num4 = mHeight % 800;
			Arrays.Fill(mBlockHeightArray = new int[num3], 800);
			if (num4 != 0)
			{
				mBlockHeightArray[mBlockHeightArray.Length - 1] = num4;
			}
			this.buildBuffer(a8Bitmap);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buildBuffer(A8Bitmap b)
		{
			mBuffer = ByteBuffer.Allocate(mLineWidth * mHeight / 8);
			// The array is allocated once and only its first mPrintWidth entries are rewritten per
			// row, so the padding columns stay zero.
			byte[] array = new byte[mLineWidth];
			for (int i = 0; i < mHeight; i++)
			{
				b.getPixels(array, 0, 0, i, mPrintWidth, 1);
				byte[] bitmapData = PrinterBitmapUtil.getBitmapData2(array);
				if (bitmapData != null)
				{
					mBuffer.Put(bitmapData);
				}
			}
			// Rewinds so the first nextBlock reads from the start.
			reset();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] shortToBytes(short b)
		{
			// Low byte first, so 304 gives 48 and 1.
			byte[] array = new byte[]
			{
				(byte)(b & 255),
				(byte)(b >> 8)
			};
			return array;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void dispose()
		{
			base.dispose();
			if (mDisposed)
			{
				return;
			}
			mBuffer = null;
			mDisposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] nextBlock()
		{
			if (mDisposed || mBuffer == null || ((Java.Nio.Buffer)mBuffer).Position() >= ((Java.Nio.Buffer)mBuffer).Capacity() - 1)
			{
				return null;
			}
			int num = mBlockHeightArray[mBlockCounter];
			int num2 = (int)Math.Ceiling(num / 10f);
			int num3 = mLineWidth / 8;
			// Sized exactly: 12 header bytes, 11 per 10-row chunk, the band data and 3 trailer
			// bytes. A 100-row band at line width 304 needs 110 + 12 + 3800 + 3 = 3925.
			ByteBuffer byteBuffer = ByteBuffer.Allocate(num2 * 11 + 12 + num * num3 + 3);
			byte[] src = new byte[]{26,91,1};
			byteBuffer.Put(src);
			// PutInt and PutShort write zeros here, so the buffer's byte order has no effect; the
			// nonzero sizes go through shortToBytes.
			byteBuffer.PutInt(0);
			byteBuffer.Put(this.shortToBytes((short)mLineWidth));
			byteBuffer.Put(this.shortToBytes((short)num));
			byteBuffer.Put(0);
			for (int i = 0; i < num; i += 10)
			{
				byte[] src2 = new byte[]{26,33,0};
				byteBuffer.Put(src2);
				byteBuffer.PutShort(0);
				byteBuffer.Put(this.shortToBytes((short)i));
				byteBuffer.Put(this.shortToBytes((short)mLineWidth));
				int num4;
				// A 25-row band gives chunks of 10, 10 and 5 rows.
				if (num - i < 10)
				{
					num4 = num - i;
				}
				else
				{
					num4 = 10;
				}
				byteBuffer.Put(this.shortToBytes((short)num4));
				byte[] array = new byte[num3 * num4];
				mBuffer.Get(array);
				byteBuffer.Put(array);
			}
			byte[] src3 = new byte[]{26,93,0};
			byteBuffer.Put(src3);
			mBlockCounter++;
			// The whole capacity is returned, which equals what was written because the size above
			// is exact.
			byte[] result = new byte[((Java.Nio.Buffer)byteBuffer).Capacity()];
			((Java.Nio.Buffer)byteBuffer).Position(0);
			byteBuffer.Get(result);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onBlockCreated(int n, int n2)
		{
			byte[] array = new byte[0];
			return array;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onCreateBlock(int n, int n2)
		{
			byte[] array = new byte[0];
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void reset()
		{
			if (mDisposed)
			{
				return;
			}
			((Java.Nio.Buffer)mBuffer).Position(0);
			mBlockCounter = 0;
		}
	}
}
