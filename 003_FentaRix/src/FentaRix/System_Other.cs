/*
 * Declares the platform hooks the shared code calls into: ISystem for print, SQL and SQLite string
 * steps, IStartActivity for start-up steps and bool checks, and IMainActivity for navigation from
 * the main screen. No implementation is bound here. EncryptFileChecker, for example, looks one up
 * with DependencyService.Get<IMainActivity>() and passes the current Android Context. Many
 * parameters are ref, so an implementation can rewrite the caller's variables in place. Most
 * navigation methods return a bool to the caller.
 */
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.OS;
using Android.Views;
using FentaRix;
using FentaRix.OrderEdit;

namespace FentaRix
{
    public interface ISystem
    {
        void SetAndroidVersion(Context context);

        /// <summary>
        /// IsBook defaults to false, so a call may pass only DBName.
        /// </summary>
        string SqlServer_DB_NameChange(string DBName, bool IsBook = false);

        /// <summary>
        /// Every bill, key, print and select string is ref, so the implementation can replace any
        /// of them; IsCheck is the only by-value flag.
        /// </summary>
        void Andriod_To_PC_Print_ReSetSelect(Context context, ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName, ref string D_ID_Value, ref string Xml_ID, ref string Order_Number, ref string Print_SN, ref string Print_DB, ref string M_SelectStr, ref string D_SelectStr, ref string Print_Master, bool IsCheck);

        /// <summary>
        /// The outcome comes back through the ref returnValue flag rather than a return value,
        /// alongside the other ref strings.
        /// </summary>
        void Andriod_To_PC_Print_Last(Context context, ref bool returnValue, ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName, ref string D_ID_Value, ref string Xml_ID, ref string Order_Number, ref string Print_SN, ref string Print_DB);

        /// <summary>
        /// IsDef_Print and both tables are ref and may come back changed; OtherType is optional.
        /// </summary>
        bool Bluetooth_Print_Other(Context context, ref bool IsDef_Print, string XML_BillID, ref DataTable M_Table, ref DataTable D_Table, string GoodsID_Column, string PrinterType, string Print_BillName, string OtherType = "");

        /// <summary>
        /// Goods, price and stock data each come with a label column name and a value column name;
        /// IsDef_Print is ref.
        /// </summary>
        bool Price_Tag_Print_Other(Context context, ref bool IsDef_Print, DataRow Goods_DataRow, string BarCode_Value, string GoodsCode_Value, DataTable GoodsMessageTable, DataTable PriceTable, DataTable StockTable, string Goods_LabColumn, string Goods_ValueColumn, string Price_LabColumn, string Price_ValueColumn, string Stock_LabColumn, string Stock_ValueColumn);

        /// <summary>
        /// LineString is ref, so the implementation writes the line text into the caller's
        /// variable.
        /// </summary>
        void Bluetooth_Separation_Line(string PrintName, ref string LineString);

        /// <summary>
        /// Like the separation line, but it also reports IsLine back through a ref flag.
        /// </summary>
        void Bluetooth_DataRow_Line(string PrintName, ref string LineString, ref bool IsLine);

        /// <summary>
        /// Both tables and both control lists are ref, so the implementation can replace them for
        /// the given bill.
        /// </summary>
        void Set_Select_D_Table(Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref List<Struct_Class.CtrlMessage> M_CtrlList, ref List<Struct_Class.CtrlMessage> D_CtrlList, bool IsCheck, string M_BillID);

        /// <summary>
        /// Result is ref, so the implementation sets the outcome for the caller.
        /// </summary>
        void SQLExecForConnectionError(Context context, ref bool Result);

        /// <summary>
        /// String-to-string transform of a value for SQLite, paired with SqliteData_ReEncrypt
        /// below.
        /// </summary>
        string SqliteData_Encrypt(string StrValue);

        string SqliteData_ReEncrypt(string StrValue);
    }

    public interface IStartActivity
    {
        /// <summary>
        /// Same signature as ISystem.SetAndroidVersion, so one class could serve both interfaces.
        /// </summary>
        void SetAndroidVersion(Context context);

        void GoTo_LoginActivity(Context context);

        void LoginActivity_Before(Context context);

        bool OnCreate_Before(Context context);

        bool OpenSN(Context context);

        bool OpenColorSize(Context context);

        bool OpenBillCheck(Context context);
    }

    public interface IMainActivity
    {
        /// <summary>
        /// EncryptFileChecker calls this first whenever encryption info is present, before it
        /// checks file names.
        /// </summary>
        void DataEncryptClosed(Context context);

        /// <summary>
        /// Unlike most GoTo_ methods, it returns void and takes a label and a flag instead of a
        /// Bundle.
        /// </summary>
        void GoTo_New(Context context, string LabText, bool IsUse);

        bool IsNotDormancy(Context context);

        bool GoTo_AddMessage(Context context, Bundle Send_Bundle);

        void GoTo_Bill_Check(Context context, Bundle Send_Bundle);

        void GoTo_Bill_New(Context context, Bundle Send_Bundle);

        bool GoTo_VersionMessage(Context context, Bundle Send_Bundle);

        bool GoTo_OrderEdit_List(Context context, Bundle Send_Bundle);

        void GoTo_GoodsMessage(Context context, Bundle Send_Bundle);

        bool GoTo_PrintFrm(Context context, Bundle Send_Bundle);

        bool GoTo_PrintFormat(Context context, Bundle Send_Bundle);

        bool GoTo_DefaultFrm(Context context, Bundle Send_Bundle);

        bool GoTo_Data_Down(Context context, Bundle Send_Bundle);

        bool GoTo_FTP_Down(Context context, Bundle Send_Bundle);

        bool GoTo_TrialVersion(Context context, Bundle Send_Bundle);

        bool GoTo_OpenImage(Context context, Bundle Send_Bundle);

        bool GoTo_ModuleSeting(Context context, Bundle Send_Bundle);

        bool GoTo_Bill_UpLoad_Center(Context context, Bundle Send_Bundle);

        bool GoTo_BlueTooth(Context context, Bundle Send_Bundle);

        bool GoTo_ReportFrm_Message(Context context, Bundle Send_Bundle);

        bool GoTo_SetBarCode(Context context, Bundle Send_Bundle);

        bool GoTo_SetDiff(Context context, Bundle Send_Bundle);

        bool GoTo_OnLine_Inventory(Context context, Bundle Send_Bundle);

        bool GoTo_OffLine_Inventory(Context context, Bundle Send_Bundle);

        bool GoTo_Version_Update(Context context, Bundle Send_Bundle);

        bool GoTo_CollectPriceTag(Context context, Bundle Send_bundle);

        bool GoTo_GPS(Context context, Bundle Send_Bundle);

        bool GoTo_BarCodeRule(Context context, Bundle Send_Bundle);

        /// <summary>
        /// GoTo_ObjN and Set_ObjN come in pairs for N from 1 to 10: GoTo takes the name by value,
        /// and Set takes it by ref so the implementation can fill in the caller's name.
        /// </summary>
        void GoTo_Obj1(Context context, string Obj1_Name);

        void Set_Obj1(Context context, ref string Obj1_Name);

        void GoTo_Obj2(Context context, string Obj2_Name);

        void Set_Obj2(Context context, ref string Obj2_Name);

        void GoTo_Obj3(Context context, string Obj3_Name);

        void Set_Obj3(Context context, ref string Obj3_Name);

        void GoTo_Obj4(Context context, string Obj4_Name);

        void Set_Obj4(Context context, ref string Obj4_Name);

        void GoTo_Obj5(Context context, string Obj5_Name);

        void Set_Obj5(Context context, ref string Obj5_Name);

        void GoTo_Obj6(Context context, string Obj6_Name);

        void Set_Obj6(Context context, ref string Obj6_Name);

        void GoTo_Obj7(Context context, string Obj7_Name);

        void Set_Obj7(Context context, ref string Obj7_Name);

        void GoTo_Obj8(Context context, string Obj8_Name);

        void Set_Obj8(Context context, ref string Obj8_Name);

        void GoTo_Obj9(Context context, string Obj9_Name);

        void Set_Obj9(Context context, ref string Obj9_Name);

        void GoTo_Obj10(Context context, string Obj10_Name);

        void Set_Obj10(Context context, ref string Obj10_Name);

        /// <summary>
        /// IsCustom is ref, so the implementation reports back through it.
        /// </summary>
        void ActivityExit(ref bool IsCustom);
    }
}
