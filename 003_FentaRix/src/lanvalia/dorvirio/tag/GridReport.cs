/*
 * Root of a report tree: it holds the title and version, one font, one printer and one detail
 * grid, plus lists of parameters, report headers, report footers and sections. The Item setter
 * routes single children by their Type and passes GridItemList containers to ListItem, which
 * copies the members into the list matching the container's ListType. dispose tears the tree down
 * child by child, and findParameterByName searches the loaded parameters.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
	//
	// 报表
	//
	public class GridReport : BaseGridItem
	{
		//
		// 明细
		//
		public GridDetailGrid DetailGrid;
		//
		// 字体
		//
		public GridFont Font;
		//
		// 参数
		//
		public List<GridParameter> ParameterList;
		//
		// 打印
		//
		public GridPrinter Printer;
		//
		// SectionGroup
		//
		public List<GridSection> SectionList;
		//
		// ReportHeader
		//
		public List<GridReportHeader> ReportHeaderList;
		//
		// ReportFooter
		//
		public List<GridReportFooter> ReportFooterList;
		//
		// 标题
		//
		public string Title;
		//
		// 版本
		//
		public string Version;
		// 是否已经释放
		private bool mIsDisposed;
		
		//
		// 构造
		//
		public GridReport()
		{
			this.mIsDisposed = false;
			base.Type = GridItemType.Report;
			this.ParameterList = new List<GridParameter>();
			this.SectionList = new List<GridSection>();
			this.ReportHeaderList = new List<GridReportHeader>();
			this.ReportFooterList = new List<GridReportFooter>();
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
			this.Version = null;
			// Each owned child is disposed before its field is nulled, and each list's members are
			// disposed before the list is cleared and dropped.
			this.Title = null;
			if (this.Printer != null)
			{
				this.Printer.dispose();
			}
			this.Printer = null;
			if (this.DetailGrid != null)
			{
				this.DetailGrid.dispose();
			}
			this.DetailGrid = null;
			if (!CList.isNullOrEmpty(this.ParameterList))
			{
				foreach (GridParameter current in this.ParameterList)
				{
					current.dispose();
				}
				this.ParameterList.Clear();
			}
			this.ParameterList = null;
			if (!CList.isNullOrEmpty(this.ReportHeaderList))
			{
				foreach (GridReportHeader current2 in this.ReportHeaderList)
				{
					current2.dispose();
				}
				this.ReportHeaderList.Clear();
			}
			this.ReportHeaderList = null;
			if (!CList.isNullOrEmpty(this.ReportFooterList))
			{
				foreach (GridReportFooter current3 in this.ReportFooterList)
				{
					current3.dispose();
				}
				this.ReportFooterList.Clear();
			}
			this.ReportFooterList = null;
			if (!CList.isNullOrEmpty(this.SectionList))
			{
				foreach (GridSection current4 in this.SectionList)
				{
					current4.dispose();
				}
				this.SectionList.Clear();
			}
			this.SectionList = null;
			this.mIsDisposed = true;
		}
		
		//
		// 子对象
		//
		public override BaseGridItem Item
		{
			set
			{
				if (!this.mIsDisposed && value != null)
				{
					// Single children are assigned by Type, so a later Font, Printer or DetailGrid
					// replaces an earlier one; any other type except Items is ignored.
					if (value.Type == GridItemType.Font)
					{
						this.Font = (GridFont)value;
						return;
					}
					if (value.Type == GridItemType.Printer)
					{
						this.Printer = (GridPrinter)value;
						return;
					}
					if (value.Type == GridItemType.DetailGrid)
					{
						this.DetailGrid = (GridDetailGrid)value;
						return;
					}
					if (value.Type == GridItemType.Items)
					{
						this.ListItem = (GridItemList)value;
					}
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
				// After dispose the list fields are null, which keeps the Parameter, ReportHeader
				// and ReportFooter branches below from adding anything.
				if (value != null && value.ListType != null && !CList.isNullOrEmpty(value.ItemList))
				{
					// Each typed branch casts every member to its list's element type and then
					// returns, so one container fills exactly one list; a member of the wrong type
					// throws InvalidCastException.
					if (value.ListType == GridItemType.Parameter && this.ParameterList != null)
					{
						foreach (BaseGridItem current in value.ItemList)
						{
							this.ParameterList.Add((GridParameter)current);
						}
						return;
					}
					if (value.ListType == GridItemType.ReportHeader && this.ReportHeaderList != null)
					{
						foreach (BaseGridItem current2 in value.ItemList)
						{
							this.ReportHeaderList.Add((GridReportHeader)current2);
						}
						return;
					}
					if (value.ListType == GridItemType.ReportFooter && this.ReportFooterList != null)
					{
						foreach (BaseGridItem current3 in value.ItemList)
						{
							this.ReportFooterList.Add((GridReportFooter)current3);
						}
						return;
					}
					// Any container not matched above reaches this branch while SectionList is
					// non-null; a member that is not a GridSection fails the cast and the empty
					// catch drops it, so the remaining members are still added.
					if (value.ListType == GridItemType.Section || this.SectionList != null)
					{
						foreach (BaseGridItem current4 in value.ItemList)
						{
							try
							{
								this.SectionList.Add((GridSection)current4);
							}
							catch
							{
							}
						}
					}
				}
			}
		}
		
		//
		// findParameterByName
		//
		public virtual GridParameter findParameterByName(string s)
		{
			// Returns null when disposed, when there are no parameters or when s is null or empty;
			// otherwise the first parameter whose Name equals s, compared case-sensitively.
			if (this.mIsDisposed || CList.isNullOrEmpty(this.ParameterList) || CString.isNullOrEmpty(s))
			{
				return null;
			}
			foreach (GridParameter current in this.ParameterList)
			{
				if (s.Equals(current.Name))
				{
					return current;
				}
			}
			return null;
		}
		
		//
		// 属性
		//
		public override void setValue(string s, string s2)
		{
			if (!this.mIsDisposed && !CString.isNullOrEmpty(s))
			{
				// Only these two keys are recognised; any other key leaves the report unchanged.
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1594).Equals(s))
				{
					this.Version = GridValueUtil.getString(s2);
					return;
				}
				if (le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1612).Equals(s))
				{
					this.Title = GridValueUtil.getString(s2);
				}
			}
		}
	}
}
