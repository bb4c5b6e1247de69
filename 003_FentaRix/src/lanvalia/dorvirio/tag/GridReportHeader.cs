/*
 * Holds one report header band with its name, height, a RepeatOnPage string and its controls.
 * Controls come in only as a GridItemList whose ListType is Control: Item forwards it to ListItem,
 * and the list setter appends its members to ControlList. setValue reads attributes, and dispose
 * releases the controls a single time, leaving later setter calls without effect.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
	//
	// 报表Header
	//
	public class GridReportHeader : BaseGridItem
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
		// 该段是否每页出现
		//
		public string RepeatOnPage;
		
		//
		// 构造
		//
		public GridReportHeader()
		{
			this.RepeatOnPage = "";
			this.mIsDisposed = false;
			base.Type = GridItemType.ReportHeader;
			this.ControlList = new List<BaseGridControlItem>();
		}
		
		//
		// 释放
		//
		public override void dispose()
		{
			// base.dispose is called before the guard, so it runs on every call, while the code
			// below runs only on the first.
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
			this.RepeatOnPage = null;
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
				// The base keeps the container whatever its type, but only a non-empty Control
				// list is copied; a member that is not a BaseGridControlItem makes the cast throw.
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
			if (s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1626)))
			{
				this.RepeatOnPage = GridValueUtil.getString(s2);
			}
		}
	}
}
