// Resource ids of 003 FentaRix beside the generated designer's (Resource.Designer.cs), from 0x7f0f1000.
// Texts: Resources/values/strings_fentarix.xml.
namespace AndroidSystem
{
	public partial class Resource
	{
		public partial class String
		{
			public const int BlueToothConnServerNoInit = 0x7f0f1000;
			public const int BlueToothNotExitEvent = 0x7f0f1001;
			public const int BlueToothNotExitNewEvent = 0x7f0f1002;
			public const int BlueToothNotExitTitle = 0x7f0f1003;
			public const int BlueToothPrtErrorEvent = 0x7f0f1004;
			public const int BlueToothPrtErrorTitle = 0x7f0f1005;
			public const int ERRORCODE_001 = 0x7f0f1006;
			public const int Error_PrintLabelSuccess = 0x7f0f1007;
			public const int InputData = 0x7f0f1008;
			public const int NetWork_PrintFail = 0x7f0f1009;
			public const int NumberKeyboardTitle = 0x7f0f100a;
			public const int Printer_NotInstall = 0x7f0f100b;
			public const int Title_Warning = 0x7f0f100c;
		}
	}
}
