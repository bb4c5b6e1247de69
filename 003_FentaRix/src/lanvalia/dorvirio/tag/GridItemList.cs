/*
 * A container node that collects child items of one kind, recorded in ListType, while its own Type
 * is always Items so owners can recognise it in their Item setters and copy its members into their
 * typed lists. Item appends each non-null child, and setValue ignores attributes.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;

namespace lanvalia.dorvirio.tag
{
	//
	// 列表
	// 包含了Parameter、SectionGroup、ReportHeader、ReportFooter等
	//
	public class GridItemList : BaseGridItem
	{
		//
		// 子对象
		//
		public List<BaseGridItem> ItemList;
		//
		// 类型
		//
		public GridItemType ListType;
		// 是否已经释放
		private bool mIsDisposed;
		
		//
		// 构造
		//
		public GridItemList(GridItemType listType)
		{
			this.mIsDisposed = false;
			this.ItemList = new List<BaseGridItem>();
			base.Type = GridItemType.Items;
			this.ListType = listType;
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
			if (this.ItemList != null)
			{
				// Only the references are dropped here; the children are not disposed, since the
				// owners that copied them dispose their own lists.
				this.ItemList.Clear();
			}
			this.ItemList = null;
			this.mIsDisposed = true;
		}
		
		//
		// 子对象
		//
		public override BaseGridItem Item
		{
			set
			{
				if (this.mIsDisposed || value == null || this.ItemList == null)
				{
					return;
				}
				this.ItemList.Add(value);
			}
		}
		
		//
		// 属性
		//
		public override void setValue(string s, string s2)
		{
		}
	}
}
