using Android.Content;

namespace XH_Bill
{
    // Members of Auto_Bill_Class that the code uses and no file declares, worked out from their callers.
    public partial class Auto_Bill_Class
    {
        /// <summary>应用上下文: the app's context, for reading string resources from the background pass.</summary>
        private static Context AppContext { get { return Android.App.Application.Context; } }
    }
}
