/*
 * A LinearLayout that carries an untyped Obj_Tab reference set and read elsewhere; it adds no
 * layout behavior.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public class User_LinearLayout : LinearLayout
    {
        public object Obj_Tab;//存放 LinearLayout 學名 添加的連結分頁
        public User_LinearLayout(Context context)
               : base(context)
        {
        }
    }
}
