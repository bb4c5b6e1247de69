using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// 控件尺寸 for the quick-scan dialog of Bill_Assemble_Activity.Show_RefreshCtrl.cs: a view in the dialog's row gets
    /// Width percent of the given width unit and the height of Height design pixels; the view is returned for the row.
    /// </summary>
    public static class ViewSizeHelper
    {
        public static View SetViewSize(View view, int Width, int Height, double WidthUnit)
        {
            view.LayoutParameters = new LinearLayout.LayoutParams((int)(Width * WidthUnit / 100), Global_Variables.FunctionSet.GetAndroid_Height(Height));
            return view;
        }
    }
}
