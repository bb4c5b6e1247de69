/*
 * Common base for report grid items: a name, a type tag that subclasses set, and a dispose that
 * clears both once. Subclasses decide how child items and name/value settings are taken in.
 */
using System.Runtime.CompilerServices;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;

namespace lanvalia.dorvirio.@base
{
	public abstract class BaseGridItem : Disposable
	{
		public string Name;

		public GridItemType Type;

		private bool isDisposed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BaseGridItem()
		{
			isDisposed = false;
			Type = GridItemType.None;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void dispose()
		{
			if (isDisposed) return;
			Name = null;
			Type = null;
			isDisposed = true;
		}

		/// <summary>
		/// Items without children return null here and discard any assigned list.
		/// </summary>
		public virtual GridItemList ListItem
		{
			get { return null; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {}
		}

		public abstract BaseGridItem Item { set; }

		public abstract void setValue(string p0, string p1);
	}
}
