namespace XH_Bill_SN
{
    /// <summary>Progress record of the local save (Bill_SN_Activity.SaveBillOrder.cs, written every 50th row): the latest values.</summary>
    public class CompareDataSetClass
    {
        public static CompareDataSetClass CDS = new CompareDataSetClass();

        public string Caption = "";
        public string Title = "";
        public string Count = "";
        public string Percent = "";

        public void SaveProgress(string _Caption, string _Title, string _Count, string _Percent)
        {
            Caption = _Caption;
            Title = _Title;
            Count = _Count;
            Percent = _Percent;
        }
    }
}
