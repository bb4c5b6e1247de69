using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Mono.Data.Sqlite;

namespace FentaRix;

/// <summary>
/// CommonVariable's further values: login, screen, print and database values under the names the screens use;
/// flags and fixed names of the screens; the column, table, caption and format names that come, like the other
/// CommonVariable names, from the hidden string table (a marker naming them); and the message box with a title
/// line (Alert_item), the close of a goods look-up and the not-found sound.
/// </summary>
public partial class Global_Variables
{
	public partial class CommonVariable
	{
		public static IMainActivity IMain
		{
			get { return Global_Variables.IMain; }
			set { Global_Variables.IMain = value; }
		}

		public static int Android_ScreenHight
		{
			get { return Android_ScreenHeight; }
			set { Android_ScreenHeight = value; }
		}

		/// <summary>
		/// 登录用户名称 / ID（锁单人）
		/// </summary>
		public static string LoginName
		{
			get { return OpenName; }
			set { OpenName = value; }
		}

		public static string LoginGuid
		{
			get { return OpenID; }
			set { OpenID = value; }
		}

		/// <summary>
		/// ERP 数据库名（当前 SQL Server 数据库）
		/// </summary>
		public static string ERP_SqlServerDataBase
		{
			get { return Global_Variables.Struct_SqlMessage.Sql_DataBase; }
		}

		/// <summary>
		/// 查询所用的本机数据库
		/// </summary>
		public static ConnectionType System_ConnectionType = ConnectionType.NULL;

		/// <summary>
		/// 控件字号（各单据画面同为 17）与提示文字颜色
		/// </summary>
		public static short Ctrl_TextSize = 17;

		public static Color HintTextColor = new Color(155, 155, 155);

		/// <summary>
		/// 默认提示音（Play_Error_Sound 的默认文件）
		/// </summary>
		public static string System_SoundMessage_Def = "Error.ogg";

		/// <summary>
		/// 新增备份表的后缀（Temporary_Sqlite_New_* 的默认后缀）
		/// </summary>
		public static string Temporary_New_Key = "BackUp";

		/// <summary>
		/// 当前获得焦点的输入框
		/// </summary>
		public static EditText Current_Focus_Control;

		/// <summary>
		/// 待刷新列表
		/// </summary>
		public static List<Ref_Public_Class> Static_RefBillDetailSQLStringArr = new List<Ref_Public_Class>();

		/// <summary>
		/// 电脑端打印：全部 / 打印编号列表
		/// </summary>
		public static string Print_PC_PrintNumberAll = "";

		public static string Print_PC_PrintNumberList = "";

		/// <summary>
		/// 打印份数（即 Struct_Print_Data.Print_Number 打印联数）
		/// </summary>
		public static int PrintAmount
		{
			get { return Global_Variables.Struct_Print_Data.Print_Number; }
			set { Global_Variables.Struct_Print_Data.Print_Number = value; }
		}

		public static bool Is_DataGridView;

		public static bool System_IsAutomaticNumber;

		public static bool System_IsCouldHeadControl;

		public static bool System_IsWSSF;

		/// <summary>
		/// 当前通讯方式
		/// </summary>
		public static string Now_Mac = "";

		/// <summary>
		/// 查询附加设置（如 RecordCountLimit）
		/// </summary>
		public static DataRow SystemSelect_Plus;

		/// <summary>
		/// 播放“找不到”提示音
		/// </summary>
		public static void PlayNotFindPromptVoice()
		{
			Global_Variables.FunctionSet.Play_Error_Sound(Android.App.Application.Context);
		}

		public static string AUTOTYPE = HiddenStrings.HiddenStringTable.Get("AUTOTYPE");
		public static string AccountFTP_MessageTable_Name = HiddenStrings.HiddenStringTable.Get("AccountFTP_MessageTable_Name");
		public static string AccountFTP_MessageTable_Detail_Name = HiddenStrings.HiddenStringTable.Get("AccountFTP_MessageTable_Detail_Name");
		public static string AllStoreText = HiddenStrings.HiddenStringTable.Get("AllStoreText");
		public static string BarCodeStoreText = HiddenStrings.HiddenStringTable.Get("BarCodeStoreText");
		public static string VirtualStoreText = HiddenStrings.HiddenStringTable.Get("VirtualStoreText");
		public static string VoidWarehouseText = HiddenStrings.HiddenStringTable.Get("VoidWarehouseText");
		public static string Temp_WarehouseText = HiddenStrings.HiddenStringTable.Get("Temp_WarehouseText");
		public static string AndroidDataChange_FdadfgdDCDf = HiddenStrings.HiddenStringTable.Get("AndroidDataChange_FdadfgdDCDf");
		public static string AndroidDataChange_22dsgngnhg = HiddenStrings.HiddenStringTable.Get("AndroidDataChange_22dsgngnhg");
		public static string Bill_Web_InPlaceList = HiddenStrings.HiddenStringTable.Get("Bill_Web_InPlaceList");
		public static string Bill_Web_TrayList = HiddenStrings.HiddenStringTable.Get("Bill_Web_TrayList");
		public static string UploadFileStruct_Type = HiddenStrings.HiddenStringTable.Get("UploadFileStruct_Type");
		public static string BtnQueDing = HiddenStrings.HiddenStringTable.Get("BtnQueDing");
		public static string BtnQuXiao = HiddenStrings.HiddenStringTable.Get("BtnQuXiao");
		public static string ClearTime = HiddenStrings.HiddenStringTable.Get("ClearTime");
		public static string Com_ID = HiddenStrings.HiddenStringTable.Get("Com_ID");
		public static string CommunicationModel_GPRS = HiddenStrings.HiddenStringTable.Get("CommunicationModel_GPRS");
		public static string CommunicationModel_Wifi = HiddenStrings.HiddenStringTable.Get("CommunicationModel_Wifi");
		public static string ControlName_ComBox = HiddenStrings.HiddenStringTable.Get("ControlName_ComBox");
		public static string ControlName_EditComBox = HiddenStrings.HiddenStringTable.Get("ControlName_EditComBox");
		public static string ControlName_EditText_ComBox = HiddenStrings.HiddenStringTable.Get("ControlName_EditText_ComBox");
		public static string ControlName_TextView_ComBox = HiddenStrings.HiddenStringTable.Get("ControlName_TextView_ComBox");
		public static string ControlName_Button_ComBox = HiddenStrings.HiddenStringTable.Get("ControlName_Button_ComBox");
		public static string ControlSet_Price = HiddenStrings.HiddenStringTable.Get("ControlSet_Price");
		public static string ControlSet_Text = HiddenStrings.HiddenStringTable.Get("ControlSet_Text");
		public static string Current_VerID = HiddenStrings.HiddenStringTable.Get("Current_VerID");
		public static string D_Num = HiddenStrings.HiddenStringTable.Get("D_Num");
		public static string D_Num_Check = HiddenStrings.HiddenStringTable.Get("D_Num_Check");
		public static string DataTable_ChooseOne_String = HiddenStrings.HiddenStringTable.Get("DataTable_ChooseOne_String");
		public static string DateTime_Format_DateOnly = HiddenStrings.HiddenStringTable.Get("DateTime_Format_DateOnly");
		public static string DateTime_Format_HourMinute_2 = HiddenStrings.HiddenStringTable.Get("DateTime_Format_HourMinute_2");
		public static string SystemDateFormat = HiddenStrings.HiddenStringTable.Get("SystemDateFormat");
		public static string System_DateTimeFormat = HiddenStrings.HiddenStringTable.Get("System_DateTimeFormat");
		public static string Date_DBDataType0 = HiddenStrings.HiddenStringTable.Get("Date_DBDataType0");
		public static string Date_DBDataType1 = HiddenStrings.HiddenStringTable.Get("Date_DBDataType1");
		public static string 型日期 = HiddenStrings.HiddenStringTable.Get("型日期");
		public static string FastBarcode_ID = HiddenStrings.HiddenStringTable.Get("FastBarcode_ID");
		public static string Goods_CusNumName = HiddenStrings.HiddenStringTable.Get("Goods_CusNumName");
		public static string Goods_OwnNumName = HiddenStrings.HiddenStringTable.Get("Goods_OwnNumName");
		public static string IOPath_Failed_Save = HiddenStrings.HiddenStringTable.Get("IOPath_Failed_Save");
		public static string LangValue4 = HiddenStrings.HiddenStringTable.Get("LangValue4");
		public static string LangValue9 = HiddenStrings.HiddenStringTable.Get("LangValue9");
		public static string LangValue10 = HiddenStrings.HiddenStringTable.Get("LangValue10");
		public static string LangValue32 = HiddenStrings.HiddenStringTable.Get("LangValue32");
		public static string LangValue33 = HiddenStrings.HiddenStringTable.Get("LangValue33");
		public static string LangValue39 = HiddenStrings.HiddenStringTable.Get("LangValue39");
		public static string LangValue40 = HiddenStrings.HiddenStringTable.Get("LangValue40");
		public static string LangValue44 = HiddenStrings.HiddenStringTable.Get("LangValue44");
		public static string LangValue45 = HiddenStrings.HiddenStringTable.Get("LangValue45");
		public static string LangValue46 = HiddenStrings.HiddenStringTable.Get("LangValue46");
		public static string LangValue47 = HiddenStrings.HiddenStringTable.Get("LangValue47");
		public static string LangValue48 = HiddenStrings.HiddenStringTable.Get("LangValue48");
		public static string LangValue49 = HiddenStrings.HiddenStringTable.Get("LangValue49");
		public static string LangValue50 = HiddenStrings.HiddenStringTable.Get("LangValue50");
		public static string LangValue51 = HiddenStrings.HiddenStringTable.Get("LangValue51");
		public static string LangValue52 = HiddenStrings.HiddenStringTable.Get("LangValue52");
		public static string LangValue53 = HiddenStrings.HiddenStringTable.Get("LangValue53");
		public static string LangValue54 = HiddenStrings.HiddenStringTable.Get("LangValue54");
		public static string MeId = HiddenStrings.HiddenStringTable.Get("MeId");
		public static string MessageBox_HeadText_Text = HiddenStrings.HiddenStringTable.Get("MessageBox_HeadText_Text");
		public static string ODBC_MasterName = HiddenStrings.HiddenStringTable.Get("ODBC_MasterName");
		public static string PC_WHBarCode_ConfigTable = HiddenStrings.HiddenStringTable.Get("PC_WHBarCode_ConfigTable");
		public static string PC_WHBarCode_ConfigTableTable = HiddenStrings.HiddenStringTable.Get("PC_WHBarCode_ConfigTableTable");
		public static string PC_WHBarCode_ConfigRowsTable = HiddenStrings.HiddenStringTable.Get("PC_WHBarCode_ConfigRowsTable");
		public static string PC_WHBarCode_ConfigBodyTable = HiddenStrings.HiddenStringTable.Get("PC_WHBarCode_ConfigBodyTable");
		public static string PDATableData_Name = HiddenStrings.HiddenStringTable.Get("PDATableData_Name");
		public static string PDA_BillGuid = HiddenStrings.HiddenStringTable.Get("PDA_BillGuid");
		public static string PDA_IsPDA = HiddenStrings.HiddenStringTable.Get("PDA_IsPDA");
		public static string PDA_Class1 = HiddenStrings.HiddenStringTable.Get("PDA_Class1");
		public static string PDA_Class2 = HiddenStrings.HiddenStringTable.Get("PDA_Class2");
		public static string PDA_Class3 = HiddenStrings.HiddenStringTable.Get("PDA_Class3");
		public static string PDA_ExplainColumn = HiddenStrings.HiddenStringTable.Get("PDA_ExplainColumn");
		public static string PDA_IndexNumber = HiddenStrings.HiddenStringTable.Get("PDA_IndexNumber");
		public static string PDA_Mp3SNOne = HiddenStrings.HiddenStringTable.Get("PDA_Mp3SNOne");
		public static string PDA_XMLFile_Path1 = HiddenStrings.HiddenStringTable.Get("PDA_XMLFile_Path1");
		public static string Row_LastUpDateTime = HiddenStrings.HiddenStringTable.Get("Row_LastUpDateTime");
		public static string Row_StateName = HiddenStrings.HiddenStringTable.Get("Row_StateName");
		public static string Service_Bill = HiddenStrings.HiddenStringTable.Get("Service_Bill");
		public static string Temporary_SN_Key = HiddenStrings.HiddenStringTable.Get("Temporary_SN_Key");
		public static string SettingTime = HiddenStrings.HiddenStringTable.Get("SettingTime");
		public static string SeverConnectionErrorMesssage = HiddenStrings.HiddenStringTable.Get("SeverConnectionErrorMesssage");
		public static string SpanScript_Start = HiddenStrings.HiddenStringTable.Get("SpanScript_Start");
		public static string SpanScript_End = HiddenStrings.HiddenStringTable.Get("SpanScript_End");
		public static string SqlConnectPrefix = HiddenStrings.HiddenStringTable.Get("SqlConnectPrefix");
		public static string SqlConnectExtName = HiddenStrings.HiddenStringTable.Get("SqlConnectExtName");
		public static string SqlDataPrefix = HiddenStrings.HiddenStringTable.Get("SqlDataPrefix");
		public static string Sys_Privilege_TableID = HiddenStrings.HiddenStringTable.Get("Sys_Privilege_TableID");
		public static string System_ComputerNumber = HiddenStrings.HiddenStringTable.Get("System_ComputerNumber");
		public static string System_NewLine_Replace = HiddenStrings.HiddenStringTable.Get("System_NewLine_Replace");
		public static string System_RootPath = HiddenStrings.HiddenStringTable.Get("System_RootPath");
		public static string TableName_Main = HiddenStrings.HiddenStringTable.Get("TableName_Main");
		public static string TableName_Suffix = HiddenStrings.HiddenStringTable.Get("TableName_Suffix");
		public static string USER_SUCCESS = HiddenStrings.HiddenStringTable.Get("USER_SUCCESS");
		public static string Version_Info = HiddenStrings.HiddenStringTable.Get("Version_Info");
		public static string Ym_Fgf = HiddenStrings.HiddenStringTable.Get("Ym_Fgf");
		public static string cBaseView_KeyFieldName = HiddenStrings.HiddenStringTable.Get("cBaseView_KeyFieldName");
		public static string fxj_Slit1 = HiddenStrings.HiddenStringTable.Get("fxj_Slit1");
		public static string fxj_Slit29 = HiddenStrings.HiddenStringTable.Get("fxj_Slit29");
		public static string fxj_Slit31 = HiddenStrings.HiddenStringTable.Get("fxj_Slit31");

		/// <summary>
		/// 控件类型名
		/// </summary>
		public static class Android_Ctrl_Type
		{
			public static string ComBox = HiddenStrings.HiddenStringTable.Get("Android_Ctrl_Type.ComBox");
			public static string Combination = HiddenStrings.HiddenStringTable.Get("Android_Ctrl_Type.Combination");
			public static string EditText = HiddenStrings.HiddenStringTable.Get("Android_Ctrl_Type.EditText");
			public static string Selection = HiddenStrings.HiddenStringTable.Get("Android_Ctrl_Type.Selection");
			public static string UpText = HiddenStrings.HiddenStringTable.Get("Android_Ctrl_Type.UpText");
		}

		/// <summary>
		/// 字段数据类型名
		/// </summary>
		public static class Android_Sql_Type
		{
			public static string DecimalNumber = HiddenStrings.HiddenStringTable.Get("Android_Sql_Type.DecimalNumber");
			public static string IntegerNumber = HiddenStrings.HiddenStringTable.Get("Android_Sql_Type.IntegerNumber");
		}

		/// <summary>
		/// 单据临时列名
		/// </summary>
		public static class BillTempColumn
		{
			public static string D_ID_ColumnName = HiddenStrings.HiddenStringTable.Get("BillTempColumn.D_ID_ColumnName");
			public static string ShowRow_BillQuery = HiddenStrings.HiddenStringTable.Get("BillTempColumn.ShowRow_BillQuery");
			public static string ShowRow_ODBC_Dictionary = HiddenStrings.HiddenStringTable.Get("BillTempColumn.ShowRow_ODBC_Dictionary");
		}

		public static class CommonCheckBoxList
		{
			public static string CheckBoxValue_ReliveList = HiddenStrings.HiddenStringTable.Get("CommonCheckBoxList.CheckBoxValue_ReliveList");
		}

		public static class Struct_38_ControlList_ColumnName
		{
			public static string 绑定列 = HiddenStrings.HiddenStringTable.Get("Struct_38_ControlList_ColumnName.绑定列");
		}

		public static class Struct_55_CtrlMessageList_ColumnName_Value
		{
			public static string UniqueCode = HiddenStrings.HiddenStringTable.Get("Struct_55_CtrlMessageList_ColumnName_Value.UniqueCode");
		}

		/// <summary>
		/// 在线用户信息
		/// </summary>
		public static class OnLineUserInfo
		{
			public static int ExpandOne;
		}

		/// <summary>
		/// Columns of a stored bill line that the FZ bill screen reads when a line is tapped
		/// (005 Bill_FZ_Activity.OnActivityResult.axml.cs): its XML bill ID, its data (show-format) string, and the input
		/// flag of the goods-name control's settings row. Like the other CommonVariable column
		/// names, they come from the hidden string table.
		/// </summary>
		public static string Goods_ConditionWZName = HiddenStrings.HiddenStringTable.Get("Goods_ConditionWZName");
		public static string Goods_DataStrName = HiddenStrings.HiddenStringTable.Get("Goods_DataStrName");
		public static string Com_InputName = HiddenStrings.HiddenStringTable.Get("Com_InputName");

		/// <summary>The one local (PDA) database the bill tables are kept in (DataBaseConnection.SqliteConn).</summary>
		public static SqliteConnection UnifiedDataBase_Sqlite => DataBaseConnection.SqliteConn;

		/// <summary>Set while a background SQLite job runs; a concurrent-reader error then only clears it.</summary>
		public static bool SqliteExe_IsTask = false;

		/// <summary>Set by the first concurrent-reader error; later ones show the "loading" dialog.</summary>
		public static bool Activity_Request_Show = false;

		/// <summary>打印方式 of socket printing (PrinterType).</summary>
		public static int Print_display = (int)PrinterType.CsCs;

		// 開啟圖片畫面 text files under CE_FileAddress_Path: address, phone, rotation flag.
		public static string CE_FileAddress_Name1 = "Image_Address";
		public static string CE_FileAddress_Name3 = "Image_Phone";
		public static string CE_FileAddress_Name4 = "isRotation";

		/// <summary>取代SQL 特殊字元: the full-width apostrophe and the character it becomes.</summary>
		public static class SET_DATA
		{
			public const string Verification_CharacterD = "\uFF07";
			public const string Verification_Character = "'";
		}

		/// <summary>
		/// The caption column of a table for the current language. The library keeps one
		/// language, so the caption is its own column name.
		/// </summary>
		public static string GetLanguageCaption(string caption)
		{
			return caption;
		}

		/// <summary>
		/// 商品选择完成 outside the quick scan (Bill_Assemble_Activity_AccessoryMethod.Goods_SelectMessage, on the UI thread):
		/// the goods found already stand in the detail fields, for the user to confirm; the wait dialog of
		/// the look-up is closed, as Bill_Activity.Goods_SelectMessage does on the same branch.
		/// </summary>
		public static void Select_XHDialog(Context context, string BillName, List<Struct_Class.CtrlMessage> M_CtrlList)
		{
			FunctionSet.CloseProcessDialog();
		}

		/// <summary>
		/// 带提示的消息框 (004 Bill_Check_Activity.CheckBill.cs, after a failed save: WithItMessageBox(context, message,
		/// "操作失败:" + message, Alert_item.MSG_false)): the app's error dialog with the title line and the message.
		/// </summary>
		public static void WithItMessageBox(Context context, string Message, string Title, Alert_item Item)
		{
			FunctionSet.MessgeError(context, null, Message, Title, "", true);
		}
	}

	/// <summary>消息框 kinds of CommonVariable.WithItMessageBox: MSG_false reports a failed step.</summary>
	public enum Alert_item
	{
		MSG_false = 0
	}
}
