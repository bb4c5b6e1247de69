/*
 * Turns an 8-bit bitmap into TSPL printer jobs. The constructor pads the width to a whole number
 * of bytes, splits the height into blocks of n2 rows, and loads every row into one packed buffer
 * in which a nonzero pixel becomes a 0 bit. Each nextBlock call wraps the next block's bytes
 * between a header of SIZE, an optional GAP or BLINE, and BITMAP commands, and a PRINT footer,
 * returning null once the buffer is used up. The label setters affect later headers and footers
 * and can be chained; reset rewinds to the first block.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Android.Graphics;
using Java.Lang;
using Java.Nio;
using Java.Util;
using lanvalia.dorvirio.@base;
using Math = System.Math;

namespace lanvalia.dorvirio.bitmap
{
	public class TSPLBitmap : BasePrinterBitmap
	{
		/// <summary>
		/// Values for labelDetectType: 0 emits a GAP command, 1 emits a BLINE command, and 2 or any
		/// other value emits no detection command.
		/// </summary>
		public const int LabelDetectType_Auto = 2;
		public const int LabelDetectType_BlackMark = 1;
		public const int LabelDetectType_Gap = 0;

		private bool isDisposed;
		private int bitmapWidth;
		private int bitmapHeight;
		private int widthPadding;
		/// <summary>
		/// Row count of each block handed out by nextBlock; blockIndex points at the next one.
		/// </summary>
		private int[] blockHeights;
		private int blockIndex;
		/// <summary>
		/// Packed rows of the whole bitmap at (bitmapWidth + widthPadding) / 8 bytes per row; its
		/// position marks how far nextBlock has read.
		/// </summary>
		private ByteBuffer bitmapBuffer;
		private int labelDetectType;
		private int labelGap;
		private int labelGapOffset;
		private int printRepeat;

		public bool Ismm;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TSPLBitmap(A8Bitmap a8Bitmap, int n, int n2, bool IsMM) : base(a8Bitmap, n, n2)
		{
			int padding = 0;
			Ismm = IsMM;
			labelDetectType = 0;
			labelGap = 2;
			labelGapOffset = 0;
			printRepeat = 1;
			isDisposed = false;
			bitmapWidth = a8Bitmap.Width;
			bitmapHeight = a8Bitmap.Height;
			// Pads the width up to a multiple of 8 so every row fills whole bytes; e.g. width 203
			// gets padding 5, giving 208 dots or 26 bytes per row.
			if (bitmapWidth % 8 != 0)
			{
				padding = 8 - bitmapWidth % 8;
			}
			widthPadding = padding;
			// Splits the height into blocks of n2 rows and puts the remainder in the last block;
			// e.g. height 250 with n2 100 gives heights {100, 100, 50}.
			int blockCount = (int) Math.Ceiling(bitmapHeight / (float) n2);
			int remainder = bitmapHeight % n2;
			int[] heights = new int[blockCount];
			Arrays.Fill(heights, n2);
			if (remainder != 0)
			{
				heights[blockCount-1]=remainder;
			}
			blockHeights = heights;
			// loadBitmap needs widthPadding and, for short bitmaps, blockHeights, so it runs only
			// after both are set.
			loadBitmap(a8Bitmap, n, n2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] toMonoBits(byte[] b)
		{
			byte[] result;
			if (b==null||b.Length==0) result = null; else
			{
				byte[] data = new byte[b.Length/8];
				// Every bit starts set (-1 is all ones) and each nonzero pixel clears its bit,
				// high bit first, so a zero pixel ends up as 1 and a nonzero pixel as 0; e.g.
				// pixels {9,0,0,0,0,0,0,0} give 127.
				Arrays.Fill(data, -1);
				int bit = 1;
				int index = 0;
				for (int i=0;i<b.Length;i++)
				{
					if (b[i] != 0)
						switch (bit)
						{
							case 1: data[index] &= 127;
								break;
							case 2: data[index] &= 191;
								break;
							case 3: data[index] &= 223;
								break;
							case 4: data[index] &= 239;
								break;
							case 5: data[index] &= 247;
								break;
							case 6: data[index] &= 251;
								break;
							case 7: data[index] &= 253;
								break;
							case 8: data[index] &= 254;
								break;
						}
					bit++;
					if (bit > 8)
					{
						bit = 1;
						index++;
					}
				}
				result = data;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void init(A8Bitmap a8Bitmap, int i, int n)
		{
			// Reloads row by row with getPixels, walking the blocks so n tracks the first row of
			// the current block; padding bytes at the end of each row stay 0 and so come out as
			// set bits.
			bitmapBuffer = ByteBuffer.Allocate((bitmapWidth + widthPadding) / 8 * bitmapHeight);
			byte[] line = new byte[bitmapWidth+widthPadding];
			n = 0;
			for (int j=0;j<blockHeights.Length;j++)
			{
				int rows = blockHeights[j];
				for (int k=0;k<rows;k++)
				{
					Arrays.Fill(line, 0);
					a8Bitmap.getPixels(line, 0, 0, n + k, bitmapWidth, 1);
					byte[] data = toMonoBits(line);
					if (data != null)
					{
						bitmapBuffer.Put(data);
					}
				}
				n += rows;
			}
			reset();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void loadBitmap(A8Bitmap b, int c, int e)
		{
			// The buffer holds exactly one packed copy of the bitmap, so nextBlock can detect the
			// end from its position.
			bitmapBuffer = ByteBuffer.Allocate((bitmapWidth + widthPadding) / 8 * bitmapHeight);
			// Bitmaps of 10 rows or more are read 10 rows at a time with getPixels1; e.g. height
			// 25 gives two full chunks at rows 0 and 10 plus a 5-row chunk at row 20.
			int fullChunks = bitmapHeight / 10;
			int remainderRows = 0;
			if (bitmapHeight % 10 != 0)
			{
				remainderRows = bitmapHeight % 10;
			}
			byte[] chunk = null;
			byte[] lastChunk = null;
			if (fullChunks > 0)
			{
				chunk = new byte[(bitmapWidth + widthPadding) * 10];
				if (remainderRows > 0)
				{
					lastChunk = new byte[(bitmapWidth + widthPadding) * remainderRows];
				}
			}
			else
			{
				// Under 10 rows, chunk holds a single padded row and the loop below reads one row
				// at a time.
				chunk = new byte[bitmapWidth + widthPadding];
			}
			e = 0;
			if (fullChunks <= 0)
			{
				int j=0;
				for (; j<blockHeights.Length; j++)
				{
					int rows = blockHeights[j];
					for (int k=0;k<rows;k++)
					{
						Arrays.Fill(chunk, 0);
						b.getPixels(chunk, 0, 0, e + k, bitmapWidth, 1);
						byte[] data = toMonoBits(chunk);
						if (data != null)
						{
							bitmapBuffer.Put(data);
						}
					}
					e += rows;
				}
			}
			else
			{
				// The last pass reads into lastChunk when rows are left over; otherwise it uses
				// the 10-row chunk like the earlier passes.
				int chunkCount = fullChunks + ((remainderRows > 0) ? 1 : 0);
				c = 0;
				for (; c<chunkCount; c++)
				{
					if (c < chunkCount - 1)
					{
						Arrays.Fill(chunk, 0);
					}
					else if (remainderRows > 0 && lastChunk != null)
					{
						Arrays.Fill(lastChunk, 0);
					}
					else
					{
						Arrays.Fill(chunk, 0);
					}
					if (c < chunkCount - 1)
					{
						// The row length passed is the padded width, so each chunk packs into
						// whole bytes per row.
						b.getPixels1(chunk, bitmapWidth + widthPadding, c*10, 10);
						byte[] data = toMonoBits(chunk);
						if (data != null)
						{
							bitmapBuffer.Put(data);
						}
					}
					else if (remainderRows > 0 && lastChunk != null)
					{
						b.getPixels1(lastChunk, bitmapWidth + widthPadding, c*10, remainderRows);
						byte[] data = toMonoBits(lastChunk);
						if (data != null)
						{
							bitmapBuffer.Put(data);
						}
					}
					else
					{
						b.getPixels1(chunk, bitmapWidth + widthPadding, c*10, 10);
						byte[] data = toMonoBits(chunk);
						if (data != null)
						{
							bitmapBuffer.Put(data);
						}
					}
				}
			}
			// Rewinds so the first nextBlock starts at row 0 of block 0.
			reset();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void dispose()
		{
			base.dispose();
			// This class's own flag keeps its fields from being cleared twice, even though
			// base.dispose runs on every call.
			if (isDisposed) return;
			blockHeights = null;
			bitmapBuffer = null;
			isDisposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] nextBlock()
		{
			int footerLength = 0;
			byte[] result;
			// Returns null after dispose, before loading, or once the read position reaches the
			// last byte of the buffer.
			if (isDisposed || bitmapBuffer == null || bitmapBuffer.Position() >= bitmapBuffer.Capacity() - 1) result = null; else
			{
				int lineWidth = bitmapWidth + widthPadding;
				int bytesPerLine = lineWidth / 8;
				// E.g. width 208 with a block of 100 rows gives 26 bytes per row and 2600 pixel
				// bytes between header and footer.
				int blockHeight = blockHeights[blockIndex];
				byte[] header = onCreateBlock(lineWidth, blockHeight);
				byte[] footer = onBlockCreated(lineWidth, blockHeight);
				FentaRix.Global_Variables.TestObj1 = bitmapWidth.ToString();
				FentaRix.Global_Variables.TestObj2 = widthPadding.ToString();
				FentaRix.Global_Variables.TestObj3 = lineWidth.ToString();
				FentaRix.Global_Variables.TestObj4 = blockHeight.ToString();
				int headerLength;
				if (header == null)
				{
					headerLength = 0;
				}
				else
				{
					headerLength = header.Length;
				}
				if (footer != null)
				{
					footerLength = footer.Length;
				}
				// The block holds the header, pixel rows and footer in that order, sized to fit
				// them exactly.
				ByteBuffer block = ByteBuffer.Allocate(bytesPerLine * blockHeight + headerLength + footerLength);
				byte[] pixels = new byte[bytesPerLine * blockHeight];
				bitmapBuffer.Get(pixels);
				if (header != null)
				{
					block.Put(header);
				}
				block.Put(pixels);
				if (footer != null)
				{
					block.Put(footer);
				}
				blockIndex++;
				// Clear moves the position back to 0 so the whole block, starting from the header,
				// is copied out.
				block.Clear();
				byte[] output = new byte[block.Capacity()];
				block.Get(output, 0, output.Length);
				result = output;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onBlockCreated(int n, int n2)
		{
			// printRepeat is the second PRINT argument and is kept at 1 or more by setPrintRepeat.
			return Encoding.Default.GetBytes("PRINT 1," + printRepeat + "\r\n");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onCreateBlock(int n, int n2)
		{
			string sizeCommand = "";
			string detectCommand = "";
			if (Ismm)
			{
				// Millimetre sizes are the dot counts divided by 8 with integer division, e.g. 208
				// by 100 dots gives SIZE 26 mm, 12 mm.
				sizeCommand = "SIZE " + n/8+" mm, "+n2/8+" mm\r\n";
			}
			else
			{
				sizeCommand = "SIZE " + n + " dot, "+n2+" dot\r\n";
			}
			detectCommand = "";
			switch (labelDetectType)
			{
				case 0: 
					detectCommand = "GAP "+labelGap+" mm, "+labelGapOffset+" mm\r\n";
					break;
				case 1: 
					detectCommand = "BLINE "+labelGap+" mm, "+labelGapOffset+" mm\r\n";
					break;
			}
			// BITMAP takes the row width in bytes (n/8) and the height in rows; nextBlock places
			// the block's pixel bytes directly after this header.
			return Encoding.Default.GetBytes(sizeCommand + detectCommand + "BITMAP 0, 0, " + n/8+", "+n2+", 1,\r\n");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void reset()
		{
			if (isDisposed || bitmapBuffer == null) return;
			blockIndex = 0;
			// Only the read position and block index are rewound; the packed data stays, so the
			// blocks can be produced again.
			bitmapBuffer.Position(0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual TSPLBitmap setLabelDetectType(int mLabelDetectType)
		{
			// Setters return this so calls can be chained; the new values apply to headers and
			// footers built by later nextBlock calls.
			labelDetectType = mLabelDetectType;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual TSPLBitmap setLabelGap(int mLabelGap)
		{
			labelGap = mLabelGap;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual TSPLBitmap setLabelGapOffset(int mLabelGapOffset){
			labelGapOffset = mLabelGapOffset;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual TSPLBitmap setPrintRepeat(int mPrintRepeat)
		{
			// Counts below 1, such as 0 or -3, are raised to 1.
			if (mPrintRepeat < 1)
			{
				mPrintRepeat = 1;
			}
			printRepeat = mPrintRepeat;
			return this;
		}
	}
}
