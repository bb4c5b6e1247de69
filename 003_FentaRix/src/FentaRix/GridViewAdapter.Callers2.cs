using System.Collections.Generic;

namespace FentaRix
{
    /// <summary>
    /// More members of the grid adapter that the other parts use.
    /// </summary>
    public partial class GridViewAdapter
    {
        /// <summary>
        /// 勾选行的键（行号）列表，按勾选先后排列
        /// </summary>
        public CheckKeyList L_Check = new CheckKeyList();

        /// <summary>
        /// 以键（而非位置）移除的字串列表
        /// </summary>
        public class CheckKeyList : List<string>
        {
            public void RemoveAt(string Key)
            {
                Remove(Key);
            }
        }

    }
}
