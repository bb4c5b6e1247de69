using Android.Content;
using System.Data;

namespace XH_Bill
{
    /// <summary>
    /// 打标Class的接口
    /// </summary>
    public interface ICollectPriceTag
    {
        /// <summary>
        /// 用于扩展打标Class中的有关BarCode的逻辑
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BarCode"></param>
        /// <param name="IsExist"></param>
        /// <returns></returns>
        bool IsBarCode_Exist(Context context, string BarCode, ref bool IsExist, ref string Return_BarCode);

        /// <summary>
        /// 用于打标时候上传数据
        /// </summary>
        /// <returns></returns>
        string Up_Data(Context context, DataRow Data_Row, ref bool IsDefType);
    }
}
