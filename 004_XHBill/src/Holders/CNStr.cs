namespace XH_Bill
{
    /// <summary>
    /// Column names and values of the detail control settings rows that Set_D_Ctrl_Edit reads
    /// (Bill_Check_Activity.Set_D_Ctrl_Edit.cs). Values as the serial-number copy of the same method compares with
    /// at the same places (006 Bill_SN_Activity.Set_D_Ctrl_Edit.cs Set_D_Ctrl_Edit): the control-type, read-only
    /// and attribute columns, the control kinds, the two hints and the column types of the detail
    /// fields. The two stock names that 006 matches against hidden strings need constants for the
    /// case labels here, so they follow the D_ naming.
    /// </summary>
    internal static class CNStr
    {
        // columns of a control settings row
        public const string c_TableLine_CtrlType = "CtrlType";
        public const string c_TableLine_CtrlReadOnly = "IsReadOnly";
        public const string c_TableLine_FieldType = "CtrlAttribute";

        // control kinds (CtrlType)
        public const string c_CtrlType_TextBox = "Edit";
        public const string c_CtrlType_NumBox = "Edit_N";
        public const string c_CtrlType_DateTime = "Edit_D";
        public const string c_CtrlType_Date = "ComBox";
        public const string c_CtrlType_ComboBox = "Select_Text";
        public const string c_CtrlType_MultiCtrl = "Select_Text_D";
        public const string c_CtrlType_TextbuttonCtrl = "Select_Text_N";

        // attributes of a text box (CtrlAttribute)
        public const string c_FieldType_decimal = "decimal";
        public const string c_FieldType_Int = "int";

        // hints of a pick field and of a read-only one
        public const string c_Hint_Select = "点击选择";
        public const string c_Hint_NoInput = "";

        // column types of the detail fields (CtrlMessage.ColumnType)
        public const string c_TableLine_ColumnType_BarCode = "D_BarCode";
        public const string c_TableLine_ColumnType_GoodsName = "D_GoodsName";
        public const string c_TableLine_ColumnType_Price = "D_Price";
        public const string c_TableLine_ColumnType_UnitName = "D_UnitName";
        public const string c_TableLine_ColumnType_UnitRate = "D_UnitRate";
        public const string c_TableLine_ColumnType_Discount = "D_Discount";
        public const string c_TableLine_ColumnType_Tax = "D_Tax";
        public const string c_TableLine_ColumnType_GoodsNumber = "D_GoodsNumber";
        public const string c_TableLine_ColumnType_BatchNo = "D_BatchNo";
        public const string c_TableLine_ColumnType_BatchNo_ProductDate = "D_BatchNo_ProductDate";
        public const string c_TableLine_ColumnType_BatchNo_ValidDate = "D_BatchNo_ValidDate";
        public const string c_TableLine_ColumnType_IsGift = "D_IsGift";
        public const string c_TableLine_ColumnType_Stock = "D_Stock";
        public const string c_TableLine_ColumnType_InStock = "D_InStock";
        public const string c_TableLine_ColumnType_Stock_Position = "D_Stock_Position";
        public const string c_TableLine_ColumnType_OutInStock = "D_OutInStock";
        public const string c_TableLine_ColumnType_OutStock = "D_OutStock";
        public const string c_TableLine_ColumnType_OutInStock_Position = "D_OutInStock_Position";
        public const string c_TableLine_ColumnType_StockNumber = "StockNumber";
        public const string c_TableLine_ColumnType_Color = "D_Color";
        public const string c_TableLine_ColumnType_Size = "D_Size";
        public const string c_TableLine_ColumnType_Auxiliary = "D_Auxiliary";
        public const string c_TableLine_ColumnType_Obj1 = "D_Obj1";
        public const string c_TableLine_ColumnType_Obj2 = "D_Obj2";
        public const string c_TableLine_ColumnType_Obj3 = "D_Obj3";
        public const string c_TableLine_ColumnType_Obj4 = "D_Obj4";
        public const string c_TableLine_ColumnType_Obj5 = "D_Obj5";
        public const string c_TableLine_ColumnType_AllocationPrice = "D_AllocationPrice";
        public const string c_TableLine_ColumnType_LargeUnit = "D_LargeUnit";
        public const string c_TableLine_ColumnType_LargeQty = "D_LargeQty";
        public const string c_TableLine_ColumnType_MediumUnit = "D_MediumUnit";
        public const string c_TableLine_ColumnType_MediumQty = "D_MediumQty";
        public const string c_TableLine_ColumnType_DiscountPrice = "D_DiscountPrice";
        public const string c_TableLine_ColumnType_OriginalPrice = "D_OriginalPrice";
        public const string c_TableLine_ColumnType_CostPrice = "D_CostPrice";
        public const string c_TableLine_ColumnType_GiftQty = "D_GiftQty";
        public const string c_TableLine_ColumnType_TaxPrice = "D_TaxPrice";
    }

    /// <summary>
    /// Column types of the detail fields as the assembly bill's Set_D_Ctrl_Edit switches on
    /// (Bill_Assemble_Activity.Set_D_Ctrl_Edit.cs): the same values as CNStr (006 Set_D_Ctrl_Edit), plus the two
    /// selector kinds it compares the settings row's ColumnType with ("Select_Text" where 006 has it;
    /// the salesman selector is its own name).
    /// </summary>
    internal static class ColName
    {
        public const string D_AllocationPrice = CNStr.c_TableLine_ColumnType_AllocationPrice;
        public const string D_OriginalPrice = CNStr.c_TableLine_ColumnType_OriginalPrice;
        public const string D_CostPrice = CNStr.c_TableLine_ColumnType_CostPrice;
        public const string D_DiscountPrice = CNStr.c_TableLine_ColumnType_DiscountPrice;
        public const string D_LargeUnit = CNStr.c_TableLine_ColumnType_LargeUnit;
        public const string D_LargeQty = CNStr.c_TableLine_ColumnType_LargeQty;
        public const string D_MediumUnit = CNStr.c_TableLine_ColumnType_MediumUnit;
        public const string D_MediumQty = CNStr.c_TableLine_ColumnType_MediumQty;
        public const string D_GiftQty = CNStr.c_TableLine_ColumnType_GiftQty;
        public const string D_TaxPrice = CNStr.c_TableLine_ColumnType_TaxPrice;
        public const string barcode = CNStr.c_TableLine_ColumnType_BarCode;
        public const string GoodsName = CNStr.c_TableLine_ColumnType_GoodsName;
        public const string UnitName = CNStr.c_TableLine_ColumnType_UnitName;
        public const string UnitRate = CNStr.c_TableLine_ColumnType_UnitRate;
        public const string Price = CNStr.c_TableLine_ColumnType_Price;
        public const string GoodsNumber = CNStr.c_TableLine_ColumnType_GoodsNumber;
        public const string GoodsBatchno = CNStr.c_TableLine_ColumnType_BatchNo;
        public const string ProductDate = CNStr.c_TableLine_ColumnType_BatchNo_ProductDate;
        public const string ValidDate = CNStr.c_TableLine_ColumnType_BatchNo_ValidDate;
        public const string IsGift = CNStr.c_TableLine_ColumnType_IsGift;
        public const string Discount = CNStr.c_TableLine_ColumnType_Discount;
        public const string TaxRate = CNStr.c_TableLine_ColumnType_Tax;
        public const string Stock = CNStr.c_TableLine_ColumnType_Stock;
        public const string StockArea = CNStr.c_TableLine_ColumnType_Stock_Position;
        public const string OutInStock = CNStr.c_TableLine_ColumnType_OutInStock;
        public const string OutInStockArea = CNStr.c_TableLine_ColumnType_OutInStock_Position;
        public const string StockNumber = CNStr.c_TableLine_ColumnType_StockNumber;
        public const string Color = CNStr.c_TableLine_ColumnType_Color;
        public const string Size = CNStr.c_TableLine_ColumnType_Size;
        public const string Auxiliary = CNStr.c_TableLine_ColumnType_Auxiliary;
        public const string Obj1 = CNStr.c_TableLine_ColumnType_Obj1;
        public const string Obj2 = CNStr.c_TableLine_ColumnType_Obj2;
        public const string Obj3 = CNStr.c_TableLine_ColumnType_Obj3;
        public const string Obj4 = CNStr.c_TableLine_ColumnType_Obj4;
        public const string Obj5 = CNStr.c_TableLine_ColumnType_Obj5;
        public const string WareHouseSelectControl = CNStr.c_CtrlType_ComboBox;
        public const string SalesManSelectControl = "SalesManSelectControl";
    }

    /// <summary>Control kinds of the assembly bill's settings rows (006 Set_D_Ctrl_Edit values at the same places).</summary>
    internal static class ColType
    {
        public const string inputtext = CNStr.c_CtrlType_TextBox;
        public const string NumberPick = CNStr.c_CtrlType_NumBox;
        public const string ComboBox = CNStr.c_CtrlType_Date;
        public const string MultiCombox = CNStr.c_CtrlType_DateTime;
        public const string Computation = CNStr.c_CtrlType_MultiCtrl;
        public const string ClassType = CNStr.c_CtrlType_TextbuttonCtrl;
    }

    /// <summary>Text box attributes of the assembly bill's settings rows (TextType column).</summary>
    internal static class TextType
    {
        public const string FloatType = CNStr.c_FieldType_decimal;
        public const string SIntType = CNStr.c_FieldType_Int;
        public const string DateType = "DateType";
    }
}
