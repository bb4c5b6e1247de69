/*
 * Abstract source of printer data cut into blocks. A subclass loads the bitmap; nextBlock hands
 * out one block per call, onCreateBlock and onBlockCreated supply the bytes placed before and
 * after each block, and reset restarts from the first block. The constructors keep none of their
 * arguments.
 */
using System.Runtime.CompilerServices;
using Android.Print;
using lanvalia.dorvirio.bitmap;

namespace lanvalia.dorvirio.@base
{
	public abstract class BasePrinterBitmap : Disposable
	{
		private bool isDisposed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BasePrinterBitmap(A8Bitmap a8Bitmap, int n, int n2)
		{
			isDisposed = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BasePrinterBitmap(A8Bitmap a8Bitmap, PrinterInfo printerInfo)
		{
			isDisposed = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void dispose()
		{
			if (isDisposed) return;
			isDisposed = true;
		}

		public abstract byte[] nextBlock();

		public abstract byte[] onBlockCreated(int p0, int p1);

		public abstract byte[] onCreateBlock(int p0, int p1);

		public abstract void reset();
	}
}
