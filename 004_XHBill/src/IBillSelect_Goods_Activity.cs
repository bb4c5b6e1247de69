/*
 * Declares two hooks, each taking an integer row index.
 */
namespace XH_Bill
{
    using System;
    using FentaRix;

    /// <summary>
    /// 选择订单的具体商品的扩展类
    /// </summary>
    public interface IBillSelect_Goods_Activity
    {
        void Show_Size(int Index);

        void Show_SN(int Index);
    }
}
