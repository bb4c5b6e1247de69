namespace MelriVia
{
    /// <summary>
    /// Column names and values of the bill's detail-control settings rows (the XML control table that
    /// Set_D_Ctrl_Edit reads): the control-type column and its kinds, the read-only and attribute
    /// columns, and the column types of the detail fields. The values are the ones the serial-number
    /// copy of the same method (006 Bill_SN_Activity.Set_D_Ctrl_Edit.cs Set_D_Ctrl_Edit) compares with.
    /// </summary>
    internal static class D_CtrlSetting
    {
        // columns of a control settings row
        public const string ControlType = "CtrlType";
        public const string IsReadOnly = "IsReadOnly";
        public const string Attribute = "CtrlAttribute";

        // control kinds (CtrlType)
        public const string TextBox = "Edit";
        public const string NumberBox = "Edit_N";
        public const string Date = "Edit_D";
        public const string MultiText = "ComBox";
        public const string ComboBox = "Select_Text";
        public const string SelectText = "Select_Text_D";
        public const string ImageSelect = "Select_Text_N";

        // attributes of a text box (CtrlAttribute)
        public const string AttrValue = "decimal";
        public const string AttrInt = "int";

        // column types of the detail fields (CtrlMessage.ColumnType)
        public const string BarCode = "D_BarCode";
        public const string GoodsName = "D_GoodsName";
        public const string Price = "D_Price";
        public const string UnitName = "D_UnitName";
        public const string UnitRate = "D_UnitRate";
        public const string Discount = "D_Discount";
        public const string Tax = "D_Tax";
        public const string GoodsNumber = "D_GoodsNumber";
        public const string BatchNo = "D_BatchNo";
        public const string BatchNo_ProductDate = "D_BatchNo_ProductDate";
        public const string BatchNo_ValidDate = "D_BatchNo_ValidDate";
        public const string IsGift = "D_IsGift";
        public const string Stock = "D_Stock";
        // The SN copy matches its alternative stock/out-in-stock names against hidden strings
        // (#6300/#9776, #7780/#9798); a case label needs a constant, so these follow the D_ naming.
        public const string StockName = "D_StockName";
        public const string Stock_Position = "D_Stock_Position";
        public const string OutInStock = "D_OutInStock";
        public const string OutInStockName = "D_OutInStockName";
        public const string OutInStock_Position = "D_OutInStock_Position";
        public const string StockNumber = "StockNumber";
        public const string Goods_Color = "D_Color";
        public const string Goods_Size = "D_Size";
        public const string Auxiliary = "D_Auxiliary";
        public const string Obj1 = "D_Obj1";
        public const string Obj2 = "D_Obj2";
        public const string Obj3 = "D_Obj3";
        public const string Obj4 = "D_Obj4";
        public const string Obj5 = "D_Obj5";
        public const string AllocationPrice = "D_AllocationPrice";
        public const string LargeUnit = "D_LargeUnit";
        public const string LargeQty = "D_LargeQty";
        public const string MediumUnit = "D_MediumUnit";
        public const string MediumQty = "D_MediumQty";
        public const string DiscountPrice = "D_DiscountPrice";
        public const string OriginalPrice = "D_OriginalPrice";
        public const string CostPrice = "D_CostPrice";
        public const string GiftQty = "D_GiftQty";
        public const string TaxPrice = "D_TaxPrice";
    }
}
