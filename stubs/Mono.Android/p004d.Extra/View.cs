// Stand-in for more of Android's View and ViewGroup (android.view.View, android.view.ViewGroup): the view with a
// given tag (Bill_Activity.25.cs), and ViewGroup.getChildCount() under its Java name as Bill_Activity.24.cs calls it.
namespace Android.Views
{
    public partial class View
    {
        /// <summary>This view or the first of its descendants whose Tag equals tag; null when none.</summary>
        public View FindViewWithTag(Java.Lang.Object tag)
        {
            if (tag == null) return null;
            if (Tag != null && Tag.Equals(tag)) return this;
            if (this is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    View found = group.GetChildAt(i)?.FindViewWithTag(tag);
                    if (found != null) return found;
                }
            }
            return null;
        }
    }

    public partial class ViewGroup
    {
        public int GetChildCount() => ChildCount;
    }
}

namespace Android.Views
{
    public partial class View
    {
        /// <summary>Draws the view on the canvas. The stand-in's views have no pixels of their own (drawables are blank
        /// placeholders), so the canvas is left as it is.</summary>
        public virtual void Draw(Android.Graphics.Canvas canvas) { }
    }
}
