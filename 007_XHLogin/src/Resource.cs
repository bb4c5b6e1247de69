// The resource ids of namespace XH_Login: the app's merged ids in AndroidSystem.Resource (nested classes are inherited).
namespace XH_Login
{
	public partial class Resource : AndroidSystem.Resource
	{
	}
}
