#region 变量声明
using System.Collections.Generic;
namespace AndroidSystem
{
    /// <summary>
    /// Static holder for shop, store, till, deal and stock-check values shared across screens.
    /// Every member is process-wide, so a value set by one screen stays visible to all others until
    /// it is overwritten. Properties with no initializer start as null, not empty.
    /// </summary>
    public class Version_Diff_Class
    {
        #region 系统变量

        /// <summary>
        /// 采购单定位
        /// </summary>
        public static string CGDW = "";

        /// <summary>
        /// 销售单定位
        /// </summary>
        public static string XSDW = "";

        /// <summary>
        /// 确保单据的单价是用最新设置的
        /// </summary>
        public static Dictionary<string,string> UserPriceDic = new Dictionary<string,string>();

        /// <summary>
        /// 是否开启盘点品牌
        /// </summary>
        public static bool sbra = false;
        
        /// <summary>
        /// 生产Barcode判断 - (可通过这个判断Barcode是条码还是生产Barcode)
        /// </summary>
        public static string pos_fresh_Barocde;

        /// <summary>
        /// These strings are parameter keys, not values. They match the fields of the same name in
        /// SystemParameter, so both copies must be kept equal.
        /// </summary>
        public static string pos_num_frefix= "pos_num_frefix";
        public static string pos_fresh_prefix= "pos_fresh_prefix";

        /// <summary>
        /// Key names for system parameters. Each field holds its own name as its value, so renaming
        /// a field does not change the key it looks up.
        /// </summary>
        internal class SystemParameter
        {
            /// <summary>
            /// Same key text as the outer pos_fresh_prefix field; both must stay in step.
            /// </summary>
            public static string pos_fresh_prefix = "pos_fresh_prefix";
            public static string fresh_barcode = "fresh_barcode";
            public static string pos_plu_freshamt = "pos_plu_freshamt";
            public static string pos_plu_freshnum = "pos_plu_freshnum";
            /// <summary>
            /// The "frefix" spelling is part of the key text and must match wherever the key is
            /// stored.
            /// </summary>
            public static string pos_num_frefix= "pos_num_frefix";
            public static string pos_plu_freshprice = "pos_plu_freshprice";

        }
        #endregion

        #region 版本差异项目锁

        /// <summary>
        /// 电子秤条码号
        /// </summary>
        public static string Jfsp_Num { get; set; }    

        #region New
        /// <summary>
        /// 职员
        /// </summary>
        public static string Emp_Code { get; set; }     

        /// <summary>
        /// 门店代码
        /// </summary>
        public static string PosShopID { get; set; }    

        /// <summary>
        /// 门店名称
        /// </summary>
        public static string PosShopName { get; set; }  

        /// <summary>
        /// PosStoreID - 代码
        /// </summary>
        public static string PosStoreID { get; set; }   

        /// <summary>
        /// PosStoreName - 名称
        /// </summary>
        public static string PosStoreName { get; set; } 

        /// <summary>
        /// PosMachineID - ID
        /// </summary>
        public static string PosMachineID { get; set; }

        /// <summary>
        /// PosMachineCode - 代码
        /// </summary>
        public static string PosMachineCode { get; set; } 

        /// <summary>
        /// PosMachineName - 名称
        /// </summary>
        public static string PosMachineName { get; set; }
        #endregion

        #region 2018
        /// <summary>
        /// 交易单号
        /// </summary>
        public static string DealNo { get; set; }   

        /// <summary>
        /// 交易类型
        /// </summary>
        public static string DealClass { get; set; } 

        /// <summary>
        /// 交易序号
        /// </summary>
        public static string Deal_Order { get; set; } 

        /// <summary>
        /// POS机的索引
        /// </summary>
        public static int PosMachineIndex { get; set; }
        #endregion
        #endregion

        #region 盘点------------------------------------------------------

        /// <summary>
        /// 盘点单号
        /// </summary>
        public static string PD_BillCode { get; set; }
        /// <summary>
        /// 仓库Id
        /// </summary>
        public static string StoreID { get; set; }
        #endregion

        #region 分支----------------------------
        /// <summary>
        /// No initializer, so this is null until some screen assigns it.
        /// </summary>
        public static string gs_defa_branch { get; set; }
        #endregion

        #region 出入库----------------------------
        
        /// <summary>
        /// 出入库（单据） - 仓库
        /// </summary>
        public static string OutInStoreID { get; set; }
        #endregion

        #endregion
    }
}
