namespace XH_Bill_SN
{
    /// <summary>A pick-list choice handed back by a scanner pick-list (Bill_SN_Activity.Listers.cs ComBox_Lister).</summary>
    public delegate void Scanner_ComboxSelected(string SelectText);
}
