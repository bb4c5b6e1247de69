/*
 * Represents one report parameter with a name and a tag string, filled only through setValue; it
 * takes no children, so its Item setter discards any value. Disposing clears the tag and makes
 * later setValue calls do nothing.
 */
using System;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.tag
{
	//
	// 参数
	//
	public class GridParameter : BaseGridItem
	{
		//
		// Sql参数标记
		//
		public string Tag;
		// 是否已经释放
		private bool mIsDisposed;
		
		//
		// 构造
		//
		public GridParameter()
		{
			this.Tag = "";
			this.mIsDisposed = false;
			base.Type = GridItemType.Parameter;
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
			this.Tag = null;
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
			// The two keys are tested independently with no early return; the key looked up with
			// 1050 is the same one the header and footer classes use for Name.
			if (!this.mIsDisposed && !CString.isNullOrEmpty(s) && s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1050)))
			{
				base.Name = GridValueUtil.getString(s2);
			}
			if (!this.mIsDisposed && !CString.isNullOrEmpty(s) && s.Equals(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1484)))
			{
				this.Tag = GridValueUtil.getString(s2);
			}
		}
	}
}
