namespace FentaRix
{
    /// <summary>
    /// 提示框的种类：成功 / 失败
    /// </summary>
    public enum Alert_item
    {
        MSG_true,
        MSG_false
    }
}
