namespace XH_Login
{
    /// <summary>
    /// DataSet_XML_Message 中信息与打印信息表的表名（自定义首页的“信息”“打印”两组由这两张表的 AddOKIsSet 行组成）
    /// </summary>
    public static class Message_Constant
    {
        /// <summary>
        /// 信息表（列 Description、AddOKIsSet）
        /// </summary>
        public const string MessageTable = "Message_Table";
        /// <summary>
        /// 打印信息表（列 offset、Description、ItemID、AddOKIsSet）
        /// </summary>
        public const string PrintMessageTable = "Print_Message";
    }
}
