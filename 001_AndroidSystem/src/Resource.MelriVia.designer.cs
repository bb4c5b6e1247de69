// Resource ids of 005 MelriVia beside the generated designer's (Resource.Designer.cs), from 0x7f0f3000, a range
// shared with 006 XHBillSN's.
#pragma warning disable 1591

namespace AndroidSystem
{
	public partial class Resource
	{
		public partial class Animation
		{
			public const int MM_in_out_alpha_scale = 0x7f0f3000;
			public const int MM_out_in_alpha_scale = 0x7f0f3001;
		}
		public partial class Id
		{
			public const int Bill_Tool_Sum_Num = 0x7f0f3003;
			public const int Bill_Tool_Sum_Price = 0x7f0f3004;
			public const int SelectColorSize_StockNumber_ListView = 0x7f0f301b;
			public const int User_Dialog_ClewBtn = 0x7f0f301d;
			public const int User_Dialog_ClewBtn1 = 0x7f0f301e;
			public const int User_Dialog_ClewBtn2 = 0x7f0f301f;
			public const int User_Dialog_Edit = 0x7f0f3020;
			public const int User_Dialog_RemoveBtn = 0x7f0f3021;
			public const int User_Dialog_Title = 0x7f0f3022;
			public const int bill_tool_sum = 0x7f0f3023;
		}
		public partial class Layout
		{
			public const int CSS_Input_Login_Dialog = 0x7f0f3029;
			public const int SelectSizeColor_StockNumber = 0x7f0f302a;
		}
		public partial class String
		{
			public const int Query_Fail = 0x7f0f303e;
			public const int Str_Cancel = 0x7f0f303f;
			public const int Str_Hint = 0x7f0f3040;
			public const int Str_OK = 0x7f0f3041;
			public const int Str_SelectAll = 0x7f0f3042;
			public const int Str_SelectPrinter = 0x7f0f3043;
		}
		public partial class Style
		{
			public const int MyDialog_Float_BR = 0x7f0f304a;
		}
	}
}
