/*
 * Describes the columns of a record set by gathering GridField children into mList and letting
 * callers look a field up by name. Fields arrive when a GridItemList of Field type is passed to
 * Item, which forwards it to ListItem; a list of any other type is kept in the base but adds no
 * fields. dispose disposes each field once and nulls the list.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;

namespace lanvalia.dorvirio.tag
{
	//
	// 行设置
	//
	public class GridRecordSet : BaseGridItem
	{
		// 是否已经释放
		private bool mIsDisposed;
		//
		// 列队
		//
		public List<GridField> mList;
		
		//
		// 构造
		//
		public GridRecordSet()
		{
			this.mIsDisposed = false;
			base.Type = GridItemType.RecordSet;
			this.mList = new List<GridField>();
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
			if (!CList.isNullOrEmpty(this.mList))
			{
				foreach (GridField current in this.mList)
				{
					current.dispose();
				}
				this.mList.Clear();
			}
			this.mList = null;
			this.mIsDisposed = true;
		}
		
		//
		// findFieldByName
		//
		public virtual GridField findFieldByName(string s)
		{
			// Returns null when disposed, when no fields are held or when the name is null or
			// empty; otherwise the first field whose Name equals s, so a duplicate name further
			// down is never returned.
			if (this.mIsDisposed || CList.isNullOrEmpty(this.mList) || CString.isNullOrEmpty(s))
			{
				return null;
			}
			foreach (GridField current in this.mList)
			{
				if (s.Equals(current.Name))
				{
					return current;
				}
			}
			return null;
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
				if (!this.mIsDisposed && value != null && !CList.isNullOrEmpty(value.ItemList) && value.ListType == GridItemType.Field && this.mList != null)
				{
					foreach (BaseGridItem current in value.ItemList)
					{
						// A member that is not a GridField makes this cast throw
						// InvalidCastException.
						this.mList.Add((GridField)current);
					}
				}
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
