// s1's addition to Android.Views.View and Android.Widget.TextView (owned by s2): the constructors that Xamarin's
// generated bindings (002 BadgeView) chain to. There is no Java peer here, so the view has no context.
using System;
using Android.Runtime;

namespace Android.Views
{
    public partial class View
    {
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : this((Android.Content.Context)null) { Handle = javaReference; }
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
