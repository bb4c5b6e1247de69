#pragma warning disable 1591

namespace AndroidSystem {
	
	
	/// <summary>
	/// Class containing all the different resources defined by Android.
	/// </summary>
	public partial class Resource {
		
		public partial class Id {
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int Add_SN_List = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int Add_SN_List_Check = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int Add_SN_ListItem = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int Animals_Image = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int AnimalsItem = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int BarCodeRule = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int Bill_Left = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int Bill_Main = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int Bill_Main_Assemble = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int Bill_Main_Check = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int Bill_Right = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int Bill_Show = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int Bill_Show_Assemble = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int Bill_Show_Check = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int Bill_UpLoad_Center = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int BillFrm_Seting = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int BillIngFrm = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int BillIngFrm_Check = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int BillSelect = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int BillSelect_Goods = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int Bluetooth_ItemName = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int Bluetooth_Pair = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int Calculator_layout = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int ChangeModulePwd = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int Check_SelectFrm = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int CollectPriceTag = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int CSS_ProgressBar = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int DataDown = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int DataGrid_Column_MultiLine_Seting = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int DataGrid_Column_Seting = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int DataGridView_Table = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int DefaultFrm = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int Dialog_NameSelect = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int DiffFrm = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int DiffItem = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int Fast_Barcode = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int FTP_Down = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int GoodsDetail_Content = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int GoodsDetail_M = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int GoodsDetail_Title = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int GoodsGridItem = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int GoodsImage_Item = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int GoodsShow_Select = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int GPS = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int GridItem_Center = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int Inventory_Seting = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int item_check = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int item_group = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int item_setting = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int Left_Menu_Add = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int Login = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int Login_Layout2018 = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int Main_Interface = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int Main_layout2018 = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int MaxImage_Layout = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int Message_ADD = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int ModuleSeting = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int ModuleUserTemplet = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int New_Ctrl_Double_Layout = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int New_Ctrl_Layout = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int New_SetServer = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int Number_Keyboard = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int OffLine_Inventory = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int OffLine_Inventory_Goods = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int OnLine_Inventory = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int OnLine_Inventory_Goods = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int OpenSystemImage = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int OrderEdit_Grid = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int OrderEdit_GridShow = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int OrderEditFrm = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int OrderEditGroup = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int OrderEditItem = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int OrderEditItemFrm = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int OrderEditTitle = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int OrderListEditFrm = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int Other = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int Pay_Layout = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int Preset_Goods = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int PriceTag = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int PrintFormat = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int PrintFormatChange1 = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int PrintFrm = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int ProgressFrm = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int Report_Detail = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int ReportFrmOne = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int SelectFrm = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int SelectFrm_Image = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int SelectGoods_Type = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int Shortcut_Menu_Add = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int Show_Goods_Frm = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int SqlServerSet = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int SystemStart = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int TrialVersion = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int User_DiaLog = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int UserModule = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int UserModuleBillDetail = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int UserModuleLv1 = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int UserModuleLv2 = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int UserModuleLv3 = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int VersionMessage = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int VersionUp = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int YTPOSBJ = 2130903141;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f040001
			public const int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7f040000
			public const int Hello = 2130968576;

			// aapt resource value: 0x7f040004
			public const int bt_not_enabled_leaving = 2130968580;

			// aapt resource value: 0x7f04000e
			public const int button_scan = 2130968590;

			// aapt resource value: 0x7f04000f
			public const int connect = 2130968591;

			// aapt resource value: 0x7f040010
			public const int discoverable = 2130968592;

			// aapt resource value: 0x7f04000b
			public const int none_found = 2130968587;

			// aapt resource value: 0x7f04000a
			public const int none_paired = 2130968586;

			// aapt resource value: 0x7f040003
			public const int not_connected = 2130968579;

			// aapt resource value: 0x7f040008
			public const int scanning = 2130968584;

			// aapt resource value: 0x7f040009
			public const int select_device = 2130968585;

			// aapt resource value: 0x7f040002
			public const int send = 2130968578;

			// aapt resource value: 0x7f040006
			public const int title_connected_to = 2130968582;

			// aapt resource value: 0x7f040005
			public const int title_connecting = 2130968581;

			// aapt resource value: 0x7f040007
			public const int title_not_connected = 2130968583;

			// aapt resource value: 0x7f04000d
			public const int title_other_devices = 2130968589;

			// aapt resource value: 0x7f04000c
			public const int title_paired_devices = 2130968588;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f050000
			public const int MyDialog = 2131099648;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
