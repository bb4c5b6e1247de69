/*
 * Frames each block with a four-byte header that carries width and height in units of 8, and a
 * fixed four-byte trailer.
 */
using System.Runtime.CompilerServices;

using Java.Nio;

using Console = System.Console;

namespace lanvalia.dorvirio.bitmap
{
	public class ESC2Bitmap : ESCBitmap
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ESC2Bitmap(A8Bitmap a8Bitmap, int n, int n2) : base(a8Bitmap, n, n2)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onBlockCreated(int n, int n2)
		{
			byte[] array = new byte[]
			{
				29,
				47,
				0,
				0
			};
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] onCreateBlock(int n, int n2)
		{
			// A 384 by 24 block gives 48 and 3.
			byte[] array = new byte[]
			{
				29,
				42,
				(byte)(n / 8),
				(byte)(n2 / 8)
			};
			return array;
		}
	}
}
