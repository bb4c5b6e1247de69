/*
 * Static wrappers on the partial class User_ChangeClass pass bill selection, goods image, remark,
 * select dialog, delete and login questions on to the User_Change instance. Values go in and out
 * through ref parameters. Because ref writes land straight in the caller's variable, the caller
 * sees what the instance assigned. Only the last two wrappers catch exceptions; the others let any
 * exception thrown by the instance reach their caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.Content;
using static FentaRix.Struct_Class;
using Android.Graphics;
using Android.Widget;
using static FentaRix.Global_Variables;
using Android.Content.Res;

namespace XH_Bill
{
	public partial class User_ChangeClass
	{
		/// <summary>
		/// Each wrapper forwards to User_Change through ?., so when it is null the call does nothing
		/// and every ref argument keeps the value the caller passed in. Callers must set their
		/// defaults before calling.
		/// </summary>
		public static void SelectBill_Open_Last(Context context, string BillName, ref List<CtrlMessage> FCtrlList)
		{
			User_Change?.SelectBill_Open_Last(context, BillName, ref FCtrlList);
		}
		/// <summary>
		/// The EditText is passed by ref, so the instance may replace the caller's control
		/// reference as well as change its contents.
		/// </summary>
		public static void Select_Fill_Filter_Last(Context context, string BIllName, string BindColumn, string LabText, ref EditText _Edit)
		{
			User_Change?.Select_Fill_Filter_Last(context, BIllName, BindColumn, LabText, ref _Edit);
		}
		public static void BillSelect_IsDefCheckBox(Context context, string BillName, ref Boolean IsOnLine)
		{

			User_Change?.BillSelect_IsDefCheckBox(context, BillName, ref  IsOnLine);
		}
		public static void BillSelect_Def_CtrlValue(Context context, string BillName, ref List<CtrlMessage> FilerList)
		{

			User_Change?.BillSelect_Def_CtrlValue(context, BillName, ref  FilerList);
		}
		public static void SelectGoods_Image_Format(Context context, string BillName, ref Boolean IsShowDataImage, ref string Image_GoodsPriceName, ref string Image_GoodsStoreName, ref string Image_Goods_Format, Boolean IsCheckBill)
		{

			// IsCheckBill is the only flag passed by value here; it is input only, while the four
			// ref values may be rewritten.
			User_Change?.SelectGoods_Image_Format(context, BillName, ref  IsShowDataImage, ref  Image_GoodsPriceName, ref Image_GoodsStoreName, ref Image_Goods_Format, IsCheckBill);
		}
		public static void Bill_SetShowImageGoodsColumn(Context context, string BillName, ref Boolean IsShow, ref int RowHeight)
		{

			User_Change?.Bill_SetShowImageGoodsColumn(context, BillName, ref  IsShow, ref RowHeight);
		}
		/// <summary>
		/// The caller's isDef, column, table, filter and bitmap values reach back unchanged unless
		/// User_Change is set and assigns them.
		/// </summary>
		public static void SelectGoods_Image_Data(Context context, ref Boolean isDef, ref string Image_ColumnName, ref string Image_Goods_TableName, ref string Filter, string BillName, string GoodsID, ref Android.Graphics.Bitmap _Bitmap)
		{
			User_Change?.SelectGoods_Image_Data(context, ref isDef, ref Image_ColumnName, ref Image_Goods_TableName, ref Filter, BillName, GoodsID, ref _Bitmap);
		}
		public static void Update_SS_Remark_ALLBillName(string BillName, string TableName, ref string RemarkColumn)
		{

			User_Change?.Update_SS_Remark_ALLBillName(BillName, TableName, ref RemarkColumn);
		}
		public static void Select_IsShow_NewMessage(Context context, string SelectName, ref string AddMessageName)
		{

			User_Change?.Select_IsShow_NewMessage(context, SelectName, ref AddMessageName);
		}
		public static void Select_IsShow_SelectType(Context context, string SelectName, ref string Sql_Type, ref string Type_ColumnName)
		{

			User_Change?.Select_IsShow_SelectType(context, SelectName, ref Sql_Type, ref Type_ColumnName);
		}

		/// <summary>
		/// Exceptions are swallowed, so the caller cannot tell a failed hook from one that left
		/// isDel alone. Any value the hook wrote before throwing stays in the caller's variable.
		/// </summary>
		public static void Bill_ListView_LongClick_IsDelete(Context context, string BillName, DataRow SelectRow, ref bool isDel)
		{
			try
			{
				User_Change?.Bill_ListView_LongClick_IsDelete(context, BillName, SelectRow, ref isDel);


			}
			catch
			{

			}
		}
		/// <summary>
		/// As with the delete hook, a throw is ignored and IsTest keeps whatever it held at that
		/// moment.
		/// </summary>
		public static void Login_SetSqlServer_IsTest(Context context, ref bool IsTest)
		{
			try
			{
				User_Change?.Login_SetSqlServer_IsTest(context, ref IsTest);
			}
			catch
			{

			}
		}
	}
}
