using System;

using Android.Graphics;

namespace FentaRix
{
    /// <summary>
    /// 列表資料列類型
    /// </summary>
    public class DataGrodRowList
    {
        /// <summary>
        /// 來源Row
        /// </summary>
        public System.Data.DataRow SourceRow;
        /// <summary>
        /// 此紀錄背景顏色
        /// </summary>
        public Android.Graphics.Color Background_Color;
        /// <summary>
        /// 此資料列所在序號
        /// </summary>
        public int Index;
    }




}
