#pragma warning disable 1591

namespace AndroidSystem
{
	/// <summary>
	///  所有资源的包装类
	/// </summary>
	public partial class Resource
	{

		public Resource()
		{
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f050099
			public const int ColorBlack = 2131034265;
			
			// aapt resource value: 0x7f05009a
			public const int ColorLine = 2131034266;
			
			// aapt resource value: 0x7f050098
			public const int ColorWhite = 2131034264;
			
			// aapt resource value: 0x7f050092
			public const int ListViewItemColor = 2131034258;
			
			// aapt resource value: 0x7f050094
			public const int TestColor = 2131034260;
			
			// aapt resource value: 0x7f050097
			public const int TextColor = 2131034263;
			
			// aapt resource value: 0x7f050096
			public const int TextColor_Current = 2131034262;
			
			// aapt resource value: 0x7f050095
			public const int TitleColor = 2131034261;
			
			// aapt resource value: 0x7f050093
			public const int White = 2131034259;
			
			// aapt resource value: 0x7f050078
			public const int aliceblue = 2131034232;
			
			// aapt resource value: 0x7f05000a
			public const int antiquewhite = 2131034122;
			
			// aapt resource value: 0x7f05005e
			public const int aqua = 2131034206;
			
			// aapt resource value: 0x7f050059
			public const int aquamarine = 2131034201;
			
			// aapt resource value: 0x7f050071
			public const int azure = 2131034225;
			
			// aapt resource value: 0x7f050042
			public const int beige = 2131034178;
			
			// aapt resource value: 0x7f050031
			public const int bisque = 2131034161;
			
			// aapt resource value: 0x7f050003
			public const int black = 2131034115;
			
			// aapt resource value: 0x7f050007
			public const int blanchedalmond = 2131034119;
			
			// aapt resource value: 0x7f05006b
			public const int blue = 2131034219;
			
			// aapt resource value: 0x7f050082
			public const int blueviolet = 2131034242;
			
			// aapt resource value: 0x7f05004d
			public const int brown = 2131034189;
			
			// aapt resource value: 0x7f050030
			public const int burlywood = 2131034160;
			
			// aapt resource value: 0x7f050081
			public const int cadetblue = 2131034241;
			
			// aapt resource value: 0x7f050051
			public const int chartreuse = 2131034193;
			
			// aapt resource value: 0x7f050049
			public const int chocolate = 2131034185;
			
			// aapt resource value: 0x7f050002
			public const int colorAccent = 2131034114;
			
			// aapt resource value: 0x7f050000
			public const int colorPrimary = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int colorPrimaryDark = 2131034113;
			
			// aapt resource value: 0x7f050040
			public const int coral = 2131034176;
			
			// aapt resource value: 0x7f05007f
			public const int cornflowerblue = 2131034239;
			
			// aapt resource value: 0x7f050037
			public const int cornsilk = 2131034167;
			
			// aapt resource value: 0x7f050017
			public const int crimson = 2131034135;
			
			// aapt resource value: 0x7f050066
			public const int cyan = 2131034214;
			
			// aapt resource value: 0x7f05006c
			public const int darkblue = 2131034220;
			
			// aapt resource value: 0x7f050067
			public const int darkcyan = 2131034215;
			
			// aapt resource value: 0x7f050033
			public const int darkgoldenrod = 2131034163;
			
			// aapt resource value: 0x7f050054
			public const int darkgreen = 2131034196;
			
			// aapt resource value: 0x7f05000f
			public const int darkgrey = 2131034127;
			
			// aapt resource value: 0x7f05004b
			public const int darkkhaki = 2131034187;
			
			// aapt resource value: 0x7f050018
			public const int darkmagenta = 2131034136;
			
			// aapt resource value: 0x7f050055
			public const int darkolivegreen = 2131034197;
			
			// aapt resource value: 0x7f050034
			public const int darkorange = 2131034164;
			
			// aapt resource value: 0x7f050087
			public const int darkorchid = 2131034247;
			
			// aapt resource value: 0x7f050016
			public const int darkred = 2131034134;
			
			// aapt resource value: 0x7f05001c
			public const int darksalmon = 2131034140;
			
			// aapt resource value: 0x7f050064
			public const int darkseagreen = 2131034212;
			
			// aapt resource value: 0x7f05007b
			public const int darkslateblue = 2131034235;
			
			// aapt resource value: 0x7f050013
			public const int darkslategrey = 2131034131;
			
			// aapt resource value: 0x7f050061
			public const int darkturquoise = 2131034209;
			
			// aapt resource value: 0x7f05008b
			public const int darkviolet = 2131034251;
			
			// aapt resource value: 0x7f050021
			public const int deeppink = 2131034145;
			
			// aapt resource value: 0x7f050073
			public const int deepskyblue = 2131034227;
			
			// aapt resource value: 0x7f050010
			public const int dimgrey = 2131034128;
			
			// aapt resource value: 0x7f050080
			public const int dodgerblue = 2131034240;
			
			// aapt resource value: 0x7f050026
			public const int firebrick = 2131034150;
			
			// aapt resource value: 0x7f050006
			public const int floralwhite = 2131034118;
			
			// aapt resource value: 0x7f050058
			public const int forestgreen = 2131034200;
			
			// aapt resource value: 0x7f050019
			public const int fuchsia = 2131034137;
			
			// aapt resource value: 0x7f05000d
			public const int gainsboro = 2131034125;
			
			// aapt resource value: 0x7f050008
			public const int ghostwhite = 2131034120;
			
			// aapt resource value: 0x7f05003d
			public const int gold = 2131034173;
			
			// aapt resource value: 0x7f05003e
			public const int goldenrod = 2131034174;
			
			// aapt resource value: 0x7f050053
			public const int green = 2131034195;
			
			// aapt resource value: 0x7f050052
			public const int greenyellow = 2131034194;
			
			// aapt resource value: 0x7f05000c
			public const int grey = 2131034124;
			
			// aapt resource value: 0x7f050028
			public const int honeydew = 2131034152;
			
			// aapt resource value: 0x7f050022
			public const int hotpink = 2131034146;
			
			// aapt resource value: 0x7f050024
			public const int indianred = 2131034148;
			
			// aapt resource value: 0x7f05006a
			public const int indigo = 2131034218;
			
			// aapt resource value: 0x7f05003c
			public const int ivory = 2131034172;
			
			// aapt resource value: 0x7f05002f
			public const int khaki = 2131034159;
			
			// aapt resource value: 0x7f050084
			public const int lavender = 2131034244;
			
			// aapt resource value: 0x7f050023
			public const int lavenderblush = 2131034147;
			
			// aapt resource value: 0x7f050057
			public const int lawngreen = 2131034199;
			
			// aapt resource value: 0x7f050036
			public const int lemonchiffon = 2131034166;
			
			// aapt resource value: 0x7f050076
			public const int lightblue = 2131034230;
			
			// aapt resource value: 0x7f05001b
			public const int lightcoral = 2131034139;
			
			// aapt resource value: 0x7f050068
			public const int lightcyan = 2131034216;
			
			// aapt resource value: 0x7f050035
			public const int lightgoldenrodyellow = 2131034165;
			
			// aapt resource value: 0x7f050063
			public const int lightgreen = 2131034211;
			
			// aapt resource value: 0x7f05000e
			public const int lightgrey = 2131034126;
			
			// aapt resource value: 0x7f050020
			public const int lightpink = 2131034144;
			
			// aapt resource value: 0x7f05003f
			public const int lightsalmon = 2131034175;
			
			// aapt resource value: 0x7f050075
			public const int lightseagreen = 2131034229;
			
			// aapt resource value: 0x7f050074
			public const int lightskyblue = 2131034228;
			
			// aapt resource value: 0x7f050012
			public const int lightslategrey = 2131034130;
			
			// aapt resource value: 0x7f05007e
			public const int lightsteelblue = 2131034238;
			
			// aapt resource value: 0x7f050032
			public const int lightyellow = 2131034162;
			
			// aapt resource value: 0x7f05002c
			public const int lime = 2131034156;
			
			// aapt resource value: 0x7f05002b
			public const int limegreen = 2131034155;
			
			// aapt resource value: 0x7f050045
			public const int linen = 2131034181;
			
			// aapt resource value: 0x7f050027
			public const int maroon = 2131034151;
			
			// aapt resource value: 0x7f05005d
			public const int mediumaquamarine = 2131034205;
			
			// aapt resource value: 0x7f05006d
			public const int mediumblue = 2131034221;
			
			// aapt resource value: 0x7f05008c
			public const int mediumorchid = 2131034252;
			
			// aapt resource value: 0x7f050086
			public const int mediumpurple = 2131034246;
			
			// aapt resource value: 0x7f05007c
			public const int mediumseagreen = 2131034236;
			
			// aapt resource value: 0x7f050079
			public const int mediumslateblue = 2131034233;
			
			// aapt resource value: 0x7f050060
			public const int mediumspringgreen = 2131034208;
			
			// aapt resource value: 0x7f05005c
			public const int mediumturquoise = 2131034204;
			
			// aapt resource value: 0x7f050089
			public const int mediumvioletred = 2131034249;
			
			// aapt resource value: 0x7f05006e
			public const int midnightblue = 2131034222;
			
			// aapt resource value: 0x7f050041
			public const int mintcream = 2131034177;
			
			// aapt resource value: 0x7f05003a
			public const int mistyrose = 2131034170;
			
			// aapt resource value: 0x7f05003b
			public const int moccasin = 2131034171;
			
			// aapt resource value: 0x7f05000b
			public const int navajowhite = 2131034123;
			
			// aapt resource value: 0x7f05006f
			public const int navy = 2131034223;
			
			// aapt resource value: 0x7f050044
			public const int oldlace = 2131034180;
			
			// aapt resource value: 0x7f050050
			public const int olive = 2131034192;
			
			// aapt resource value: 0x7f050056
			public const int olivedrab = 2131034198;
			
			// aapt resource value: 0x7f05002a
			public const int orange = 2131034154;
			
			// aapt resource value: 0x7f050029
			public const int orangered = 2131034153;
			
			// aapt resource value: 0x7f050085
			public const int orchid = 2131034245;
			
			// aapt resource value: 0x7f05004c
			public const int palegoldenrod = 2131034188;
			
			// aapt resource value: 0x7f05005b
			public const int palegreen = 2131034203;
			
			// aapt resource value: 0x7f05005a
			public const int paleturquoise = 2131034202;
			
			// aapt resource value: 0x7f05008a
			public const int palevioletred = 2131034250;
			
			// aapt resource value: 0x7f050039
			public const int papayawhip = 2131034169;
			
			// aapt resource value: 0x7f05001d
			public const int peachpuff = 2131034141;
			
			// aapt resource value: 0x7f05004a
			public const int peru = 2131034186;
			
			// aapt resource value: 0x7f05001f
			public const int pink = 2131034143;
			
			// aapt resource value: 0x7f05001e
			public const int plum = 2131034142;
			
			// aapt resource value: 0x7f050077
			public const int powderblue = 2131034231;
			
			// aapt resource value: 0x7f050083
			public const int purple = 2131034243;
			
			// aapt resource value: 0x7f050015
			public const int red = 2131034133;
			
			// aapt resource value: 0x7f050025
			public const int rosybrown = 2131034149;
			
			// aapt resource value: 0x7f050070
			public const int royalblue = 2131034224;
			
			// aapt resource value: 0x7f05004e
			public const int saddlebrown = 2131034190;
			
			// aapt resource value: 0x7f050046
			public const int salmon = 2131034182;
			
			// aapt resource value: 0x7f050043
			public const int sandybrown = 2131034179;
			
			// aapt resource value: 0x7f050038
			public const int seaShell = 2131034168;
			
			// aapt resource value: 0x7f050062
			public const int seagreen = 2131034210;
			
			// aapt resource value: 0x7f05004f
			public const int sienna = 2131034191;
			
			// aapt resource value: 0x7f050014
			public const int silver = 2131034132;
			
			// aapt resource value: 0x7f050072
			public const int skyblue = 2131034226;
			
			// aapt resource value: 0x7f05007a
			public const int slateblue = 2131034234;
			
			// aapt resource value: 0x7f050011
			public const int slategrey = 2131034129;
			
			// aapt resource value: 0x7f050005
			public const int snow = 2131034117;
			
			// aapt resource value: 0x7f05005f
			public const int springgreen = 2131034207;
			
			// aapt resource value: 0x7f05007d
			public const int steelblue = 2131034237;
			
			// aapt resource value: 0x7f05008e
			public const int systemBlack = 2131034254;
			
			// aapt resource value: 0x7f05008d
			public const int systemGreen = 2131034253;
			
			// aapt resource value: 0x7f05008f
			public const int systemNoColor = 2131034255;
			
			// aapt resource value: 0x7f050048
			public const int tan = 2131034184;
			
			// aapt resource value: 0x7f050069
			public const int teal = 2131034217;
			
			// aapt resource value: 0x7f050047
			public const int thistle = 2131034183;
			
			// aapt resource value: 0x7f05001a
			public const int tomato = 2131034138;
			
			// aapt resource value: 0x7f050090
			public const int translucent = 2131034256;
			
			// aapt resource value: 0x7f050091
			public const int transparent = 2131034257;
			
			// aapt resource value: 0x7f050065
			public const int turquoise = 2131034213;
			
			// aapt resource value: 0x7f050088
			public const int violet = 2131034248;
			
			// aapt resource value: 0x7f05002e
			public const int wheat = 2131034158;
			
			// aapt resource value: 0x7f050004
			public const int white = 2131034116;
			
			// aapt resource value: 0x7f050009
			public const int whitesmoke = 2131034121;
			
			// aapt resource value: 0x7f05002d
			public const int yellow = 2131034157;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int AAA = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int action_menu = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int Add_GoodsBill = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int AddGoodsBarCode2 = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int AddGoodsUnit2 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int AdjustmentPrice = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int AdjustmentPrice_Check = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int ALL_Shapeon = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int ALLBill = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int BarCodeIn = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int BarcodePay = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int Bay = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int Bay_Check = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int BayOrder = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int BayOrder_Check = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int BayOut = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int BayOut_Check = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int BBB = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int bbcyoff = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int bbcyon = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int beijin2 = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int bg_edittext = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int bg_edittext_focused = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int bg_edittext_normal = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int Bill = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int billshape = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int BlueTooth = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int Btn_ClickColor = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int Btn_ClickColor_Blue = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int Btn_ClickXML = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int Btn_Close = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int Btn_Image = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int Btn_Image_Click = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int Btn_Image_Colse = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int Btn_Normal = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int Btn_Open = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int Btn_Pressed = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int CashRegister = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int ChangeGoods = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int ChangeGoodsCode = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int CheckBill = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int checkbox_checked = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int CheckBox_False = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int checkbox_normal = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int CheckBox_True = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int Click_Narrow = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int ClientSettlement = 2130837550;
			
			// aapt resource value: 0x7f020111
			public const int clr_normal = 2130837777;
			
			// aapt resource value: 0x7f020113
			public const int clr_normal2 = 2130837779;
			
			// aapt resource value: 0x7f020112
			public const int clr_pressed = 2130837778;
			
			// aapt resource value: 0x7f020114
			public const int clr_pressed2 = 2130837780;
			
			// aapt resource value: 0x7f02002f
			public const int CSS_Checkbox_Style = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int CSS_Dialog = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int CSS_Dialog_Button = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int CSS_Dialog_Button1 = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int CSS_Dialog_Button1_Click = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int CSS_Dialog_Button1_XML = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int CSS_Dialog_Button2 = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int CSS_Dialog_Button2_Click = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int CSS_Dialog_Button2_XML = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int CSS_Dialog_Button3 = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int CSS_Dialog_Button3_Click = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int CSS_Dialog_Button3_XML = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int CSS_Dialog_Button_Click = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int CSS_Dialog_Button_XML = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int CSS_GridData_Cell_Focused = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int CSS_GridData_Cell_Pressed = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int CSS_GridData_Head1 = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int CSS_GridData_Head2 = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int CSS_GridData_LockColumn = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int CSS_GridData_SelectCell = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int CSS_GridData_Value = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int CSS_ListView_Selector = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int CSS_Radio_Style = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int Cursor_Color = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int cycdoff = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int cycdon = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int DataUpDown = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int Del = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int Diff_In = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int Diff_In_Check = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int Diff_Out = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int Diff_Out_Check = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int djgloff = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int djglon = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int djzxoff = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int djzxon = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int EditText_CSS = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int EditText_CSS_ALL = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int EditText_CSS_Center = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int EditText_CSS_Focused = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int EditText_CSS_Focused_ALL = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int EditText_CSS_Focused_Center = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int EditText_CSS_Pressed = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int EditText_CSS_Pressed_ALL = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int EditText_CSS_Pressed_Center = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int EditText_CSS_TextColor = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int ExitSystem = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int FastPD = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int Goods_add = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int Goods_reduce = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int GoodsOut1 = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int GoodsOut1_Check = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int GoodsOut2 = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int GoodsOut2_Check = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int GoodsPayTag = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int GPS = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int Grid_Cell_CSS_Bottom = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int Grid_Cell_CSS_Bottom2 = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int Grid_Cell_CSS_Bottom2_Single = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int Grid_Cell_CSS_Bottom_Single = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int Grid_Cell_CSS_TOP = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int Grid_Cell_CSS_TOP2 = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int GridList_GroupShow_Item = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int Group1 = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int Group2 = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int In = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int item_check_style = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int Layout_ALL = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int Layout_Bottom = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int Layout_Bottom_Black = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int Layout_Center = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int Layout_Center_Black = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int Layout_EndIng = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int Layout_Head = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int Layout_Head_ALL = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int Layout_Head_ALL_Data = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int Layout_Radius_CSS_Top = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int Layout_Top = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int Left = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int Left1 = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int Left_Shape = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int Left_ShapeOn = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int LeftImage = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int Line_Shapeon1 = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int Line_Shapeon2 = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int Line_Shapeon3 = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int Line_Shapeon_all = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int list_icon = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int List_Item_Select = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int Log = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int loginback = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int loginbtn = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int loginbtnpress = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int loginstateoff = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int loginstateon = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int MainAdd_Bng = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int MainSystem = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int MechanismNot = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int MechanismOut = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int MechanismOut_Check = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int MechanismOutIn = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int MianLogin = 2130837652;
			
			// aapt resource value: 0x7f020117
			public const int new_Dialog_Line_Color = 2130837783;
			
			// aapt resource value: 0x7f020115
			public const int new_Dialog_bg_Color = 2130837781;
			
			// aapt resource value: 0x7f020116
			public const int new_Dialog_bg_Color_Click = 2130837782;
			
			// aapt resource value: 0x7f020095
			public const int New_Layout = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int New_Layout_Head = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int New_Layout_Margin = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int NewClinetM = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int NewClinetM2 = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int NewGoodsM = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int OpenImage = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int Other = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int Other1 = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int Other10 = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int Other10_Check = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int Other1_Check = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int Other2 = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int Other21 = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int Other22 = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int Other22_Check = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int Other2_Check = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int Other3 = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int Other3_Check = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int Other4 = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int Other4_Check = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int Other5 = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int Other5_Check = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int Other6 = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int Other6_Check = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int Other7 = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int Other7_Check = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int Other8 = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int Other8_Check = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int Other9 = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int Other9_Check = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int Other_Check = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int Other_OutIn = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int Other_OutIn_Check = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int OtherOutIn2 = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int OtherPrice_OutIn = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int OtherPrice_OutIn_Check = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int Out_Back = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int Out_Back_Check = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int OutIn = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int OutIn_Check = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int OutTo = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int OutTo_Check = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int P666 = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int Pay = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int Pay_Check = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int PayParameter = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int PD = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int PD_Check = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int Png1 = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int Png14 = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int Png4 = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int Png8 = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int Png9 = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int POS = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int POS_Check = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int PrintCSS = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int PrintSet = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int ProgressBar_CSS = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int Radio_True = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int Receipt = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public const int Receipt_Check = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int RepeatPD = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public const int RepeatPD_Check = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int Report = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int ReportSelect = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public const int ReturnMain = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public const int Right = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int right1 = 2130837721;
			
			// aapt resource value: 0x7f0200da
			public const int Right_Shape = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public const int Right_ShapeOn = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public const int S_10 = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public const int S_12 = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int S_13 = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public const int S_14 = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public const int S_15 = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public const int S_16 = 2130837729;
			
			// aapt resource value: 0x7f0200e2
			public const int S_17 = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int S_18 = 2130837731;
			
			// aapt resource value: 0x7f0200e4
			public const int S_19 = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public const int S_3 = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int S_4 = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public const int S_5 = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public const int S_6 = 2130837736;
			
			// aapt resource value: 0x7f0200e9
			public const int S_7 = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public const int S_8 = 2130837738;
			
			// aapt resource value: 0x7f0200eb
			public const int S_9 = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public const int Sale = 2130837740;
			
			// aapt resource value: 0x7f0200ed
			public const int Sale_Check = 2130837741;
			
			// aapt resource value: 0x7f0200ee
			public const int SaleOrder = 2130837742;
			
			// aapt resource value: 0x7f0200ef
			public const int SaleOrder_Check = 2130837743;
			
			// aapt resource value: 0x7f0200f0
			public const int SaleOut = 2130837744;
			
			// aapt resource value: 0x7f0200f1
			public const int SaleOut_Check = 2130837745;
			
			// aapt resource value: 0x7f0200f2
			public const int SaleOutIn = 2130837746;
			
			// aapt resource value: 0x7f0200f3
			public const int SaleOutIn_Check = 2130837747;
			
			// aapt resource value: 0x7f0200f4
			public const int Select = 2130837748;
			
			// aapt resource value: 0x7f0200f5
			public const int SelectGoods = 2130837749;
			
			// aapt resource value: 0x7f0200f6
			public const int selector = 2130837750;
			
			// aapt resource value: 0x7f0200f7
			public const int SetBarcodePay = 2130837751;
			
			// aapt resource value: 0x7f0200f8
			public const int Seting_off = 2130837752;
			
			// aapt resource value: 0x7f0200f9
			public const int Seting_on = 2130837753;
			
			// aapt resource value: 0x7f0200fa
			public const int setting_jiantou = 2130837754;
			
			// aapt resource value: 0x7f0200fb
			public const int ShowGoodsSelect_Item = 2130837755;
			
			// aapt resource value: 0x7f0200fc
			public const int Software = 2130837756;
			
			// aapt resource value: 0x7f0200fd
			public const int State = 2130837757;
			
			// aapt resource value: 0x7f0200fe
			public const int StockCorrections = 2130837758;
			
			// aapt resource value: 0x7f0200ff
			public const int SupSettlement = 2130837759;
			
			// aapt resource value: 0x7f020100
			public const int System = 2130837760;
			
			// aapt resource value: 0x7f020101
			public const int SystemDiff = 2130837761;
			
			// aapt resource value: 0x7f020102
			public const int SystemSetM = 2130837762;
			
			// aapt resource value: 0x7f020103
			public const int TitleBack = 2130837763;
			
			// aapt resource value: 0x7f020104
			public const int Trial = 2130837764;
			
			// aapt resource value: 0x7f020105
			public const int underbar = 2130837765;
			
			// aapt resource value: 0x7f020106
			public const int UpdaeJurisdiction = 2130837766;
			
			// aapt resource value: 0x7f020107
			public const int UpdaeStock = 2130837767;
			
			// aapt resource value: 0x7f020108
			public const int UserLogin = 2130837768;
			
			// aapt resource value: 0x7f020109
			public const int UserSet = 2130837769;
			
			// aapt resource value: 0x7f02010a
			public const int VerSionUp = 2130837770;
			
			// aapt resource value: 0x7f02010b
			public const int WeighSet = 2130837771;
			
			// aapt resource value: 0x7f02010c
			public const int WX = 2130837772;
			
			// aapt resource value: 0x7f02010d
			public const int xling = 2130837773;
			
			// aapt resource value: 0x7f02010e
			public const int YTA5PF = 2130837774;
			
			// aapt resource value: 0x7f02010f
			public const int YTA5ZY = 2130837775;
			
			// aapt resource value: 0x7f020110
			public const int YTBZ = 2130837776;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
	}
}
#pragma warning restore 1591
