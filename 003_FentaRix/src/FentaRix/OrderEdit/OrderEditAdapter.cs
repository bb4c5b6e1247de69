namespace FentaRix.OrderEdit
{
	using System;
	using System.Collections.Generic;
	using Android.App;
	using Android.Content;
	using Android.Views;
	using Android.Widget;
	using Android.Util;

	using FentaRix.OrderEdit;

	/// <summary>
	/// 订单编辑列表适配器
	/// </summary>
	class OrderEditAdapter : BaseAdapter<OrderEditData>
	{
		/// <summary>
		/// 主页面对象
		/// </summary>
		Activity _activity;

		/// <summary>
		/// 数据源
		/// </summary>
		List<OrderEditData> _items;

		/// <summary>
		/// 选中项
		/// </summary>
		private int _selectedItem;

		/// <summary>
		/// 是否能编辑
		/// </summary>
		private bool _editable;

		/// <summary>
		/// 布局生成器
		/// </summary>
		LayoutInflater _inflater;

		/// <summary>
		/// 单击事件
		/// </summary>
		OrderEditItemClickHander _itemClick;

		/// <summary>
		/// 单击事件
		/// </summary>
		public event OrderEditItemClickHander ItemClick
		{
			add
			{
				this._itemClick += value;
			}
			remove
			{
				this._itemClick -= value;
			}
		}

		/// <summary>
		/// 对象构造函数
		/// </summary>
		/// <param name="activity">主页面对象</param> 
		/// <param name="items">数据源</param>
		/// <param name="editable">是否能编辑</param>
		public OrderEditAdapter(Activity activity, List<OrderEditData> items, bool editable)
		{
			this._activity = activity;
			this._inflater = LayoutInflater.From(this._activity);
			this.Items = items;
			// The selection starts at the first row, even for an empty list.
			this.SelectedItem = 0;
			this.Editable = editable;
		}

		public override int Count
		{
			get
			{
				// Items must be set before the list asks for Count, or this throws.
				return this.Items.Count;
			}
		}

		public override int ViewTypeCount
		{
			get
			{
				return base.ViewTypeCount;
			}
		}

		public override OrderEditData this[int b]
		{
			get
			{
				return this.Items[b];
			}
		}

		/// <summary>
		/// 获取ID
		/// </summary>
		/// <param name="b">行号(索引)</param>
		/// <returns>
		/// 返回ID
		/// </returns>
		public override long GetItemId(int b)
		{
			// The row position serves as the id, so ids change when entries are inserted or
			// removed.
			return b;
		}

		/// <summary>
		/// 获取类型
		/// </summary>
		/// <param name="b">行号(索引)</param>
		/// <returns>
		/// 返回类型
		/// </returns>
		public override int GetItemViewType(int b)
		{
			return base.GetItemViewType(b);
		}

		/// <summary>
		/// 获取视图
		/// </summary>
		/// <param name="b">行号(索引)</param>
		/// <param name="c">旧视图</param>
		/// <param name="e">父级视图</param>
		/// <returns>
		/// 返回视图
		/// </returns>
		public override View GetView(int b, View c, ViewGroup e)
		{
			var f = this.Items[b];

			var h = c;
			// Only a recycled LinearLayout is reused. Anything else, including null, gets a fresh
			// row inflated without attaching it to the parent.
			if (c == null || !(c is LinearLayout))
			{
				h = this._activity.LayoutInflater.Inflate(Resource.Layout.OrderEditItem, e, false);
			} 
			var i = h.FindViewById<RelativeLayout>(Resource.Id.OrderEditItem_RelativeLayout11);
			var l = h.FindViewById<TextView>(Resource.Id.OrderEditItemText);
			var m = h.FindViewById<ImageView>(Resource.Id.OrderEditItemImage);
			var n = h.FindViewById<ImageView>(Resource.Id.OrderEditItemLink);

			// Child views give up focus so they do not take row selection away from the list.
			i.Focusable = false;
			l.Focusable = false;
			m.Focusable = false;
			n.Focusable = false;

			// The text Tag holds the row index, unlike the link Tag, which holds the entry.
			l.SetTextColor(Global_Variables.CommonVariable.EditTextColor); l.SetText(f.Text, TextView.BufferType.Normal); l.Tag = b; l.TextSize = f.FontSize;
			m.Tag = b; m.SetImageResource(Resource.Drawable.list_icon);
			// The link icon's Tag holds the entry itself, which is what OnLinkClick reads back.
			n.SetImageResource(Resource.Drawable.Group1); n.Click -= OnLinkClick; n.Click += OnLinkClick; n.Tag = f;

			return h;
		}

		/// <summary>
		/// 单击事件
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="e">事件参数</param>
		private void OnLinkClick(object sender, EventArgs e)
		{
			if (_itemClick != null)
			{
				if (sender != null)
				{
					if (sender is View)
					{
						var view = (View)sender;
						// A View sender always carries its row's OrderEditData in Tag, so
						// listeners receive the entry as sender, not the icon.
						_itemClick((OrderEditData)view.Tag, e);
					}
					else
					{
						// A sender that is not a View is passed on as-is, so listeners must check
						// the sender's type before casting.
						_itemClick(sender, e);
					}
				}
				else
				{
					_itemClick(sender, e);
				}
			}
		}
		#region 属性
		/// <summary>
		/// 数据源
		/// </summary>
		public List<OrderEditData> Items
		{
			get { return this._items; }
			set { this._items = value; }
		}
		/// <summary>
		/// 选中项
		/// </summary>
		public int SelectedItem
		{
			get { return this._selectedItem; }
			set { this._selectedItem = value; }
		}

		/// <summary>
		/// 是否能编辑
		/// </summary>
		public bool Editable
		{
			get { return this._editable; }
			set { this._editable = value; }
		}
		#endregion
	}
}
