using System.Collections.Generic;
using Android.Content;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class CommonVariable
        {
            /// <summary>
            /// 商品选择完成 outside the quick scan (Bill_Assemble_Activity_AccessoryMethod.Goods_SelectMessage, on the UI thread,
            /// helper h5): the goods found already stand in the detail fields, for the user to confirm; the wait dialog of
            /// the look-up is closed, as Bill_Activity.19 does on the same branch.
            /// </summary>
            public static void Select_XHDialog(Context context, string BillName, List<Struct_Class.CtrlMessage> M_CtrlList)
            {
                FunctionSet.CloseProcessDialog();
            }
        }
    }
}
