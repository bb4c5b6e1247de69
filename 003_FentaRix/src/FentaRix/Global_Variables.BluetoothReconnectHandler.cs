using System;
using System.Data;
using Android.Content;

namespace FentaRix;

public partial class Global_Variables
{
	public partial class FunctionSet
	{
		/// <summary>
		/// Closure state of the Bluetooth reconnect handler ResetAdapterAndConnect: the Bluetooth_Conn arguments and
		/// the cached delegate of RunBluetoothConn.
		/// </summary>
		internal sealed partial class BluetoothReconnectHandler
		{
			public Context _Activity;

			public string BillName;

			public string XML_BillID;

			public DataTable M_Table;

			public DataTable D_Table;

			public string GoodsID_Column;

			public string OtherType;

			public Action RunBluetoothConnAction;
		}
	}
}
