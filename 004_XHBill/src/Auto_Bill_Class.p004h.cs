namespace XH_Bill
{
    // Members of Auto_Bill_Class that Bill_Assemble_Activity.27.cs uses and no file declares (helper p004h).
    public partial class Auto_Bill_Class
    {
        /// <summary>强制停止 requests confirmed while the automatic upload thread was still running (Thread_Abort2 → 是).</summary>
        public static int ISLocked = 0;
    }
}
