namespace FentaRix
{
    /// <summary>
    /// More members of the waiting dialog that the other parts use.
    /// </summary>
    public partial class User_ProgressBarDialog
    {
        /// <summary>
        /// 结果提示的显示时间（毫秒）
        /// </summary>
        public int MessageTime = 2000;

        /// <summary>
        /// 当前进度（已处理的行数）
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// 设定进度（进度文字由 SetMessage 显示）
        /// </summary>
        public void SetProgress(int Value)
        {
            Progress = Value;
        }
    }
}
