namespace FentaRix
{
    // Types of Struct_Class that 004's Bill_Assemble_Activity uses and no file declares (helper p004h).
    public partial class Struct_Class
    {
        /// <summary>设备信息: the device's id on the SQL server (Global_Variables.Struct_Devices_Message).</summary>
        public class Devices_Message
        {
            public string Devices_SqlID = "";
        }
    }
}
