using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// 屏幕尺寸 for the quick-scan dialog of Bill_Assemble_Activity.31.cs (helper p004h): the screen width the app measured
    /// at start (CommonVariable.Android_ScreenWidth).
    /// </summary>
    public class CountSizeHelper
    {
        readonly Context context;

        CountSizeHelper(Context context)
        {
            this.context = context;
        }

        public static CountSizeHelper Instance(Context context)
        {
            return new CountSizeHelper(context);
        }

        public int getScreenWidth()
        {
            return Global_Variables.CommonVariable.Android_ScreenWidth;
        }
    }

    /// <summary>
    /// 控件尺寸 for the quick-scan dialog of Bill_Assemble_Activity.31.cs (helper p004h): a view in the dialog's row gets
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

    /// <summary>条码 column names of the serial-number pick table (Bill_Assemble_Activity.31.cs), named as the batch pick
    /// table's "BatchNo" column.</summary>
    public static class Function_Barcode
    {
        public const string Barcode_SeriesNo_ColumnName = "SeriesNo";
    }
}
