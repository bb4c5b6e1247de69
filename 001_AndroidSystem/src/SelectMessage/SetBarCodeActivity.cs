using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using FentaRix;
using FentaRix.Logic;
using sqldb=FentaRix.SqlData.SQLDB;  //这种写法避免了与mono.data中的SqliteDatatable.Sqldatabase冲突
using XH_Login.SoftSystem;
using AndroidSystem.SoftClass;
using XH_Class;
using FentaRix.Tools;
using XH_Message.SoftCode;

namespace AndroidSystem.SelectMessage
{
    /// <summary>
    /// Registers the barcode entry screen with Android under this namespace; all behaviour comes
    /// from the base activity.
    /// </summary>
    [Activity(Label = "条码录入")]
    public class SetBarCodeActivity : XH_Message.SetBarCodeActivity
    {
    }
}
