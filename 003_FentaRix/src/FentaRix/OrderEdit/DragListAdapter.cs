/*
 * Backs a list view with a mutable list of OrderEditData rows and animates drag reordering. The
 * list given to the constructor is stored by reference, so ExChange and AddDragItem reorder the
 * caller's list. A drag controller sets the hidden position, direction flag and row height through
 * the setters. GetView then hides the dragged row's content and slides the rows on one side of it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Collections.Generic;
using Android.Media;
using Android.Views.Animations;
using Java.Lang;

namespace FentaRix.OrderEdit
{
    public class DragListAdapter : BaseAdapter<OrderEditData>
    {
        public List<OrderEditData> m_ArrayTitles; //listView 里的内容
        private Activity context;
        /// <summary>
        /// -1 matches no row, since positions start at 0, so nothing is hidden until
        /// SetInvisiblePosition is called.
        /// </summary>
        private int invisiblePosition = -1;
        bool needcreateprevioususerlist = true; //当向上或向下拖动操作后，页面重新刷新,需生成新listView的标记  
        public bool isHidden; //是否市隐藏  
        private bool showDropItem;
        /// <summary>
        /// Going by the checks in GetView: -1 means no slide, 1 slides rows below invisiblePosition
        /// up, and 0 slides rows above it down.
        /// </summary>
        private int lastFlag = -1; //是否最后一个动作  

        public event OrderEditItemClickHander OrderEditItemClick;

        public List<OrderEditData> Items
        {
            get { return m_ArrayTitles; }
        }

        public DragListAdapter(Activity context, List<OrderEditData> arrayTitles)
        {
            this.context = context;
            this.m_ArrayTitles = arrayTitles;
        }


        /**
        * 显示放下的ITEM
        * 
        */
        public void ShowDropItem(bool showItem)
        {
            this.showDropItem = showItem;
        }

        /// <summary>
        /// 设置隐藏那个item
        /// </summary>
        /// <param name="position"></param>
        public void SetInvisiblePosition(int position)
        {
            invisiblePosition = position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            int tempPosition = position;
            OrderEditData curData = m_ArrayTitles[tempPosition];
            // A recycled row is reused only when it is a LinearLayout; null or any other view is
            // replaced by a freshly inflated OrderEditItem layout.
            if (convertView == null || !(convertView is LinearLayout))
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.OrderEditItem, parent, false);
            }
            RelativeLayout layitem = convertView.FindViewById<RelativeLayout>(Resource.Id.OrderEditItem_RelativeLayout11);
            layitem.SetBackgroundResource(Resource.Drawable.Layout_ALL);

            TextView goodsText = convertView.FindViewById<TextView>(Resource.Id.OrderEditItemText);
            ImageView imageView = convertView.FindViewById<ImageView>(Resource.Id.OrderEditItemImage);
            ImageView goodsLinkBnt = convertView.FindViewById<ImageView>(Resource.Id.OrderEditItemLink);

            goodsText.SetText(curData.Text, TextView.BufferType.Normal);
            // Text and icon carry the row position as their tag, while the link arrow carries the
            // data item itself.
            goodsText.Tag = position;

            goodsText.TextSize = curData.FontSize;
            goodsText.SetTextColor(Global_Variables.CommonVariable.EditTextColor);

            imageView.Tag = position;
            imageView.SetImageResource(Resource.Drawable.list_icon);
            goodsLinkBnt.SetImageResource(Resource.Drawable.setting_jiantou);
            goodsLinkBnt.Tag = curData;
            // Visibility and animation are reset on every call because a recycled view may still
            // be hidden or offset from the row it showed before.
            goodsText.Visibility = ViewStates.Visible;
            imageView.Visibility = ViewStates.Visible;
            goodsLinkBnt.Visibility = ViewStates.Visible;
            convertView.ClearAnimation();
            if (needcreateprevioususerlist)
            {
                // Invisible, not Gone, keeps the row's height in the list while its content is
                // hidden, unless ShowDropItem(true) asks to show it.
                if (tempPosition == invisiblePosition && !showDropItem)
                {
                    goodsText.Visibility = ViewStates.Invisible;
                    imageView.Visibility = ViewStates.Invisible;
                    goodsLinkBnt.Visibility = ViewStates.Invisible;
                }
                if (lastFlag != -1)
                {
                    // Example: lastFlag 1, invisiblePosition 2 and animationHeight 80 draw rows 3
                    // and after 80 px higher, and FillAfter keeps them there until the next
                    // GetView clears the animation.
                    if (lastFlag == 1)
                    {
                        if (tempPosition > invisiblePosition)
                        {
                            Animation animation = GetFromSelfAnimation(0, -animationHeight);
                            convertView.StartAnimation(animation);
                        }
                    }
                    else if (lastFlag == 0)
                    {
                        // With lastFlag 0, the same values move rows 0 and 1 down by 80 px
                        // instead.
                        if (tempPosition < invisiblePosition)
                        {
                            Animation animation = GetFromSelfAnimation(0, animationHeight);
                            convertView.StartAnimation(animation);
                        }
                    }
                }
            }
            return convertView;
        }

        /**
        * 交换item,并且控制alpha值，实现exchang的效果
        * */
        public void ExChange(int startPosition, int endPosition)
        {
            // Example with [A,B,C,D]: moving 1 to 3 inserts B at 4 and then removes index 1,
            // giving [A,C,D,B]. Moving 3 to 1 inserts D at 1 and then removes the old copy, now at
            // 4, giving [A,D,B,C]. Equal positions leave the list unchanged.
            OrderEditData item = this[startPosition];
            //数据源的顺序
            if (startPosition < endPosition)
            {
                m_ArrayTitles.Insert(endPosition + 1, item);
                m_ArrayTitles.RemoveAt(startPosition);
            }
            else
            {
                m_ArrayTitles.Insert(endPosition, item);
                m_ArrayTitles.RemoveAt(startPosition + 1);
            }
            needcreateprevioususerlist = true;
        }

        public override int Count
        {
            get { return m_ArrayTitles.Count; }
        }

        public override OrderEditData this[int position]
        {
            get
            {
                return this.m_ArrayTitles[position];
            }
        }

        /// <summary>
        /// Ids equal positions, so an item's id changes whenever ExChange moves it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Replaces the item at start with obj in place; the count does not change.
        /// </summary>
        public void AddDragItem(int start, OrderEditData obj)
        {
            m_ArrayTitles.RemoveAt(start);
            m_ArrayTitles.Insert(start, obj);
        }

        public void SetIsSameDragDirection(bool value)
        {
        }

        public void SetLastFlag(int flag)
        {
            this.lastFlag = flag;
        }
        int animationHeight;

        public void SetHeight(int value)
        {
            animationHeight = value;
        }

        public void SetCurrentDragPosition(int position)
        {

        }

        /// <summary>
        /// Moves the view from its own place to an offset of x, y pixels over 100 ms at linear
        /// speed; FillAfter leaves it drawn at that offset.
        /// </summary>
        public Animation GetFromSelfAnimation(int x, int y)
        {
            TranslateAnimation go = new TranslateAnimation(Dimension.RelativeToSelf, 0.0f,
                  Dimension.Absolute, x, Dimension.RelativeToSelf, 0.0f, Dimension.Absolute,
                  y);
            go.SetInterpolator(context, Android.Resource.Animation.LinearInterpolator);
            go.FillAfter = true;
            go.Duration = 100;
            go.SetInterpolator(context, Android.Resource.Animation.LinearInterpolator);
            return go;
        }

        /// <summary>
        /// The reverse of GetFromSelfAnimation: the view starts drawn x, y pixels off and slides
        /// back to its own place.
        /// </summary>
        public Animation GetToSelfAnimation(int x, int y)
        {
            TranslateAnimation go = new TranslateAnimation(Dimension.Absolute, x,
                  Dimension.RelativeToSelf, 0.0f, Dimension.Absolute, y,
                  Dimension.RelativeToSelf, 0.0f);
            go.SetInterpolator(context, Android.Resource.Animation.LinearInterpolator);
            go.FillAfter = true;
            go.Duration = 100;
            go.SetInterpolator(context, Android.Resource.Animation.LinearInterpolator);
            return go;
        }

    }
}
