using System.Runtime.CompilerServices;
using FentaRix;

namespace XH_Bill
{
    // All_Select_Row of the sales-record grid's adapter (Bill_Activity.SalesRecord_AddGoodsList_Thread.cs). FentaRix's
    // DataGridView_MultiLine_ItemAdapter is not a partial class and belongs to the 003 part, so the member the bill
    // screen sets is an extension property here, kept per adapter.
    internal static class DataGridView_MultiLine_ItemAdapter_Extensions
    {
        private static readonly ConditionalWeakTable<DataGridView_MultiLine_ItemAdapter, StrongBox<bool>> AllSelectRow =
            new ConditionalWeakTable<DataGridView_MultiLine_ItemAdapter, StrongBox<bool>>();

        extension(DataGridView_MultiLine_ItemAdapter Adapter)
        {
            /// <summary>所有勾选框: true while the selected rows are being added to the bill; set back to false when the
            /// run has ended ("开启所有勾选框"), and the rows are drawn again.</summary>
            public bool All_Select_Row
            {
                get { return AllSelectRow.GetValue(Adapter, a => new StrongBox<bool>(false)).Value; }
                set
                {
                    AllSelectRow.GetValue(Adapter, a => new StrongBox<bool>(false)).Value = value;
                    Adapter.NotifyDataSetChanged();
                }
            }
        }
    }
}
