/*
 * Returns the shared CommonVariable.Android_Number on every read, so the name follows later
 * changes to that value.
 */
using FentaRix;

namespace XH_Login
{
    public partial class Main_Frm
    {
        /// <summary>
        /// 本机在服务器上的名称：手机编号（IMEI 后 7 位，登录时已绑定）
        /// </summary>
        protected string ComputerName_Android
        {
            get { return Global_Variables.CommonVariable.Android_Number; }
        }
    }
}
