/*
 * Turns an A8Bitmap into printer blocks. The constructor pads the image to whole bytes and splits
 * it into blocks of at most n by n2, and buildBuffer packs every column of each block row into one
 * buffer. nextBlock hands the blocks out left to right, then down, wrapped in the header and
 * trailer a subclass supplies, and reset rewinds for another pass.
 */
using System.Runtime.CompilerServices;

using Java.Nio;

using lanvalia.dorvirio.@base;

using System.Collections.Generic;

using Array = Java.Util.Arrays;

using Console = System.Console;
using System;

namespace lanvalia.dorvirio.bitmap
{
	public abstract class ESCBitmap : BasePrinterBitmap
	{
		private bool mDisposed;

		private int mHeight;

		private int mHeightPadding;

		private int mWidth;

		private int mWidthPadding;

		protected internal int[] mBlockHeightArray;

		protected internal int mBlockHeightCounter;

		protected internal int[] mBlockWidthArray;

		protected internal int mBlockWidthCounter;

		protected internal ByteBuffer mBuffer;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ESCBitmap(A8Bitmap a8Bitmap, int n, int n2) : base(a8Bitmap, n, n2)
		{
			mDisposed = false;
			mWidth = a8Bitmap.Width;
			mHeight = a8Bitmap.Height;
			int num;
			if (mWidth % 8 == 0)
			{
				num = 0;
			}
			else
			{
				num = 8 - mWidth % 8;
			}
			mWidthPadding = num;
			// This virtual call is made from the constructor, before the subclass constructor body
			// runs. Height 50 with multiple 8 pads 6 rows; with 24 it pads 22.
			int heightMultiples = getHeightMultiples(n2);
			int num2;
			if (mHeight % heightMultiples == 0)
			{
				num2 = 0;
			}
			else
			{
				num2 = heightMultiples - mHeight % heightMultiples;
			}
			mHeightPadding = num2;
			int num3 = mWidth % n;
			int num4 = mHeight % n2;
			int num5 = (int)Math.Ceiling(mWidth / (float)n);
			int num6 = (int)Math.Ceiling(mHeight / (float)n2);
			// Width 300 with n = 256 gives blocks [256, 44]; height 50 with n2 = 24 gives [24, 24,
			// 2].
			Array.Fill(mBlockWidthArray = new int[num5], n);
			if (num3 != 0)
			{
				mBlockWidthArray[num5 - 1] = num3;
			}
			Array.Fill(mBlockHeightArray = new int[num6], n2);
			if (num4 != 0)
			{
				mBlockHeightArray[num6 - 1] = num4;
			}
			this.buildBuffer(a8Bitmap);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buildBuffer(A8Bitmap b)
		{
			mBuffer = ByteBuffer.Allocate((mWidth + mWidthPadding) * (mHeight + mHeightPadding) / 8);
			int num = 0;
			for (int i = 0; i < mBlockHeightArray.Length; i++)
			{
				int num2 = mBlockHeightArray[i];
				byte[] array;
				if (i == mBlockHeightArray.Length - 1 && mHeightPadding != 0)
				{
					// The last row's strip also covers the padding rows; getPixels writes only the
					// first num2 entries, so that tail stays zero.
					array = new byte[mHeightPadding + num2];
				}
				else
				{
					array = new byte[num2];
				}
				Array.Fill(array, 0);
				for (int j = 0; j < mWidth; j++)
				{
					// Column j of this block row is read as a vertical strip num2 pixels tall,
					// starting at row num.
					b.getPixels(array, 0, j, num, 1, num2);
					byte[] bitmapData = PrinterBitmapUtil.getBitmapData(array);
					if (bitmapData != null)
					{
						mBuffer.Put(bitmapData);
					}
				}
				Array.Fill(array, 0);
				for (int k = 0; k < mWidthPadding; k++)
				{
					byte[] bitmapData = PrinterBitmapUtil.getBitmapData(array);
					if (bitmapData != null)
					{
						mBuffer.Put(bitmapData);
					}
				}
				num += num2;
			}
			// Padding is added only after packing, since the loop above must read real pixels
			// only; afterwards the sizes match the written data, so [256, 44] becomes [256, 48].
			mBlockWidthArray[mBlockWidthArray.Length - 1] += mWidthPadding;
			mBlockHeightArray[mBlockHeightArray.Length - 1] += mHeightPadding;
			resetBuffer();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void dispose()
		{
			if (mDisposed)
			{
				return;
			}
			mBlockWidthArray = null;
			mBlockHeightArray = null;
			mBuffer = null;
			mDisposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal virtual int getHeightMultiples(int n)
		{
			return 8;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] nextBlock()
		{
			// Blocks run out when the position reaches the last byte of capacity.
			if (mDisposed || mBuffer == null || ((Java.Nio.Buffer)mBuffer).Position() >= ((Java.Nio.Buffer)mBuffer).Capacity() - 1)
			{
				return null;
			}
			int num = mBlockWidthArray[mBlockWidthCounter];
			int num2 = mBlockHeightArray[mBlockHeightCounter];
			int num3 = num2 / 8;
			byte[] array = onCreateBlock(num, num2);
			byte[] array2 = onBlockCreated(num, num2);
			// Each block consumes width × height / 8 bytes in sequence, for example 144 for a 48
			// by 24 block.
			byte[] array3 = new byte[num * num3];
			mBuffer.Get(array3);
			List<byte> list = new List<byte>();
			if (array != null)
			{
				list.AddRange(array);
			}
			list.AddRange(array3);
			if (array2 != null)
			{
				list.AddRange(array2);
			}
			// Advances along the block row and wraps to the first block of the next row.
			mBlockWidthCounter++;
			if (mBlockWidthCounter >= mBlockWidthArray.Length)
			{
				mBlockWidthCounter = 0;
				mBlockHeightCounter++;
			}
			return list.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void reset()
		{
			resetBuffer();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void resetBuffer()
		{
			if (mDisposed || mBuffer == null)
			{
				return;
			}
			mBlockWidthCounter = 0;
			mBlockHeightCounter = 0;
			((Java.Nio.Buffer)mBuffer).Position(0);
		}
	}
}
