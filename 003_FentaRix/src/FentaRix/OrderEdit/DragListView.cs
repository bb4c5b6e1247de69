/*
 * Lets the user reorder a ListView's rows by Android drag and drop, sliding neighbouring rows as
 * the dragged row passes them and handing the move to the adapter on drop. A touch-down left of a
 * row's drag icon records the start position, hides that row through the adapter and starts a
 * system drag with a DragShadowBuilder snapshot. Location events then go through OnDragEvent to
 * DoScroller, which nudges the list near its edges, and to ChangeItem, which animates rows one
 * step at a time while moving dragPosition. Drop calls StopDrag, and Ended shows the hidden row
 * again. The adapter must be a DragListAdapter, and rows with IsLock set neither start a drag nor
 * take part in a move.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using FentaRix.OrderEdit;

namespace FentaRix.OrderEdit
{
    public class DragListView : ListView
    {
        /// <summary>
        /// Kept in a field so the shadow builder for the current drag stays referenced while the
        /// drag runs.
        /// </summary>
        FentaRix.OrderEdit.DragShadowBuilder builder;

        /// <summary>
        /// 开始拖拽的位置
        /// </summary>
        int startPosition;

        /// <summary>
        /// 放下的位置
        /// </summary>
        int dropPosition;

        /// <summary>
        /// 当前拖拽到的位置
        /// </summary>
        int dragPosition;

        /// <summary>
        /// 是否锁定列表
        /// </summary>
        bool _isLock = false;
        public bool IsLock
        {
            get
            {
                return _isLock;
            }
            set
            {
                // When IsLock is true, OnInterceptTouchEvent and OnDragEvent fall through to the
                // base ListView, so no new drag starts and a running drag's events are no longer
                // handled here.
                if (_isLock != value)
                {
                    _isLock = value;
                }
            }
        }

        public override IListAdapter Adapter
        {
            get
            {
                return base.Adapter;
            }

            set
            {
                if (base.Adapter != value)
                {
                    base.Adapter = value;
                    // A new adapter starts with IsChange false, so order changes are counted per
                    // adapter.
                    this.IsChange = false;
                }
            }
        }

        DragHandler DragHandler = new DragHandler();

        /// <summary>
        /// 拖拽方向
        /// </summary>
        bool IsDragDown = true;

        /// <summary>
        /// 拖拽动画的时长
        /// </summary>
        private static readonly int animtime = 200;

        /// <summary>
        /// 是否有改变项目顺序
        /// </summary>
        public bool IsChange { get; private set; }

        public DragListView(Context context)
            : this(context, null, 0)
        {
        }

        public DragListView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// Last step direction in ChangeItem: -1 before any step, 0 after a downward step, 1 after
        /// an upward step; a change between 0 and 1 flips IsDragDown.
        /// </summary>
        int directionFlag = -1;

        public DragListView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            // All three constructors reach this one, so every instance draws on a hardware layer.
            this.SetLayerType(LayerType.Hardware, null);
        }

        bool isInit = false;
        /// <summary>
        /// Measured once by InitScrollSize on the first valid touch-down; scrollMap is recomputed
        /// by each DoScroller call.
        /// </summary>
        int upScrollBounce, dowmScrollBounce, itemHeight, scrollMap;

        private void InitScrollSize()
        {
            isInit = true;
            // With a height of 800 pixels, rows above y = 200 scroll the list one way and rows
            // below y = 400 the other; between them scrollMap is 0.
            upScrollBounce = Height / 4;
            dowmScrollBounce = Height * 2 / 4;
            int[] DragView_pos = new Int32[2];
            int[] DropView_pos = new Int32[2];
            ViewGroup DragView = (ViewGroup)GetChildAt(0);
            ViewGroup DropView = (ViewGroup)GetChildAt(1);

            if (DragView != null)
                DragView.GetLocationOnScreen(DragView_pos);
            else
                return;

            if (DropView != null)
            {
                DropView.GetLocationOnScreen(DropView_pos);
                // Row height is the screen distance between the tops of the first two visible
                // children; with fewer than two children the method returns early and itemHeight
                // keeps its previous value, while isInit is already true.
                itemHeight = Math.Abs(DropView_pos[1] - DragView_pos[1]);
            }
            else { return; }
        }

        /// <summary>
        /// 手接触到ListView的监听
        /// </summary>
        /// <param name="ev"></param>
        /// <returns></returns>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Down && IsLock == false)
            {
                int x = (int)ev.GetX();
                int y = (int)ev.GetY();

                // All three positions start at the touched row; ChangeItem then moves dragPosition
                // and dropPosition as the drag passes other rows.
                startPosition = dragPosition = dropPosition = PointToPosition(x, y);
                // 无效的point
                if (dropPosition == ListView.InvalidPosition)
                {
                    return base.OnInterceptTouchEvent(ev);
                }

                if (!isInit)
                {
                    InitScrollSize();
                }

                // 获取可拖动的View
                ViewGroup item = (ViewGroup)GetChildAt(dropPosition
                        - FirstVisiblePosition);
                DragListAdapter adpter = (DragListAdapter)Adapter;
                // A locked row cannot be picked up; returning false leaves the touch to the row's
                // own views.
                if (adpter.Items[startPosition].IsLock) return false;

                View dragger = item.FindViewById(Resource.Id.OrderEditItemImage);
                // A drag starts only when the touch is left of the drag icon's right edge, so
                // touches elsewhere in the row do not start a drag.
                if (dragger != null && x < dragger.Right)
                {

                    // 根据item生成一个图片快照
                    item.DestroyDrawingCache();
                    item.DrawingCacheEnabled = true;
                    item.SetBackgroundColor(Android.Graphics.Color.Rgb(85, 85, 85));  // 设置背景色

                    // The adapter is told to hide the start row and refresh before the drag
                    // starts, so only the shadow shows the row while it moves.
                    SetShowDropItem();
                    adpter.SetInvisiblePosition(startPosition);
                    adpter.NotifyDataSetChanged();
                    StartDragAndDrop(item);
                }
                // False is returned whether or not a drag started, so the ListView does not take
                // over the touch stream here.
                return false;
            }
            return base.OnInterceptTouchEvent(ev);
        }

        /// <summary>
        /// 使要删除的那一项在不可见的位置
        /// </summary>
        private void SetShowDropItem()
        {
            ((DragListAdapter)Adapter).ShowDropItem(false);
        }

        /// <summary>
        /// 启动拖拽事件
        /// </summary>
        /// <param name="dragger"></param>
        private void StartDragAndDrop(View dragger)
        {
            this.builder = new FentaRix.OrderEdit.DragShadowBuilder(dragger);
            // No clip data or local state is passed; the positions this class keeps in its fields
            // describe the drag.
            this.StartDrag(null, builder, null, 0);
        }

        /// <summary>
        /// 拖拽事件监听回调
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnDragEvent(DragEvent e)
        {
            // Events are handled here only while a drag began on a valid row and the list is not
            // locked; otherwise the base class gets them.
            if (dropPosition != ListView.InvalidPosition && this.IsLock == false)
            {
                switch (e.Action)
                {
                    case DragAction.Started:
                        return true;
                    case DragAction.Entered:
                        return true;
                    case DragAction.Exited:
                        return true;
                    // The swap is done on Drop; Ended shows the dragged row again and refreshes, so
                    // a drag released outside the list leaves the data unchanged.
                    case DragAction.Drop:	// 放下拖拽项时会调用此事件
                        if (IsLock == false) StopDrag();
                        return true;
                    case DragAction.Ended:	// 当拖拽结束后会调用此事件
                        if (IsLock == false)
                        {
                            ((DragListAdapter)Adapter).SetInvisiblePosition(ListView.InvalidPosition);
                            ((DragListAdapter)Adapter).ShowDropItem(true);
                            ((DragListAdapter)Adapter).NotifyDataSetChanged();
                        }
                        return true;
                    default:
                        // Every other action, such as location updates, lands here: the row under
                        // the pointer is found, the list scrolled and rows animated toward it.
                        if (IsLock == false && startPosition != ListView.InvalidPosition)
                        {
                            int x = (int)e.GetX();
                            int y = (int)e.GetY();
                            int tempPosition = PointToPosition(x, y);

                            DoScroller(y);

                            ChangeItem(tempPosition);

                            // IsChange is set on any location event, even when the pointer has not
                            // yet left the start row.
                            if (this.IsChange == false)
                            {
                                this.IsChange = true;
                            }


                        }
                        return true;
                }
            }
            return base.OnDragEvent(e);
        }

        /// <summary>
        /// 控制是否产生动画行为
        /// </summary>
        /// <param name="position"></param>
        private void ChangeItem(int position)
        {
            DragListAdapter adapter = (DragListAdapter)Adapter;

            // Passing over a locked row only refreshes the adapter; dragPosition and dropPosition
            // stay where they were.
            if (position != ListView.InvalidPosition && adapter[position].IsLock)
            {
                adapter.NotifyDataSetChanged();
                return;
            }

            if (position == ListView.InvalidPosition
                    || position == dragPosition)
            {
                return;
            }

            dropPosition = position;

            // Each loop step moves dragPosition by one row and animates one neighbour, so a jump
            // from row 2 to row 4 animates rows 3 and 4 in turn.
            int MoveCount = position - dragPosition;
            int MoveCountAbs = Math.Abs(MoveCount);

            for (int i = 1; i <= MoveCountAbs; i++)
            {
                int Y;
                int moveMap;
                if (MoveCount > 0)
                {
                    // The first step of a drag only records its direction; a later step in the
                    // other direction flips IsDragDown so that rows already moved are animated
                    // back.
                    if (directionFlag == -1)
                    {
                        directionFlag = 0;   //后面高，不做处理
                        IsDragDown = true;
                    }

                    if (directionFlag == 1)
                    {
                        directionFlag = 0;  //来回拖的时候做出处理
                        IsDragDown = !IsDragDown; ;
                    }

                    if (IsDragDown)
                    {
                        // Moving down, the row just below the current drag slot is animated; with
                        // IsDragDown true and dragPosition 2 that is row 3, shifted by
                        // -itemHeight, i.e. one row up.
                        ChangeMap = dragPosition + 1;
                    }
                    else
                    {
                        // After a reversal, if the pointer is still below the start row, the next
                        // row down is animated and IsDragDown flips back; otherwise the row at the
                        // slot itself is animated back into place.
                        if (startPosition < position)
                        {
                            ChangeMap = dragPosition + 1;
                            IsDragDown = !IsDragDown; ;
                        }
                        else
                        {
                            ChangeMap = dragPosition;
                        }

                    }
                    Y = 0;
                    moveMap = -itemHeight;
                    dragPosition++;
                }
                else
                {
                    if (directionFlag == -1)
                    {
                        directionFlag = 1;   //前面高，不做处理
                        IsDragDown = true;

                    }

                    if (directionFlag == 0)
                    {
                        directionFlag = 1;   //来回拖的时候做出处理
                        IsDragDown = !IsDragDown; ;
                    }

                    if (IsDragDown)
                    {
                        // Mirror of the downward case: with dragPosition 5 and IsDragDown true,
                        // row 4 is animated down by itemHeight.
                        ChangeMap = dragPosition - 1;
                    }
                    else
                    {
                        if (startPosition > position)
                        {
                            ChangeMap = dragPosition - 1;
                            IsDragDown = !IsDragDown; ;
                        }
                        else
                        {
                            ChangeMap = dragPosition;
                        }


                    }
                    Y = 0;
                    moveMap = itemHeight;
                    dragPosition--;
                }

                // The row height and current direction go to the adapter on every step, before the
                // neighbour row is animated.
                adapter.SetHeight(itemHeight);
                adapter.SetIsSameDragDirection(IsDragDown);
                // ChangeMap is an adapter position, so the first visible position is subtracted to
                // get the child index among on-screen views.
                View moveView = GetChildAt(ChangeMap
                        - FirstVisiblePosition);
                Android.Views.Animations.Animation animation;
                // A row moving away from its place uses GetFromSelfAnimation; a row returning uses
                // GetToSelfAnimation with the opposite offset, starting displaced and ending at
                // its layout position.
                if (IsDragDown == true)
                {
                    animation = this.GetFromSelfAnimation(Y, moveMap);
                }
                else
                {
                    animation = this.GetToSelfAnimation(Y, -moveMap);
                }
                moveView.StartAnimation(animation);

            }
        }

        /// <summary>
        /// Adapter position of the neighbour row animated in the current ChangeItem step.
        /// </summary>
        private int ChangeMap;

        /// <summary>
        /// 停止拖拽事件
        /// </summary>
        public void StopDrag()
        {
            // Only the direction is reset here; directionFlag keeps its last value.
            IsDragDown = true;
            DragListAdapter adapter = (DragListAdapter)Adapter;
            // ExChange is called only when the row actually moved and neither end is locked; a
            // drop on the start row still clears the hidden row below.
            if (startPosition != dropPosition && adapter[startPosition].IsLock == false && adapter[dropPosition].IsLock == false)
            {
                // 数据转移
                adapter.ExChange(startPosition, dropPosition);
            }
            // The hidden row is cleared and shown again in every case, then the adapter redraws
            // all rows, which clears the translate animations kept by FillAfter.
            adapter.SetInvisiblePosition(ListView.InvalidPosition);
            adapter.ShowDropItem(true);
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// scroll
        /// </summary>
        /// <param name="y"></param>
        public void DoScroller(int y)
        {
            // scrollMap is a pixel offset for the dragged row's top: positive moves the list
            // content down, showing earlier rows, negative shows later ones.
            if (y < upScrollBounce)
            {
                // With upScrollBounce 200 and y = 100, scrollMap is 1 + 100 / 10 = 11.
                scrollMap = 1 + (upScrollBounce - y) / 10;

            }
            else if (y > dowmScrollBounce)
            {

                // With dowmScrollBounce 400 and y = 500, this is -(101) / 10, which integer
                // division truncates to -10.
                scrollMap = -(1 + (y - dowmScrollBounce)) / 10;
            }
            else
            {
                scrollMap = 0;
            }

            View views = GetChildAt(dragPosition - FirstVisiblePosition);
            // The dragged slot's row is re-placed at its current top plus scrollMap, which scrolls
            // the list by that many pixels each location event.
            SetSelectionFromTop(dragPosition, views.Top + scrollMap);
        }


        /// <summary>
        /// 开始动画
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public Android.Views.Animations.Animation GetFromSelfAnimation(int x, int y)
        {
            // Moves the view from its layout position to the absolute offset (x, y); FillAfter
            // keeps it at the offset after the 200 ms run.
            Android.Views.Animations.TranslateAnimation translateAnimation = new Android.Views.Animations.TranslateAnimation(Android.Views.Animations.Dimension.RelativeToSelf, 0.0f, Android.Views.Animations.Dimension.Absolute, x, Android.Views.Animations.Dimension.RelativeToSelf, 0.0f, Android.Views.Animations.Dimension.Absolute, y);
            translateAnimation.SetInterpolator(Context, Android.Resource.Anim.AccelerateInterpolator);
            translateAnimation.FillAfter = true;
            translateAnimation.Duration = animtime;
            translateAnimation.SetInterpolator(Context, Android.Resource.Anim.AccelerateInterpolator);
            return (translateAnimation);
        }

        /// <summary>
        /// 开始动画
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public Android.Views.Animations.Animation GetToSelfAnimation(int x, int y)
        {
            // Starts the view at the absolute offset (x, y) and moves it back to its layout
            // position.
            Android.Views.Animations.TranslateAnimation translateAnimation = new Android.Views.Animations.TranslateAnimation(
                Android.Views.Animations.Dimension.Absolute, x,
                Android.Views.Animations.Dimension.RelativeToSelf, 0.0f,
                Android.Views.Animations.Dimension.Absolute, y,
                Android.Views.Animations.Dimension.RelativeToSelf, 0.0f);
            translateAnimation.SetInterpolator(Context, Android.Resource.Anim.AccelerateInterpolator);
            translateAnimation.FillAfter = true;
            translateAnimation.Duration = animtime;
            translateAnimation.SetInterpolator(Context, Android.Resource.Anim.AccelerateInterpolator);
            return (translateAnimation);
        }

        /// <summary>
        /// Clears IsChange, e.g. after the caller has stored the new order.
        /// </summary>
        public void SetChange()
        {
            SetChange(false);
        }

        public void SetChange(bool value)
        {
            this.IsChange = value;
        }
    }
}
