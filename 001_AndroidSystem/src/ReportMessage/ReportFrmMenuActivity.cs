/*
 * Report menu screen that, through IReportMenu, opens ReportFrm_DataActivity and hands it the
 * menu's bundle; creation is left entirely to the XH_Message base class.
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

using Mono.Data.Sqlite;
using View=Android.Views.View;
using Point=Android.Graphics.Point;
using Android.Telephony;

using FentaRix;


namespace AndroidSystem.ReportMessage
{
    [Activity(Label ="报表查询菜单")]
    public class ReportFrmMenuActivity : XH_Message.ReportFrmMenuActivity,XH_Message.IReportMenu
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        public bool GoTo_NextActivity(Context context, ref Bundle bundle)
        {
            Intent intent = new Intent(this, typeof(ReportFrm_DataActivity));

            intent.PutExtras(bundle);
            // The same bundle goes into the intent's extras and is also passed as StartActivity's
            // options argument; the method then returns false to its caller.
            StartActivity(intent, bundle);
            return false ;
        }
    }
}
