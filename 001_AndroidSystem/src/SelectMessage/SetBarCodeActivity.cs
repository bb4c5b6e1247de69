/*
 * Registers the barcode entry screen as an activity titled 条码录入, inheriting all behaviour from
 * XH_Message.SetBarCodeActivity.
 */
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

namespace AndroidSystem.SelectMessage
{
    [Activity(Label = "条码录入")]
    public class SetBarCodeActivity : XH_Message.SetBarCodeActivity
    {
    }
}
