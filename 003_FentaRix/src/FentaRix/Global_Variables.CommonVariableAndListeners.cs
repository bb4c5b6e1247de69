/*
 * Holds app-wide static state plus small callback classes for Bluetooth printing, toasts, GPS and
 * key input. ResetAdapterAndConnect power-cycles the Bluetooth adapter, picks a bonded device, and
 * replaces the shared Bluetooth_Print and BlueTooth_chatService in CommonVariable before it queues
 * the print job. The handler classes hold arguments in fields so that a parameterless method can
 * run the matching FunctionSet or printer call, for example on a worker task. CommonVariable keeps
 * screen, login, shop, printer, query and limit settings that the rest of the program reads and
 * writes. The GPS and key listeners turn Android callbacks into C# events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using Exception = System.Exception;

namespace FentaRix;

public partial class Global_Variables
{
	public partial class FunctionSet
	{
		/// <summary>
		/// Sequential layout keeps the fields in declaration order in memory, so reordering them
		/// changes the layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Print_BitMap_Struct
		{
			public int X;

			public int Y;

			public string _Text;

			public int TxtSize;

			public int StrokeWidth;

			public Color TextColor;

			public bool IsBarCode;

			public int BarCodeWidth;

			public int BarCodeHeight;

			public int X2;

			public int Y2;

			public bool isLine;
		}

		internal sealed partial class BluetoothReconnectHandler
		{
			/// <summary>
			/// Has an event-handler signature. SystemClock.Sleep blocks the calling thread for at
			/// least 3.5 seconds in total, so a call from the UI thread freezes the screen for that
			/// long.
			/// </summary>
			internal void ResetAdapterAndConnect(object sender, EventArgs e)
			{
				try
				{
					BluetoothAdapter defaultAdapter = BluetoothAdapter.DefaultAdapter;
					// Each power step has its own empty catch, so a failed Disable still lets
					// Enable run.
					try
					{
						defaultAdapter.Disable();
						SystemClock.Sleep(1000L);
					}
					catch
					{
					}
					try
					{
						defaultAdapter.Enable();
						SystemClock.Sleep(2500L);
					}
					catch
					{
					}
					try
					{
						BluetoothDevice bluetoothDevice2 = null;
						// An empty Last_Printer_Name skips the search. The match ignores case
						// through ToUpper, so "printer-a" matches a bonded device named
						// "PRINTER-A". Devices with a null name are passed over.
						if (Global_Variables.CommonVariable.Last_Printer_Name != "")
						{
							foreach (BluetoothDevice bondedDevice in defaultAdapter.BondedDevices)
							{
								string name = bondedDevice.Name;
								bondedDevice.Address.ToString();
								if (name != null && name.ToUpper() == Global_Variables.CommonVariable.Last_Printer_Name.ToUpper())
								{
									bluetoothDevice2 = bondedDevice;
									break;
								}
							}
						}
						// If no name matched, the first bonded device in enumeration order is
						// used. With no bonded devices at all, bluetoothDevice2 stays null and
						// Connect receives null.
						if (bluetoothDevice2 == null)
						{
							foreach (BluetoothDevice bondedDevice2 in defaultAdapter.BondedDevices)
							{
								bluetoothDevice2 = bondedDevice2;
								break;
							}
						}
						// Stops the old service and clears both globals so that fresh objects are
						// built below. If Stop throws, neither global is cleared, and the else
						// branch further down stops and replaces the service again.
						try
						{
							if (Global_Variables.CommonVariable.BlueTooth_chatService != null)
							{
								Global_Variables.CommonVariable.BlueTooth_chatService.Stop();
							}
							Global_Variables.CommonVariable.BlueTooth_chatService = null;
							Global_Variables.CommonVariable.Bluetooth_Print = null;
						}
						catch
						{
						}
						// Bluetooth_Print must exist before the service is built, because the
						// service's MyHandler wraps it.
						if (Global_Variables.CommonVariable.Bluetooth_Print == null)
						{
							Global_Variables.CommonVariable.Bluetooth_Print = new BluetoothChat(_Activity.ApplicationContext);
						}
						if (Global_Variables.CommonVariable.BlueTooth_chatService == null)
						{
							// Messages from the new service reach the shared Bluetooth_Print
							// through this handler, and Connect starts on the chosen device.
							Global_Variables.CommonVariable.BlueTooth_chatService = new BluetoothChatService(_Activity.ApplicationContext, new BluetoothChat.MyHandler(Global_Variables.CommonVariable.Bluetooth_Print));
							Global_Variables.CommonVariable.BlueTooth_chatService.Connect(bluetoothDevice2);
						}
						else
						{
							Global_Variables.CommonVariable.BlueTooth_chatService.Stop();
							Global_Variables.CommonVariable.BlueTooth_chatService = new BluetoothChatService(_Activity.ApplicationContext, new BluetoothChat.MyHandler(Global_Variables.CommonVariable.Bluetooth_Print));
							Global_Variables.CommonVariable.BlueTooth_chatService.Connect(bluetoothDevice2);
						}
					}
					catch
					{
					}
					// The print job runs on a worker thread after reconnecting. It runs even when
					// the reconnect failed, because the errors above are swallowed. The delegate
					// is cached in RunBluetoothConnAction so it is built only once.
					Task.Factory.StartNew(RunBluetoothConnAction ?? (RunBluetoothConnAction = new Action(RunBluetoothConn)));
				}
				catch
				{
				}
			}

			/// <summary>
			/// Forwards the handler's stored activity, bill and table values to Bluetooth_Conn with
			/// no arguments of its own, so it fits an Action.
			/// </summary>
			internal void RunBluetoothConn()
			{
				Global_Variables.FunctionSet.Bluetooth_Conn(_Activity, BillName, XML_BillID, M_Table, D_Table, GoodsID_Column, OtherType);
			}
		}

		/// <summary>
		/// Holds every argument of Bluetooth_Price_Tag in fields so that RunPriceTag can be started
		/// as a parameterless delegate.
		/// </summary>
		[CompilerGenerated]
		internal sealed class PriceTagHandler
		{
			public Context context;

			public DataRow Goods_DataRow;

			public string BarCode_Value;

			public string GoodsCode_Value;

			public DataTable GoodsMessageTable;

			public DataTable PriceTable;

			public DataTable StockTable;

			public string Goods_LabColumn;

			public string Goods_ValueColumn;

			public string Price_LabColumn;

			public string Price_ValueColumn;

			public string Stock_LabColumn;

			public string Stock_ValueColumn;

			/// <summary>
			/// In this class the value is only passed through unchanged as the last argument.
			/// </summary>
			public int _int;

			internal void RunPriceTag()
			{
				Global_Variables.FunctionSet.Bluetooth_Price_Tag(context, Goods_DataRow, BarCode_Value, GoodsCode_Value, GoodsMessageTable, PriceTable, StockTable, Goods_LabColumn, Goods_ValueColumn, Price_LabColumn, Price_ValueColumn, Stock_LabColumn, Stock_ValueColumn, _int);
			}
		}

		/// <summary>
		/// Holds the same argument set as PriceTagHandler, but prints directly through the shared
		/// Bluetooth_Print.
		/// </summary>
		[CompilerGenerated]
		internal sealed class PriceTagPrintHandler
		{
			public Context context;

			public DataRow Goods_DataRow;

			public string BarCode_Value;

			public string GoodsCode_Value;

			public DataTable GoodsMessageTable;

			public DataTable PriceTable;

			public DataTable StockTable;

			public string Goods_LabColumn;

			public string Goods_ValueColumn;

			public string Price_LabColumn;

			public string Price_ValueColumn;

			public string Stock_LabColumn;

			public string Stock_ValueColumn;

			/// <summary>
			/// The loop in PrintPriceTags runs this many times; zero or a negative number prints
			/// nothing and ends in the error message.
			/// </summary>
			public int _int;

			/// <summary>
			/// Printing happens only while the shared service exists and reports IsConnectState.
			/// The message buffer is cleared once, before all copies. flag keeps only the result of
			/// the last call in the last pass. flag2 starts true, and the ISystemClass hook can set
			/// it to false by ref to skip the default Price_Tag_Print. flag2 is not reset between
			/// passes, so it stays false unless the hook sets it back. Example: _int = 2, and the
			/// hook clears flag2 in pass one and again in pass two; the hook's own result decides
			/// whether the error appears.
			/// </summary>
			internal void PrintPriceTags()
			{
				try
				{
					bool flag = false;
					if (Global_Variables.CommonVariable.BlueTooth_chatService != null && Global_Variables.CommonVariable.BlueTooth_chatService.IsConnectState)
					{
						Global_Variables.CommonVariable.Bluetooth_Print.Clear__PrintMessage();
						bool flag2 = true;
						for (int i = 0; i < _int; i++)
						{
							if (Global_Variables.ISystemClass != null)
							{
								flag = Global_Variables.ISystemClass.Price_Tag_Print_Other(context, ref flag2, Goods_DataRow, BarCode_Value, GoodsCode_Value, GoodsMessageTable, PriceTable, StockTable, Goods_LabColumn, Goods_ValueColumn, Price_LabColumn, Price_ValueColumn, Stock_LabColumn, Stock_ValueColumn);
							}
							if (flag2)
							{
								flag = Global_Variables.CommonVariable.Bluetooth_Print.Price_Tag_Print(BarCode_Value, GoodsCode_Value, GoodsMessageTable, PriceTable, StockTable, Goods_LabColumn, Goods_ValueColumn, Price_LabColumn, Price_ValueColumn, Stock_LabColumn, Stock_ValueColumn);
							}
						}
					}
					// This is reached when the service is absent or not connected, when _int is
					// below 1, or when the last print call returned false. In each case the
					// localized error message is shown.
					if (!flag)
					{
						Global_Variables.FunctionSet.MessgeError(context, null, LocalizationHelper.CurrentCulture.Getloc_Value(8032), "", "", IsShow: true);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Casts context to Activity before it starts the file send. A context that is not an
		/// Activity throws InvalidCastException here.
		/// </summary>
		[CompilerGenerated]
		internal sealed class SendFileHandler
		{
			public Context context;

			public string filepath;

			internal void StartSending()
			{
				Global_Variables.FunctionSet.StartSendingFile((Activity)(object)context, filepath);
			}
		}

		/// <summary>
		/// Each method shows one short localized toast. Toast.MakeText needs a thread with a
		/// Looper, which is normally the UI thread.
		/// </summary>
		[CompilerGenerated]
		internal sealed class ToastHandler
		{
			public Context context;

			internal void ShowToast1()
			{
				Toast.MakeText(context, LocalizationHelper.CurrentCulture.Getloc_Value(84638), ToastLength.Short).Show();
			}

			internal void ShowToast2()
			{
				Toast.MakeText(context, LocalizationHelper.CurrentCulture.Getloc_Value(84590), ToastLength.Short).Show();
			}
		}
	}

	public partial class CommonVariable
	{
		/// <summary>
		/// Screen metrics and their scaling coefficients are shared by all layout code that reads
		/// CommonVariable.
		/// </summary>
		public static int Android_ScreenWidth;

		public static int Android_ScreenHeight;

		public static float Android_ScreenDensity;

		public static double Android_ScreenWidth_Coefficient;

		public static double Android_ScreenHeight_Coefficient;

		public static double Android_ScreenDensity_Coefficient;

		public static bool System_IsPDA;

		public static string ACCSETID;

		public static string ACCSETName;

		public static string OpenID;

		public static string OpenCode;

		public static string OpenName;

		public static string ShopID;

		public static string ShopCode;

		public static string ShopName;

		public static DataTable Def_Table;

		public static DataSet Login_DSet;

		public static DataTable Login_Table;

		public static DataTable BillMessage_Table;

		public static DataSet DataSet_XML_Message;

		public static string AccountTable;

		/// <summary>
		/// These localized names are resolved once, when CommonVariable's static fields are first
		/// initialized. A later culture change does not update them.
		/// </summary>
		public static string PDATable_Name = LocalizationHelper.CurrentCulture.Getloc_Value(80624);

		public static string PDAStore_Module_Name = LocalizationHelper.CurrentCulture.Getloc_Value(80646);

		public static string PDAPrice_Module_Name = LocalizationHelper.CurrentCulture.Getloc_Value(80682);

		public static string PDAPrice_Module2_Name = LocalizationHelper.CurrentCulture.Getloc_Value(80718);

		public static string PDAModule_Android_Name = LocalizationHelper.CurrentCulture.Getloc_Value(80756);

		public static string Pay_APPID = "";

		public static string Pay_MCHID = "";

		public static string Pay_MCHKEY = "";

		public static bool IsPrint_Ending2 = true;

		public static bool IsPrint_Ending3 = true;

		public static string SysVersionNo;

		/// <summary>
		/// Twenty localized labels, valid indexes 0 to 19.
		/// </summary>
		public static string[] PrintNumberList = new string[20]
		{
			LocalizationHelper.CurrentCulture.Getloc_Value(60444),
			LocalizationHelper.CurrentCulture.Getloc_Value(60452),
			LocalizationHelper.CurrentCulture.Getloc_Value(60460),
			LocalizationHelper.CurrentCulture.Getloc_Value(60468),
			LocalizationHelper.CurrentCulture.Getloc_Value(60476),
			LocalizationHelper.CurrentCulture.Getloc_Value(60484),
			LocalizationHelper.CurrentCulture.Getloc_Value(60492),
			LocalizationHelper.CurrentCulture.Getloc_Value(60500),
			LocalizationHelper.CurrentCulture.Getloc_Value(60508),
			LocalizationHelper.CurrentCulture.Getloc_Value(60516),
			LocalizationHelper.CurrentCulture.Getloc_Value(60524),
			LocalizationHelper.CurrentCulture.Getloc_Value(60532),
			LocalizationHelper.CurrentCulture.Getloc_Value(60540),
			LocalizationHelper.CurrentCulture.Getloc_Value(60548),
			LocalizationHelper.CurrentCulture.Getloc_Value(60556),
			LocalizationHelper.CurrentCulture.Getloc_Value(60564),
			LocalizationHelper.CurrentCulture.Getloc_Value(60572),
			LocalizationHelper.CurrentCulture.Getloc_Value(60580),
			LocalizationHelper.CurrentCulture.Getloc_Value(60588),
			LocalizationHelper.CurrentCulture.Getloc_Value(60596)
		};

		public static string Grid_ColumnList;

		public static SqlCommand SqlComm_SaveBill = null;

		public static string DataRuse;

		public static string DataRuse_Remark;

		public static string DataBase_IDName;

		public static string DataBase_ColumnName;

		public static string DataBase_ShowName;

		public static string Select_BarCodeStr;

		public static string Select_GoodsStr;

		public static string Select_BarCodeStr_CE;

		public static string Select_GoodsStr_CE;

		public static DateTime Bill_StartDate;

		public static bool Select_Bill_DateIsString = false;

		public static bool IsDown_GoodsAndBarCode_Data = false;

		public static bool IsCreateView_Value = false;

		public static bool Temporary_Check_BackUp;

		public static bool Temporary_Change_BackUp;

		public static bool Temporary_NewBill_BackUp;

		public static bool UseSoftPwd = false;

		/// <summary>
		/// Limits of 1,000,000 for quantity and 1,000,000,000 for price.
		/// </summary>
		public static double Goods_MaxNumber = 1E+06;

		public static double Goods_MaxPrice = 1E+09;

		/// <summary>
		/// ResetAdapterAndConnect replaces these two shared objects. PrintPriceTags reads them, so
		/// anything holding an older reference may use a stopped service.
		/// </summary>
		public static BluetoothChat Bluetooth_Print = null;

		public static BluetoothChatService BlueTooth_chatService = null;

		public static DataTable DtSoftType = new DataTable();

		/// <summary>
		/// An empty name means no preferred printer, and the reconnect then takes the first bonded
		/// device.
		/// </summary>
		public static string Last_Printer_Name = "";

		public static bool IsAuto_UpdateBill = false;

		public static bool IsShowOpenCreate = false;

		public static int IsAuto_UpdateBill_Time = 0;

		/// <summary>
		/// Resolved once at static initialization; the null-forgiving operator only silences the
		/// compiler warning and adds no runtime check.
		/// </summary>
		public static string Sdcard_Path = Android.OS.Environment.ExternalStorageDirectory!.ToString();

		public static string CE_CurrentPackage = "";

		public static bool System_IsDialogState = false;

		/// <summary>
		/// Static initializers run in textual order, so this must stay below Sdcard_Path or it
		/// would concatenate a null path.
		/// </summary>
		public static string CE_FileAddress_Path = Sdcard_Path + LocalizationHelper.CurrentCulture.Getloc_Value(80796);

		public static string Android_Number = "";

		public static string Android_Number_ALL = "";

		public static string Android_Version_Series = "";

		public static string Android_Version_Suffix = "";

		/// <summary>
		/// The scan trigger key defaults to F12.
		/// </summary>
		public static Keycode KeyCode_Scanning = Keycode.F12;

		public static string CE_CurrentEdition = "";

		public static string Curr_DB_Edition = "";

		public static string Curr_DB_Edition2 = "";

		public static string Curr_DB_Edition3 = "";

		public static bool IsED;

		public static Color EditTextColor = new Color(140, 10, 130);

		public static Color LabTextColor = new Color(70, 70, 70);

		/// <summary>
		/// Android.Graphics.Color takes red, green, blue, alpha here, so this is 255, 180, 180 at
		/// alpha 200, which makes it partly transparent.
		/// </summary>
		public static Color ErrorColor = new Color(byte.MaxValue, 180, 180, 200);

		public static short System_TextSize;

		public static string PDA_RowNum = LocalizationHelper.CurrentCulture.Getloc_Value(80816);

		/// <summary>
		/// A single wait dialog is shared app-wide, with Show_WaitDialog_IsCancel next to it as its
		/// cancel state.
		/// </summary>
		public static User_ProgressBarDialog Show_WaitDialog = null;

		public static bool Show_WaitDialog_IsCancel = false;

		public static string AccountDB_Name = "";

		public static string AccountDB_TableName = "";

		public static string AccountDB_SelectSql = "";

		public static string DownFrm_StoreTableList = "";

		public static string DefaultFrm_SupplierSql = "";

		public static string DefaultFrm_ClientSql = "";

		public static string DefaultFrm_sqlesmanSql = "";

		public static string DefaultFrm_storeSql = "";

		public static string SalesRecord_Def_Format = "";

		public static string SalesRecord_Now_Format = "";

		public static string SalesRecord_SqlSelectString = "";

		public static Dictionary<string, string> BillNameDic = null;

		public static List<string> Store_Jurisdiction;

		public static List<string> Price_Jurisdiction;

		public static List<string> Price_Jurisdiction2;

		public static string Jurisdiction_CopyID = "";

		public static bool System_IsPDA_IsUpdata = false;
	}
}
/// <summary>
/// Recounts the visible satellites on each satellite-status event and keeps the count in
/// satelliteCount.
/// </summary>
public class GpsStatusListener : Java.Lang.Object, GpsStatus.IListener, Android.Runtime.IJavaObject, IDisposable
{
	private int satelliteCount;

	public LocationManager LM;

	public GpsStatusListener(LocationManager _LM)
	{
		LM = _LM;
	}

	public void OnGpsStatusChanged(GpsEvent _event)
	{
		// Passing null asks LocationManager to create a new GpsStatus object rather than fill an
		// existing one.
		GpsStatus gpsStatus = LM.GetGpsStatus(null);
		HandleGpsStatus(_event, gpsStatus);
	}

	private void HandleGpsStatus(GpsEvent gpsEvent, GpsStatus gpsStatus)
	{
		if (gpsStatus == null)
		{
			return;
		}
		// Other GPS events leave the previous count untouched.
		if (gpsEvent == GpsEvent.SatelliteStatus)
		{
			int maxSatellites = gpsStatus.MaxSatellites;
			Java.Util.IIterator iterator = gpsStatus.Satellites.Iterator();
			satelliteCount = 0;
			// The check runs before the increment, so the count can reach maxSatellites + 1.
			// Example: with MaxSatellites 3 and five satellites listed, the loop stops at 4.
			while (iterator.HasNext && satelliteCount <= maxSatellites)
			{
				iterator.Next();
				int num = satelliteCount + 1;
				satelliteCount = num;
			}
		}
	}
}
/// <summary>
/// Forwards location updates and provider status to C# events. Subscribers receive the Location or
/// the status text as the sender, with null event args.
/// </summary>
public class GPSListener : Java.Lang.Object, ILocationListener, Android.Runtime.IJavaObject, IDisposable
{
	public event EventHandler LocationChangedEvent;

	public event EventHandler StatusChangedEvent;

	public void OnLocationChanged(Location location)
	{
		try
		{
			// Null locations are dropped, and any exception from a subscriber is swallowed.
			if (location != null && LocationChangedEvent != null)
			{
				LocationChangedEvent(location, null);
			}
		}
		catch
		{
		}
	}

	public void OnProviderEnabled(string Provider)
	{
	}

	public void OnProviderDisabled(string Provider)
	{
	}

	/// <summary>
	/// Each known status maps to its own localized text. Any other value leaves the text empty, and
	/// the event still fires with that empty text.
	/// </summary>
	public void OnStatusChanged(string Provider, Availability status, Bundle extras)
	{
		string e = "";
		switch (status)
		{
		case Availability.Available:
			e = LocalizationHelper.CurrentCulture.Getloc_Value(11368);
			break;
		case Availability.OutOfService:
			e = LocalizationHelper.CurrentCulture.Getloc_Value(11396);
			break;
		case Availability.TemporarilyUnavailable:
			e = LocalizationHelper.CurrentCulture.Getloc_Value(11428);
			break;
		}
		if (StatusChangedEvent != null)
		{
			StatusChangedEvent(e, null);
		}
	}
}
/// <summary>
/// Routes OnKey to one of three events chosen by the key action. The subscriber's bool return is
/// passed back to Android as "handled".
/// </summary>
public class EditTextKeyListener : Java.Lang.Object, Android.Views.View.IOnKeyListener, Android.Runtime.IJavaObject, IDisposable
{
	public event KeyEventHander KeyUpEvent;

	public event KeyEventHander KeyDownEvent;

	public event KeyEventHander KeyMultipleEvent;

	/// <summary>
	/// With no subscriber for the action, false is returned, so Android goes on with its normal key
	/// handling.
	/// </summary>
	public bool OnKey(View v, Keycode keyCode, KeyEvent e)
	{
		switch (e.Action)
		{
		case KeyEventActions.Up:
			if (KeyUpEvent != null)
			{
				return KeyUpEvent(v, e);
			}
			break;
		case KeyEventActions.Down:
			if (KeyDownEvent != null)
			{
				return KeyDownEvent(v, e);
			}
			break;
		case KeyEventActions.Multiple:
			if (KeyMultipleEvent != null)
			{
				return KeyMultipleEvent(v, e);
			}
			break;
		default:
			return false;
		}
		return false;
	}
}
