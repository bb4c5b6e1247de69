// Members of XH_Bill_SN.Resource that the SN screens use and the generated Resource.cs lacks
// (helper p006c); each takes its value from AndroidSystem.Resource under the same name.
#pragma warning disable 1591

namespace XH_Bill_SN
{
	public partial class Resource
	{
		public partial class String
		{
			public static int Splash_Message4 = global::AndroidSystem.Resource.String.Splash_Message4;
		}
	}
}
