/*
 * Registers the report detail screen, which ReportFrm_DataActivity's GoTo_NextActivity opens, as
 * an activity titled 报表明细; all behaviour comes from the XH_Message base class.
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
    [Activity(Label="报表明细")]
    public class Report_Detail_Activity:XH_Message.Report_Detail_Activity
    {
    }
}
