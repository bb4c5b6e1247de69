namespace FentaRix
{
    /// <summary>
    /// 待刷新列表 entry: a bill whose detail view is to be refreshed (CommonVariable.Static_RefBillDetailSQLStringArr).
    /// </summary>
    public class Ref_Public_Class
    {
        /// <summary>单据名称</summary>
        public string ObjBill_Detail;
    }
}
