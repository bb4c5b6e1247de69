namespace XH_Bill
{
	// The app's resource ids for XH_Bill: the nested classes (Id, Layout, String, ...) are inherited from
	// the merged designer class AndroidSystem.Resource in 001.
	public partial class Resource : AndroidSystem.Resource
	{
	}
}
