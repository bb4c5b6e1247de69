// Resource ids of 008 XHMessage beside the generated designer's (Resource.Designer.cs), from 0x7f0f4300.
// Texts: Resources/values/strings_xhmessage.xml.
#pragma warning disable 1591

namespace AndroidSystem {
	
	public partial class Resource {
		
		public partial class String {
			
			public const int str62 = 0x7f0f4300;
		}
	}
}
