namespace XH_Bill_SN
{
    /// <summary>
    /// The sender of a save that comes from a data control (Bill_SN_Check_Activity.SaveCompleteAndPrint.cs): on a
    /// failed save it "gets MakeSureFalse, so the user can retry".
    /// </summary>
    public class DataControl
    {
        /// <summary>Set while the control's save is confirmed and running.</summary>
        public bool IsMakeSure;

        public void MakeSureFalse()
        {
            IsMakeSure = false;
        }
    }
}
