namespace XH_Bill
{
    /// <summary>
    /// 对比是相同
    /// </summary>
    public enum DiffStat
    {
        /// <summary>
        /// 相同
        /// </summary>
        None,
        /// <summary>
        /// 不相同
        /// </summary>
        Error,
        /// <summary>
        /// Comparison succeeded. This value sits between Error and Exit, so inserting a new value
        /// here shifts the numbers of the later ones.
        /// </summary>
        Success,
        /// <summary>
        /// 比较结束
        /// </summary>
        Exit
    }
}
