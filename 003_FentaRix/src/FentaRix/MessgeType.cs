/*
 * Two prompt-box kinds held as a plain enum.
 */
namespace FentaRix
{
    /// <summary>
    /// 提示框种类（FunctionSet.Messge）
    /// </summary>
    public enum MessgeType
    {
        /// <summary>
        /// First member has value 0, so default(MessgeType) is Warning.
        /// </summary>
        Warning,
        Exclamation
    }
}
