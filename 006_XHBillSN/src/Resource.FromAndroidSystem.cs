// Members of XH_Bill_SN.Resource that the SN screens use and the generated Resource.cs lacks; each takes its
// value from AndroidSystem.Resource under the same name (the layout inflater maps ids by name there).
#pragma warning disable 1591

namespace XH_Bill_SN
{
	public partial class Resource
	{
		public partial class Drawable
		{
			/// <summary>
			/// These are static fields rather than constants, so each number is read from
			/// AndroidSystem.Resource when its nested class is first used, not fixed into this
			/// project at build time.
			/// </summary>
			public static int DORMELIA_ListView_Selector = global::AndroidSystem.Resource.Drawable.DORMELIA_ListView_Selector;
		}
		public partial class Id
		{
			/// <summary>
			/// The fields sit under Id so that code which writes Resource.Id.Name compiles against
			/// XH_Bill_SN.Resource. Each one holds the same number as the AndroidSystem id of that
			/// name, so FindViewById on a view inflated from an AndroidSystem layout finds the
			/// widget.
			/// </summary>
			public static int Btn_Sn_BarCodeAdd = global::AndroidSystem.Resource.Id.Btn_Sn_BarCodeAdd;
			public static int Check_AccurateCheck = global::AndroidSystem.Resource.Id.Check_AccurateCheck;
			/// <summary>
			/// Paired names such as Check_B1 and Check_B2 are separate ids. Each field copies only
			/// its own counterpart, so mixing up a pair would look up the other widget.
			/// </summary>
			public static int Check_B1 = global::AndroidSystem.Resource.Id.Check_B1;
			public static int Check_B2 = global::AndroidSystem.Resource.Id.Check_B2;
			public static int Check_BarCode = global::AndroidSystem.Resource.Id.Check_BarCode;
			public static int Check_BarCode_GoodsCode = global::AndroidSystem.Resource.Id.Check_BarCode_GoodsCode;
			public static int Check_E1 = global::AndroidSystem.Resource.Id.Check_E1;
			public static int Check_E2 = global::AndroidSystem.Resource.Id.Check_E2;
			public static int Check_GoodsNumber_Enter = global::AndroidSystem.Resource.Id.Check_GoodsNumber_Enter;
			public static int Check_Only_GoodsNumber = global::AndroidSystem.Resource.Id.Check_Only_GoodsNumber;
			public static int Check_P1 = global::AndroidSystem.Resource.Id.Check_P1;
			public static int Check_P2 = global::AndroidSystem.Resource.Id.Check_P2;
			public static int Check_SN = global::AndroidSystem.Resource.Id.Check_SN;
			/// <summary>
			/// All the DialogEdittext1 ids follow the same rule. A name that
			/// AndroidSystem.Resource.Id lacks would stop this file from compiling, so the two
			/// classes must keep matching names.
			/// </summary>
			public static int DialogEdittext1_Clear = global::AndroidSystem.Resource.Id.DialogEdittext1_Clear;
			public static int DialogEdittext1_DatePicker = global::AndroidSystem.Resource.Id.DialogEdittext1_DatePicker;
			public static int DialogEdittext1_TimePicker = global::AndroidSystem.Resource.Id.DialogEdittext1_TimePicker;
			public static int DialogEdittext1_TodayDate = global::AndroidSystem.Resource.Id.DialogEdittext1_TodayDate;
			public static int DialogEdittext1_TodayTime = global::AndroidSystem.Resource.Id.DialogEdittext1_TodayTime;
			public static int Edit_Sn_BarCode = global::AndroidSystem.Resource.Id.Edit_Sn_BarCode;
			public static int LLayout_SN = global::AndroidSystem.Resource.Id.LLayout_SN;
			public static int LView_SN = global::AndroidSystem.Resource.Id.LView_SN;
			public static int NewLineayout = global::AndroidSystem.Resource.Id.NewLineayout;
			public static int Seting_FastBarCode = global::AndroidSystem.Resource.Id.Seting_FastBarCode;
			/// <summary>
			/// Even generic names like button1 and editText1 resolve to AndroidSystem's ids. A view
			/// with the same name in a layout of this project may carry a different number.
			/// </summary>
			public static int button1 = global::AndroidSystem.Resource.Id.button1;
			public static int button2 = global::AndroidSystem.Resource.Id.button2;
			public static int button3 = global::AndroidSystem.Resource.Id.button3;
			public static int editText1 = global::AndroidSystem.Resource.Id.editText1;
		}
		public partial class Layout
		{
			/// <summary>
			/// Passing one of these layout numbers to SetContentView or to an inflater loads the
			/// AndroidSystem layout of that name, together with the ids listed above.
			/// </summary>
			public static int Bill_SN_CheckSN = global::AndroidSystem.Resource.Layout.Bill_SN_CheckSN;
			public static int Select_Pallet = global::AndroidSystem.Resource.Layout.Select_Pallet;
			public static int User_Dialog_Barcode_Clear = global::AndroidSystem.Resource.Layout.User_Dialog_Barcode_Clear;
			public static int activity_combox_list = global::AndroidSystem.Resource.Layout.activity_combox_list;
			public static int activity_edittext_list = global::AndroidSystem.Resource.Layout.activity_edittext_list;
		}
		public partial class Raw
		{
			/// <summary>
			/// This raw resource id refers to AndroidSystem's file of that name, for example when
			/// it is opened with Resources.OpenRawResource.
			/// </summary>
			public static int error_agreement = global::AndroidSystem.Resource.Raw.error_agreement;
		}
		public partial class String
		{
			/// <summary>
			/// These string ids are resolved through GetString or a similar call. The text shown is
			/// whatever AndroidSystem defines under the same name, so any change to that text must
			/// be made there.
			/// </summary>
			public static int Cancel = global::AndroidSystem.Resource.String.Cancel;
			public static int Codeerr = global::AndroidSystem.Resource.String.Codeerr;
			public static int Device_Main_128 = global::AndroidSystem.Resource.String.Device_Main_128;
			public static int Device_Main_520 = global::AndroidSystem.Resource.String.Device_Main_520;
			public static int Device_Main_580 = global::AndroidSystem.Resource.String.Device_Main_580;
			public static int Device_Main_581 = global::AndroidSystem.Resource.String.Device_Main_581;
			public static int Device_Main_582 = global::AndroidSystem.Resource.String.Device_Main_582;
			public static int Device_Main_592 = global::AndroidSystem.Resource.String.Device_Main_592;
			public static int Dialog_102 = global::AndroidSystem.Resource.String.Dialog_102;
			public static int Lab_220 = global::AndroidSystem.Resource.String.Lab_220;
			public static int Lab_232 = global::AndroidSystem.Resource.String.Lab_232;
			public static int Lab_84 = global::AndroidSystem.Resource.String.Lab_84;
			public static int Main_434 = global::AndroidSystem.Resource.String.Main_434;
			public static int OK = global::AndroidSystem.Resource.String.OK;
			public static int Splash_Message4 = global::AndroidSystem.Resource.String.Splash_Message4;
			public static int String_AllGoods = global::AndroidSystem.Resource.String.String_AllGoods;
			public static int Tip = global::AndroidSystem.Resource.String.Tip;
			public static int WaitProsessingBarDescription = global::AndroidSystem.Resource.String.WaitProsessingBarDescription;
			public static int btn1_Title = global::AndroidSystem.Resource.String.btn1_Title;
			public static int btn2_Title = global::AndroidSystem.Resource.String.btn2_Title;
		}
		public partial class Style
		{
			/// <summary>
			/// These style ids can be passed where a theme or style resource is expected, such as a
			/// dialog's theme argument. They resolve to the AndroidSystem style definitions.
			/// </summary>
			public static int MyDialogStyle = global::AndroidSystem.Resource.Style.MyDialogStyle;
			public static int MyHButtonStyle = global::AndroidSystem.Resource.Style.MyHButtonStyle;
		}
	}
}
