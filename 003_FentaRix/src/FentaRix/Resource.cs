namespace FentaRix
{
    /// <summary>
    /// The library's Android resource ids: the app's designer classes (AndroidSystem.Resource),
    /// whose nested Id, Layout, String, Style ... classes are inherited.
    /// </summary>
    public partial class Resource : AndroidSystem.Resource
    {
    }
}
