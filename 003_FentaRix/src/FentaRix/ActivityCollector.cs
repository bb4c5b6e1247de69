using System.Collections.Generic;
using Android.App;

namespace FentaRix
{
    /// <summary>開啟中的畫面: the screens that registered themselves when they were created.</summary>
    public class ActivityCollector
    {
        public static readonly ActivityCollector Instance = new ActivityCollector();

        private readonly List<Activity> activities = new List<Activity>();

        public void AddActivity(Activity activity)
        {
            lock (activities)
            {
                if (!activities.Contains(activity))
                {
                    activities.Add(activity);
                }
            }
        }
    }

    /// <summary>The application's registry of screens (the same list as ActivityCollector).</summary>
    public static class MyApplication
    {
        public static void RegisterActivity(Activity activity)
        {
            ActivityCollector.Instance.AddActivity(activity);
        }
    }
}
