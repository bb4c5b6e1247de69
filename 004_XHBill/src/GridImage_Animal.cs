/*
 * Data holder for one goods cell of the image grid. It keeps the goods ID and name, the source
 * DataRow with the names of its price and stock columns, and the quantity, price and selection
 * state. It also references the cell's checkbox and edit box, and it has no logic of its own.
 */
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;
using System.Resources;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// 绑定grid图片 对象
    /// </summary>
    public class GridImage_Animal
    {
        /// <summary>
        /// 数据库中 相关的列的名称
        /// </summary>
        public string GoodsPriceColumn
        {
            get; set;
        }

        public string GoodsStoreColumn
        {
            get; set;
        }

        public string GoodsName
        {
            get; set;
        }

        public string GoodsID
        {
            get; set;
        }

        /// <summary>
        /// Together with the two column names above, this row gives access to the raw price and
        /// stock values.
        /// </summary>
        public System.Data.DataRow GoodsRow
        {
            get; set;
        }


        public int GoodsNumber
        {
            get; set;
        }

        public double GoodsPrice
        {
            get; set;
        }


        public string Other_Value
        {
            get; set;
        }



        public bool IsChecked
        {
            get; set;
        }

        /// <summary>
        /// Only references are kept here, so setting IsChecked or GoodsNumber does not update these
        /// controls.
        /// </summary>
        public Android.Widget.CheckBox Ctrl_CheckBox
        {
            get; set;
        }

        public Android.Widget.EditText Ctrl_EditText
        {
            get; set;
        }
    }
}
