/*
 * Holds the page settings used for printing: a size code, label width and height, and four
 * margins, all read from attribute pairs in setValue. It has no children and owns nothing, so
 * dispose only sets the flag that makes later setValue calls return at once.
 */
using System;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;

namespace lanvalia.dorvirio.tag
{
	//
	// 打印对象
	//
	public class GridPrinter : BaseGridItem
	{
		//
		// 下边距
		//
		public float BottomMargin;
		//
		// 标签高度
		//
		public float Height;
		//
		// 左边距
		//
		public float LeftMargin;
		//
		// 右边距
		//
		public float RightMargin;
		//
		// 标签大小
		//
		public int Size;
		//
		// 上边距
		//
		public float TopMargin;
		//
		// 标签宽度
		//
		public float Width;
		// 是否已经释放
		private bool mIsDisposed;
		
		//
		// 构造
		//
		public GridPrinter()
		{
			this.mIsDisposed = false;
			base.Type = GridItemType.Printer;
		}
		
		//
		// 释放
		//
		public override void dispose()
		{
			base.dispose();
			if (this.mIsDisposed)
			{
				return;
			}
			this.mIsDisposed = true;
		}
		
		//
		// 子对象
		//
		public override BaseGridItem Item
		{
			set
			{
			}
		}
		
		//
		// 属性
		//
		public override void setValue(string s, string s2)
		{
			if (!this.mIsDisposed && !CString.isNullOrEmpty(s))
			{
				// Keys are compared in a fixed order and the first match returns, so each call
				// sets at most one field; an unknown key changes nothing.
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1442).Equals(s))
				{
					// Each numeric field is parsed from s2 with its own second argument to
					// CInteger or CFloat: 0 for Size and the four margins, 5.8f for Width and 20f
					// for Height.
					this.Size = CInteger.valueOf(s2, 0);
					return;
				}
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1062).Equals(s))
				{
					this.Width = CFloat.valueOf(s2, 5.8f);
					return;
				}
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1076).Equals(s))
				{
					this.Height = CFloat.valueOf(s2, 20f);
					return;
				}
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1494).Equals(s))
				{
					this.LeftMargin = CFloat.valueOf(s2, 0f);
					return;
				}
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1518).Equals(s))
				{
					this.TopMargin = CFloat.valueOf(s2, 0f);
					return;
				}
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1540).Equals(s))
				{
					this.RightMargin = CFloat.valueOf(s2, 0f);
					return;
				}
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1566).Equals(s))
				{
					this.BottomMargin = CFloat.valueOf(s2, 0f);
				}
			}
		}
	}
}
