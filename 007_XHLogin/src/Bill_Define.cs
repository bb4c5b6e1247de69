namespace XH_Login
{
    /// <summary>
    /// 经费/报账版本的单据类型代码。MainShow_List 与 MenuJson.json 的每一项以单据类型代码开头
    /// （"代码/x/方向"），FunctionSet.Open_Bill 也按此代码查作业权限，所以每个常量的值就是代码本身。
    /// </summary>
    public static class Bill_Define
    {
        /// <summary>
        /// 预算拨款单（公共经费）
        /// </summary>
        public const string IRP = "IRP";
        /// <summary>
        /// 单位拨款单（单位经费）
        /// </summary>
        public const string DRP = "DRP";
        /// <summary>
        /// 报账申请
        /// </summary>
        public const string RCC = "RCC";
        /// <summary>
        /// 报账申请列表（征求）
        /// </summary>
        public const string FFE = "FFE";
        /// <summary>
        /// 报账查询
        /// </summary>
        public const string ETC = "ETC";
        /// <summary>
        /// 报账查询（与 ETC 同时开放）
        /// </summary>
        public const string SN_CE = "SN_CE";
        /// <summary>
        /// 不在核算查询中显示的单据
        /// </summary>
        public const string LOC = "LOC";
        /// <summary>
        /// 单位经费中保留方向值的单据（与 RCC 同）
        /// </summary>
        public const string UCL = "UCL";
        /// <summary>
        /// 常用功能：快捷网格最后的添加格，其分组值就是网格点击里打开自定义首页（Shortcut_Menu_Add）的 "-1"
        /// </summary>
        public const string SN_NU = "-1";
    }
}
