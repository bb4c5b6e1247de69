using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Java.Lang;

namespace FentaRix.OrderEdit
{
#if REPEATED_MEMBER // repeat of OrderEditAdapter in OrderEditAdapter.cs, whose ItemClick the screen uses
    /// <summary>
    /// Shows each editable item with a drag handle and an arrow icon whose taps are raised through
    /// ClickItemRed.
    /// </summary>
    class OrderEditAdapter : BaseAdapter<OrderEditData>
    {

        Android.App.Activity activity;
        private List<OrderEditData> items;

        int invisiblePosition = 0;

        bool isDropItemVisible = false;

        public List<OrderEditData> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// 拖拽的时候隐藏此Item
        /// </summary>
        public int InvisiblePosition
        {
            get { return invisiblePosition; }
            set { invisiblePosition = value; }
        }

        /// <summary>
        /// 是否显示要拖拽的Item
        /// </summary>
        public bool IsDropItemVisible
        {
            get { return isDropItemVisible; }
            set { isDropItemVisible = value; }
        }

        LayoutInflater inflater;

        public event OrderEditItemClickHander ClickItemRed;

        public OrderEditAdapter(Activity act, List<OrderEditData> Item,bool vis)
        {
            activity = act;
            inflater = LayoutInflater.From(this.activity);
            Items = Item;
            InvisiblePosition = 0;
            IsDropItemVisible = vis;
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override int ViewTypeCount
        {
            get
            {
                return base.ViewTypeCount;
            }
        }

        public override OrderEditData this[int position]
        {
            get
            {
                return Items[position];
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int GetItemViewType(int position)
        {
            return base.GetItemViewType(position);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            OrderEditData el = Items[position];
            View back = convertView;
            // Recycled views are reused only when they are LinearLayouts; anything else is
            // inflated fresh.
            if (convertView == null || convertView is LinearLayout == false)
                back = activity.LayoutInflater.Inflate(Resource.Layout.OrderEditItem, parent, false);

            RelativeLayout Item_RelativeLayout11 = back.FindViewById<RelativeLayout>(Resource.Id.OrderEditItem_RelativeLayout11);

            TextView text = back.FindViewById<TextView>(Resource.Id.OrderEditItemText);
            ImageView enlarge = back.FindViewById<ImageView>(Resource.Id.OrderEditItemImage);
            ImageView linkicon = back.FindViewById<ImageView>(Resource.Id.OrderEditItemLink);

            // 去掉焦点
            Item_RelativeLayout11.Focusable = false;
            text.Focusable = false;
            enlarge.Focusable = false;
            linkicon.Focusable = false;


            // Tags hold the position this view currently shows and change when the view is
            // recycled.
            enlarge.Tag = position;


            text.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
            text.SetText(el.Text, TextView.BufferType.Normal);
            text.Tag = position;
            text.TextSize = el.FontSize;

            enlarge.SetImageResource(Resource.Drawable.list_icon);
            linkicon.SetImageResource(Resource.Drawable.setting_jiantou);

            // The handler is removed before it is added, so a recycled view keeps a single
            // subscription and one tap raises ClickItemRed once.
            linkicon.Click -= Linkicon_Click;
            linkicon.Click += Linkicon_Click;
            // The tag carries the item so the click handler can report it without a position
            // lookup.
            linkicon.Tag = el;

            return back;
        }

        /// <summary>
        /// Passes the tapped item when the sender is a View; otherwise the raw sender or null.
        /// </summary>
        private void Linkicon_Click(object sender, System.EventArgs e)
        {
            if (ClickItemRed != null)
            {
                if (sender != null)
                {
                    if (sender is View)
                    {
                        ClickItemRed((sender as View).Tag as OrderEditData, e);
                    }
                    else
                    {
                        ClickItemRed(sender, e);
                    }
                }
                else
                {
                    ClickItemRed(null, e);
                }
            }
        }

    }
#endif

    /// <summary>
    /// Data for one form field row; IsLock keeps it fixed during reordering.
    /// </summary>
    public class OrderEditData : Java.Lang.Object
    {
        private string _ID; //序号编码
        private string _Text; //内容
        private bool _OrderShow = false; //是否显示排序
        private bool _CheckerShow = false;//是否显示选择框
        private bool _ClearContent = false;//是否可清除
        private bool _ContentIsNotNull = false;//内容是否为空，如果不为空则不可修改

        private float _FontSize = 0f;
        private ControlType _Type;

        /// <summary>
        /// 排序编码
        /// </summary>
        public string ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
            }
        }

        /// <summary>
        /// 显示的内容
        /// </summary>
        public string Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                this._Text = value;
            }
        }

        /// <summary>
        /// 是否显示排序
        /// </summary>
        public bool OrderShow
        {
            get
            {
                return this._OrderShow;
            }
            set
            {
                this._OrderShow = value;
            }
        }

        /// <summary>
        /// 是否显示选择框
        /// </summary>
        public bool CheckerShow
        {
            get
            {
                return this._CheckerShow;
            }
            set
            {
                this._CheckerShow = value;
            }
        }

        /// <summary>
        /// 控件的值是否可清除，为True时如果文本为空，不能做为条件
        /// </summary>
        public bool ClearContent
        {
            get
            {
                return this._ClearContent;
            }
            set
            {
                this._ClearContent = value;
            }
        }

        /// <summary>
        /// 控件内容是否为空，为True时不允许更改，
        /// 一般ClearContent为False ，CoutentIsNotNull为True时用在时间和原单据带出来的日期控件
        /// </summary>
        public bool ContentIsNotNull
        {
            get
            {
                return this._ContentIsNotNull;
            }
            set
            {
                this._ContentIsNotNull = value;
            }
        }

        /// <summary>
        /// 文本字体大小
        /// </summary>
        public float FontSize
        {
            get
            {
                return this._FontSize;
            }
            set
            {
                this._FontSize = value;
            }
        }

        /// <summary>
        /// 元素类型
        /// <para>0文本,1列表,2下拉框,3密码框,4复选框,5时间框,6多行文本,9其他</para>
        /// </summary>
        public ControlType Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this._Type = value;
            }
        }

        bool _IsLock = false;
        public bool IsLock
        {
            get
            {
                return _IsLock;
            }

            set
            {
                _IsLock = value;
            }
        }
    }
}
