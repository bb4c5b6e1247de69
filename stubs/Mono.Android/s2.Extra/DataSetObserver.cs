// Stand-in for Android.Database.DataSetObserver (the Android.Database namespace is s1's): what adapters tell
// the views that show them when their data changes.
namespace Android.Database
{
    /// <summary>Told when an adapter's data changes.</summary>
    public abstract partial class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}
