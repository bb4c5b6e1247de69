namespace FentaRix
{
    /// <summary>
    /// More members of the drop-down adapter that the other parts use.
    /// </summary>
    public partial class ComboxItemAdapter
    {
    }
}
