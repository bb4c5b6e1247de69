#pragma warning disable 1591

namespace AndroidSystem {
	
	
	/// <summary>
	///  AAPT生成类以引用应用程序中的所有资源。
	///   此类的更新实例将在每次生成时由AAPT自动生成和返回。
	/// </summary>
	public partial class Resource {
		
		public partial class Id {
			
			public const int Add_SN_Button_BarCodeAdd = 2131165199;
			
			public const int Add_SN_Button_In_Create = 2131165196;
			
			public const int Add_SN_Button_Select = 2131165202;
			
			public const int Add_SN_Check_Button_BarCodeAdd = 2131165215;
			
			public const int Add_SN_Check_Button_In_Create = 2131165212;
			
			public const int Add_SN_Check_Button_Select = 2131165218;
			
			public const int Add_SN_Check_EditText_BarCode = 2131165214;
			
			public const int Add_SN_Check_EditText_In_CSS = 2131165208;
			
			public const int Add_SN_Check_EditText_In_Code = 2131165206;
			
			public const int Add_SN_Check_EditText_In_End = 2131165211;
			
			public const int Add_SN_Check_EditText_In_Start = 2131165210;
			
			public const int Add_SN_Check_EditText_No_Number = 2131165207;
			
			public const int Add_SN_Check_EditText_Select_Txt = 2131165217;
			
			public const int Add_SN_Check_LinearLayout11 = 2131165204;
			
			public const int Add_SN_Check_LinearLayout_In_1 = 2131165205;
			
			public const int Add_SN_Check_ListView = 2131165222;
			
			public const int Add_SN_Check_ListView2 = 2131165224;
			
			public const int Add_SN_Check_TableLayout_BarCode = 2131165213;
			
			public const int Add_SN_Check_TableLayout_In_2 = 2131165209;
			
			public const int Add_SN_Check_TableLayout_Select = 2131165216;
			
			public const int Add_SN_Check_linearLayout2 = 2131165221;
			
			public const int Add_SN_Check_linearLayout3 = 2131165223;
			
			public const int Add_SN_Check_tabHost1 = 2131165219;
			
			public const int Add_SN_EditText_BarCode = 2131165198;
			
			public const int Add_SN_EditText_In_CSS = 2131165189;
			
			public const int Add_SN_EditText_In_Code = 2131165187;
			
			public const int Add_SN_EditText_In_End = 2131165195;
			
			public const int Add_SN_EditText_In_Start = 2131165193;
			
			public const int Add_SN_EditText_No_Number = 2131165188;
			
			public const int Add_SN_EditText_Select_Txt = 2131165201;
			
			public const int Add_SN_LinearLayout11 = 2131165184;
			
			public const int Add_SN_LinearLayout_In_1 = 2131165185;
			
			public const int Add_SN_ListView = 2131165203;
			
			public const int Add_SN_TableLayout_BarCode = 2131165197;
			
			public const int Add_SN_TableLayout_In_2 = 2131165190;
			
			public const int Add_SN_TableLayout_Select = 2131165200;
			
			public const int Animals_Image_Edit_Number = 2131165235;
			
			public const int Animals_Image_IamgeView_Add = 2131165237;
			
			public const int Animals_Image_IamgeView_Reduce = 2131165236;
			
			public const int Animals_Image_ImageView = 2131165230;
			
			public const int Animals_Image_Layout_Text = 2131165232;
			
			public const int Animals_Image_LinearLayout = 2131165229;
			
			public const int Animals_Image_RelativeLayout = 2131165234;
			
			public const int Animals_Image_TextView = 2131165233;
			
			public const int Animals_Item_FrameLayout = 2131165238;
			
			public const int Animals_Item_ImageView = 2131165239;
			
			public const int Animals_Item_TextView = 2131165240;
			
			public const int BarCodeRule_BtnLeft = 2131165243;
			
			public const int BarCodeRule_BtnRight = 2131165245;
			
			public const int BarCodeRule_Cut_ALLCount = 2131165270;
			
			public const int BarCodeRule_Cut_BarCode1 = 2131165271;
			
			public const int BarCodeRule_Cut_BarCode2 = 2131165272;
			
			public const int BarCodeRule_Cut_BatchNo1 = 2131165283;
			
			public const int BarCodeRule_Cut_BatchNo2 = 2131165284;
			
			public const int BarCodeRule_Cut_Code1 = 2131165273;
			
			public const int BarCodeRule_Cut_Code2 = 2131165274;
			
			public const int BarCodeRule_Cut_Color1 = 2131165285;
			
			public const int BarCodeRule_Cut_Color2 = 2131165286;
			
			public const int BarCodeRule_Cut_IsState = 2131165289;
			
			public const int BarCodeRule_Cut_Layout = 2131165269;
			
			public const int BarCodeRule_Cut_Number1 = 2131165275;
			
			public const int BarCodeRule_Cut_Number2 = 2131165276;
			
			public const int BarCodeRule_Cut_Number3 = 2131165277;
			
			public const int BarCodeRule_Cut_Price1 = 2131165278;
			
			public const int BarCodeRule_Cut_Price2 = 2131165279;
			
			public const int BarCodeRule_Cut_Price3 = 2131165280;
			
			public const int BarCodeRule_Cut_SN1 = 2131165281;
			
			public const int BarCodeRule_Cut_SN2 = 2131165282;
			
			public const int BarCodeRule_Cut_Size1 = 2131165287;
			
			public const int BarCodeRule_Cut_Size2 = 2131165288;
			
			public const int BarCodeRule_K_BarCode31 = 2131165291;
			
			public const int BarCodeRule_K_BarCode32 = 2131165292;
			
			public const int BarCodeRule_K_Layout = 2131165290;
			
			public const int BarCodeRule_SignIsState = 2131165268;
			
			public const int BarCodeRule_Sign_BarCode1 = 2131165257;
			
			public const int BarCodeRule_Sign_BatchNo1 = 2131165265;
			
			public const int BarCodeRule_Sign_BtnSave = 2131165246;
			
			public const int BarCodeRule_Sign_Code = 2131165251;
			
			public const int BarCodeRule_Sign_Code1 = 2131165259;
			
			public const int BarCodeRule_Sign_Code_Del = 2131165253;
			
			public const int BarCodeRule_Sign_Color1 = 2131165266;
			
			public const int BarCodeRule_Sign_Layout = 2131165248;
			
			public const int BarCodeRule_Sign_Number1 = 2131165260;
			
			public const int BarCodeRule_Sign_Number3 = 2131165261;
			
			public const int BarCodeRule_Sign_Price1 = 2131165262;
			
			public const int BarCodeRule_Sign_Price3 = 2131165263;
			
			public const int BarCodeRule_Sign_SN1 = 2131165264;
			
			public const int BarCodeRule_Sign_Size1 = 2131165267;
			
			public const int BarCodeRule_Title_TextView = 2131165244;
			
			public const int BarCodeRule_frameLayout10 = 2131165241;
			
			public const int BarCodeRule_tabHost1 = 2131165247;
			
			public const int BarCodeRule_tableLayout1 = 2131165242;
			
			public const int BillCheck_BillFrm_TxtNum = 2131165353;
			
			public const int BillCheck_BtnLeft = 2131165328;
			
			public const int BillCheck_BtnRight = 2131165330;
			
			public const int BillCheck_Btn_ALL_Check = 2131165424;
			
			public const int BillCheck_Btn_New = 2131165333;
			
			public const int BillCheck_Btn_Save = 2131165334;
			
			public const int BillCheck_Btn_Select = 2131165332;
			
			public const int BillCheck_Btn_SetIng = 2131165420;
			
			public const int BillCheck_Content_LinearLayout_D = 2131165340;
			
			public const int BillCheck_Content_LinearLayout_D2 = 2131165348;
			
			public const int BillCheck_Content_LinearLayout_Tab_D = 2131165338;
			
			public const int BillCheck_Content_LinearLayout_Tab_D2 = 2131165346;
			
			public const int BillCheck_Content_scrollView1 = 2131165336;
			
			public const int BillCheck_Content_scrollView2 = 2131165339;
			
			public const int BillCheck_Content_scrollView22 = 2131165347;
			
			public const int BillCheck_D_BarCode = 2131165343;
			
			public const int BillCheck_D_Btn = 2131165341;
			
			public const int BillCheck_D_CheckBox = 2131165344;
			
			public const int BillCheck_D_Layout = 2131165426;
			
			public const int BillCheck_D_Text1 = 2131165342;
			
			public const int BillCheck_M_Btn = 2131165422;
			
			public const int BillCheck_M_Layout = 2131165337;
			
			public const int BillCheck_M_Text1 = 2131165423;
			
			public const int BillCheck_Main_Layout = 2131165335;
			
			public const int BillCheck_Main_ScrollView = 2131165421;
			
			public const int BillCheck_Select_Layout = 2131165352;
			
			public const int BillCheck_Select_Layout_Btn = 2131165331;
			
			public const int BillCheck_Title_TextView = 2131165329;
			
			public const int BillCheck_frameLayout1 = 2131165326;
			
			public const int BillCheck_tableLayout1 = 2131165327;
			
			public const int BillCheck_tableLayout2 = 2131165425;
			
			public const int BillContainer = 2131165359;
			
			public const int BillFrm_SetIng_LayOut_M = 2131165382;
			
			public const int BillFrm_SetIng_LayOut_Print = 2131165383;
			
			public const int BillFrm_SetIng_LayOut_Print2 = 2131165387;
			
			public const int BillFrm_Seting_BarCode_LinearLayout22 = 2131165400;
			
			public const int BillFrm_Seting_Bluetooth_Check1 = 2131165384;
			
			public const int BillFrm_Seting_Bluetooth_Check2 = 2131165385;
			
			public const int BillFrm_Seting_Bluetooth_Print = 2131165386;
			
			public const int BillFrm_Seting_ChBox_BarCodeALL = 2131165404;
			
			public const int BillFrm_Seting_ChBox_BarCodeLeft = 2131165402;
			
			public const int BillFrm_Seting_ChBox_BarCodeRight = 2131165403;
			
			public const int BillFrm_Seting_ChBox_IsBarCodeRule = 2131165397;
			
			public const int BillFrm_Seting_ChBox_IsBarCode_GoodsCode = 2131165398;
			
			public const int BillFrm_Seting_ChBox_IsBarCode_SN = 2131165399;
			
			public const int BillFrm_Seting_Examine = 2131165395;
			
			public const int BillFrm_Seting_Examine_Check1 = 2131165393;
			
			public const int BillFrm_Seting_Examine_Check2 = 2131165394;
			
			public const int BillFrm_Seting_Examine_TableLayOut = 2131165391;
			
			public const int BillFrm_Seting_FastBarCode = 2131165407;
			
			public const int BillFrm_Seting_GridSet = 2131165406;
			
			public const int BillFrm_Seting_LinearLayout22 = 2131165396;
			
			public const int BillFrm_Seting_LinearLayout33 = 2131165405;
			
			public const int BillFrm_Seting_PC_Check1 = 2131165388;
			
			public const int BillFrm_Seting_PC_Check2 = 2131165389;
			
			public const int BillFrm_Seting_PC_Print = 2131165390;
			
			public const int BillFrm_Seting_Text_BarCode = 2131165401;
			
			public const int BillFrm_TableLayout1 = 2131165411;
			
			public const int BillFrm_TableLayout2 = 2131165414;
			
			public const int BillFrm_TableLayout3 = 2131165415;
			
			public const int BillFrm_TxtNum = 2131165325;
			
			public const int BillGoods_Btn = 2131165450;
			
			public const int BillGoods_BtnLeft = 2131165448;
			
			public const int BillGoods_Layout_ListView = 2131165452;
			
			public const int BillGoods_ListView = 2131165453;
			
			public const int BillGoods_TextView = 2131165451;
			
			public const int BillGoods_frameLayout1 = 2131165446;
			
			public const int BillGoods_tableLayout1 = 2131165447;
			
			public const int BillGoods_title_TextView = 2131165449;
			
			public const int BillSelect_BtnLeft = 2131165430;
			
			public const int BillSelect_BtnRight = 2131165432;
			
			public const int BillSelect_Btn_Del = 2131165444;
			
			public const int BillSelect_Btn_Select = 2131165443;
			
			public const int BillSelect_Btn_SelectItem = 2131165445;
			
			public const int BillSelect_Btn_UpData = 2131165442;
			
			public const int BillSelect_EditText_Date1 = 2131165436;
			
			public const int BillSelect_EditText_Date2 = 2131165438;
			
			public const int BillSelect_LayOut_Filer = 2131165440;
			
			public const int BillSelect_Layout_DateTime = 2131165435;
			
			public const int BillSelect_Layout_Top = 2131165428;
			
			public const int BillSelect_LinearLayout_AddListView = 2131165434;
			
			public const int BillSelect_ScrollView_M = 2131165433;
			
			public const int BillSelect_TextView1 = 2131165437;
			
			public const int BillSelect_TextView2 = 2131165439;
			
			public const int BillSelect_tableLayout1 = 2131165429;
			
			public const int BillSelect_title_TextView = 2131165431;
			
			public const int Bill_Btn_New = 2131165308;
			
			public const int Bill_Btn_Save = 2131165309;
			
			public const int Bill_Btn_Select = 2131165307;
			
			public const int Bill_Btn_SetIng = 2131165408;
			
			public const int Bill_Center_BtnLeft = 2131165362;
			
			public const int Bill_Center_BtnRight = 2131165364;
			
			public const int Bill_Center_Btn_Del = 2131165380;
			
			public const int Bill_Center_Btn_Select = 2131165379;
			
			public const int Bill_Center_Btn_UpData = 2131165378;
			
			public const int Bill_Center_EditText_BillType = 2131165365;
			
			public const int Bill_Center_EditText_Date1 = 2131165367;
			
			public const int Bill_Center_EditText_Date2 = 2131165369;
			
			public const int Bill_Center_EditText_State = 2131165374;
			
			public const int Bill_Center_Layout_Btn = 2131165377;
			
			public const int Bill_Center_LinearLayout_AddListView = 2131165381;
			
			public const int Bill_Center_TextView1 = 2131165368;
			
			public const int Bill_Center_TextView2 = 2131165370;
			
			public const int Bill_Center_TextView_BillType = 2131165366;
			
			public const int Bill_Center_checkBox_ALL = 2131165376;
			
			public const int Bill_Center_linearLayout10 = 2131165360;
			
			public const int Bill_Center_tableLayout1 = 2131165361;
			
			public const int Bill_Center_title_TextView = 2131165363;
			
			public const int Bill_Check_TabHost = 2131165427;
			
			public const int Bill_Check_Tabs_LayOut1 = 2131165345;
			
			public const int Bill_Check_Tabs_LayOut2 = 2131165349;
			
			public const int Bill_Check_Tabs_LayOut3 = 2131165350;
			
			public const int Bill_Check_Tabs_LayOut4 = 2131165351;
			
			public const int Bill_Content_BtnLeft = 2131165303;
			
			public const int Bill_Content_BtnRight = 2131165305;
			
			public const int Bill_Content_LinearLayout11 = 2131165311;
			
			public const int Bill_Content_LinearLayout_D = 2131165317;
			
			public const int Bill_Content_LinearLayout_Tab_D = 2131165315;
			
			public const int Bill_Content_LinearLayout_Tab_M = 2131165312;
			
			public const int Bill_Content_Title_TextView = 2131165304;
			
			public const int Bill_Content_frameLayout1 = 2131165301;
			
			public const int Bill_Content_scrollView1 = 2131165313;
			
			public const int Bill_Content_scrollView2 = 2131165316;
			
			public const int Bill_Content_tableLayout1 = 2131165302;
			
			public const int Bill_D_BarCode = 2131165321;
			
			public const int Bill_D_Btn = 2131165319;
			
			public const int Bill_D_CheckBox = 2131165322;
			
			public const int Bill_D_Layout = 2131165323;
			
			public const int Bill_D_Text1 = 2131165320;
			
			public const int Bill_G_Btn = 2131165416;
			
			public const int Bill_G_Layout = 2131165419;
			
			public const int Bill_G_Text1 = 2131165417;
			
			public const int Bill_G_Text2 = 2131165418;
			
			public const int Bill_Left_LinearLayout = 2131165293;
			
			public const int Bill_Left_Set = 2131165299;
			
			public const int Bill_Left_Title = 2131165294;
			
			public const int Bill_Left_Title_Add = 2131165295;
			
			public const int Bill_Left_scrollView1 = 2131165298;
			
			public const int Bill_M_Btn = 2131165412;
			
			public const int Bill_M_Layout = 2131165314;
			
			public const int Bill_M_Text1 = 2131165413;
			
			public const int Bill_M_frameLayout1 = 2131165300;
			
			public const int Bill_Main_Layout = 2131165410;
			
			public const int Bill_Main_ScrollView = 2131165409;
			
			public const int Bill_Right_LinearLayout = 2131165354;
			
			public const int Bill_Right_Set = 2131165358;
			
			public const int Bill_Right_Title = 2131165355;
			
			public const int Bill_Right_scrollView1 = 2131165357;
			
			public const int Bill_Select_center_btn = 2131165441;
			
			public const int Bluetooth_Btn_scan = 2131165463;
			
			public const int Bluetooth_New_devices = 2131165462;
			
			public const int Bluetooth_Paired_devices = 2131165460;
			
			public const int Bluetooth_title_new_devices = 2131165461;
			
			public const int Btn_Save_Sql = 2131165887;
			
			public const int Btn_Select_DB = 2131165883;
			
			public const int Btn_Select_IP = 2131165877;
			
			public const int CSS_Dialog_Button1 = 2131166251;
			
			public const int CSS_Dialog_Button2 = 2131166252;
			
			public const int CSS_Dialog_Button3 = 2131166253;
			
			public const int CSS_Dialog_Button4 = 2131166254;
			
			public const int CSS_Dialog_EditText_Value = 2131166249;
			
			public const int CSS_Dialog_ImageView = 2131166246;
			
			public const int CSS_Dialog_Layout_Main = 2131166245;
			
			public const int CSS_Dialog_Layout_Value = 2131166248;
			
			public const int CSS_Dialog_RelativeLayout_Button = 2131166250;
			
			public const int CSS_Dialog_Text_Title = 2131166247;
			
			public const int CSS_ProgressBar_Bar = 2131165540;
			
			public const int CSS_ProgressBar_Button = 2131165543;
			
			public const int CSS_ProgressBar_EditText_Value = 2131165541;
			
			public const int CSS_ProgressBar_Layout_Main = 2131165538;
			
			public const int CSS_ProgressBar_Layout_Value = 2131165539;
			
			public const int CSS_ProgressBar_RelativeLayout_Button = 2131165542;
			
			public const int ChangeModulePwd_linearLayout10 = 2131165487;
			
			public const int CheckSelect_BtnLeft = 2131165502;
			
			public const int CheckSelect_BtnRight = 2131165504;
			
			public const int CheckSelect_Btn_1 = 2131165519;
			
			public const int CheckSelect_Btn_Select = 2131165520;
			
			public const int CheckSelect_Btn_SelectItem = 2131165521;
			
			public const int CheckSelect_EditText_BillType = 2131165508;
			
			public const int CheckSelect_EditText_Date1 = 2131165512;
			
			public const int CheckSelect_EditText_Date2 = 2131165515;
			
			public const int CheckSelect_FrameLayout_Type = 2131165507;
			
			public const int CheckSelect_LayOut_Filer = 2131165517;
			
			public const int CheckSelect_Layout_DateTime = 2131165510;
			
			public const int CheckSelect_LinearLayout2 = 2131165511;
			
			public const int CheckSelect_LinearLayout3 = 2131165514;
			
			public const int CheckSelect_LinearLayout_Main = 2131165506;
			
			public const int CheckSelect_LinearLayout_Main_Top = 2131165500;
			
			public const int CheckSelect_ScrollView1 = 2131165505;
			
			public const int CheckSelect_TextView1 = 2131165513;
			
			public const int CheckSelect_TextView2 = 2131165516;
			
			public const int CheckSelect_TextView_BillType = 2131165509;
			
			public const int CheckSelect_tableLayout1 = 2131165501;
			
			public const int CheckSelect_title_TextView = 2131165503;
			
			public const int Column_First_LinearLayout = 2131165580;
			
			public const int Ctrl_Double_Layout_Btn_Select1 = 2131165864;
			
			public const int Ctrl_Double_Layout_Btn_Select2 = 2131165871;
			
			public const int Ctrl_Double_Layout_Del1 = 2131165863;
			
			public const int Ctrl_Double_Layout_Del2 = 2131165870;
			
			public const int Ctrl_Double_Layout_Edit1 = 2131165861;
			
			public const int Ctrl_Double_Layout_Edit2 = 2131165868;
			
			public const int Ctrl_Double_Layout_FrameLayout1 = 2131165860;
			
			public const int Ctrl_Double_Layout_FrameLayout2 = 2131165867;
			
			public const int Ctrl_Double_Layout_Text1 = 2131165862;
			
			public const int Ctrl_Double_Layout_Text2 = 2131165869;
			
			public const int Ctrl_Double_Layout_linearLayout1 = 2131165857;
			
			public const int Ctrl_Double_Layout_tableLayout1 = 2131165858;
			
			public const int Ctrl_Double_Layout_tableLayout2 = 2131165865;
			
			public const int Ctrl_Double_Layout_tableRow1 = 2131165859;
			
			public const int Ctrl_Double_Layout_tableRow2 = 2131165866;
			
			public const int Ctrl_Layout_BtnEnter = 2131165873;
			
			public const int Ctrl_Layout_Btn_Select = 2131165874;
			
			public const int Ctrl_Layout_Del = 2131165709;
			
			public const int Ctrl_Layout_Edit = 2131165872;
			
			public const int Ctrl_Layout_FrameLayout = 2131165373;
			
			public const int Ctrl_Layout_FrameLayout2 = 2131165926;
			
			public const int Ctrl_Layout_Text = 2131165375;
			
			public const int Ctrl_Layout_tableLayout1 = 2131165371;
			
			public const int Ctrl_Layout_tableRow1 = 2131165372;
			
			public const int Ctrl_Layout_tableRow2 = 2131165530;
			
			public const int DB_layout = 2131165775;
			
			public const int DataGridView_Head_First_LinearLayout = 2131165578;
			
			public const int DataGridView_Head_First_TextView = 2131165579;
			
			public const int DataGridView_Main_Layout = 2131165577;
			
			public const int DataGrid_Column_Seting_GravityFlags = 2131165576;
			
			public const int DataGrid_Column_Seting_Layout = 2131165570;
			
			public const int DataGrid_Column_Seting_Layout1 = 2131165571;
			
			public const int DataGrid_Column_Seting_Number = 2131165575;
			
			public const int DataGrid_Column_Seting_RowNum = 2131165572;
			
			public const int DataGrid_Column_Seting_ScrollView = 2131165569;
			
			public const int DataGrid_Column_Seting_Title = 2131165573;
			
			public const int DataGrid_Column_Seting_Width = 2131165574;
			
			public const int DataGrid_MultiLine_Seting_ColumnNum = 2131165560;
			
			public const int DataGrid_MultiLine_Seting_GravityFlags = 2131165566;
			
			public const int DataGrid_MultiLine_Seting_Layout = 2131165568;
			
			public const int DataGrid_MultiLine_Seting_Layout1 = 2131165559;
			
			public const int DataGrid_MultiLine_Seting_Layout11 = 2131165558;
			
			public const int DataGrid_MultiLine_Seting_Number = 2131165565;
			
			public const int DataGrid_MultiLine_Seting_RowColumn = 2131165562;
			
			public const int DataGrid_MultiLine_Seting_RowNum = 2131165561;
			
			public const int DataGrid_MultiLine_Seting_ScrollView = 2131165567;
			
			public const int DataGrid_MultiLine_Seting_Title = 2131165563;
			
			public const int DataGrid_MultiLine_Seting_Width = 2131165564;
			
			public const int DefaultFrm_BtnLeft = 2131165584;
			
			public const int DefaultFrm_BtnRight = 2131165586;
			
			public const int DefaultFrm_ScrollView_ADD = 2131165587;
			
			public const int DefaultFrm_Title_tableLayout1 = 2131165582;
			
			public const int DefaultFrm_linearLayout10 = 2131165581;
			
			public const int DefaultFrm_linearLayout_ADD = 2131165588;
			
			public const int DefaultFrm_tableRow1 = 2131165583;
			
			public const int DefaultFrm_title_TextView = 2131165585;
			
			public const int Dialog_NameSelect_Btn = 2131165633;
			
			public const int Dialog_NameSelect_ListView = 2131165634;
			
			public const int Dialog_NameSelect_Text = 2131165632;
			
			public const int Dialog_NameSelect_linearLayout10 = 2131165630;
			
			public const int DiffFrm_BtnLeft = 2131165637;
			
			public const int DiffFrm_BtnRight = 2131165639;
			
			public const int DiffFrm_Btn_Cancel = 2131165643;
			
			public const int DiffFrm_Btn_Diff = 2131165642;
			
			public const int DiffFrm_FrameLayout10 = 2131165635;
			
			public const int DiffFrm_gv_Main = 2131165641;
			
			public const int DiffFrm_sv_Main = 2131165640;
			
			public const int DiffFrm_tableLayout1_title = 2131165636;
			
			public const int DiffFrm_title_TextView = 2131165638;
			
			public const int DiffItem_BillName = 2131165644;
			
			public const int DiffItem_ProgressBar = 2131165645;
			
			public const int Down_BarText1 = 2131165553;
			
			public const int Down_BarText2 = 2131165550;
			
			public const int Down_Btn = 2131165557;
			
			public const int Down_ListView = 2131165549;
			
			public const int Down_TextView_Par1 = 2131165551;
			
			public const int Down_TextView_Par2 = 2131165554;
			
			public const int Down_TextView_Par3 = 2131165555;
			
			public const int Down_linearLayout1 = 2131165544;
			
			public const int Down_progressBar1 = 2131165552;
			
			public const int Down_progressBar2 = 2131165556;
			
			public const int ETxt_DB_Sql = 2131165882;
			
			public const int ETxt_DB_Version = 2131165886;
			
			public const int ETxt_IP_Sql = 2131165876;
			
			public const int ETxt_Port_Sql = 2131165878;
			
			public const int ETxt_Pw_Main = 2131165800;
			
			public const int ETxt_Pw_Sql = 2131165881;
			
			public const int ETxt_User_Sql = 2131165880;
			
			public const int EditText_Number = 2131165701;
			
			public const int EditText_Price = 2131165699;
			
			public const int FTP_Down_Btn = 2131165661;
			
			public const int FTP_Down_BtnLeft = 2131165658;
			
			public const int FTP_Down_BtnRight = 2131165660;
			
			public const int FTP_Down_Edit_FTP_Code = 2131165673;
			
			public const int FTP_Down_Edit_IP = 2131165663;
			
			public const int FTP_Down_Edit_Port = 2131165666;
			
			public const int FTP_Down_Edit_Pw = 2131165670;
			
			public const int FTP_Down_Edit_User = 2131165668;
			
			public const int FTP_Down_FrameLayout11 = 2131165656;
			
			public const int FTP_Down_LinearLayout_FTP_Code = 2131165671;
			
			public const int FTP_Down_tableLayout1 = 2131165657;
			
			public const int FTP_Down_title_TextView = 2131165659;
			
			public const int FTP_Frm_IsZip = 2131165674;
			
			public const int Fast_Barcode_ButtonEnter = 2131165651;
			
			public const int Fast_Barcode_EditText1 = 2131165650;
			
			public const int Fast_Barcode_Lable1 = 2131165649;
			
			public const int Fast_Barcode_LinearLayout11 = 2131165646;
			
			public const int Fast_Barcode_ListViewBarcode = 2131165653;
			
			public const int Fast_Barcode_ListViewError = 2131165655;
			
			public const int Fast_Barcode_Title1 = 2131165648;
			
			public const int Fast_Barcode_Title2 = 2131165654;
			
			public const int GDContent_tableLayout = 2131165675;
			
			public const int GDContent_tableRow = 2131165676;
			
			public const int GDImage_tableLayout = 2131165683;
			
			public const int GDTitle_Textview = 2131165687;
			
			public const int GD_Goods_image = 2131165685;
			
			public const int GD_M_scrollView = 2131165679;
			
			public const int GD_btn_GoodImageCtrl = 2131165684;
			
			public const int GD_textView_Name = 2131165677;
			
			public const int GD_textView_Value = 2131165678;
			
			public const int GPS_BtnLeft = 2131165722;
			
			public const int GPS_BtnRight = 2131165724;
			
			public const int GPS_Btn_Save = 2131165749;
			
			public const int GPS_Btn_SaveGps = 2131165734;
			
			public const int GPS_ChBox_Auto = 2131165745;
			
			public const int GPS_Edit_Client = 2131165728;
			
			public const int GPS_Edit_Client_Del = 2131165729;
			
			public const int GPS_Edit_GPS_EndTime = 2131165748;
			
			public const int GPS_Edit_GPS_StartTime = 2131165747;
			
			public const int GPS_Edit_Remark = 2131165730;
			
			public const int GPS_Edit_Remark_Del = 2131165731;
			
			public const int GPS_Edit_ServerIP = 2131165737;
			
			public const int GPS_Edit_ServerIP_Del = 2131165738;
			
			public const int GPS_Edit_ServerPW = 2131165743;
			
			public const int GPS_Edit_ServerPW_Del = 2131165744;
			
			public const int GPS_Edit_ServerPort = 2131165739;
			
			public const int GPS_Edit_ServerPort_Del = 2131165740;
			
			public const int GPS_Edit_ServerUser = 2131165741;
			
			public const int GPS_Edit_ServerUser_Del = 2131165742;
			
			public const int GPS_Edit_Time = 2131165746;
			
			public const int GPS_ImageView = 2131165733;
			
			public const int GPS_Layout1 = 2131165725;
			
			public const int GPS_Layout2 = 2131165735;
			
			public const int GPS_Txt_AndroidNumber = 2131165726;
			
			public const int GPS_Txt_Time = 2131165727;
			
			public const int GPS_tableLayout1 = 2131165721;
			
			public const int GPS_title_TextView = 2131165723;
			
			public const int GoodsDetail_M_LinearLayout = 2131165680;
			
			public const int GoodsDetail_M_ListView = 2131165686;
			
			public const int GoodsDetail_M_PTag_Btn1 = 2131165681;
			
			public const int GoodsDetail_M_PTag_Btn2 = 2131165682;
			
			public const int GoodsGrid_Layout = 2131165689;
			
			public const int GoodsGrid_Layout_Ctrl = 2131165691;
			
			public const int GoodsGrid_Layout_Main = 2131165688;
			
			public const int GoodsGrid_TXT1 = 2131165690;
			
			public const int GoodsShow_Select_BarCodeValue = 2131165708;
			
			public const int GoodsShow_Select_BarCode_Btn = 2131165710;
			
			public const int GoodsShow_Select_Btn1 = 2131165716;
			
			public const int GoodsShow_Select_Btn2 = 2131165717;
			
			public const int GoodsShow_Select_Btn3 = 2131165718;
			
			public const int GoodsShow_Select_BtnLeft = 2131165705;
			
			public const int GoodsShow_Select_BtnRight = 2131165707;
			
			public const int GoodsShow_Select_Count = 2131165713;
			
			public const int GoodsShow_Select_imageButton1 = 2131165712;
			
			public const int GoodsShow_Select_imageButton2 = 2131165714;
			
			public const int GoodsShow_Select_imageView1 = 2131165719;
			
			public const int GoodsShow_Select_linearLayout1 = 2131165703;
			
			public const int GoodsShow_Select_listView1 = 2131165720;
			
			public const int GoodsShow_Select_tableLayout1 = 2131165704;
			
			public const int GoodsShow_Select_title_TextView = 2131165706;
			
			public const int IP_layout = 2131165258;
			
			public const int Inventory_Seting_ChBox_IsBarCodeRule = 2131165755;
			
			public const int Inventory_Seting_ChBox_IsBarCode_GoodsCode = 2131165756;
			
			public const int Inventory_Seting_GridSet = 2131165758;
			
			public const int Inventory_Seting_LayOut_M = 2131165753;
			
			public const int Inventory_Seting_LinearLayout22 = 2131165754;
			
			public const int Inventory_Seting_LinearLayout33 = 2131165757;
			
			public const int Line_Test = 2131166165;
			
			public const int LinearLayout = 2131165750;
			
			public const int Login_CheckBox_OnLing = 2131165785;
			
			public const int Login_CheckBox_Save_PW = 2131165786;
			
			public const int Login_DB = 2131165776;
			
			public const int Login_DB_Del = 2131165777;
			
			public const int Login_Enter = 2131165787;
			
			public const int Login_ImageView1 = 2131165774;
			
			public const int Login_No = 2131165791;
			
			public const int Login_PW = 2131165782;
			
			public const int Login_PW_Del = 2131165783;
			
			public const int Login_Register = 2131165789;
			
			public const int Login_ServerSet = 2131165788;
			
			public const int Login_UserName = 2131165779;
			
			public const int Login_UserName_Del = 2131165780;
			
			public const int MainContent_BtnRight = 2131165772;
			
			public const int MainContent_Title_TextView = 2131165771;
			
			public const int MainContent_tableLayout1 = 2131165769;
			
			public const int MainM_linearLayout1 = 2131165792;
			
			public const int Main_BottomLinearLayout = 2131165818;
			
			public const int Main_Btn_Login = 2131165803;
			
			public const int Main_Btn_SetIng = 2131165805;
			
			public const int Main_Btn_Update = 2131165806;
			
			public const int Main_ETxt_Books = 2131165796;
			
			public const int Main_ETxt_User = 2131165798;
			
			public const int Main_LeftTitle = 2131165813;
			
			public const int Main_Menu_GridView = 2131165810;
			
			public const int Main_Menu_Title = 2131165808;
			
			public const int Main_Menu_Title_BtnLeft = 2131165807;
			
			public const int Main_Menu_Title_BtnRight = 2131165809;
			
			public const int Main_RBtn_LineOrUn = 2131165802;
			
			public const int Main_RightTitle = 2131165814;
			
			public const int Main_SavePW_Btn = 2131165801;
			
			public const int Main_State = 2131165812;
			
			public const int Main_Text_AndroidNumber = 2131165804;
			
			public const int Main_bbcytxt = 2131165829;
			
			public const int Main_centerGView = 2131165817;
			
			public const int Main_centerLView = 2131165816;
			
			public const int Main_djgltxt = 2131165821;
			
			public const int Main_djzxtxt = 2131165824;
			
			public const int Main_toolbar = 2131165811;
			
			public const int Main_xtsztxt = 2131165832;
			
			public const int Max_ImageView = 2131165833;
			
			public const int Menu_Add_ListView1 = 2131165764;
			
			public const int Menu_Add_ListView2 = 2131165766;
			
			public const int Menu_Add_ListView3 = 2131165768;
			
			public const int Menu_Add_ListView4 = 2131166206;
			
			public const int Menu_Add_inearLayout1 = 2131165762;
			
			public const int Menu_Add_linearLayout_Tab1 = 2131165763;
			
			public const int Menu_Add_linearLayout_Tab2 = 2131165765;
			
			public const int Menu_Add_linearLayout_Tab3 = 2131165767;
			
			public const int Menu_Add_linearLayout_Tab4 = 2131166205;
			
			public const int MessageAdd_BtnLeft = 2131165836;
			
			public const int MessageAdd_BtnRight = 2131165838;
			
			public const int MessageAdd_Btn_Add = 2131165840;
			
			public const int MessageAdd_Btn_Change = 2131165839;
			
			public const int MessageAdd_Btn_Clear = 2131165841;
			
			public const int MessageAdd_Layout = 2131165834;
			
			public const int MessageAdd_LayoutSeting = 2131165843;
			
			public const int MessageAdd_linearLayout2 = 2131165518;
			
			public const int MessageAdd_scrollView1 = 2131165842;
			
			public const int MessageAdd_tableLayout1 = 2131165835;
			
			public const int MessageAdd_title_TextView = 2131165837;
			
			public const int ModuleUserTemplet_LinearLayout10 = 2131165854;
			
			public const int New_Bluetooth_BtnLeft = 2131165456;
			
			public const int New_Bluetooth_BtnRight = 2131165458;
			
			public const int New_Bluetooth_Title_TextView = 2131165457;
			
			public const int New_Bluetooth_ableLayout1 = 2131165455;
			
			public const int New_Down_BtnLeft = 2131165546;
			
			public const int New_Down_BtnRight = 2131165548;
			
			public const int New_Down_tableLayout1 = 2131165545;
			
			public const int New_Down_title_TextView = 2131165547;
			
			public const int New_ModuleSeting_BtnLeft = 2131165846;
			
			public const int New_ModuleSeting_BtnRight = 2131165848;
			
			public const int New_ModuleSeting_Title_TextView = 2131165847;
			
			public const int New_ModuleSeting_linearLayout10 = 2131165844;
			
			public const int New_ModuleSeting_tableLayout1 = 2131165845;
			
			public const int New_ModuleSeting_txtusername = 2131165849;
			
			public const int New_OrderEditFrm_BtnLeft = 2131165984;
			
			public const int New_OrderEditFrm_BtnRight = 2131165986;
			
			public const int New_OrderEditFrm_Layout = 2131165982;
			
			public const int New_OrderEditFrm_Title_TextView = 2131165985;
			
			public const int New_OrderEditFrm_tableLayout1 = 2131165983;
			
			public const int New_OrderEditItemFrmBtnSave = 2131166011;
			
			public const int New_OrderEditItemFrmLinearLayout = 2131165996;
			
			public const int New_OrderEditItemFrmMain = 2131166001;
			
			public const int New_OrderEditItemFrm_Btn1 = 2131166010;
			
			public const int New_OrderEditItemFrm_Btn1_Layout = 2131166009;
			
			public const int New_OrderEditItemFrm_BtnLeft = 2131165998;
			
			public const int New_OrderEditItemFrm_BtnRight = 2131166000;
			
			public const int New_OrderEditItemFrm_CheckBox1 = 2131166004;
			
			public const int New_OrderEditItemFrm_CheckBox2 = 2131166005;
			
			public const int New_OrderEditItemFrm_CheckBox3 = 2131166006;
			
			public const int New_OrderEditItemFrm_Edit1 = 2131166002;
			
			public const int New_OrderEditItemFrm_Edit1_Del = 2131166003;
			
			public const int New_OrderEditItemFrm_Edit2 = 2131166007;
			
			public const int New_OrderEditItemFrm_Edit2_Del = 2131166008;
			
			public const int New_OrderEditItemFrm_Title_TextView = 2131165999;
			
			public const int New_OrderEditItemFrm_tableLayout1 = 2131165997;
			
			public const int New_OrderEdit_BtnLeft = 2131165971;
			
			public const int New_OrderEdit_BtnRight = 2131165973;
			
			public const int New_OrderEdit_Grid_BtnLeft = 2131165977;
			
			public const int New_OrderEdit_Grid_BtnRight = 2131165979;
			
			public const int New_OrderEdit_Grid_Btn_Save = 2131165980;
			
			public const int New_OrderEdit_Grid_Layout = 2131165975;
			
			public const int New_OrderEdit_Grid_ScrollView = 2131165981;
			
			public const int New_OrderEdit_Grid_Title_TextView = 2131165978;
			
			public const int New_OrderEdit_Grid_tableLayout1 = 2131165976;
			
			public const int New_OrderEdit_LinearLayout1 = 2131165969;
			
			public const int New_OrderEdit_Title_TextView = 2131165972;
			
			public const int New_OrderEdit_listView1 = 2131165974;
			
			public const int New_OrderEdit_tableLayout1 = 2131165970;
			
			public const int New_PrintFormatChange1_BtnLeft = 2131166094;
			
			public const int New_PrintFormatChange1_BtnRight = 2131166096;
			
			public const int New_PrintFormatChange1_Title_TextView = 2131166095;
			
			public const int New_PrintFormatChange1_ableLayout1 = 2131166093;
			
			public const int New_PrintFormatChange1_frameLayout10 = 2131166092;
			
			public const int New_PrintFormat_Bill_Type = 2131166086;
			
			public const int New_PrintFormat_BtnLeft = 2131166079;
			
			public const int New_PrintFormat_BtnRight = 2131166081;
			
			public const int New_PrintFormat_Ctrl_Layout_Text = 2131166087;
			
			public const int New_PrintFormat_FrameLayout_Type = 2131166085;
			
			public const int New_PrintFormat_Printer = 2131166082;
			
			public const int New_PrintFormat_Title_TextView = 2131166080;
			
			public const int New_PrintFormat__BtnADD = 2131166088;
			
			public const int New_PrintFormat__tableRow22 = 2131166084;
			
			public const int New_PrintFormat_frameLayout10 = 2131166077;
			
			public const int New_PrintFormat_linearLayout_Tab1 = 2131166089;
			
			public const int New_PrintFormat_linearLayout_Tab2 = 2131166090;
			
			public const int New_PrintFormat_linearLayout_Tab3 = 2131166091;
			
			public const int New_PrintFormat_tableLayout1 = 2131166078;
			
			public const int New_PrintFormat_tableLayout2 = 2131166083;
			
			public const int New_PrintFrm_BtnLeft = 2131166130;
			
			public const int New_PrintFrm_BtnRight = 2131166132;
			
			public const int New_PrintFrm_DataSize = 2131166138;
			
			public const int New_PrintFrm_GoRowNum = 2131166150;
			
			public const int New_PrintFrm_HeadSize = 2131166137;
			
			public const int New_PrintFrm_PcPrinter_Number = 2131166153;
			
			public const int New_PrintFrm_PcPrinter_Number_Del = 2131166154;
			
			public const int New_PrintFrm_SocketIP = 2131166157;
			
			public const int New_PrintFrm_SocketPort = 2131166158;
			
			public const int New_PrintFrm_Title_TextView = 2131166131;
			
			public const int New_PrintFrm_TypeSelect = 2131166156;
			
			public const int New_PrintFrm_btnSave = 2131166133;
			
			public const int New_PrintFrm_chbBillName = 2131166149;
			
			public const int New_PrintFrm_frameLayout10 = 2131166128;
			
			public const int New_PrintFrm_layout = 2131165256;
			
			public const int New_PrintFrm_linearLayout_Tab1 = 2131166134;
			
			public const int New_PrintFrm_linearLayout_Tab2 = 2131166152;
			
			public const int New_PrintFrm_notePrinterType = 2131166135;
			
			public const int New_PrintFrm_notePrinter_Width = 2131166136;
			
			public const int New_PrintFrm_tableLayout1 = 2131166129;
			
			public const int New_PrintFrm_txtFoot1 = 2131166143;
			
			public const int New_PrintFrm_txtFoot1_Del = 2131166144;
			
			public const int New_PrintFrm_txtFoot2 = 2131166145;
			
			public const int New_PrintFrm_txtFoot2_Del = 2131166146;
			
			public const int New_PrintFrm_txtFoot3 = 2131166147;
			
			public const int New_PrintFrm_txtFoot3_Del = 2131166148;
			
			public const int New_PrintFrm_txtHead1 = 2131166139;
			
			public const int New_PrintFrm_txtHead1_XY = 2131166140;
			
			public const int New_PrintFrm_txtHead2 = 2131166141;
			
			public const int New_PrintFrm_txtHead2_XY = 2131166142;
			
			public const int New_PrintFrm_txtNoteNum = 2131166151;
			
			public const int New_PrintFrm_txtPcNum = 2131166155;
			
			public const int New_UserModuleBillDetail_BtnLeft = 2131166272;
			
			public const int New_UserModuleBillDetail_BtnRight = 2131166274;
			
			public const int New_UserModuleBillDetail_Title_TextView = 2131166273;
			
			public const int New_UserModuleBillDetail_tableLayout1 = 2131166271;
			
			public const int New_moduleseting_delalldata = 2131165853;
			
			public const int New_moduleseting_loaduser = 2131165852;
			
			public const int New_moduleseting_lv = 2131165851;
			
			public const int New_moduleseting_txtstatus = 2131165850;
			
			public const int New_printformatchange1_Edit_NumCount = 2131166123;
			
			public const int New_printformatchange1_Edit_NumCount_Del = 2131166125;
			
			public const int New_printformatchange1_Lab_NumCount = 2131166124;
			
			public const int New_printformatchange1_Layout_NumCount = 2131166122;
			
			public const int New_printformatchange1_datacolumn = 2131166098;
			
			public const int New_printformatchange1_datacolumn_Layout = 2131166097;
			
			public const int New_printformatchange1_datacolumn_lab = 2131166099;
			
			public const int New_printformatchange1_fontsize = 2131166112;
			
			public const int New_printformatchange1_fontsize_Layout = 2131166111;
			
			public const int New_printformatchange1_fontsize_lab = 2131166113;
			
			public const int New_printformatchange1_issum = 2131166126;
			
			public const int New_printformatchange1_labtext = 2131166101;
			
			public const int New_printformatchange1_labtext_Del = 2131166103;
			
			public const int New_printformatchange1_labtext_Layout = 2131166100;
			
			public const int New_printformatchange1_labtext_lab = 2131166102;
			
			public const int New_printformatchange1_lblx = 2131166116;
			
			public const int New_printformatchange1_lbly = 2131166120;
			
			public const int New_printformatchange1_printtype = 2131166105;
			
			public const int New_printformatchange1_printtype_Layout = 2131166104;
			
			public const int New_printformatchange1_printtype_lab = 2131166106;
			
			public const int New_printformatchange1_rownum = 2131166108;
			
			public const int New_printformatchange1_rownum_Del = 2131166110;
			
			public const int New_printformatchange1_rownum_Layout = 2131166107;
			
			public const int New_printformatchange1_rownum_lab = 2131166109;
			
			public const int New_printformatchange1_save = 2131166127;
			
			public const int New_printformatchange1_x = 2131166115;
			
			public const int New_printformatchange1_x_Del = 2131166117;
			
			public const int New_printformatchange1_x_Layout = 2131166114;
			
			public const int New_printformatchange1_y = 2131166119;
			
			public const int New_printformatchange1_y_Del = 2131166121;
			
			public const int New_printformatchange1_y_Layout = 2131166118;
			
			public const int New_usermodule_BtnLeft = 2131166257;
			
			public const int New_usermodule_BtnRight = 2131166259;
			
			public const int New_usermodule_FrameLayout1 = 2131166255;
			
			public const int New_usermodule_Title_TextView = 2131166258;
			
			public const int New_usermodule_btnSave = 2131166260;
			
			public const int New_usermodule_lv1 = 2131166263;
			
			public const int New_usermodule_lv2 = 2131166265;
			
			public const int New_usermodule_lv3 = 2131166267;
			
			public const int New_usermodule_lv4 = 2131166269;
			
			public const int New_usermodule_page1 = 2131166262;
			
			public const int New_usermodule_page2 = 2131166264;
			
			public const int New_usermodule_page3 = 2131166266;
			
			public const int New_usermodule_page4 = 2131166268;
			
			public const int New_usermodule_tab = 2131166261;
			
			public const int New_usermodule_tableLayout1 = 2131166256;
			
			public const int Number_Keyboard_Btn_0 = 2131165479;
			
			public const int Number_Keyboard_Btn_1 = 2131165467;
			
			public const int Number_Keyboard_Btn_2 = 2131165468;
			
			public const int Number_Keyboard_Btn_3 = 2131165469;
			
			public const int Number_Keyboard_Btn_4 = 2131165471;
			
			public const int Number_Keyboard_Btn_5 = 2131165472;
			
			public const int Number_Keyboard_Btn_6 = 2131165473;
			
			public const int Number_Keyboard_Btn_7 = 2131165475;
			
			public const int Number_Keyboard_Btn_8 = 2131165476;
			
			public const int Number_Keyboard_Btn_9 = 2131165477;
			
			public const int Number_Keyboard_Btn_Add = 2131165481;
			
			public const int Number_Keyboard_Btn_Del = 2131165470;
			
			public const int Number_Keyboard_Btn_DelALL = 2131165474;
			
			public const int Number_Keyboard_Btn_Division = 2131165485;
			
			public const int Number_Keyboard_Btn_Enter = 2131165486;
			
			public const int Number_Keyboard_Btn_Equal = 2131165482;
			
			public const int Number_Keyboard_Btn_Float = 2131165480;
			
			public const int Number_Keyboard_Btn_Neg = 2131165483;
			
			public const int Number_Keyboard_Btn_Return = 2131165478;
			
			public const int Number_Keyboard_Btn_Ride = 2131165484;
			
			public const int Number_Keyboard_Edit_Text = 2131165465;
			
			public const int Number_Keyboard_Text_Head = 2131165464;
			
			public const int OffLine_Btn = 2131165894;
			
			public const int OffLine_Btn_Create = 2131165895;
			
			public const int OffLine_Goods_BtnSave = 2131165902;
			
			public const int OffLine_Goods_D_BarCode = 2131165908;
			
			public const int OffLine_Goods_D_Btn = 2131165906;
			
			public const int OffLine_Goods_D_CheckBox = 2131165909;
			
			public const int OffLine_Goods_D_Layout = 2131165910;
			
			public const int OffLine_Goods_D_Text1 = 2131165907;
			
			public const int OffLine_Goods_G_Btn = 2131165912;
			
			public const int OffLine_Goods_G_Layout = 2131165915;
			
			public const int OffLine_Goods_G_Text1 = 2131165913;
			
			public const int OffLine_Goods_G_Text2 = 2131165914;
			
			public const int OffLine_Goods_Main_Layout = 2131165905;
			
			public const int OffLine_Goods_Main_ScrollView = 2131165904;
			
			public const int OffLine_Goods_SetIng = 2131165903;
			
			public const int OffLine_Goods_TxtNum = 2131165916;
			
			public const int OffLine_Inventory_BtnLeft = 2131165890;
			
			public const int OffLine_Inventory_BtnRight = 2131165892;
			
			public const int OffLine_Inventory_Goods_BtnLeft = 2131165899;
			
			public const int OffLine_Inventory_Goods_BtnRight = 2131165901;
			
			public const int OffLine_Inventory_Goods_frameLayout10 = 2131165897;
			
			public const int OffLine_Inventory_Goods_tableLayout1 = 2131165898;
			
			public const int OffLine_Inventory_Goods_title_TextView = 2131165900;
			
			public const int OffLine_Inventory_linearLayout10 = 2131165888;
			
			public const int OffLine_Inventory_tableLayout1 = 2131165889;
			
			public const int OffLine_Inventory_title_TextView = 2131165891;
			
			public const int OffLine_ListView = 2131165896;
			
			public const int OffLine_Text = 2131165893;
			
			public const int OnLine_Btn = 2131165925;
			
			public const int OnLine_Btn_Create = 2131165929;
			
			public const int OnLine_Goods_BtnInput = 2131165938;
			
			public const int OnLine_Goods_BtnRefresh = 2131165940;
			
			public const int OnLine_Goods_BtnSave = 2131165939;
			
			public const int OnLine_Goods_D_BarCode = 2131165946;
			
			public const int OnLine_Goods_D_Btn = 2131165944;
			
			public const int OnLine_Goods_D_CheckBox = 2131165947;
			
			public const int OnLine_Goods_D_Layout = 2131165948;
			
			public const int OnLine_Goods_D_Text1 = 2131165945;
			
			public const int OnLine_Goods_G_Btn = 2131165949;
			
			public const int OnLine_Goods_G_Layout = 2131165952;
			
			public const int OnLine_Goods_G_Text1 = 2131165950;
			
			public const int OnLine_Goods_G_Text2 = 2131165951;
			
			public const int OnLine_Goods_Main_Layout = 2131165943;
			
			public const int OnLine_Goods_Main_ScrollView = 2131165942;
			
			public const int OnLine_Goods_SetIng = 2131165941;
			
			public const int OnLine_Goods_TxtNum = 2131165953;
			
			public const int OnLine_Inventory_BtnLeft = 2131165919;
			
			public const int OnLine_Inventory_BtnRight = 2131165921;
			
			public const int OnLine_Inventory_Goods_BtnLeft = 2131165933;
			
			public const int OnLine_Inventory_Goods_BtnRight = 2131165935;
			
			public const int OnLine_Inventory_Goods_Conter = 2131165937;
			
			public const int OnLine_Inventory_Goods_Layout_Btn = 2131165936;
			
			public const int OnLine_Inventory_Goods_frameLayout10 = 2131165931;
			
			public const int OnLine_Inventory_Goods_tableLayout1 = 2131165932;
			
			public const int OnLine_Inventory_Goods_title_TextView = 2131165934;
			
			public const int OnLine_Inventory_linearLayout10 = 2131165917;
			
			public const int OnLine_Inventory_tableLayout1 = 2131165918;
			
			public const int OnLine_Inventory_title_TextView = 2131165920;
			
			public const int OnLine_ListView = 2131165930;
			
			public const int OnLine_Text = 2131165923;
			
			public const int OnLine_Text2 = 2131165927;
			
			public const int OnLine_tableLayout1 = 2131165922;
			
			public const int OnLine_textView = 2131165928;
			
			public const int OnLine_textView4 = 2131165924;
			
			public const int OpenSystem_BtnLeft = 2131165956;
			
			public const int OpenSystem_BtnRight = 2131165958;
			
			public const int OpenSystem_Btn_Def = 2131165968;
			
			public const int OpenSystem_Btn_Save = 2131165959;
			
			public const int OpenSystem_Btn_Select = 2131165967;
			
			public const int OpenSystem_Btn_Select_Login = 2131165966;
			
			public const int OpenSystem_FrameLayout1 = 2131165954;
			
			public const int OpenSystem_ImageView1 = 2131165960;
			
			public const int OpenSystem_ImageView2 = 2131165961;
			
			public const int OpenSystem_TextAddress = 2131165962;
			
			public const int OpenSystem_TextAddress_Del = 2131165963;
			
			public const int OpenSystem_TextPhone = 2131165964;
			
			public const int OpenSystem_TextPhone_Del = 2131165965;
			
			public const int OpenSystem_tableLayout1 = 2131165955;
			
			public const int OpenSystem_title_TextView = 2131165957;
			
			public const int OrderEditFrmLinearLayout = 2131165988;
			
			public const int OrderEditFrmMasterLinearLayout = 2131165989;
			
			public const int OrderEditFrmSalveLinearLayout = 2131165990;
			
			public const int OrderEditFrmTabHost = 2131165987;
			
			public const int OrderEditGroupText = 2131165991;
			
			public const int OrderEditItemImage = 2131165993;
			
			public const int OrderEditItemLink = 2131165995;
			
			public const int OrderEditItemText = 2131165994;
			
			public const int OrderEditItem_RelativeLayout11 = 2131165992;
			
			public const int OrderEditTitleLeftButton = 2131166012;
			
			public const int OrderEditTitleRightButton = 2131166014;
			
			public const int OrderEditTitleText = 2131166013;
			
			public const int Other_Layout1 = 2131166015;
			
			public const int Other_TextView1 = 2131166016;
			
			public const int Pay_AppID = 2131166032;
			
			public const int Pay_AppID_Del = 2131166033;
			
			public const int Pay_BtnLeft = 2131166019;
			
			public const int Pay_BtnRight = 2131166021;
			
			public const int Pay_Layout1 = 2131166024;
			
			public const int Pay_Layout2 = 2131166031;
			
			public const int Pay_MCHID = 2131166034;
			
			public const int Pay_MCHID_Del = 2131166035;
			
			public const int Pay_MCHKEY = 2131166036;
			
			public const int Pay_MCHKEY_Del = 2131166037;
			
			public const int Pay_Title_TextView = 2131166020;
			
			public const int Pay_WX_AppID = 2131166025;
			
			public const int Pay_WX_AppID_Del = 2131166026;
			
			public const int Pay_WX_MCHID = 2131166027;
			
			public const int Pay_WX_MCHID_Del = 2131166028;
			
			public const int Pay_WX_MCHKEY = 2131166029;
			
			public const int Pay_WX_MCHKEY_Del = 2131166030;
			
			public const int Pay_btnSave = 2131166022;
			
			public const int Pay_frameLayout10 = 2131166017;
			
			public const int Pay_tabHost1 = 2131166023;
			
			public const int Pay_tableLayout1 = 2131166018;
			
			public const int Preset_Goods_Btn_Add = 2131166038;
			
			public const int Preset_Goods_Btn_Enter = 2131166039;
			
			public const int Preset_Goods_ListView = 2131166040;
			
			public const int PriceTag_Edit_00 = 2131166042;
			
			public const int PriceTag_Edit_10 = 2131166045;
			
			public const int PriceTag_Edit_11 = 2131166046;
			
			public const int PriceTag_Edit_12 = 2131166047;
			
			public const int PriceTag_Edit_13 = 2131166048;
			
			public const int PriceTag_Edit_20 = 2131166050;
			
			public const int PriceTag_Edit_21 = 2131166051;
			
			public const int PriceTag_Edit_22 = 2131166052;
			
			public const int PriceTag_Edit_23 = 2131166053;
			
			public const int PriceTag_Edit_30 = 2131166055;
			
			public const int PriceTag_Edit_31 = 2131166056;
			
			public const int PriceTag_Edit_32 = 2131166057;
			
			public const int PriceTag_Edit_33 = 2131166058;
			
			public const int PriceTag_Edit_40 = 2131166060;
			
			public const int PriceTag_Edit_41 = 2131166061;
			
			public const int PriceTag_Edit_42 = 2131166062;
			
			public const int PriceTag_Edit_43 = 2131166063;
			
			public const int PriceTag_Edit_50 = 2131166065;
			
			public const int PriceTag_Edit_60 = 2131166067;
			
			public const int PriceTag_Edit_61 = 2131166068;
			
			public const int PriceTag_Edit_62 = 2131166069;
			
			public const int PriceTag_Edit_63 = 2131166070;
			
			public const int PriceTag_Edit_70 = 2131166072;
			
			public const int PriceTag_Edit_71 = 2131166073;
			
			public const int PriceTag_Edit_72 = 2131166074;
			
			public const int PriceTag_Edit_73 = 2131166075;
			
			public const int PriceTag_Edit_80 = 2131166076;
			
			public const int PriceTag_Edit_BarCode_width = 2131166064;
			
			public const int PriceTag_LinearLayout1 = 2131166041;
			
			public const int PriceTag_tableLayout1 = 2131166043;
			
			public const int PriceTag_tableRow1 = 2131166044;
			
			public const int PriceTag_tableRow2 = 2131166049;
			
			public const int PriceTag_tableRow3 = 2131166054;
			
			public const int PriceTag_tableRow4 = 2131166059;
			
			public const int PriceTag_tableRow6 = 2131166066;
			
			public const int PriceTag_tableRow7 = 2131166071;
			
			public const int PrintFormat_LinearLayout10 = 2131165522;
			
			public const int ProgressFrm_progressBar1 = 2131166159;
			
			public const int ReportFrmLayout = 2131166180;
			
			public const int ReportFrmOne_frameLayout = 2131166166;
			
			public const int ReportFrmSum_Layout = 2131166182;
			
			public const int ReportFrm_BtnLeft = 2131166168;
			
			public const int ReportFrm_BtnRight = 2131166170;
			
			public const int ReportFrm_EditText_Date1 = 2131166176;
			
			public const int ReportFrm_EditText_Date2 = 2131166178;
			
			public const int ReportFrm_Layout_DateTime = 2131166175;
			
			public const int ReportFrm_ListView = 2131166181;
			
			public const int ReportFrm_M_Text1 = 2131166173;
			
			public const int ReportFrm_Main_Layout = 2131166171;
			
			public const int ReportFrm_SumOneTitle = 2131166183;
			
			public const int ReportFrm_SumOneValue = 2131166184;
			
			public const int ReportFrm_SumTwoTitle = 2131166185;
			
			public const int ReportFrm_SumTwoValue = 2131166186;
			
			public const int ReportFrm_TextView1 = 2131166177;
			
			public const int ReportFrm_TextView2 = 2131166179;
			
			public const int ReportFrm_Text_SelectType = 2131166174;
			
			public const int ReportFrm_tableLayout1 = 2131166167;
			
			public const int ReportFrm_title_TextView = 2131166169;
			
			public const int Report_Detail_BtnLeft = 2131166162;
			
			public const int Report_Detail_BtnRight = 2131166164;
			
			public const int Report_Detail_Line_Test = 2131166160;
			
			public const int Report_Detail_tableLayout1 = 2131166161;
			
			public const int Report_Detail_title_TextView = 2131166163;
			
			public const int SGF_BtnLeft = 2131166208;
			
			public const int SGF_BtnRight = 2131166210;
			
			public const int SGF_Head_TableRow = 2131165318;
			
			public const int SGF_ImageBtn = 2131166212;
			
			public const int SGF_ListView = 2131166216;
			
			public const int SGF_M_Layout = 2131166215;
			
			public const int SGF_M_Text1 = 2131166213;
			
			public const int SGF_M_Text_SelectType = 2131166214;
			
			public const int SGF_Main_Layout = 2131166211;
			
			public const int SGF_SumOneTitle = 2131166218;
			
			public const int SGF_Sum_Layout = 2131166217;
			
			public const int SGF_frameLayout = 2131166207;
			
			public const int SGF_tableLayout111 = 2131166188;
			
			public const int SGF_title_TextView = 2131166209;
			
			public const int SN_ItemList_CheckBox = 2131165227;
			
			public const int SN_ItemList_FrameLayout11 = 2131165225;
			
			public const int SN_ItemList_ImageView = 2131165228;
			
			public const int SN_ItemList_Txt_NO = 2131165226;
			
			public const int SelectFrm_BtnLeft = 2131166189;
			
			public const int SelectFrm_BtnRight = 2131166191;
			
			public const int SelectFrm_Btn_Add = 2131166203;
			
			public const int SelectFrm_Btn_Enter = 2131166199;
			
			public const int SelectFrm_Btn_Show = 2131166202;
			
			public const int SelectFrm_FrameLayout10 = 2131166187;
			
			public const int SelectFrm_SelectFiler = 2131166196;
			
			public const int SelectFrm_TableLayout111 = 2131166193;
			
			public const int SelectFrm_TxtNum = 2131166198;
			
			public const int SelectFrm_title_TextView = 2131166190;
			
			public const int Select_ImageBtn = 2131166172;
			
			public const int Select_Image_ListView1 = 2131166200;
			
			public const int Select_Image_ListView2 = 2131166201;
			
			public const int Select_Layout = 2131165324;
			
			public const int Select_Layout_Btn = 2131165306;
			
			public const int Select_LinearLayout_ListView1 = 2131166192;
			
			public const int Select_ListView1 = 2131166197;
			
			public const int Select_M_Text1 = 2131166194;
			
			public const int Select_Text_SelectType = 2131166195;
			
			public const int ServerSet_BtnLeft = 2131165770;
			
			public const int ServerSet_BtnRight = 2131166222;
			
			public const int ServerSet_RelativeLayout11 = 2131166219;
			
			public const int ServerSet_Save = 2131166225;
			
			public const int ServerSet_Title_TextView = 2131166221;
			
			public const int ServerSet_layout1 = 2131166223;
			
			public const int ServerSet_layout_Set = 2131166224;
			
			public const int ServerSet_linearLayout1 = 2131165875;
			
			public const int ServerSet_tableLayout1 = 2131166220;
			
			public const int Set_layout = 2131165784;
			
			public const int SystemStart_frameLayout1 = 2131166226;
			
			public const int SystemStart_imageView1 = 2131166227;
			
			public const int SystemStart_progressBar1 = 2131166229;
			
			public const int SystemStart_textView1 = 2131166228;
			
			public const int TrialVersion_BtnLeft = 2131166232;
			
			public const int TrialVersion_BtnRight = 2131166234;
			
			public const int TrialVersion_Btn_Save = 2131166235;
			
			public const int TrialVersion_Btn_Update = 2131166236;
			
			public const int TrialVersion_CheckBox_Open = 2131166242;
			
			public const int TrialVersion_Edit_ALL = 2131166239;
			
			public const int TrialVersion_Edit_Current = 2131166237;
			
			public const int TrialVersion_Edit_Remark = 2131166244;
			
			public const int TrialVersion_FrameLayout1 = 2131166230;
			
			public const int TrialVersion_tableLayout1 = 2131166231;
			
			public const int TrialVersion_textView1 = 2131166238;
			
			public const int TrialVersion_textView2 = 2131166240;
			
			public const int TrialVersion_textView3 = 2131166241;
			
			public const int TrialVersion_textView4 = 2131166243;
			
			public const int TrialVersion_title_TextView = 2131166233;
			
			public const int UserModuleBillDetail_LinearLayout1 = 2131166270;
			
			public const int UserModuleBillDetail_ListView1 = 2131166275;
			
			public const int UserModuleLv1_LinearLayout1 = 2131166278;
			
			public const int UserModuleLv2_LinearLayout1 = 2131166281;
			
			public const int UserModuleLv3_LinearLayout1 = 2131166283;
			
			public const int VersionMessage_BtnLeft = 2131166287;
			
			public const int VersionMessage_BtnRight = 2131166289;
			
			public const int VersionMessage_FileMessage = 2131166292;
			
			public const int VersionMessage_File_Text3 = 2131166294;
			
			public const int VersionMessage_Image = 2131166290;
			
			public const int VersionMessage_LinearLayout1 = 2131166285;
			
			public const int VersionMessage_Remark = 2131166295;
			
			public const int VersionMessage_VersionMessage = 2131166291;
			
			public const int VersionMessage_tableLayout1 = 2131166286;
			
			public const int VersionMessage_title_TextView = 2131166288;
			
			public const int VersionUp_BtnLeft = 2131166298;
			
			public const int VersionUp_BtnRight = 2131166300;
			
			public const int VersionUp_Btn_UpData = 2131166311;
			
			public const int VersionUp_M_Layout = 2131166296;
			
			public const int VersionUp_TextUpData = 2131166301;
			
			public const int VersionUp_Text_Only_Change = 2131166310;
			
			public const int VersionUp_Text_Only_Now = 2131166308;
			
			public const int VersionUp_Text_SystemName = 2131166303;
			
			public const int VersionUp_Text_SystemTime = 2131166305;
			
			public const int VersionUp_Text_Time = 2131166304;
			
			public const int VersionUp_tableLayout1 = 2131166297;
			
			public const int VersionUp_title_TextView = 2131166299;
			
			public const int EvleDorBJ_MainLayout = 2131166312;
			
			public const int bbcy = 2131165827;
			
			public const int bbcypng = 2131165828;
			
			public const int changemodulepwd_BtnLeft = 2131165489;
			
			public const int changemodulepwd_BtnRight = 2131165491;
			
			public const int changemodulepwd_btnsave = 2131165499;
			
			public const int changemodulepwd_chbnewpwd1 = 2131165498;
			
			public const int changemodulepwd_chboldpwd = 2131165494;
			
			public const int changemodulepwd_newpwd1 = 2131165495;
			
			public const int changemodulepwd_newpwd1_Del = 2131165497;
			
			public const int changemodulepwd_oldpwd = 2131165492;
			
			public const int changemodulepwd_oldpwd_Del = 2131165493;
			
			public const int changemodulepwd_tableLayout1 = 2131165488;
			
			public const int changemodulepwd_title_TextView = 2131165490;
			
			public const int checkBox1 = 2131165693;
			
			public const int collectpricetag_BtnLeft = 2131165524;
			
			public const int collectpricetag_BtnRight = 2131165526;
			
			public const int collectpricetag_add = 2131165528;
			
			public const int collectpricetag_barcode = 2131165531;
			
			public const int collectpricetag_barcode_Del = 2131165532;
			
			public const int collectpricetag_checkexists = 2131165533;
			
			public const int collectpricetag_clear = 2131165529;
			
			public const int collectpricetag_isNewRow = 2131165536;
			
			public const int collectpricetag_list = 2131165537;
			
			public const int collectpricetag_number = 2131165527;
			
			public const int collectpricetag_tableLayout1 = 2131165523;
			
			public const int collectpricetag_title_TextView = 2131165525;
			
			public const int collectpricetag_update = 2131165535;
			
			public const int contry_sn2 = 2131165252;
			
			public const int cycd = 2131165825;
			
			public const int cycdpng = 2131165826;
			
			public const int default_CBox_Change = 2131165619;
			
			public const int default_CBox_Check = 2131165620;
			
			public const int default_CBox_New = 2131165618;
			
			public const int default_ChBox_AutoBIll = 2131165623;
			
			public const int default_DataGrid_Type = 2131165627;
			
			public const int default_EText_Size = 2131165621;
			
			public const int default_Edit_AutoBIll = 2131165624;
			
			public const int default_Obj_SalesRecord = 2131165626;
			
			public const int default_Obj_SalesRecord2 = 2131165628;
			
			public const int default_Obj_TV1 = 2131165590;
			
			public const int default_Obj_TV2 = 2131165593;
			
			public const int default_Obj_TV3 = 2131165596;
			
			public const int default_Obj_TV4 = 2131165599;
			
			public const int default_Obj_TV7 = 2131165622;
			
			public const int default_Other_Obj_TV1 = 2131165603;
			
			public const int default_Other_Obj_TV2 = 2131165607;
			
			public const int default_Other_Obj_TV3 = 2131165611;
			
			public const int default_Other_Obj_TV4 = 2131165615;
			
			public const int default_Other_obj_Edit1 = 2131165602;
			
			public const int default_Other_obj_Edit1_Del = 2131165604;
			
			public const int default_Other_obj_Edit2 = 2131165606;
			
			public const int default_Other_obj_Edit2_Del = 2131165608;
			
			public const int default_Other_obj_Edit3 = 2131165610;
			
			public const int default_Other_obj_Edit3_Del = 2131165612;
			
			public const int default_Other_obj_Edit4 = 2131165614;
			
			public const int default_Other_obj_Edit4_Del = 2131165616;
			
			public const int default_Other_obj_FrameLayout1 = 2131165601;
			
			public const int default_Other_obj_FrameLayout2 = 2131165605;
			
			public const int default_Other_obj_FrameLayout3 = 2131165609;
			
			public const int default_Other_obj_FrameLayout4 = 2131165613;
			
			public const int default_SalesRecord = 2131165625;
			
			public const int default_autoscan = 2131165617;
			
			public const int default_btnSave = 2131165629;
			
			public const int default_client = 2131165592;
			
			public const int default_client_Del = 2131165594;
			
			public const int default_salesman = 2131165595;
			
			public const int default_salesman_Del = 2131165597;
			
			public const int default_store = 2131165598;
			
			public const int default_store_Del = 2131165600;
			
			public const int default_supplier = 2131165589;
			
			public const int default_supplier_Del = 2131165591;
			
			public const int djgl = 2131165819;
			
			public const int djglpng = 2131165820;
			
			public const int djzx = 2131165822;
			
			public const int djzxpng = 2131165823;
			
			public const int image = 2131165751;
			
			public const int imageView1 = 2131165692;
			
			public const int imageView_Badge = 2131166204;
			
			public const int imageView_Del = 2131165697;
			
			public const int item_group_Text = 2131165760;
			
			public const int linearLayout1 = 2131165220;
			
			public const int linearLayout11 = 2131165647;
			
			public const int linearLayout12 = 2131165652;
			
			public const int linearLayout13 = 2131166293;
			
			public const int linearLayout2 = 2131165231;
			
			public const int linearLayout23 = 2131166306;
			
			public const int linearLayout24 = 2131165534;
			
			public const int linearLayout3 = 2131165466;
			
			public const int linearLayout33 = 2131165884;
			
			public const int linearLayout4 = 2131165664;
			
			public const int linearLayout5 = 2131165250;
			
			public const int linearLayout6 = 2131165736;
			
			public const int listView1 = 2131165297;
			
			public const int loginLayout = 2131165794;
			
			public const int login_layout = 2131165773;
			
			public const int moduleusertemplet_userenable = 2131165856;
			
			public const int moduleusertemplet_username = 2131165855;
			
			public const int remember_layout000 = 2131165790;
			
			public const int scrollView1 = 2131165249;
			
			public const int setting_img = 2131165761;
			
			public const int setting_txt = 2131165759;
			
			public const int tabHost1 = 2131165310;
			
			public const int tableLayout1 = 2131165254;
			
			public const int tableLayout12 = 2131165911;
			
			public const int tableLayout2 = 2131165711;
			
			public const int tableLayout_Btn = 2131165715;
			
			public const int tableRow1 = 2131165191;
			
			public const int tableRow2 = 2131165255;
			
			public const int tableRow3 = 2131165392;
			
			public const int text = 2131165752;
			
			public const int textItem = 2131165454;
			
			public const int textView1 = 2131165186;
			
			public const int textView14 = 2131166302;
			
			public const int textView2 = 2131165496;
			
			public const int textView24 = 2131166307;
			
			public const int textView3 = 2131165879;
			
			public const int textView34 = 2131166309;
			
			public const int textView35 = 2131165885;
			
			public const int textView4 = 2131165631;
			
			public const int textView41 = 2131165795;
			
			public const int textView42 = 2131165797;
			
			public const int textView43 = 2131165799;
			
			public const int textView5 = 2131165192;
			
			public const int textView6 = 2131165194;
			
			public const int textView8 = 2131165732;
			
			public const int textView_Add = 2131165702;
			
			public const int textView_Code = 2131165672;
			
			public const int textView_GoodsName = 2131165694;
			
			public const int textView_GoodsValue = 2131165696;
			
			public const int textView_IP = 2131165662;
			
			public const int textView_Port = 2131165665;
			
			public const int textView_Price = 2131165698;
			
			public const int textView_Pw = 2131165669;
			
			public const int textView_Reduce = 2131165700;
			
			public const int textView_UnitName = 2131165695;
			
			public const int textView_User = 2131165667;
			
			public const int title = 2131165815;
			
			public const int title_paired_devices = 2131165459;
			
			public const int toolbar = 2131165793;
			
			public const int usercode_layout = 2131165781;
			
			public const int usermodule_page3 = 2131166279;
			
			public const int usermodulebilldetail_LinearLayout_Btn = 2131166276;
			
			public const int usermodulebilldetail_save = 2131166277;
			
			public const int usermodulelv1_billname = 2131166280;
			
			public const int usermodulelv2_module = 2131166282;
			
			public const int usermodulelv3_billname = 2131166284;
			
			public const int username_layout = 2131165778;
			
			public const int view1 = 2131165296;
			
			public const int view12 = 2131165356;
			
			public const int xtsz = 2131165830;
			
			public const int xtszpng = 2131165831;
		}
	}
}
#pragma warning restore 1591
