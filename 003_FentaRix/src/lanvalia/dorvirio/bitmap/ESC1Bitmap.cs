/*
 * Gives each block a five-byte header and a one-byte zero trailer, with the header's mode byte
 * chosen from the block height and PrinterSize.
 */
using System;

using System.Runtime.CompilerServices;

using Java.Nio;

using Console = System.Console;

namespace lanvalia.dorvirio.bitmap
{
	public class ESC1Bitmap : ESCBitmap
	{
		public bool PrinterSize;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ESC1Bitmap(A8Bitmap a8Bitmap, int n, int n2) : base(a8Bitmap, n, n2)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override int getHeightMultiples(int n)
		{
			// Only a requested height of 24 gives 24-row padding; every other value, 8 included,
			// gives 8.
			if (n != 8 && n == 24)
			{
				return 24;
			}
			return 8;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onBlockCreated(int n, int n2)
		{
			byte[] array = new byte[1];
			return array;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onCreateBlock(int n, int n2)
		{
			byte[] array = new byte[] { 27, 42, 0, 0, 0 };
			if (n2 == 8)
			{
				array[2] = 1;
			}
			else
			{
				// PrinterSize is read here, when nextBlock runs, so setting it after construction
				// still takes effect.
				if (n2 == 24 || n2 % 24 == 0)
				{
					if (!PrinterSize)
					{
						array[2] = 33;
					}
					else
					{
						array[2] = 39;
					}
				}
				else
				{
					array[2] = 1;
				}
			}

			// The width goes low byte first, so 300 yields 44 and 1.
			sbyte value = (sbyte)(n & 255);
			array[3] = (byte)value;
			array[4] = (byte)(n >> 8);
			return array;
		}
	}
}
