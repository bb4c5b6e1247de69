using Android.App;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        protected partial class User_Privilege
        {
            /// <summary>Columns summed for the quantity and amount totals of the tool bar (.22.cs); empty until the rights are read.</summary>
            public static string SumAmont_Column = "";
            public static string SumCount_Column = "";

            /// <summary>Whether the price look-up searches outgoing prices (.36.cs).</summary>
            public static bool SqlSearch_IsPrice_out = false;
        }
    }
}
