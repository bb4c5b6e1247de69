// Stand-in for Android's Activity.Application (android.app.Activity#getApplication): the app's Application object,
// which Bill_Assemble_Activity.31.cs hands to a size helper as a context. The host makes the app's [Application] object
// and keeps it as the application context; an app without one has no Application object (null).
namespace Android.App
{
    public partial class Activity
    {
        public Application Application => Host.ApplicationContext as Application;
    }
}
