/*
 * Holds one group header band of a report: its name, height, a visibility string and the controls
 * placed in it. Children arrive through the Item setter, which accepts only a GridItemList and
 * hands it to ListItem, where a list of Control type is copied into ControlList. Attribute pairs
 * arrive through setValue, and dispose releases the controls once and leaves the object inert,
 * since every setter checks mIsDisposed first.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
	//
	// 报表Group头
	//
	public class GridGroupHeader : BaseGridItem
	{
		//
		// 子对象
		//
		public List<BaseGridControlItem> ControlList;
		//
		// 高度
		//
		public float Height;
		// 是否已经释放
		private bool mIsDisposed;
		//
		// 是否可见
		//
		public string Visible;
		
		//
		// 构造
		//
		public GridGroupHeader()
		{
			this.Visible = "";
			this.mIsDisposed = false;
			base.Type = GridItemType.ReportHeader;
			this.ControlList = new List<BaseGridControlItem>();
		}
		
		//
		// 释放
		//
		public override void dispose()
		{
			// base.dispose runs on every call; only the code after the guard is limited to the
			// first call.
			base.dispose();
			if (this.mIsDisposed)
			{
				return;
			}
			if (!CList.isNullOrEmpty(this.ControlList))
			{
				foreach (BaseGridControlItem current in this.ControlList)
				{
					current.dispose();
				}
				this.ControlList.Clear();
			}
			this.Visible = null;
			this.ControlList = null;
			this.mIsDisposed = true;
		}
		
		//
		// 子对象
		//
		public override BaseGridItem Item
		{
			set
			{
				if (!this.mIsDisposed && value != null && value.Type == GridItemType.Items)
				{
					this.ListItem = (GridItemList)value;
				}
			}
		}
		
		//
		// 子对象列表
		//
		public override GridItemList ListItem
		{
			get
			{
				return base.ListItem;
			}
			set
			{
				base.ListItem = value;
				// The base keeps the container whatever its ListType, but only a non-empty Control
				// list is copied; each member is cast to BaseGridControlItem, so a member of
				// another type throws InvalidCastException.
				if (!this.mIsDisposed && value != null && !CList.isNullOrEmpty(value.ItemList) && value.ListType == GridItemType.Control && this.ControlList != null)
				{
					foreach (BaseGridItem current in value.ItemList)
					{
						this.ControlList.Add((BaseGridControlItem)current);
					}
				}
			}
		}
		
		//
		// 属性
		//
		public override void setValue(string s, string s2)
		{
			if (this.mIsDisposed || CString.isNullOrEmpty(s))
			{
				return;
			}
			if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1050)))
			{
				base.Name = GridValueUtil.getString(s2);
				return;
			}
			if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1076)))
			{
				this.Height = CFloat.valueOf(s2, 5f);
			}
			if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1466)))
			{
				this.Visible = GridValueUtil.getString(s2);
			}
		}
	}
}
