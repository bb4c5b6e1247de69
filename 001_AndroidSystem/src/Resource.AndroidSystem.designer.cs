// Resource ids of 001 AndroidSystem beside the generated designer's (Resource.Designer.cs), from 0x7f0f4000.
#pragma warning disable 1591

namespace AndroidSystem {
	
	public partial class Resource {
		
		public partial class Drawable {
			
			// logo of edition A5PRO
			public const int icon_pro = 0x7f0f4000;
			
			// logo of edition A5PF
			public const int icon_pf = 0x7f0f4001;
			
			// logo of editions A5STD and A5MYPRO
			public const int icon_std = 0x7f0f4002;
			
			// default logo
			public const int xhlogo_zero = 0x7f0f4003;
		}
		
		public partial class Id {
			
			public const int LL_Frm_Table_List = 0x7f0f4100;
		}
		
		public partial class Layout {
			
			public const int Frm_Table_List_Dialog = 0x7f0f4200;
		}
		
		public partial class Style {
			
			public const int CustomDialog = 0x7f0f4400;
			
			public const int Style_Dialog_Alert = 0x7f0f4402;
		}
	}
}
