using FentaRix;

namespace XH_Bill
{
    /// <summary>该用户的网络编号: the signed-in user's id (CommonVariable.OpenID).</summary>
    public static class CommonDataSource
    {
        public static string User_NetID => Global_Variables.CommonVariable.OpenID;
    }
}
