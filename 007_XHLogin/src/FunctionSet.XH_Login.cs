namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            // 密码存储模式（系统参数 Get_Pw_StoreType 的取值）；"" 与 "文字" 为明文
            /// <summary>
            /// 密码取自人员模块表
            /// </summary>
            public const string mGlobeEnterToSqlitePwRandomStr = "mGlobeEnterToSqlitePwRandomStr";
            /// <summary>
            /// MD5 密码（见 LoginActivity_Old 中的比较）
            /// </summary>
            public const string mGlobeEnterToSqlitePwLenStr16 = "mGlobeEnterToSqlitePwLenStr16";
            /// <summary>
            /// MD5 密码（见 LoginActivity_Old 中的比较）
            /// </summary>
            public const string mGlobeEnterToSqlitePwLenStr32 = "mGlobeEnterToSqlitePwLenStr32";
            /// <summary>
            /// 密码以字节存储，与 LoginActivity 中的 "XH_ZFT_SEC_UserPws" 模式相同
            /// </summary>
            public const string mGlobeEnterToSqlitePwRandomByteStr = "XH_ZFT_SEC_UserPws";
        }
    }
}
