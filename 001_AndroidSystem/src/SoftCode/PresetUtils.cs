using Android.Content;
using System.Data;
namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 预设参数前操作区
    /// </summary>
    class PresetUtils
    {
        /// <summary>
        /// 预设参数单据业务员等控件是否显示
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">当前单据名称</param>
        /// <param name="IsShow">是否可用默认true</param>
        public static void Preset_IsShow(Context context, string BillName,
            ref bool IsShow)
        {
        }

        /// <summary>
        /// 预设参数商品编号是否可以自动生成
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsNavchar">是否可以自动生成</param>
        public static void Preset_GoodsID_IsNavchar(Context context, ref bool IsNavchar)
        {
        }

        /// <summary>
        /// 预设参数Datarow值（为设置上面DataTable）
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">当前单据名称</param>
        /// <param name="NewRow">新行</param>
        /// <param name="GoodsRow">商品行</param>
        public static void Preset_Goods_SetRow(Context context, string BillName, ref DataRow NewRow, DataRow GoodsRow)
        {
        }
    }
}
