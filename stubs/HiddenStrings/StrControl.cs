// Stand-in for the hidden-string accessor StrControl with its code table BrushCount_Code, called as
// StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_CodeN, StrControl.Key1) in 004 (XH_Bill, OnLine_Inventory_Activity).
// Each code is the offset its name carries; Decrypt answers with the table's marker for it. The key is not in the project.
public static class StrControl
{
    public const string Key1 = "";

    public static string Decrypt(int code, string key) => HiddenStrings.HiddenStringTable.Get(code);
}

public static class BrushCount_Code
{
    public const int BrushCount_ExecuteScalar_Code262 = 262;
    public const int BrushCount_ExecuteScalar_Code1458 = 1458;
    public const int BrushCount_ExecuteScalar_Code1516 = 1516;
    public const int BrushCount_ExecuteScalar_Code2472 = 2472;
    public const int BrushCount_ExecuteScalar_Code2498 = 2498;
    public const int BrushCount_ExecuteScalar_Code2506 = 2506;
    public const int BrushCount_ExecuteScalar_Code3700 = 3700;
    public const int BrushCount_ExecuteScalar_Code4254 = 4254;
    public const int BrushCount_ExecuteScalar_Code4268 = 4268;
    public const int BrushCount_ExecuteScalar_Code4276 = 4276;
    public const int BrushCount_ExecuteScalar_Code5318 = 5318;
    public const int BrushCount_ExecuteScalar_Code5830 = 5830;
    public const int BrushCount_ExecuteScalar_Code8178 = 8178;
    public const int BrushCount_ExecuteScalar_Code22700 = 22700;
    public const int BrushCount_ExecuteScalar_Code29158 = 29158;
    public const int BrushCount_ExecuteScalar_Code32296 = 32296;
    public const int BrushCount_ExecuteScalar_Code32446 = 32446;
    public const int BrushCount_ExecuteScalar_Code54948 = 54948;
    public const int BrushCount_ExecuteScalar_Code55040 = 55040;
    public const int BrushCount_ExecuteScalar_Code55066 = 55066;
    public const int BrushCount_ExecuteScalar_Code55250 = 55250;
    public const int BrushCount_ExecuteScalar_Code55620 = 55620;
    public const int BrushCount_ExecuteScalar_Code56172 = 56172;
    public const int BrushCount_ExecuteScalar_Code56288 = 56288;
    public const int BrushCount_ExecuteScalar_Code56402 = 56402;
    public const int BrushCount_ExecuteScalar_Code56590 = 56590;
    public const int BrushCount_ExecuteScalar_Code56668 = 56668;
    public const int BrushCount_ExecuteScalar_Code56680 = 56680;
    public const int BrushCount_ExecuteScalar_Code56702 = 56702;
    public const int BrushCount_ExecuteScalar_Code56736 = 56736;
    public const int BrushCount_ExecuteScalar_Code56762 = 56762;
    public const int BrushCount_ExecuteScalar_Code57934 = 57934;
    public const int BrushCount_ExecuteScalar_Code58870 = 58870;
    public const int BrushCount_ExecuteScalar_Code59584 = 59584;
    public const int BrushCount_ExecuteScalar_Code59646 = 59646;
    public const int BrushCount_ExecuteScalar_Code59658 = 59658;
    public const int BrushCount_ExecuteScalar_Code59692 = 59692;
    public const int BrushCount_ExecuteScalar_Code59708 = 59708;
    public const int BrushCount_ExecuteScalar_Code59730 = 59730;
    public const int BrushCount_ExecuteScalar_Code59740 = 59740;
    public const int BrushCount_ExecuteScalar_Code59756 = 59756;
    public const int BrushCount_ExecuteScalar_Code59778 = 59778;
    public const int BrushCount_ExecuteScalar_Code59788 = 59788;
    public const int BrushCount_ExecuteScalar_Code59800 = 59800;
    public const int BrushCount_ExecuteScalar_Code59824 = 59824;
    public const int BrushCount_ExecuteScalar_Code59836 = 59836;
    public const int BrushCount_ExecuteScalar_Code59860 = 59860;
    public const int BrushCount_ExecuteNonQuery_Code84980 = 84980;
    public const int BrushCount_ExecuteScalar_Code85038 = 85038;
    public const int BrushCount_ExecuteScalar_Code85090 = 85090;
    public const int BrushCount_ExecuteScalar_Code85108 = 85108;
    public const int BrushCount_ExecuteScalar_Code85124 = 85124;
    public const int BrushCount_ExecuteScalar_Code85140 = 85140;
}
