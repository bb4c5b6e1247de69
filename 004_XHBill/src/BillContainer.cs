using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// 单据容器: the bill screens' sliding container (Resource.Id.BillContainer). It holds the left menu, the right
    /// menu and, added last so that it lies above them, the main content; opening a menu slides the content aside.
    /// Written from its callers in 004 (Bill_Activity, Bill_Check_Activity, Bill_Assemble_Activity, Select_Image_Activity),
    /// 005 and 006.
    /// </summary>
    public class BillContainer : FrameLayout
    {
        public BillContainer(Context context) : base(context) { }
        public BillContainer(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>验单界面</summary>
        public bool IsCheckBill = false;
        /// <summary>选择商品界面</summary>
        public bool IsSelectGoods = false;
        /// <summary>左菜单已打开</summary>
        public bool leftOpened = false;
        /// <summary>右菜单已打开</summary>
        public bool rightOpened = false;
        /// <summary>主内容的水平偏移 (0: at rest)</summary>
        public int contentX = 0;

        /// <summary>主内容 (the last child)</summary>
        public View MainContentView
        {
            get { return ChildCount > 0 ? GetChildAt(ChildCount - 1) : null; }
        }

        /// <summary>打开/关闭左菜单: the content moves right by the left menu's width.</summary>
        public bool AnimatedLeftOpened
        {
            get { return leftOpened; }
            set
            {
                leftOpened = value;
                if (value) { rightOpened = false; }
                View menu = ChildCount > 1 ? GetChildAt(0) : null;
                contentX = value && menu != null ? menu.Width : 0;
            }
        }

        /// <summary>打开/关闭右菜单: the content moves left by the right menu's width.</summary>
        public bool AnimatedRightOpened
        {
            get { return rightOpened; }
            set
            {
                rightOpened = value;
                if (value) { leftOpened = false; }
                View menu = ChildCount > 2 ? GetChildAt(1) : (ChildCount > 1 ? GetChildAt(0) : null);
                contentX = value && menu != null ? -menu.Width : 0;
            }
        }
    }
}
