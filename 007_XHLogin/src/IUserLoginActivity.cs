/*
 * Declares the hooks an implementer fills in for a login screen; most hand results back through
 * ref parameters, not return values, and two return SQL text as strings.
 */
using Android.Content;

namespace XH_Login
{
    public interface IUserLoginActivity
    {        
        /// <summary>
        /// 判断是否能选择用户
        /// </summary>
        /// <param name="IsSelect"></param>
        void IsSelectUser(ref bool IsSelect);

        /// <summary>
        /// Takes a name and a password, then writes the matching user name and user ID back through
        /// the two ref parameters.
        /// </summary>
        void SelectUser_ReturnData(string _Name,string Pwd, ref string UserName,ref string UserID);

        void Set_TitleValue(Context context, ref string Lab_Title_Value, ref string Lab_Book_Value, ref string Lab_User_Value, ref string Lab_Pw_Value);
        
        /// <summary>
        /// 根据用户ID取密码
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="UserPw"></param>
        /// <param name="PW"></param>
        void Other_UserPw(Context context,string UserID, ref string UserPw, ref string PW);

        void GoTo_NextActivity(Context context);

        string Other_BooksSqlStr(Context context);

        string Other_UserSqlStr(Context context,string sql ,bool IsOnline);

        /// <summary>
        /// IsDef is passed by ref, so the implementer can change the caller's flag.
        /// </summary>
        void GOTO_ServerSET(Context context, ref bool IsDef);

        void Set_UserCode_ColumnName(ref string Code_ColumnName);

    }
}
