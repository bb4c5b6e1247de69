// The resource ids of namespace XH_Message: the app's merged ids in AndroidSystem.Resource (nested classes are inherited).
namespace XH_Message
{
	public partial class Resource : AndroidSystem.Resource
	{
	}
}
