// Resource ids used by 006_XHBillSN that no generated designer holds (helper p006c, range 0x7f0f9000..).
#pragma warning disable 1591

namespace AndroidSystem
{
	public partial class Resource
	{
		public partial class String
		{
			public const int Splash_Message4 = 0x7f0f9000;
		}
	}
}
