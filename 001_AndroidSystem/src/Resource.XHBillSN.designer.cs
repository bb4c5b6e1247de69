// Resource ids of 006 XHBillSN (MyDialogStyle is 001's too) beside the generated designer's (Resource.Designer.cs):
// from 0x7f0f3000, a range shared with 005 MelriVia's, and 0x7f0f9000. Text of Splash_Message4:
// Resources/values/strings_xhbillsn.xml.
#pragma warning disable 1591

namespace AndroidSystem
{
	public partial class Resource
	{
		public partial class Drawable
		{
			public const int DORMELIA_ListView_Selector = 0x7f0f3002;
		}
		public partial class Id
		{
			public const int Btn_Sn_BarCodeAdd = 0x7f0f3005;
			public const int Check_AccurateCheck = 0x7f0f3006;
			public const int Check_B1 = 0x7f0f3007;
			public const int Check_B2 = 0x7f0f3008;
			public const int Check_BarCode = 0x7f0f3009;
			public const int Check_BarCode_GoodsCode = 0x7f0f300a;
			public const int Check_E1 = 0x7f0f300b;
			public const int Check_E2 = 0x7f0f300c;
			public const int Check_GoodsNumber_Enter = 0x7f0f300d;
			public const int Check_Only_GoodsNumber = 0x7f0f300e;
			public const int Check_P1 = 0x7f0f300f;
			public const int Check_P2 = 0x7f0f3010;
			public const int Check_SN = 0x7f0f3011;
			public const int DialogEdittext1_Clear = 0x7f0f3012;
			public const int DialogEdittext1_DatePicker = 0x7f0f3013;
			public const int DialogEdittext1_TimePicker = 0x7f0f3014;
			public const int DialogEdittext1_TodayDate = 0x7f0f3015;
			public const int DialogEdittext1_TodayTime = 0x7f0f3016;
			public const int Edit_Sn_BarCode = 0x7f0f3017;
			public const int LLayout_SN = 0x7f0f3018;
			public const int LView_SN = 0x7f0f3019;
			public const int NewLineayout = 0x7f0f301a;
			public const int Seting_FastBarCode = 0x7f0f301c;
			public const int button3 = 0x7f0f3026;
			public const int editText1 = 0x7f0f3027;
		}
		public partial class Layout
		{
			public const int Bill_SN_CheckSN = 0x7f0f3028;
			public const int Select_Pallet = 0x7f0f302b;
			public const int User_Dialog_Barcode_Clear = 0x7f0f302c;
			public const int activity_combox_list = 0x7f0f302d;
			public const int activity_edittext_list = 0x7f0f302e;
		}
		public partial class Raw
		{
			public const int error_agreement = 0x7f0f302f;
		}
		public partial class String
		{
			public const int Codeerr = 0x7f0f3031;
			public const int Device_Main_128 = 0x7f0f3032;
			public const int Device_Main_520 = 0x7f0f3033;
			public const int Device_Main_580 = 0x7f0f3034;
			public const int Device_Main_581 = 0x7f0f3035;
			public const int Device_Main_582 = 0x7f0f3036;
			public const int Device_Main_592 = 0x7f0f3037;
			public const int Dialog_102 = 0x7f0f3038;
			public const int Lab_220 = 0x7f0f3039;
			public const int Lab_232 = 0x7f0f303a;
			public const int Lab_84 = 0x7f0f303b;
			public const int Main_434 = 0x7f0f303c;
			public const int OK = 0x7f0f303d;
			public const int String_AllGoods = 0x7f0f3044;
			public const int Tip = 0x7f0f3045;
			public const int WaitProsessingBarDescription = 0x7f0f3046;
			public const int btn1_Title = 0x7f0f3047;
			public const int btn2_Title = 0x7f0f3048;
			public const int Splash_Message4 = 0x7f0f9000;
		}
		public partial class Style
		{
			public const int MyHButtonStyle = 0x7f0f304b;
			public const int MyDialogStyle = 0x7f0f304c;
		}
	}
}
