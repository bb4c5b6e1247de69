// The table of named strings (SQL pieces, table and column names, captions, Intent keys) that
// OrderEditActivity reads as DataScreeningID.Name is not in the project: each name goes to the
// hidden-string stand-in, which answers with a marker naming it ("#Name"), never with text.
namespace FentaRix
{
    /// <summary>
    /// Every member is a get-only static property whose getter calls HiddenStringTable.Get with the
    /// property's own name as the key. Nothing is cached, and whatever Get returns passes straight
    /// through. The keys carry no class prefix, unlike the "CtrlType_Enum." and "Language." keys,
    /// so renaming a property also changes the key it looks up.
    /// </summary>
    public static class DataScreeningID
    {
        /// <summary>
        /// Properties are kept in ordinal order of their names; keeping that order when adding one
        /// makes a duplicate key easy to spot.
        /// </summary>
        public static string ClearButton { get { return HiddenStrings.HiddenStringTable.Get("ClearButton"); } }
        public static string CloseTab1 { get { return HiddenStrings.HiddenStringTable.Get("CloseTab1"); } }
        public static string ControlIsNotNull { get { return HiddenStrings.HiddenStringTable.Get("ControlIsNotNull"); } }
        public static string ControlName { get { return HiddenStrings.HiddenStringTable.Get("ControlName"); } }
        public static string ControlTypeMsg { get { return HiddenStrings.HiddenStringTable.Get("ControlTypeMsg"); } }
        public static string DatabaseErrorOK { get { return HiddenStrings.HiddenStringTable.Get("DatabaseErrorOK"); } }
        public static string DisplayChecker { get { return HiddenStrings.HiddenStringTable.Get("DisplayChecker"); } }
        public static string DisplayOrderNumber { get { return HiddenStrings.HiddenStringTable.Get("DisplayOrderNumber"); } }
        /// <summary>
        /// ID is a key like the others: it returns whatever the table holds under "ID", not an
        /// identifier value.
        /// </summary>
        public static string ID { get { return HiddenStrings.HiddenStringTable.Get("ID"); } }
        /// <summary>
        /// The numbered variants are independent keys; EndStr1 and EndStr2 are looked up by their
        /// full names and are not built from EndStr.
        /// </summary>
        public static string InsertOrderMaster_EndStr { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_EndStr"); } }
        public static string InsertOrderMaster_EndStr1 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_EndStr1"); } }
        public static string InsertOrderMaster_EndStr2 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_EndStr2"); } }
        /// <summary>
        /// Each SelectStr property, master or slave, is its own key, with its number part of that
        /// key.
        /// </summary>
        public static string InsertOrderMaster_SelectStr { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_SelectStr"); } }
        public static string InsertOrderMaster_SelectStr2 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_SelectStr2"); } }
        public static string InsertOrderMaster_SelectStr3 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_SelectStr3"); } }
        public static string InsertOrderMaster_SelectStr4 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_SelectStr4"); } }
        public static string InsertOrderMaster_SelectStr5 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_SelectStr5"); } }
        public static string InsertOrderMaster_SelectStr6 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_SelectStr6"); } }
        public static string InsertOrderMaster_SelectStr7 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderMaster_SelectStr7"); } }
        public static string InsertOrderSlave_SelectStr2 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderSlave_SelectStr2"); } }
        public static string InsertOrderSlave_SelectStr5 { get { return HiddenStrings.HiddenStringTable.Get("InsertOrderSlave_SelectStr5"); } }
        public static string Lock0 { get { return HiddenStrings.HiddenStringTable.Get("Lock0"); } }
        public static string Lock1 { get { return HiddenStrings.HiddenStringTable.Get("Lock1"); } }
        public static string LockColumn { get { return HiddenStrings.HiddenStringTable.Get("LockColumn"); } }
        public static string MasterName { get { return HiddenStrings.HiddenStringTable.Get("MasterName"); } }
        public static string MasterTitle { get { return HiddenStrings.HiddenStringTable.Get("MasterTitle"); } }
        public static string NoButton { get { return HiddenStrings.HiddenStringTable.Get("NoButton"); } }
        public static string Order { get { return HiddenStrings.HiddenStringTable.Get("Order"); } }
        public static string OrderMasterControl { get { return HiddenStrings.HiddenStringTable.Get("OrderMasterControl"); } }
        public static string OrderName { get { return HiddenStrings.HiddenStringTable.Get("OrderName"); } }
        /// <summary>
        /// OrderSalveControl is spelled this way in both the property and the key; correcting only
        /// one of them would look up a different key.
        /// </summary>
        public static string OrderSalveControl { get { return HiddenStrings.HiddenStringTable.Get("OrderSalveControl"); } }
        public static string Order_XML_Next { get { return HiddenStrings.HiddenStringTable.Get("Order_XML_Next"); } }
        public static string PFID { get { return HiddenStrings.HiddenStringTable.Get("PFID"); } }
        public static string RowName { get { return HiddenStrings.HiddenStringTable.Get("RowName"); } }
        public static string SaveSucceed { get { return HiddenStrings.HiddenStringTable.Get("SaveSucceed"); } }
        public static string SelectCondition { get { return HiddenStrings.HiddenStringTable.Get("SelectCondition"); } }
        public static string SelectCondition1 { get { return HiddenStrings.HiddenStringTable.Get("SelectCondition1"); } }
        public static string SingleEdit { get { return HiddenStrings.HiddenStringTable.Get("SingleEdit"); } }
        public static string SlaveName { get { return HiddenStrings.HiddenStringTable.Get("SlaveName"); } }
        public static string SlaveTitle { get { return HiddenStrings.HiddenStringTable.Get("SlaveTitle"); } }
        public static string Sort { get { return HiddenStrings.HiddenStringTable.Get("Sort"); } }
        public static string SureButton { get { return HiddenStrings.HiddenStringTable.Get("SureButton"); } }
        public static string UpdateOrderMaster_StartStr { get { return HiddenStrings.HiddenStringTable.Get("UpdateOrderMaster_StartStr"); } }
        public static string UpdateOrderSlave_StartStr { get { return HiddenStrings.HiddenStringTable.Get("UpdateOrderSlave_StartStr"); } }
    }
}
