namespace XH_Message
{
    /// <summary>
    /// 商品详细资料界面的常量：Intent 参数名（与 Show_Goods_Frm 传入的一致）、系统参数名、配置文件名和出错提示
    /// </summary>
    public static class Show_Goods_Icon
    {
        /// <summary>
        /// 显示资料项配置（"名称/字段"，逗号分隔），Intent 参数
        /// </summary>
        public const string Goods_Extras_Str = "LabShowStr";
        /// <summary>
        /// 当前行位置（Intent 参数）；也用作资料项配置表中“是否显示”列的列名
        /// </summary>
        public const string SelectIndex_Str = "VagueListitemPostion";
        /// <summary>
        /// 资料项配置表中资料项(字段)列的列名
        /// </summary>
        public const string SelectLabEN_Str = "SelectLabEN";
        /// <summary>
        /// 资料项配置文件名
        /// </summary>
        public const string ConfigFileName = "Show_Goods_Icon";
        /// <summary>
        /// 现存量查询（Intent 参数与系统参数同名）
        /// </summary>
        public const string Goods_StockSelect_Str = "SelectStock";
        /// <summary>
        /// 库存显示列（Intent 参数与系统参数同名）
        /// </summary>
        public const string Goods_StockShowColumn_Str = "StoreShowColumn";
        /// <summary>
        /// 库存查询所用的商品编号列（Intent 参数与系统参数同名）
        /// </summary>
        public const string Goods_StockGoodsID_Str = "Stock_GoodsID";
        /// <summary>
        /// 单个仓库库存数量查询语句（系统参数，含 GoodsIDValue、StoreIDValue 占位）
        /// </summary>
        public const string Goods_StockNumber_Str = "StoreNumber";
        /// <summary>
        /// 条码表中查不到时再查的商品表（系统参数）
        /// </summary>
        public const string Goods_StockFindName_Str = "GoodsFindName";
        /// <summary>
        /// 记住上次价签打印份数的文本文件名
        /// </summary>
        public const string PriceTag_Print_Print_Count_Str = "PriceTag_Print_Count";
        /// <summary>
        /// 显示商品资料出错提示
        /// </summary>
        public const string GoodsShow_ImageButtonLeftErr_Str = "显示商品资料出错！";
        /// <summary>
        /// 查询商品出错提示
        /// </summary>
        public const string GoodsShow_SelectBtn_ClickErr_Str = "查询商品出错！";
    }
}
