
namespace XH_Bill
{
    /// <summary>State of the bill screen that the save step (Bill_Activity.Save_Update_Bill.cs) reads when it ends.</summary>
    internal static class Change_Bill_Class
    {
        /// <summary>The bill screen has already been closed: the save's success message then has nothing to close.
        /// Nothing in the project sets it, so it stays false.</summary>
        public static bool Bill_Activity_IsClose;
    }
}
