/*
 * Handles taps on the home-menu grid icons. The tapped view's Tag holds the adapter position,
 * which selects the menu entry. A group entry rebuilds the grid from its child paths in
 * OtherFrm_ShowList. Any other entry opens the bill screen through Global_Variables.IMain.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using FentaRix;

namespace XH_Login
{
    public partial class Main_Frm_Old
    {
        /// <summary>
        /// 点击菜单图标：分组项(IsLower 为 1)显示该组在 OtherFrm_ShowList 中的子菜单（"组/单据/模块/下级"），
        /// 其它项按单据名打开开单画面
        /// </summary>
        private void GridViewImageClick(object sender, EventArgs e)
        {
            try
            {
                // The Tag must hold the position as text; a missing or non-numeric Tag throws and
                // ends in the error message below.
                int position = Convert.ToInt32(((View)sender).Tag.ToString());
                Animal animal = ((N_AnimalListAdapter)gridViewMenu.Adapter).Animals[position];
                if (animal.IsLower == 1)
                {
                    // Example: with OtherFrm_ShowList "A/x,A/y,B/z" and group A, this gives "x,y".
                    // The prefix includes the slash, so a group named AB is not taken as part of
                    // A.
                    string SubList = string.Join(",", OtherFrm_ShowList.Split(',')
                        .Where(item => item.StartsWith(animal.Name + "/"))
                        .Select(item => item.Substring(animal.Name.Length + 1)));
                    MainShowList(SubList, animal.Name);
                }
                else if (Global_Variables.IMain != null)
                {
                    Bundle bundle = new Bundle();
                    bundle.PutString("BillName", animal.Name);
                    Global_Variables.IMain.GoTo_Bill_New(this, bundle);
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "打开功能失败", true);
            }
        }
    }
}
