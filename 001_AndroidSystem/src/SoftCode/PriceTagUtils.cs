/*
 * Reads the barcode and goods code from a goods row by fixed column names, returning an empty
 * string instead of failing.
 */
using System.Data;

namespace AndroidSystem.SoftCode
{
    class PriceTagUtils
    {
        /// <summary>
        /// 根据商品行获取条码
        /// </summary>
        /// <param name="Goods_DataRow">商品行</param>
        /// <returns>条码</returns>
        public static string Get_PriceTag_BarCode(DataRow Goods_DataRow)
        {
            try
            {
                // A missing column or null row throws here and falls through to the "" below.
                return Goods_DataRow["barcode"].ToString();
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 根据商品行获取品号
        /// </summary>
        /// <param name="Goods_DataRow">商品行</param>
        /// <returns>品号</returns>
        public static string Get_PriceTag_GoodsCode(DataRow Goods_DataRow)
        {
            try
            {
                return Goods_DataRow["goodcode"].ToString();
            }
            catch
            {
            }
            return "";
        }
    }
}
