/*
 * Groups the header and footer bands of one report section. It takes headers and footers one at a
 * time through Item and sorts each by its Type, so a GridItemList container, whose Type is Items,
 * is ignored; setValue ignores all attributes. dispose disposes every header and footer once and
 * drops both lists.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;

namespace lanvalia.dorvirio.tag
{
	//
	// 段
	//
	public class GridSection : BaseGridItem
	{
		//
		// Footer
		//
		public List<GridReportFooter> FooterList;
		//
		// Header
		//
		public List<GridReportHeader> HeaderList;
		// 是否已经释放
		private bool mIsDisposed;
		
		//
		// 构造
		//
		public GridSection()
		{
			this.mIsDisposed = false;
			base.Type = GridItemType.Section;
			this.HeaderList = new List<GridReportHeader>();
			this.FooterList = new List<GridReportFooter>();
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
			if (!CList.isNullOrEmpty(this.HeaderList))
			{
				foreach (GridReportHeader current in this.HeaderList)
				{
					current.dispose();
				}
				this.HeaderList.Clear();
			}
			this.HeaderList = null;
			if (!CList.isNullOrEmpty(this.FooterList))
			{
				foreach (GridReportFooter current2 in this.FooterList)
				{
					current2.dispose();
				}
				this.FooterList.Clear();
			}
			this.FooterList = null;
			this.mIsDisposed = true;
		}
		
		//
		// 子对象
		//
		public override BaseGridItem Item
		{
			set
			{
				if (this.mIsDisposed || value == null)
				{
					return;
				}
				// A value tagged ReportHeader is cast to GridReportHeader, so an object of another
				// class carrying that tag throws InvalidCastException; other types, and any value
				// after dispose when the lists are null, are ignored.
				if (value.Type == GridItemType.ReportHeader && this.HeaderList != null)
				{
					this.HeaderList.Add((GridReportHeader)value);
					return;
				}
				if (value.Type == GridItemType.ReportFooter && this.FooterList != null)
				{
					this.FooterList.Add((GridReportFooter)value);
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
