// The resource class of namespace MelriVia: the app's generated ids live in AndroidSystem.Resource (001);
// the nested classes (Id, Layout, String, ...) are inherited from it.
namespace MelriVia
{
	public partial class Resource : global::AndroidSystem.Resource
	{
	}
}
