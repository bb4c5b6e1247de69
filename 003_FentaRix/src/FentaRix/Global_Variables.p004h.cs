using Android.Content;

namespace FentaRix
{
    // Members of Global_Variables that 004's Bill_Assemble_Activity calls and no file declares (helper p004h).
    public partial class Global_Variables
    {
        /// <summary>
        /// 设备信息 (Bill_Assemble_Activity.cs): Devices_SqlID is this device's id on the SQL server, the owner (f_EmpID) of
        /// the changed-bill backups a desktop-mode device restores. Nothing registers the device yet, so it is empty.
        /// </summary>
        public static Struct_Class.Devices_Message Struct_Devices_Message = new Struct_Class.Devices_Message();

        public partial class FunctionSet
        {
            /// <summary>
            /// 提示音 (Bill_Assemble_Activity.16.cs, User_ChangeClass.PDASound): SoundType 0 is the error prompt, played from
            /// the sound file the app keeps (Play_Error_Sound); other types have no sound file and stay silent.
            /// </summary>
            public static void ShowSound(Context context, int SoundType)
            {
                if (SoundType == 0)
                {
                    Play_Error_Sound(context);
                }
            }
        }
    }
}
