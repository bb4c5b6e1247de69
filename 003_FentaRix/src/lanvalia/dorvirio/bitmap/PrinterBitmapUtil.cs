/*
 * Packs a row stored as one byte per pixel into one bit per pixel, treating any nonzero byte as a
 * set bit. Each group of eight input bytes becomes one output byte, so the result has Length/8
 * bytes, and null or empty input returns null. getBitmapData puts the first pixel of a group in
 * the high bit; getBitmapData2 puts it in the low bit.
 */
using System.Runtime.CompilerServices;

namespace lanvalia.dorvirio.bitmap
{
	public class PrinterBitmapUtil
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] getBitmapData(byte[] barr)
		{
			byte[] result;
			if (barr==null||barr.Length==0) result = null; else
			{
				byte[] data = new byte[barr.Length/8];
				int bit = 1;
				int index = 0;
				for (int i=0;i<barr.Length;i++)
				{
					if (barr[i] != 0)
						switch (bit)
						{
							// High bit first: input {1,1,0,0,0,0,0,0} gives 128|64 = 192.
							case 1: data[index] |= 128;
								break;
							case 2: data[index] |= 64;
								break;
							case 3: data[index] |= 32;
								break;
							case 4: data[index] |= 16;
								break;
							case 5: data[index] |= 8;
								break;
							case 6: data[index] |= 4;
								break;
							case 7: data[index] |= 2;
								break;
							case 8: data[index] |= 1;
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
		public static byte[] getBitmapData2(byte[] barr)
		{
			byte[] result;
			if (barr==null||barr.Length==0) result = null; else
			{
				byte[] data = new byte[barr.Length/8];
				int bit = 1;
				int index = 0;
				for (int i=0;i<barr.Length;i++)
				{
					if (barr[i] != 0)
						switch (bit)
						{
							// Low bit first: the same input {1,1,0,0,0,0,0,0} gives 1|2 = 3.
							case 1: data[index] |= 1;
								break;
							case 2: data[index] |= 2;
								break;
							case 3: data[index] |= 4;
								break;
							case 4: data[index] |= 8;
								break;
							case 5: data[index] |= 16;
								break;
							case 6: data[index] |= 32;
								break;
							case 7: data[index] |= 64;
								break;
							case 8: data[index] |= 128;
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
	}
}
