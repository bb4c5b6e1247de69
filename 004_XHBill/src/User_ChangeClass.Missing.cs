namespace XH_Bill
{
    // Members of User_ChangeClass that the code uses under a name no file declares, worked out from their callers.
    public partial class User_ChangeClass
    {
        /// <summary>
        /// 客户定制接口 (the handler kept in i_User_Change, set by the initialisation in User_ChangeClass.cs)
        /// </summary>
        private static I_User_Change tJ2eL4ufRw { get { return i_User_Change; } }
    }
}
